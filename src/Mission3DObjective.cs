/*
 * Turns child cameras and AIHuman3DObjective markers into stored transform snapshots, then uses
 * them to frame a shot and spawn enemies. Show first collapses the children; later calls find none
 * and keep the stored lists. It applies the first camera snapshot, spawns one enemy per human slot
 * and can seat sitters in tanks. Every spawned behaviour is recorded so that Hide can park it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CameraData : TransformData
{
	public string name;

	public float FOV;

	public CameraData(Transform transform) : base(transform)
	{
		this.name = transform.name;
		// FOV stays 0 for transforms without a Camera, as with the human markers.
		if (transform.GetComponent<Camera>())
		{
			this.FOV = transform.GetComponent<Camera>().fieldOfView;
		}
	}
}

public class Mission3DObjective : MonoBehaviour
{
	public List<CameraData> _camerasTransformDatas = new List<CameraData>();

	public List<CameraData> _humansTransformDatas = new List<CameraData>();

	private List<AIBehaviour> _spawnedBehs = new List<AIBehaviour>();

	private List<CameraData> Children2CamerasTransformDatas<T>() where T : Component
	{
		List<T> components = new List<T>(base.gameObject.GetComponentsInChildren<T>(true));
		// Sorting by name fixes the order that pairs human slots with enemy ids.
		components.Sort((T a, T b) => a.name.CompareTo(b.name));
		List<CameraData> datas = new List<CameraData>();
		foreach (T component in components)
		{
			datas.Add(new CameraData(component.transform));
		}
		return datas;
	}

	public void Collapse()
	{
		// With no children there is nothing to capture, and the lists from an earlier collapse are
		// kept.
		if (base.transform.childCount == 0)
		{
			return;
		}
		this._camerasTransformDatas = this.Children2CamerasTransformDatas<Camera>();
		this._humansTransformDatas = this.Children2CamerasTransformDatas<AIHuman3DObjective>();
		Utils.DestroyChildren(this);
	}

	public void Show(string[] enemyIds, string[] sitters)
	{
		this.Collapse();
		if (this._camerasTransformDatas.Count > 0)
		{
			SingletonMonoBehaviour<CameraRoot>.Instance.SetCameraData(this._camerasTransformDatas[0]);
		}
		if (enemyIds == null)
		{
			return;
		}
		for (int i = 0; i < enemyIds.Length; i++)
		{
			// Enemy ids beyond the number of human slots are skipped.
			if (i < this._humansTransformDatas.Count)
			{
				AIBehaviour aibehaviour = AIFactory.Spawn(enemyIds[i]);
				CameraData cameraData = this._humansTransformDatas[i];
				aibehaviour.OnSpawn(null, null, new EnemySetting(), false);
				aibehaviour.transform.position = cameraData.Position;
				aibehaviour.transform.rotation = cameraData.Rotation;
				this._spawnedBehs.Add(aibehaviour);
				if (aibehaviour as AITankBehaviour_Wrapper)
				{
					if (sitters != null)
					{
						AITankBehaviour_Wrapper tank = aibehaviour as AITankBehaviour_Wrapper;
						tank.InitVehicleSlots();
						tank.NeedSkipInitModel = true;
						for (int j = 0; j < tank.vehicleParameters.HumanSlots.Count; j++)
						{
							// Sitter j takes seat j only while j is within the slot, sitter and
							// seat counts.
							if (j < sitters.Length && j < tank.VehicleSits.Count)
							{
								// The sitter entry is matched by the current region and the sitter
								// id.
								EnemyVehicleSitter enemyVehicleSitter = Singleton<AIConfiguration>.Instance.EnemyVehicleSitters.items.Find((EnemyVehicleSitter s) => s.RegionID == RegionsHelper.GetCurrentRegion() && s.SitterID == sitters[j]);
								// From here aibehaviour refers to the sitter; the tank stays in
								// tank and is already recorded.
								aibehaviour = AIFactory.Spawn(enemyVehicleSitter.EnemyID);
								aibehaviour.OnSpawn(null, null, new EnemySetting(enemyVehicleSitter), false);
								(aibehaviour as AIHumanBehaviour_Wrapper).CurrentFP = tank.VehicleSits[j];
								(aibehaviour as AIHumanBehaviour_Wrapper).StateMachine.ChangeState(new Normandy.AIHuman.AIHumanState_SitIntoVehicle(tank.vehicleParameters.HumanSlots[j]));
								this._spawnedBehs.Add(aibehaviour);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Parks every spawned behaviour and forgets them.
	/// </summary>
	public void Hide()
	{
		foreach (AIBehaviour aibehaviour in this._spawnedBehs)
		{
			aibehaviour.OnPark();
		}
		this._spawnedBehs.Clear();
	}
}
