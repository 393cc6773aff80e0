/// <summary>
/// Localization categories: All is -1, None is 0, then Interface 1 upward.
/// </summary>
public enum RALNEZOLocalizationType { All = -1, None, Interface, Task, Vehicle, Module, Tutorial, Combo, Vote }
