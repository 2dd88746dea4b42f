/// <summary>
/// What spawns AI units into a blocking.
/// </summary>
public interface ISpawner
{
}
