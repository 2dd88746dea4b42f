/// <summary>
/// A vehicle seat: what its sitter does there.
/// </summary>
public enum EVehicleSlotType
{
	Cannon_Reloader,
	Moto_Drive_Type,
	Avto_Drive_Type,
	Avto_Passenger_Idle,
	Avto_Passenger1_Idle
}
