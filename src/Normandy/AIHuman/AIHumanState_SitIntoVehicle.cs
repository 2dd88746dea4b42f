namespace Normandy.AIHuman
{
	/// <summary>
	/// The soldier takes his fire point's vehicle seat and sits there with the seat's animation.
	/// </summary>
	public class AIHumanState_SitIntoVehicle : AIHumanState
	{
		private readonly VehicleParameters.VehicleSlotParameters _slot;

		public AIHumanState_SitIntoVehicle(VehicleParameters.VehicleSlotParameters slot)
		{
			_slot = slot;
		}

		public override void Enter(AIHumanBehaviour owner)
		{
			base.Enter(owner);
			AIHumanFirePoint_VehicleSit seat = owner.CurrentFP as AIHumanFirePoint_VehicleSit;
			if (seat != null)
			{
				seat.Occupier = owner;
				seat.Slot.VehicleState = Vehicle.State.Busy;
				owner.transform.position = seat.transform.position;
				owner.transform.rotation = seat.transform.rotation;
			}
			owner.Model.StartSittingInVehicleSlot(_slot.SlotType, _slot.AnimationBase);
		}
	}
}
