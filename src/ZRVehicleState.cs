/// <summary>
/// Vehicle states, of which only Death, the zero value, is named.
/// </summary>
public enum ZRVehicleState { Death }
