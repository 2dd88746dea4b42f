/*
 * Keeps every other MonoBehaviour on this object and its children disabled until LevelRoot reports
 * that gameplay has started. At that point it enables them and disables itself, so the switch
 * happens once. Start adds one to the major_enemy_total statistic.
 */
using UnityEngine;

public class StageIndependentGameplayObject : MonoBehaviour
{
	private void Awake()
	{
		var scripts = GetComponentsInChildren<MonoBehaviour>();
		foreach (var script in scripts)
		{
			if (script != this)
			{
				script.enabled = false;
			}
		}
	}

	private void Start()
	{
		GameStatistic.AddValue("major_enemy_total", 1);
	}

    private void Update()
	{
		if (LevelRoot.IsGameplayStarted)
		{
			var scripts = GetComponentsInChildren<MonoBehaviour>();
			foreach (var script in scripts)
			{
				if (script != this)
				{
					script.enabled = true;
				}
				else
				{
					script.enabled = false;
				}
			}
		}
	}
}
