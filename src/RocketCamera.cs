/// <summary>
/// The kill camera of a rocket; it exists while it plays.
/// </summary>
public class RocketCamera : SingletonMonoBehaviour<RocketCamera>
{
}
