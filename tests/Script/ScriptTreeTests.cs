/*
 * Checks the authored mission tree and how it runs. It covers the objects and notify counts that
 * authoring creates, a loaded copy run frame by frame while a LevelRoot exists, and a dry run on
 * copied state. End needs both of its notifies, and the gate on mid's edge holds end back until it
 * is opened.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScriptTreeTests : ScriptTest
{
	[Fact]
	public void AuthoringBuildsTheTreeObjectsAndCountsIncomingEdges()
	{
		Boot();
		BuildTree<SceneGameplayTreeCreator>();
		// Children appear in creation order; the last Cond_Base is root's edge to end, which
		// BuildTree adds after the default tree.
		Assert.Equal(new[] { "Tree", "ANode_Base", "TNode_Log", "TNode_Log", "Cond_Base", "TCond_Gate", "Cond_Base" }, creator.transform.Cast<Transform>().Select(t => t.name));
		GameplayNode root = (GameplayNode)creator.ActionTree.GetRootNode();
		Assert.IsType<ANode_Base>(root.GetActionNode());
		Assert.Equal(new[] { 0, 1, 2 }, new[] { root._leftNotifies, LeftNotifies(mid), LeftNotifies(end) });
		Assert.Same(mid, gate.GetNode());
		// A condition is placed halfway between the node it watches and its target.
		Assert.Equal((mid.transform.position + end.transform.position) / 2f, gate.transform.position);
		creator.ActionTree.SetVisible(false);
		Assert.False(mid.visible || gate.IsVisible());
		creator.ActionTree.SetVisible(true);
		Assert.True(end.visible && gate.IsVisible());

		TNode_Log next = (TNode_Log)creator.CreateNode(typeof(TNode_Log));
		IActionCondition edge = creator.CreateConditionForNode(typeof(TCond_Gate), end);
		// A new condition is placed two units along -z from the node it watches.
		Assert.Equal(end.transform.position + Vector3.back * 2f, ((Component)edge).transform.position);
		creator.TryConnectEdge(next.transform.position + Vector3.up * 0.4f, edge, 0.25f);
		// Connecting the edge to next gives next one incoming edge.
		Assert.Equal(1, LeftNotifies(next));
		Assert.Same(next.GetComponent<GameplayNode>(), ((Component)edge).GetComponent<GameplayEdge>().GetTargetNode());
	}

	[Fact]
	public void ASceneTreeRunsWhileGameplayRunsActivatingEachNodeOnItsLastNotify()
	{
		Boot();
		BuildTree<SceneGameplayTreeCreator>();
		LoadTree();
		GameObject level = new GameObject("Level");
		level.AddComponent<LevelRoot>();
		Engine.RunFrame(1f / 30f);
		Engine.RunFrame(1f / 30f);
		Assert.True(mid.IsActivated());
		Assert.False(end.IsActivated());
		// Root's edge to end has fired but mid's gate is shut, so end still has one of its two
		// notifies left.
		Assert.Equal(1, LeftNotifies(end));
		Assert.True(mid.processed > 0);
		Assert.Equal(0, end.processed);

		gate.open = true;
		Engine.RunFrame(1f / 30f);
		Assert.True(end.IsActivated());
		Assert.True(end.processed > 0);

		int processed = mid.processed;
		Object.DestroyImmediate(level);
		// Destroying the level terminates every action and resets end's count to 2, and later
		// frames no longer process mid.
		Assert.True(mid.terminated && end.terminated);
		Assert.False(mid.GetComponent<GameplayNode>().IsActive());
		Assert.Equal(2, LeftNotifies(end));
		Engine.RunFrame(1f / 30f);
		Assert.Equal(processed, mid.processed);
	}

	[Fact]
	public void DryRunsFollowTheTreeOnCopiedFlags()
	{
		Boot();
		BuildTree<SceneGameplayTreeCreator>();
		IActionTree tree = creator.ActionTree;
		tree.Launch();
		gate.open = true;
		// CopyContext copies the state of each node, action and edge, so the fake checks below
		// work on the copies.
		TreeUtils.Traverse(tree.GetRootNode(), n => n.CopyContext(), a => ((ANode_Base)a).CopyContext(), e => e.CopyContext(), null, false);
		for (int pass = 0; pass < 3; pass++)
		{
			TreeUtils.Traverse(tree.GetRootNode(), null, null, e => e.FakeCheckCondition(), null, false);
		}
		Assert.True(end.IsFakeActivated());
		Assert.True(end.GetComponent<GameplayNode>().IsFakeActive());
		Assert.False(mid.IsActivated());
		Assert.False(end.GetComponent<GameplayNode>().IsActive());
		// The real state is untouched: mid never activated and end keeps both of its notifies.
		Assert.Equal(2, LeftNotifies(end));
	}
}
