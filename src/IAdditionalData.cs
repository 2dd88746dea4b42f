/// <summary>
/// A weapon's data beyond the common values, carried with its shots.
/// </summary>
public interface IAdditionalData
{
}
