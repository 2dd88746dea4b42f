/// <summary>
/// The player's body when the player drives a tank.
/// </summary>
public class PlayerTankModel : PlayerModel
{
}
