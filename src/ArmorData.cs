/// <summary>
/// A wearable armor with limited uses; the profile keeps the uses by id.
/// </summary>
public class ArmorData
{
}
