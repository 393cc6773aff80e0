/// <summary>
/// Kinds of analytics events, from accelerating by video to voting.
/// </summary>
public enum ZRAnalyticsEvent { AccelerateVideo, AccelerateCredits, URL, Reserch, Buy, Quest, Daily, BattleResult, Voting }
