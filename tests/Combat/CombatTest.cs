/*
 * Base for combat tests: starts a mission with this fixture's blocking as the current and last
 * one. It also offers helpers that spawn soldiers bound to that blocking, plain collider boxes,
 * resource prefabs and message counters.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Combat tests: a mission scene loaded from the map, with the few objects its level would hold.
/// </summary>
public abstract class CombatTest : MissionTest
{
	/// <summary>
	/// Records the hits its object gets.
	/// </summary>
	protected class HitLog : MonoBehaviour
	{
		public readonly List<HitDescriptor> hits = new List<HitDescriptor>();

		void OnHit(HitDescriptor hit)
		{
			hits.Add(hit);
		}
	}

	/// <summary>
	/// Counts a message.
	/// </summary>
	protected class Counter
	{
		/// <summary>
		/// Count subscribes a Counter to a single message, so this holds how many times that
		/// message was delivered.
		/// </summary>
		public int count;
		/// <summary>
		/// Set only by the handlers that carry an argument: the dying unit for AIDied, and the
		/// completed flag for PlayerCompleteDistortWeapon.
		/// </summary>
		public object last;

		void OnFinishPeaceTime()
		{
			count++;
		}

		void OnAIDied(AIBehaviour unit)
		{
			count++;
			last = unit;
		}

		void OnAIParked()
		{
			count++;
		}

		void OnPlayerFallen()
		{
			count++;
		}

		void OnPlayerFinishedRevive()
		{
			count++;
		}

		void OnPlayerStartDistortWeapon()
		{
			count++;
		}

		void OnPlayerCompleteDistortWeapon(bool completed)
		{
			count++;
			last = completed;
		}
	}

	/// <summary>
	/// Shared by StartLevel and Soldier, so the level and every spawned soldier refer to the same
	/// blocking.
	/// </summary>
	protected TestBlocking blocking = new TestBlocking();

	/// <summary>
	/// Loads the mission first, then installs blocking as the current blocking and marks it as the
	/// last one.
	/// </summary>
	protected void StartLevel()
	{
		StartMission("r1_story_rifle_1");
		LevelRoot.CurrentBlocking = blocking;
		LevelRoot.Instance.IsLastBlocking = true;
	}

	protected static Counter Count(GameMessenger.Messages message)
	{
		Counter counter = new Counter();
		GameMessenger.Subscribe(message, counter);
		return counter;
	}

	/// <summary>
	/// Spawns from the soldier enemy setting, places the unit, binds it to blocking, and attaches a
	/// HitLog so tests can read its hits.
	/// </summary>
	protected AIHumanBehaviour_Wrapper Soldier(Vector3 position)
	{
		EnemySetting setting = new EnemySetting { EnemyID = "soldier" };
		AIHumanBehaviour_Wrapper soldier = (AIHumanBehaviour_Wrapper)AIFactory.Spawn(setting);
		soldier.transform.position = position;
		soldier.OnSpawn(blocking, null, setting, false);
		soldier.gameObject.AddComponent<HitLog>();
		return soldier;
	}

	/// <summary>
	/// A named object with a BoxCollider, placed on the given layer at the given position.
	/// </summary>
	protected static GameObject Box(string name, int layer, Vector3 position)
	{
		GameObject box = new GameObject(name);
		box.layer = layer;
		box.transform.position = position;
		box.AddComponent<BoxCollider>();
		return box;
	}

	/// <summary>
	/// Loads the resource as a GameObject and returns its T component.
	/// </summary>
	protected static T Prefab<T>(string path) where T : Component
	{
		return ((GameObject)Resources.Load(path)).GetComponent<T>();
	}
}
