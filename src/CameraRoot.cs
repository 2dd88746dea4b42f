/// <summary>
/// The mission's camera rig.
/// </summary>
public class CameraRoot : SingletonMonoBehaviour<CameraRoot>
{
	/// <summary>
	/// Whether the kill camera is playing.
	/// </summary>
	public static bool BulletCameraInAction
	{
		get; set;
	}
}
