/// <summary>
/// The loading screen between scenes; it exists only while a scene loads.
/// </summary>
public class Loading : SingletonSpawningMonoBehaviour<Loading>
{
}
