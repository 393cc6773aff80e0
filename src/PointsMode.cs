/// <summary>
/// Names three choices of order: random, alternating, or all together.
/// </summary>
public enum PointsMode { Random, Alternately, Together }
