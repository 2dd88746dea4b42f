/// <summary>
/// A seat of a vehicle or a cannon; a cannon's loader seat does not drive.
/// </summary>
public class AIHumanFirePoint_VehicleSit : AIHumanFirePoint_Base
{
	public VehicleSlot Slot;

	public override bool IsVehiclePoint()
	{
		return Slot != null && Slot.SlotType != EVehicleSlotType.Cannon_Reloader;
	}
}
