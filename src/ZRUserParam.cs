/// <summary>
/// Names are PlayerPrefs keys and "lbl" + name labels.
/// </summary>
public enum ZRUserParam { None, Money, Expa, Keys, Battles }
