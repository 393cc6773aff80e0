/// <summary>
/// One per vehicle id; the name is the prefab name under Vehicles/ and VehiclesSingle/.
/// </summary>
public enum ZRVehicleSign { Buggy, Jeep, Truck, Tank }
