using System.Linq;
using UnityEngine;

/// <summary>
/// Mission script trees: root (an empty node) → mid → end, the root also leading to end, so end
/// waits for two notifies and mid's edge to end is a gate.
/// </summary>
public abstract class ScriptTest : GameTest
{
	protected SceneGameplayTreeCreator creator;
	protected TNode_Log mid;
	protected TNode_Log end;
	protected TCond_Gate gate;

	protected void BuildTree<T>() where T : SceneGameplayTreeCreator
	{
		creator = new GameObject("Script").AddComponent<T>();
		creator.CreateDefaultTree(typeof(ANode_Base), typeof(TNode_Log), typeof(TNode_Log), typeof(Cond_Base), typeof(TCond_Gate));
		TNode_Log[] actions = creator.GetComponentsInChildren<TNode_Log>();
		mid = actions[0];
		end = actions[1];
		gate = creator.GetComponentInChildren<TCond_Gate>();
		creator.ConnectConditionWithTarget(creator.CreateConditionForNode(typeof(Cond_Base), creator.GetComponentsInChildren<ANode_Base>().First(a => a.GetType() == typeof(ANode_Base))), end);
	}

	/// <summary>
	/// The authored tree, loaded with its level as a copy of the object.
	/// </summary>
	protected void LoadTree()
	{
		GameObject authored = creator.gameObject;
		creator = Object.Instantiate(authored).GetComponent<SceneGameplayTreeCreator>();
		Object.DestroyImmediate(authored);
		mid = creator.GetComponentsInChildren<TNode_Log>()[0];
		end = creator.GetComponentsInChildren<TNode_Log>()[1];
		gate = creator.GetComponentInChildren<TCond_Gate>();
	}

	protected static int LeftNotifies(Component action)
	{
		return action.GetComponent<GameplayNode>()._leftNotifies;
	}
}
