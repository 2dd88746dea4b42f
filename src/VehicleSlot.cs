/// <summary>
/// A seat of a vehicle: its kind and whether a soldier holds it.
/// </summary>
public class VehicleSlot
{
	public EVehicleSlotType SlotType;
	public Vehicle.State VehicleState = Vehicle.State.Free;
}
