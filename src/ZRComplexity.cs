/// <summary>
/// Five levels, drawn by Random.Range(0, 5).
/// </summary>
public enum ZRComplexity { Easy, Normal, Hard, VeryHard, Impossible }
