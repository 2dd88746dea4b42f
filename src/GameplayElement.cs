/*
 * Base component for tree elements. WillBeDestroyed marks the element and releases the externals
 * of an attached Element_Base, and DestroyLater destroys an object one frame later through a
 * coroutine on the parent's SceneGameplayTreeCreator.
 */
using UnityEngine;
using System.Collections;

public class GameplayElement : MonoBehaviour
{
	[HideInInspector]
	public bool NotifiedAboutDestroy = false;

	public virtual void WillBeDestroyed()
	{
		NotifiedAboutDestroy = true;
		
		Element_Base extNode = GetComponent<Element_Base>();
		if (extNode)
		{
			extNode.DestroyExternals();
		}
	}

	protected void DestroyLater(GameObject go)
	{
		// The transform's parent must exist and carry a SceneGameplayTreeCreator, because the
		// coroutine runs there.
		transform.parent.GetComponent<SceneGameplayTreeCreator>().StartCoroutine(WaitAndDestroy(go));
	}
	
	private IEnumerator WaitAndDestroy(GameObject go)
	{
		yield return null;
		DestroyImmediate(go);
	}
}
