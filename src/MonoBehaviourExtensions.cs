using UnityEngine;

/// <summary>
/// Child lookups by path for any script.
/// </summary>
public static class MonoBehaviourExtensions
{
	/// <summary>
	/// Sets component to the T on the child at path; a missing child is logged and leaves it as it was.
	/// </summary>
	public static void GetComponent<T>(this MonoBehaviour self, ref T component, string path) where T : class
	{
		T found = Util.FindComponentInChilds<T>(self.transform, path);
		if (found == null)
		{
			Debug.LogError(self.name + ": no " + typeof(T).Name + " at " + path);
			return;
		}
		component = found;
	}

	/// <summary>
	/// The label at labelPath under the child at path.
	/// </summary>
	public static void GetUILabelComponent(this MonoBehaviour self, ref UILabel label, string path, string labelPath)
	{
		self.GetComponent(ref label, path + "/" + labelPath);
	}
}
