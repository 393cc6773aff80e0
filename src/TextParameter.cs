/// <summary>
/// Selects which text property applies: colour, size or style.
/// </summary>
public enum TextParameter { Color, Size, Style }
