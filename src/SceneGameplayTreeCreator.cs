/*
 * Builds and edits a scene's gameplay tree out of child game objects, then turns it into plain
 * serializable screenplay objects. CreateNode and CreateConditionForNode each add a child object
 * that holds a wrapper component plus the chosen action or condition component.
 * ConnectConditionWithTarget and TryConnectEdge link edges to their target nodes, and RepairTree
 * rebuilds the links between wrappers. Collapse runs Convert, which moves action and condition
 * components onto this object and copies the wrappers into _screenplayEdges, _screenplayNodes and
 * _screenplayTrees; ClearMonobehs then deletes the wrapper objects. While Convert runs,
 * _gameplayElements and _screenplayElements stay index-aligned, so references can be remapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class SceneGameplayTreeCreator : MonoBehaviour, ITreeCreator
{
	/// <summary>
	/// Set by the create methods or found lazily by FindTree; it may hold a GameplayTree component
	/// or a ScreenplayTree.
	/// </summary>
	public IActionTree _tree;

	public string NodeMask = "Node";

	public string CondMask = "Cond";

	public int _priority;

	/// <summary>
	/// Filled by Convert. Screenplay edges and nodes refer to each other by index into these lists,
	/// so their order must not change after conversion.
	/// </summary>
	public List<ScreenplayTree> _screenplayTrees = new List<ScreenplayTree>();

	public List<ScreenplayNode> _screenplayNodes = new List<ScreenplayNode>();

	public List<ScreenplayEdge> _screenplayEdges = new List<ScreenplayEdge>();

	/// <summary>
	/// Parallel lists filled only during Collapse: entry i of _screenplayElements is the copy of
	/// entry i of _gameplayElements, and both are emptied when Collapse ends.
	/// </summary>
	protected List<ScreenplayElement> _screenplayElements;

	protected List<GameplayElement> _gameplayElements;

	public IActionTree ActionTree
	{
		get
		{
			// Resolved on every read, so a destroyed tree component is replaced before it is
			// returned.
			FindTree();
			return _tree;
		}
	}

	public int Priority
	{
		get
		{
			return _priority;
		}
		set
		{
			_priority = value;
		}
	}

	private void FindTree()
	{
		// A destroyed Unity component tests false while it is still non-null, so the tree is
		// looked up again unless it is a live component or a ScreenplayTree.
		if (_tree == null || (!(_tree as MonoBehaviour) && !(_tree is ScreenplayTree)))
		{
			// Converted trees are chosen over any GameplayTree still in the hierarchy.
			if (_screenplayTrees.Count > 0)
			{
				_tree = _screenplayTrees[0];
				return;
			}
			// GetComponentInChildren skips inactive objects, so this object is switched on for the
			// search and its previous state is restored afterwards.
			bool activeSelf = base.gameObject.activeSelf;
			base.gameObject.SetActive(true);
			_tree = base.transform.GetComponentInChildren<GameplayTree>();
			base.gameObject.SetActive(activeSelf);
		}
	}

	/// <summary>
	/// Replaces _tree with a new "Tree" child whose root is a single node of the given type.
	/// </summary>
	public void CreateTree(Type type)
	{
		_tree = TreeUtils.AddGameObjectWithComponent<GameplayTree>("Tree", base.gameObject);
		IActionNode actionNode = CreateNode(type);
		_tree.SetRootNode(TreeUtils.ConvertToComponent<GameplayNode>(actionNode));
		DummyVisuals.OrderNodes(new List<IActionNode> { actionNode });
	}

	/// <summary>
	/// Builds a three-node chain: a start condition on root leads to middle, and an end condition
	/// on middle leads to end.
	/// </summary>
	public void CreateDefaultTree(Type rootType, Type middleType, Type endType, Type startCondType, Type endCondType)
	{
		_tree = TreeUtils.AddGameObjectWithComponent<GameplayTree>("Tree", base.gameObject);
		IActionNode root = CreateNode(rootType);
		_tree.SetRootNode(TreeUtils.ConvertToComponent<GameplayNode>(root));
		IActionNode middle = CreateNode(middleType);
		IActionNode end = CreateNode(endType);
		DummyVisuals.OrderNodes(new List<IActionNode> { root, middle, end });
		IActionCondition startCondition = CreateConditionForNode(startCondType, root);
		ConnectConditionWithTarget(startCondition, middle);
		IActionCondition endCondition = CreateConditionForNode(endCondType, middle);
		ConnectConditionWithTarget(endCondition, end);
	}

	public IActionNode CreateNode(Type type)
	{
		// type must be a component type implementing IActionNode, since the added component
		// becomes the wrapper's action.
		GameplayNode gameplayNode = TreeUtils.AddGameObjectWithComponent<GameplayNode>(type.ToString(), base.gameObject);
		IActionNode actionNode = gameplayNode.gameObject.AddComponent(type) as IActionNode;
		gameplayNode.SetActionNode(actionNode);
		TreeUtils.ConvertToComponent<IRefTarget>(actionNode).Init();
		TreeUtils.ConvertToComponent<Element_Base>(actionNode).OnCreate();
		// Placed relative to every action node already under this object, the new one included.
		DummyVisuals.OrderNode(gameplayNode.gameObject, TreeUtils.GetChildComponents<IActionNode>(base.gameObject));
		return actionNode;
	}

	public IActionCondition CreateConditionForNode(Type type, IActionNode node)
	{
		GameplayEdge gameplayEdge = TreeUtils.AddGameObjectWithComponent<GameplayEdge>(type.ToString(), base.gameObject);
		IActionCondition actionCondition = gameplayEdge.gameObject.AddComponent(type) as IActionCondition;
		GameplayNode ownerNode = TreeUtils.ConvertToComponent<GameplayNode>(node);
		// The edge is registered as the owner's child and bound before InitConditionWithNode hands
		// the owner node to the condition.
		ownerNode.AddChild(gameplayEdge);
		gameplayEdge.SetOwnerNodeAndCondition(ownerNode, actionCondition);
		InitConditionWithNode(actionCondition, node);
		TreeUtils.ConvertToComponent<IRefTarget>(gameplayEdge).Init();
		TreeUtils.ConvertToComponent<Element_Base>(gameplayEdge).OnCreate();
		// Vector3.back is (0,0,-1), so an owner at (1,2,0) puts the edge at (1,2,-2) until a
		// target is connected.
		gameplayEdge.transform.position = ownerNode.transform.position + Vector3.back * 2f;
		return actionCondition;
	}

	public void ConnectConditionWithTarget(IActionCondition condition, IActionNode node)
	{
		GameplayEdge edge = TreeUtils.ConvertToComponent<GameplayEdge>(condition);
		GameplayNode targetNode = TreeUtils.ConvertToComponent<GameplayNode>(node);
		edge.SetTargetNode(targetNode);
		// A null target is still passed to SetTargetNode; only the repositioning is skipped.
		if (targetNode)
		{
			// The edge sits halfway: an owner at (0,0,0) and a target at (4,2,0) give (2,1,0).
			edge.transform.position = (edge.GetOwnerNode().transform.position + targetNode.transform.position) / 2f;
		}
	}

	/// <summary>
	/// connectEps is compared with the squared distance, so it is the square of the pick radius:
	/// 0.25 accepts nodes within 0.5 units. The condition must belong to this hierarchy, and every
	/// node in range is connected in turn, in GetChildComponents order.
	/// </summary>
	public void TryConnectEdge(Vector3 position, IActionCondition editingCondition, float connectEps)
	{
		List<IRefTarget> targets = TreeUtils.GetChildComponents<IRefTarget>(base.gameObject);
		foreach (IRefTarget target in targets)
		{
			GameplayNode node = TreeUtils.ConvertToComponent<GameplayNode>(target);
			if (editingCondition != null && node != null && TreeUtils.GetChildComponents<IActionCondition>(base.gameObject).Contains(editingCondition) && (node.transform.position - position).sqrMagnitude < connectEps)
			{
				ConnectConditionWithTarget(editingCondition, TreeUtils.ConvertToComponent<IActionNode>(node.gameObject));
			}
		}
	}

	public static IActionNode GetConditionNode(IActionCondition condition)
	{
		// Looks for a public member named GetNode by reflection; condition types without one give
		// null rather than an exception.
		MemberInfo[] members = condition.GetType().GetMember("GetNode");
		if (members.Length == 0)
		{
			return null;
		}
		return (IActionNode)condition.GetType().InvokeMember("GetNode", BindingFlags.Default | BindingFlags.InvokeMethod, null, condition, new object[0]);
	}

	/// <summary>
	/// Finds public methods named Init and calls Init with the node as the only argument, once for
	/// each parameter whose type the node matches by interface name, exact type or assignability. A
	/// parameterless Init or a null node causes no call.
	/// </summary>
	public void InitConditionWithNode(IActionCondition condition, IActionNode node)
	{
		MemberInfo[] members = condition.GetType().GetMember("Init");
		foreach (MemberInfo memberInfo in members)
		{
			if (memberInfo.MemberType != MemberTypes.Method || ((MethodInfo)memberInfo).GetParameters().Length <= 0)
			{
				continue;
			}
			ParameterInfo[] parameters = ((MethodInfo)memberInfo).GetParameters();
			foreach (ParameterInfo parameterInfo in parameters)
			{
				if (node != null && parameterInfo != null && node.GetType() != null && parameterInfo.ParameterType != null && (node.GetType().GetInterface(parameterInfo.ParameterType.ToString()) != null || node.GetType() == parameterInfo.ParameterType || parameterInfo.ParameterType.IsAssignableFrom(node.GetType())))
				{
					condition.GetType().InvokeMember("Init", BindingFlags.Default | BindingFlags.InvokeMethod, null, condition, new object[1] { node });
				}
			}
		}
	}

	/// <summary>
	/// Copies conditions, edge wrappers, action nodes and node wrappers onto this object in that
	/// order, rewiring every kind of reference. The originals are destroyed, and for wrappers the
	/// whole child object goes.
	/// </summary>
	public virtual void CollapseOld()
	{
		CollapceMonobehs<Cond_Base>(false, true);
		CollapceMonobehs<GameplayEdge>(true, true);
		CollapceMonobehs<ANode_Base>(false, true);
		CollapceMonobehs<GameplayNode>(true, true);
	}

	public virtual void Collapse()
	{
		// Skips when this object already carries an ANode_Base component, as it does after an
		// earlier Convert has copied derived action nodes here.
		if (!GetComponent<ANode_Base>())
		{
			_screenplayElements = new List<ScreenplayElement>();
			_gameplayElements = new List<GameplayElement>();
			// Convert must run before ClearMonobehs, since RestoreDependency reads links from the
			// disabled wrappers that ClearMonobehs destroys.
			Convert();
			ClearMonobehs();
			_gameplayElements.Clear();
			_screenplayElements.Clear();
		}
	}

	/// <summary>
	/// Conditions and action nodes are copied onto this object before their wrappers are converted,
	/// so the wrappers already point at the copies. Links are restored only after all three lists
	/// are filled, because they are resolved by index into the finished lists.
	/// </summary>
	public virtual void Convert()
	{
		CollapceMonobehs<Cond_Base>(false, false);
		ConvertToObjects<GameplayEdge, ScreenplayEdge>(_screenplayEdges);
		CollapceMonobehs<ANode_Base>(false, false);
		ConvertToObjects<GameplayNode, ScreenplayNode>(_screenplayNodes);
		ConvertToObjects<GameplayTree, ScreenplayTree>(_screenplayTrees);
		RestoreDependencies<GameplayNode>();
		RestoreDependencies<GameplayEdge>();
		RestoreDependencies<GameplayTree>();
	}

	public virtual void ClearMonobehs()
	{
		DestroyMonobehs<GameplayEdge>(true);
		DestroyMonobehs<GameplayNode>(true);
		DestroyMonobehs<GameplayTree>(true);
	}

	protected void RestoreDependencies<T>() where T : MonoBehaviour
	{
		// Includes components on inactive child objects.
		T[] components = GetComponentsInChildren<T>(true);
		foreach (T component in components)
		{
			RestoreDependency(component);
		}
	}

	/// <summary>
	/// Each pass takes the first enabled T outside this object. Unless its type is exactly
	/// ANode_Base, Cond_Base or TCond_Empty, a copy of the same type is added here and filled
	/// through Utils.OverrideObject, and every MonoBehaviour under this object is rewired from the
	/// original to the copy.
	/// </summary>
	protected void CollapceMonobehs<T>(bool destroyGameObject, bool switchAll) where T : MonoBehaviour
	{
		while (GetComponentsInChildren<T>() != null && Array.Find(GetComponentsInChildren<T>(), (T x) => x.gameObject != base.gameObject && x.enabled) != null)
		{
			MonoBehaviour original = Array.Find(GetComponentsInChildren<T>(), (T x) => x.gameObject != base.gameObject && x.enabled);
			if (original.GetType() != typeof(ANode_Base) && original.GetType() != typeof(Cond_Base) && original.GetType() != typeof(TCond_Empty))
			{
				MonoBehaviour copy = base.gameObject.AddComponent(original.GetType()) as MonoBehaviour;
				Utils.OverrideObject(original, copy);
				if (copy as Element_Base)
				{
					(copy as Element_Base).creator = this;
				}
				MonoBehaviour[] components = GetComponentsInChildren<MonoBehaviour>(true);
				foreach (MonoBehaviour dependent in components)
				{
					SwitchDependency(dependent, original, copy, switchAll);
				}
			}
			// The original is destroyed immediately so the next search no longer finds it; without
			// that, the loop would not end.
			if (destroyGameObject)
			{
				UnityEngine.Object.DestroyImmediate(original.gameObject);
			}
			else
			{
				UnityEngine.Object.DestroyImmediate(original);
			}
		}
	}

	/// <summary>
	/// Each pass takes the first enabled T1 outside this object and creates a T2 whose fields come
	/// from Utils.OverrideObject. Earlier screenplay elements are redirected from the original to
	/// the copy, and the pair is recorded at the same index in both parallel lists.
	/// </summary>
	protected void ConvertToObjects<T1, T2>(List<T2> list) where T1 : MonoBehaviour where T2 : ScreenplayElement
	{
		while (GetComponentsInChildren<T1>() != null && Array.Find(GetComponentsInChildren<T1>(), (T1 x) => x.gameObject != base.gameObject && x.enabled) != null)
		{
			MonoBehaviour original = Array.Find(GetComponentsInChildren<T1>(), (T1 x) => x.gameObject != base.gameObject && x.enabled);
			T2 converted = Activator.CreateInstance<T2>();
			converted.creator = this;
			Utils.OverrideObject(original, converted);
			foreach (ScreenplayElement screenplayElement in _screenplayElements)
			{
				SwitchDependency(screenplayElement, original, converted, false);
			}
			list.Add(converted);
			_screenplayElements.Add(converted);
			_gameplayElements.Add(original as GameplayElement);
			// Disabling the original stops the loop from picking it again, while keeping it
			// available for RestoreDependency.
			original.enabled = false;
		}
	}

	private T GetScreenplayElement<T>(GameplayElement gameplayElement) where T : ScreenplayElement
	{
		// Uses the shared index of the parallel lists; an element that was never converted gives
		// -1, a warning and null.
		int index = _gameplayElements.IndexOf(gameplayElement);
		if (index >= 0 && index < _screenplayElements.Count)
		{
			return _screenplayElements[index] as T;
		}
		Debug.LogWarning(index + " out of range for " + gameplayElement);
		return null;
	}

	/// <summary>
	/// Copies each wrapper's links into its screenplay copy: a node's child edges, an edge's target
	/// and owner, and a tree's root. Components that are not GameplayElements are ignored.
	/// </summary>
	protected virtual void RestoreDependency(MonoBehaviour example)
	{
		if (!(example as GameplayElement))
		{
			return;
		}
		ScreenplayElement screenplayElement = GetScreenplayElement<ScreenplayElement>(example as GameplayElement);
		if (example as GameplayNode && screenplayElement is ScreenplayNode)
		{
			List<GameplayEdge> childEdges = (example as GameplayNode)._childEdges;
			foreach (GameplayEdge edge in childEdges)
			{
				if (edge)
				{
					(screenplayElement as ScreenplayNode).AddChild(GetScreenplayElement<ScreenplayEdge>(edge));
				}
			}
		}
		if (example as GameplayEdge && screenplayElement is ScreenplayEdge)
		{
			// The target's notify count came over with the node, so it is not counted again.
			(screenplayElement as ScreenplayEdge)._targetNode = _screenplayNodes.IndexOf(GetScreenplayElement<ScreenplayNode>((example as GameplayEdge)._targetNode));
			(screenplayElement as ScreenplayEdge).SetOwnerNode(GetScreenplayElement<ScreenplayNode>((example as GameplayEdge)._ownerNode));
		}
		if (example as GameplayTree && screenplayElement is ScreenplayTree)
		{
			(screenplayElement as ScreenplayTree).SetRootNode(GetScreenplayElement<ScreenplayNode>((example as GameplayTree)._rootNode));
		}
	}

	/// <summary>
	/// Redirects the references dependent holds from component to newComponent. A condition's node,
	/// an edge's condition and a node's action are always switched; edge targets and owners, node
	/// child lists and tree roots are switched only when switchAll is set, as CollapseOld does.
	/// </summary>
	protected virtual void SwitchDependency(object dependent, MonoBehaviour component, object newComponent, bool switchAll)
	{
		if (component is IActionNode && dependent is IActionCondition && GetConditionNode(dependent as IActionCondition) == component as IActionNode)
		{
			InitConditionWithNode(dependent as IActionCondition, newComponent as IActionNode);
		}
		if (component is IActionCondition && dependent as GameplayEdge && (dependent as GameplayEdge).GetTargetNodeCondition() == component as IActionCondition)
		{
			(dependent as GameplayEdge).SetCondition(newComponent as IActionCondition);
		}
		if (component is IActionNode && dependent as GameplayNode && (dependent as GameplayNode).GetActionNode() == component as IActionNode)
		{
			(dependent as GameplayNode).SetActionNode(newComponent as IActionNode);
		}
		if (!switchAll)
		{
			return;
		}
		if (dependent as GameplayEdge && component as GameplayNode && (dependent as GameplayEdge).GetTargetNode() == component as ITreeNode)
		{
			(dependent as GameplayEdge).SetTargetNode(newComponent as GameplayNode);
		}
		if (dependent as GameplayEdge && component as GameplayNode && (dependent as GameplayEdge).GetOwnerNode() == component as GameplayNode)
		{
			(dependent as GameplayEdge).SetOwnerNode(newComponent as GameplayNode);
		}
		if (dependent as GameplayNode && component as GameplayEdge && (dependent as GameplayNode).IsInChildren(component as GameplayEdge))
		{
			(dependent as GameplayNode).RemoveChild(component as GameplayEdge);
			(dependent as GameplayNode).AddChild(newComponent as GameplayEdge);
		}
		if (dependent as GameplayTree && (dependent as GameplayTree).GetRootNode() == component as ITreeNode)
		{
			(dependent as GameplayTree).SetRootNode(newComponent as GameplayNode);
		}
	}

	/// <summary>
	/// Unlike the two loops above, this one has no enabled filter, so it also removes the wrappers
	/// that ConvertToObjects disabled.
	/// </summary>
	protected void DestroyMonobehs<T>(bool destroyGameObject) where T : MonoBehaviour
	{
		while (GetComponentsInChildren<T>() != null && Array.Find(GetComponentsInChildren<T>(), (T x) => x.gameObject != base.gameObject) != null)
		{
			MonoBehaviour found = Array.Find(GetComponentsInChildren<T>(), (T x) => x.gameObject != base.gameObject);
			if (destroyGameObject)
			{
				UnityEngine.Object.DestroyImmediate(found.gameObject);
			}
			else
			{
				UnityEngine.Object.DestroyImmediate(found);
			}
		}
	}

	/// <summary>
	/// Rebuilds wrapper links from the components found under this object.
	/// </summary>
	public void RepairTree()
	{
		if (GetComponent<ANode_Base>())
		{
			return;
		}
		if (_tree == null)
		{
			FindTree();
		}
		if (_tree == null)
		{
			Debug.LogWarning(base.name + " has no tree");
			return;
		}
		List<IActionNode> actionNodes = TreeUtils.GetChildComponents<IActionNode>(base.gameObject);
		List<IActionCondition> conditions = TreeUtils.GetChildComponents<IActionCondition>(base.gameObject);
		if (_tree.GetRootNode() == null)
		{
			// Only a node of exactly the ANode_Base type can fill a missing root.
			ANode_Base rootNode = (ANode_Base)actionNodes.Find((IActionNode n) => n.GetType() == typeof(ANode_Base));
			if (rootNode != null)
			{
				_tree.SetRootNode(TreeUtils.ConvertToComponent<GameplayNode>(rootNode));
			}
		}
		foreach (IActionNode actionNode in actionNodes)
		{
			GameplayNode gameplayNode = TreeUtils.ConvertToComponent<GameplayNode>(actionNode);
			List<GameplayEdge> incomingEdges = TreeUtils.GetChildComponents<GameplayEdge>(base.gameObject).FindAll((GameplayEdge e) => e.GetTargetNode() == gameplayNode);
			// Pending notifications are capped by the real count of incoming edges, also those that
			// lost their condition, so deleted edges cannot leave a node waiting forever.
			gameplayNode.ClampLeftNotifies(incomingEdges.Count);
			// Every condition whose edge names this node as owner is added again as one of its
			// children.
			List<IActionCondition> ownedConditions = conditions.FindAll((IActionCondition c) => TreeUtils.ConvertToComponent<IActionNode>(TreeUtils.ConvertToComponent<GameplayEdge>(c).GetOwnerNode()) == actionNode);
			foreach (IActionCondition condition in ownedConditions)
			{
				GameplayEdge gameplayEdge = TreeUtils.ConvertToComponent<GameplayEdge>(condition);
				gameplayEdge.gameObject.name = condition.GetType().ToString();
				gameplayNode.AddChild(gameplayEdge);
			}
			gameplayNode.SetActionNode(actionNode);
			gameplayNode.ClearEmptyChildren();
		}
		List<GameplayEdge> edges = TreeUtils.GetChildComponents<GameplayEdge>(base.gameObject);
		foreach (GameplayEdge edge in edges)
		{
			// An edge whose condition component is gone is replaced by a new Cond_Base edge
			// between the same owner and target; an edge missing either end is only destroyed,
			// with a warning.
			if (TreeUtils.ConvertToComponent<IActionCondition>(edge) != null)
			{
				continue;
			}
			IActionNode ownerAction = TreeUtils.ConvertToComponent<IActionNode>(edge.GetOwnerNode());
			IActionNode targetAction = TreeUtils.ConvertToComponent<IActionNode>(edge.GetTargetNode());
			UnityEngine.Object.DestroyImmediate(edge.gameObject);
			if (ownerAction != null && targetAction != null)
			{
				IActionCondition condition = CreateConditionForNode(typeof(Cond_Base), ownerAction);
				ConnectConditionWithTarget(condition, targetAction);
			}
			else
			{
				Debug.LogWarning("Cond_Base of " + base.name + " has ownerNode=" + ownerAction + " and targetNode=" + targetAction);
			}
		}
		// conditions was gathered before the replacement loop; the new Cond_Base conditions were
		// already initialized by CreateConditionForNode.
		foreach (IActionCondition condition in conditions)
		{
			InitConditionWithNode(condition, TreeUtils.ConvertToComponent<IActionNode>(TreeUtils.ConvertToComponent<GameplayEdge>(condition).GetOwnerNode()));
		}
	}
}
