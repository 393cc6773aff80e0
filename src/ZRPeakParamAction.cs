/// <summary>
/// Two outcomes, Complete or Fail, with Complete as zero.
/// </summary>
public enum ZRPeakParamAction { Complete, Fail }
