/// <summary>
/// Task kinds; Program asks the staff for the next Main one.
/// </summary>
public enum ZRTaskType { Main, Arena, Event, Survival, Tournament }
