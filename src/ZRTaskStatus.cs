/// <summary>
/// A new task is None until it begins.
/// </summary>
public enum ZRTaskStatus { None, Begin, Complete, Fail }
