using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out a tree's objects in the editor: nodes in a row, refs in a row in front of them.
/// </summary>
public class DummyVisuals
{
	private const float SPACING = 4f;

	public static void OrderNodes(List<IActionNode> nodes)
	{
		for (int i = 0; i < nodes.Count; i++)
		{
			TreeUtils.ConvertToComponent<Component>(nodes[i]).transform.localPosition = Vector3.right * SPACING * i;
		}
	}

	/// <summary>
	/// Puts a new node after the others.
	/// </summary>
	public static void OrderNode(GameObject node, List<IActionNode> nodes)
	{
		node.transform.localPosition = Vector3.right * SPACING * (nodes.Count - 1);
	}

	public void OrderGameplayRef(GameplayRef point, List<GameplayRef> refs)
	{
		point.transform.localPosition = new Vector3(SPACING * refs.IndexOf(point), 0f, -SPACING);
	}

	public void OrderGameplayRefs(List<GameplayRef> refs)
	{
		refs.ForEach(point => OrderGameplayRef(point, refs));
	}
}
