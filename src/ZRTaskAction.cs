/// <summary>
/// Three task actions: Task, Survival and Deactivate, from zero.
/// </summary>
public enum ZRTaskAction { Task, Survival, Deactivate }
