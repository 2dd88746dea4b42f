using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Helpers for mission script trees: the walk over a tree, and component lookups that also take
/// interfaces.
/// </summary>
public static class TreeUtils
{
	/// <summary>
	/// Visits each node reachable from root once, depth first: the node, its action, then each child
	/// edge and its condition before the edge's target. With onlyActive, the action, edges and
	/// conditions of a node inactive when reached are skipped (the node itself is still visited).
	/// Null callbacks are skipped.
	/// </summary>
	public static void Traverse(ITreeNode root, Action<ITreeNode> nodeFunc, Action<IActionNode> actionFunc, Action<ITreeEdge> edgeFunc, Action<IActionCondition> condFunc, bool onlyActive)
	{
		List<ITreeNode> visited = new List<ITreeNode>();
		Visit(root, nodeFunc, actionFunc, edgeFunc, condFunc, onlyActive, visited);
		visited.ForEach(n => n.SetTraversed(false));
	}

	private static void Visit(ITreeNode node, Action<ITreeNode> nodeFunc, Action<IActionNode> actionFunc, Action<ITreeEdge> edgeFunc, Action<IActionCondition> condFunc, bool onlyActive, List<ITreeNode> visited)
	{
		if (node == null || node.WasTraversed())
		{
			return;
		}
		node.SetTraversed(true);
		visited.Add(node);
		bool run = !onlyActive || node.IsActive();
		if (nodeFunc != null)
		{
			nodeFunc(node);
		}
		if (run && actionFunc != null && node.GetActionNode() != null)
		{
			actionFunc(node.GetActionNode());
		}
		foreach (ITreeEdge edge in node.GetChildEdges().ToArray())
		{
			if (run && edgeFunc != null)
			{
				edgeFunc(edge);
			}
			if (run && condFunc != null && edge.GetTargetNodeCondition() != null)
			{
				condFunc(edge.GetTargetNodeCondition());
			}
			Visit(edge.GetTargetNode(), nodeFunc, actionFunc, edgeFunc, condFunc, onlyActive, visited);
		}
	}

	/// <summary>
	/// A new child object of parent, named name, with a T component.
	/// </summary>
	public static T AddGameObjectWithComponent<T>(string name, GameObject parent) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The T (a component type or an interface) on the same object as component (or on the object
	/// itself when a GameObject is given), or null.
	/// </summary>
	public static T ConvertToComponent<T>(object component) where T : class
	{
		if (component is T)
		{
			return (T)component;
		}
		GameObject go = component is Component ? ((Component)component).gameObject : component as GameObject;
		return go ? go.GetComponent(typeof(T)) as T : null;
	}

	/// <summary>
	/// The T (a component type or an interface) on the objects under go, inactive ones too, not on
	/// go itself.
	/// </summary>
	public static List<T> GetChildComponents<T>(GameObject go) where T : class
	{
		return go.GetComponentsInChildren<Component>(true).Where(c => c.gameObject != go).OfType<T>().ToList();
	}

	public static Component GetComponentInParent(Type type, GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			Component found = t.GetComponent(type);
			if (found)
			{
				return found;
			}
		}
		return null;
	}

	public static T GetComponentInParent<T>(GameObject go) where T : Component
	{
		return GetComponentInParent(typeof(T), go) as T;
	}
}
