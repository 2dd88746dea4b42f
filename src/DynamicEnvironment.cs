/*
 * On Start, destroys its own object unless the quality settings enable dynamic environment.
 * Otherwise it moves the object to the "DynamicEnvironment" layer.
 */
using UnityEngine;

public class DynamicEnvironment : MonoBehaviour
{
	private void Start()
	{
		if (!NormandyQualityRenderSettings.UseDynamicEnvironment)
		{
			LevelBuilderUtility.DestroySafe(base.gameObject);
			return;
		}
		Util.SetLayer(base.gameObject, LayerMask.NameToLayer("DynamicEnvironment"));
	}

	private void Update()
	{
	}
}
