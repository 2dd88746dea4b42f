using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mission script action as a level would hold: it counts its frames and keeps its dummies.
/// </summary>
public class TNode_Log : ANode_Base
{
	public int hp;
	public int processed;
	public bool terminated;
	public List<GameObject> dummies = new List<GameObject>();

	public bool visible
	{
		get { return _visible; }
	}

	public override void Process()
	{
		processed++;
	}

	public override void Terminate()
	{
		terminated = true;
	}

	public override List<GameObject> GetAllDummies()
	{
		return dummies;
	}
}

/// <summary>
/// A condition that holds once opened, watching its owner's action.
/// </summary>
public class TCond_Gate : Cond_Base<ANode_Base>
{
	public bool open;
	public ANode_Base node;

	public override void Init(ANode_Base node)
	{
		this.node = node;
	}

	public override ANode_Base GetNode()
	{
		return node;
	}

	public override bool Check()
	{
		return open;
	}
}

/// <summary>
/// A level's tree creator that keeps a list of scene objects (dummies) for its refs.
/// </summary>
public class TStorageCreator : RefsGameplayTreeCreator
{
	public List<GameObject> stored = new List<GameObject>();

	class Storage : IDummiesStorage
	{
		public List<GameObject> list;

		public bool TryAddGameplayRef(GameObject dummy)
		{
			if (list.Contains(dummy))
			{
				return false;
			}
			list.Add(dummy);
			return true;
		}

		public void AddRangeToList(List<GameObject> all)
		{
			all.AddRange(list);
		}
	}

	public override List<IDummiesStorage> GetStorages()
	{
		return new List<IDummiesStorage> { new Storage { list = stored } };
	}
}
