// Stand-in for the Unity engine's small enums.
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public enum Space
	{
		World,
		Self
	}

	public enum HideFlags
	{
		None = 0,
		HideInInspector = 2,
		HideAndDontSave = 13
	}

	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		XBOX360 = 10,
		Android = 11
	}
}

namespace UnityEngine
{
	/// <summary>
	/// Unity also has ReachableViaCarrierDataNetwork, value 1, which is absent here.
	/// </summary>
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2
	}
}
