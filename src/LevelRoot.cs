using System.Linq;
using UnityEngine;

/// <summary>
/// The root of a mission scene: the mission it plays (the one Loading loaded) and the blocking (a
/// stage of the level, scene content; the first by name is activated at the start) being played.
/// Gameplay starts once the level has started: the scene's mission script runs while it does, and the scene
/// reports ready to the loading screen.
/// </summary>
public class LevelRoot : SingletonMonoBehaviour<LevelRoot>
{
	private bool _isGameplayStarted;
	private IBlocking _currentBlocking;

	public static bool IsGameplayStarted
	{
		get { return Exists && Instance._isGameplayStarted; }
	}

	public static IBlocking CurrentBlocking
	{
		get { return Exists ? Instance._currentBlocking : null; }
		set { Instance._currentBlocking = value; }
	}

	public int CurrentBlockingIndex
	{
		get; set;
	}

	public bool IsLastBlocking
	{
		get; set;
	}

	public MissionData LoadedMissionData
	{
		get { return Loading.LoadedMission; }
	}

	private IActionTree _tree;

	/// <summary>
	/// Gameplay starts: the scene's mission script (the tree of the highest priority) is launched.
	/// </summary>
	private void Start()
	{
		_isGameplayStarted = true;
		Blocking first = FindObjectsOfType<Blocking>().OrderBy(b => b.name).FirstOrDefault();
		if (first != null)
		{
			first.Activate();
		}
		ITreeCreator creator = FindObjectsOfType<MonoBehaviour>().OfType<ITreeCreator>().OrderByDescending(c => c.Priority).FirstOrDefault();
		_tree = creator != null ? creator.ActionTree : null;
		if (_tree != null)
		{
			_tree.Launch();
		}
		GameMessenger.Send(GameMessenger.Messages.Init_LevelRootReady);
	}

	private void Update()
	{
		if (_tree != null)
		{
			_tree.Process();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (_tree != null)
		{
			_tree.Terminate();
		}
	}
}
