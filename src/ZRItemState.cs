/// <summary>
/// Ordered by progress; callers compare with &lt; and &gt;=, so Used sits below Bought.
/// </summary>
public enum ZRItemState { Disabled, Locked, Offered, Unlocked, Used, Bought, Upgraded }
