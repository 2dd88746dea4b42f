/*
 * Tests how a mission script tree is repaired, flattened and fed external values, using the root,
 * mid and end tree that ScriptTest builds. The first test breaks the built tree in several ways:
 * it unsets the root, gives a wrong notify count, removes root's edges and destroys the gate
 * component. It then checks that RepairTreeAndRefs puts each back and makes refs and binds for
 * dummies. The second collapses the tree into lists on the creator and runs the result. The third
 * checks the naming, binding and use of external variables, along with the ref helpers and
 * CollapseOld.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScriptGraphTests : ScriptTest
{
	[Fact]
	public void RepairSetsTheRootClampsCountsRebuildsEdgesAndBindsStoredDummies()
	{
		Boot();
		BuildTree<TStorageCreator>();
		GameplayNode root = (GameplayNode)creator.ActionTree.GetRootNode();
		GameplayNode midNode = mid.GetComponent<GameplayNode>();
		creator.ActionTree.SetRootNode(null);
		// 5 is a wrong count; repair recomputes it from incoming edges, and mid has only one.
		midNode._leftNotifies = 5;
		root._childEdges.Clear();
		GameObject lostCondition = gate.gameObject;
		// Only the gate component is destroyed; its GameObject is kept so the test can see that
		// repair removes it too.
		Object.DestroyImmediate(gate);
		GameObject a = new GameObject("A");
		GameObject b = new GameObject("B");
		mid.dummies.Add(a);
		((TStorageCreator)creator).stored.Add(b);

		((TStorageCreator)creator).RepairTreeAndRefs();
		Assert.Same(root, creator.ActionTree.GetRootNode());
		// The recomputed counts are one for mid (from root) and two for end (from root and the
		// rebuilt edge from mid).
		Assert.Equal(1, midNode._leftNotifies);
		Assert.Equal(2, LeftNotifies(end));
		// Root's two edges, to mid and to end, are rebuilt from the tree's objects.
		Assert.Equal(2, root._childEdges.Count);
		Assert.True(lostCondition == null);
		GameplayEdge rebuilt = midNode._childEdges.Single();
		// The lost gate is replaced by a plain Cond_Base edge that still leads to end.
		Assert.IsType<Cond_Base>(rebuilt.GetTargetNodeCondition());
		Assert.Same(end.GetComponent<GameplayNode>(), rebuilt.GetTargetNode());
		List<GameplayRef> refs = TreeUtils.GetChildComponents<GameplayRef>(creator.gameObject);
		// Refs follow the order in which dummies are gathered: first a from mid's own list, then b
		// from the creator's storage.
		Assert.Equal(new[] { a, b }, refs.Select(r => r.Dummy));
		GameplayRefBind bind = TreeUtils.GetChildComponents<GameplayRefBind>(creator.gameObject).Single();
		// The single bind ties a's ref to mid, the node whose list holds a; b, which came from
		// storage, gets no bind.
		Assert.Same(refs[0], bind.GetOwnerPoint());
		Assert.Same(midNode, bind.GetTargetNode());

		// A target that holds no dummy list keeps its bind.
		mid.dummies = null;
		((TStorageCreator)creator).RepairTreeAndRefs();
		// With its dummy list null, mid keeps its existing bind through a second repair.
		Assert.Same(midNode, TreeUtils.GetChildComponents<GameplayRefBind>(creator.gameObject).Single().GetTargetNode());
	}

	[Fact]
	public void AFlattenedTreeKeepsItsActionsRefersByIndexAndRunsAsTheOriginal()
	{
		Boot();
		BuildTree<SceneGameplayTreeCreator>();
		// Collapse moves the tree onto the creator itself and leaves it with no child objects.
		creator.Collapse();
		Assert.Equal(0, creator.transform.childCount);
		// The expected counts are three nodes (root, mid, end), three edges (root to mid, root to
		// end, mid to end) and one tree.
		Assert.Equal(new[] { 3, 3, 1 }, new[] { creator._screenplayNodes.Count, creator._screenplayEdges.Count, creator._screenplayTrees.Count });
		TNode_Log[] actions = creator.GetComponents<TNode_Log>();
		gate = creator.GetComponent<TCond_Gate>();
		Assert.Equal(2, actions.Length);
		// The gate, now on the creator, still watches the first action, which is mid.
		Assert.Same(actions[0], gate.GetNode());

		IActionTree tree = creator.ActionTree;
		Assert.IsType<ScreenplayTree>(tree);
		tree.Launch();
		tree.Terminate();
		// Terminate restores each node's notify count to its authored value, so a relaunch starts
		// fresh.
		Assert.Equal(new[] { 0, 1, 2 }, creator._screenplayNodes.Select(n => n._leftNotifies));
		tree.Launch();
		tree.Process();
		Assert.True(actions[0].IsActivated());
		// End sits behind the gate, so only mid runs until gate.open is set.
		Assert.False(actions[1].IsActivated());
		gate.open = true;
		tree.Process();
		Assert.True(actions[1].IsActivated());
		Assert.True(actions[1].processed > 0);
	}

	[Fact]
	public void ExternalVariablesAreAddedUniquelyListedAndUsedAndRefsFoundFromDummies()
	{
		Boot();
		RefsGameplayTreeCreator refsCreator = new GameObject("Script").AddComponent<RefsGameplayTreeCreator>();
		refsCreator.CreateTree(typeof(TNode_Log));
		TNode_Log node = refsCreator.GetComponentInChildren<TNode_Log>();
		Element_Base.External hp = new Element_Base.External { externalData = new Element_Base.ExternalData { standart = true, xlsId = "hp", defaultValue = "10", field = "hp" } };
		// Both externals use the xlsId hp, and the second appears as hp1 in the text, so variable
		// names stay unique.
		Element_Base.External frames = new Element_Base.External { externalData = new Element_Base.ExternalData { standart = true, xlsId = "hp", defaultValue = "20", field = "processed" } };
		Element_Base.External speed = new Element_Base.External { externalData = new Element_Base.ExternalData { xlsId = "speed", defaultValue = "3" } };
		node.externals.AddRange(new[] { hp, frames, speed });
		node.externals.ForEach(e => refsCreator.TryAddStandartExternal(e, node, true));
		Assert.Equal("$hp=10, $hp1=20, ", refsCreator.GetAllExternalsText("$"));
		// Speed is not standart, so TryAddStandartExternal skips it and makes no variable or bind
		// for it.
		Assert.Null(speed.externalVar);
		Assert.Equal(2, TreeUtils.GetChildComponents<GameplayRefBind>(refsCreator.gameObject).Count);
		node.UseExternals();
		// UseExternals writes each default into the field the external names: 10 into hp and 20
		// into processed.
		Assert.Equal(new[] { 10, 20 }, new[] { node.hp, node.processed });

		GameObject dummy = new GameObject("Muzzle");
		dummy.transform.parent = node.transform;
		List<TNode_Log> list = new List<TNode_Log>();
		Assert.True(RefUtils.TryAddGameplayRef(dummy, list));
		// The dummy is already in the list, so adding it again by type is refused; removal
		// succeeds once and then fails.
		Assert.False(RefUtils.TryAddGameplayRef(typeof(TNode_Log), dummy, list));
		Assert.True(RefUtils.TryRemoveGameplayRef(typeof(TNode_Log), dummy, list));
		Assert.False(RefUtils.TryRemoveGameplayRef(dummy, list));

		ScreenplayExternalVariable variable = new ScreenplayExternalVariable { id = "hp" };
		Assert.Equal("hp", variable.GetText());
		variable.TryInitExternalVariable(new Dictionary<string, string> { { "hp", "30" } });
		// The text is the bare id until the dictionary supplies a value, and then it reads
		// id=value.
		Assert.Equal("hp=30", variable.GetText());

		speed.externalVar = hp.externalVar;
		// Speed now shares hp's variable; after CollapseOld exactly one ExternalVariable with id
		// hp remains, and both externals point to it.
		refsCreator.CollapseOld();
		ExternalVariable kept = refsCreator.GetComponents<ExternalVariable>().Single(v => v.id == "hp");
		Assert.Same(kept, hp.externalVar);
		Assert.Same(kept, speed.externalVar);
	}
}
