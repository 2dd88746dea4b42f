/// <summary>
/// The player's root object in a mission.
/// </summary>
public class PlayerRoot : SingletonMonoBehaviour<PlayerRoot>
{
}
