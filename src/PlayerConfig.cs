/// <summary>
/// The game config read from PlayerConfig.xml: defaults for a new player and gameplay constants.
/// </summary>
public class PlayerConfig
{
}
