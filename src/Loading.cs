using System;
using UnityEngine;

/// <summary>
/// The loading screen between scenes: it exists while a scene loads, until the scene's root reports
/// ready (Init_LevelRootReady); then it sends LoadingDoTap and goes. It keeps the mission it loaded
/// last.
/// </summary>
public class Loading : SingletonSpawningMonoBehaviour<Loading>
{
	public const string MAP_SCENE = "Map";

	/// <summary>
	/// The loaded scene's setup progress, from 0 to 1; set by the scene's root.
	/// </summary>
	public static Func<float> GetInitializationProgressDelegate;

	private bool _sceneReady;

	/// <summary>
	/// The mission loaded last.
	/// </summary>
	public static MissionData LoadedMission
	{
		get; private set;
	}

	/// <summary>
	/// Starts a mission: the mission's statistics start afresh, it is recorded as the last one
	/// played, and its scene loads.
	/// </summary>
	public static void LoadMission(MissionData missionData)
	{
		GameStatistic.Reset();
		GameStatisticAnalytics.LastPlayedMission = missionData;
		MainSingleton.LevelProgression.ReplaceLastProgressionStatistics(missionData);
		LoadedMission = missionData;
		LoadScene(missionData.GetSceneName());
	}

	public static void ReloadMission()
	{
		LoadMission(LoadedMission);
	}

	/// <summary>
	/// Back to the map after a mission.
	/// </summary>
	public static void LoadSceneAfterLevelFinished()
	{
		LoadScene(MAP_SCENE);
	}

	private static void LoadScene(string sceneName)
	{
		GetInitializationProgressDelegate = null;
		Instance._sceneReady = false;
		Application.LoadLevel(sceneName);
	}

	protected override void Awake()
	{
		base.Awake();
		GameMessenger.Subscribe(GameMessenger.Messages.Init_LevelRootReady, this);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		GameMessenger.Unsubscribe(GameMessenger.Messages.Init_LevelRootReady, this);
	}

	private void OnInit_LevelRootReady()
	{
		_sceneReady = true;
	}

	private void Update()
	{
		if (!_sceneReady)
		{
			return;
		}
		GameMessenger.Send(GameMessenger.Messages.LoadingDoTap);
		Destroy(gameObject);
	}
}
