/// <summary>
/// Names are part of PlayerPrefs and Photon property keys, e.g. "_Module(Main)".
/// </summary>
public enum ZRBattleSlot { Main, Additional, Unique }
