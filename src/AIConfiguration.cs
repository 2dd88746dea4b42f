/*
 * Singleton that loads the enemy, vehicle, human, target-name and vehicle-sitter configs on first
 * access and caches them. ResetConfigs drops all five caches so the next access reloads them.
 * EnemiesPoolData builds a spawn pool of EnemySetting entries from squads, destruction IDs or tank
 * infos, and ApplySpecialParams then marks consecutive entries of that pool as special targets.
 * The Tune methods copy parameters and loaded resources from these configs onto a GameObject's
 * components and rename the object to the id used.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Zenmetor.Localization;

public class AIConfiguration : Singleton<AIConfiguration>
{
	private EnemiesConfig _enemiesConfig;
	public EnemiesConfig EnemiesConfig
	{
		get
		{
			if (_enemiesConfig == null)
			{
				_enemiesConfig = EnemiesConfig.LoadInstance();
				// Every loaded enemy setting is forced to COMMON_TARGET. Special target types come
				// only from ApplySpecialParams, which works on clones in a pool.
				foreach (var enemySetting in _enemiesConfig.items)
				{ 
					enemySetting.EnemyTargetType = EnemyTargetType.COMMON_TARGET;
				}
			}

			return _enemiesConfig;
		}
	}
	
	private VehiclesConfig _vehiclesConfig;
	public VehiclesConfig VehiclesConfig
	{
		get
		{
			if (_vehiclesConfig == null)
			{
				_vehiclesConfig = VehiclesConfig.LoadInstance();
			}
			
			return _vehiclesConfig;
		}
	}

	private HumansConfig _humansConfig;
	public HumansConfig HumansConfig
	{
		get
		{
			if (_humansConfig == null)
			{
				_humansConfig = HumansConfig.LoadInstance();
			}
			
			return _humansConfig;
		}
	}

	private EnemyTargetNamesConfig _enemyTargetNamesConfig;
	public EnemyTargetNamesConfig EnemyTargetNamesConfig
	{
		get
		{
			if (_enemyTargetNamesConfig == null)
			{
				// Read from the EnemyTargetNames.xml config through Utils and cached until
				// ResetConfigs.
				_enemyTargetNamesConfig = Utils.DeserializeObjectFromConfigs<EnemyTargetNamesConfig>("EnemyTargetNames.xml");
			}			
			
			return _enemyTargetNamesConfig;
		}		
	}

	private EnemyVehicleSitters _enemyVehicleSitters;
	public EnemyVehicleSitters EnemyVehicleSitters
	{
		get
		{
			if (_enemyVehicleSitters == null)
			{
				_enemyVehicleSitters = Utils.DeserializeObjectFromConfigs<EnemyVehicleSitters>("EnemyVehicleSitters.xml");
			}	
			
			return _enemyVehicleSitters;
		}
	}

    public AIHumanParameters GetHumanParameters(string humanId)
    {
        // Returns null when no human entry has this id.
        return HumansConfig.items.Find(p => p.humanId == humanId);
    }

    public VehicleParameters GetVehicleParameters(string vehicleId)
    {
        return VehiclesConfig.items.Find(p => p.VehicleID == vehicleId);
    }

    public struct EnemiesPoolData
    {
        public List<EnemySetting> EnemySettings;

		/// <summary>
		/// Replaces any earlier pool. inSquadCount caps the whole pool, not each squad. For
		/// example, squads A and B with 3 and 2 region matches and inSquadCount 4 give all 3 from A
		/// and 1 from B.
		/// </summary>
		public void AddSquads(List<string> squadIDs, int inSquadCount, bool randomize)
		{
            EnemySettings = new List<EnemySetting>();

			for(int i=0;i<squadIDs.Count;++i)
			{
				// Candidates must belong to both this squad and the current region, so squads with
				// no entry in the region add nothing.
				var arrEnemyPrefs = Singleton<AIConfiguration>.Instance.EnemiesConfig.items.FindAll(e => e.SquadId == squadIDs[i] && RegionsHelper.GetCurrentRegion() == e.RegionID);
				
				while(EnemySettings.Count < inSquadCount && 0 < arrEnemyPrefs.Count)
				{
					// Without randomize, index 0 is taken each time, so entries come in config
					// order.
					var enemySetting = arrEnemyPrefs[randomize ? UnityEngine.Random.Range(0, arrEnemyPrefs.Count) : 0];
					// Clones are stored, so later edits to the pool do not touch the cached
					// config.
					EnemySettings.Add(enemySetting.Clone());
					// Removing the chosen entry prevents it from being picked twice within one
					// squad.
					arrEnemyPrefs.Remove(enemySetting);
				}
			}
		}
		
		/// <summary>
		/// Replaces any earlier pool with one bare setting per id, where only EnemyID is set.
		/// Duplicate ids give duplicate entries.
		/// </summary>
		public void AddDestructions(List<string> destructionIDs)
		{	
			EnemySettings = new List<EnemySetting>();
			
			for(int i = 0; i < destructionIDs.Count; i++)
			{
				EnemySettings.Add(
			    	new EnemySetting()
					{
						EnemyID = destructionIDs[i]
					});
			}
		}
		
		public void AddPoolByTankInfo(List<TankInfo> tInfos)
		{
            EnemySettings = new List<EnemySetting>();
			
			for(int i = 0; i < tInfos.Count; ++i)
			{
				var vParams = Singleton<AIConfiguration>.Instance.VehiclesConfig.items.Find(e => e.VehicleID.Equals(tInfos[i].TankID));
				var vSitIDs = tInfos[i].VehicleSlotIDs;
				// Walks backwards so that RemoveAt does not shift entries that are still to be
				// checked.
				for(int j = vSitIDs.Count - 1; 0 <= j; --j)
				{
					var vSitter = Singleton<AIConfiguration>.Instance.EnemyVehicleSitters.items.Find(s => s.RegionID == RegionsHelper.GetCurrentRegion() && s.SitterID == vSitIDs[j]);
					// A slot is kept only if the current region has a sitter with that id and the
					// vehicle's DummyNames contains that sitter's dummy. Every other slot is
					// removed.
					if (null != vSitter && null != vParams && null != vParams.DummyNames && vParams.DummyNames.Contains(vSitter.Dummy)) continue;
					vSitIDs.RemoveAt(j);
				}
               
                EnemySettings.Add(
			    	new EnemySetting()
					{
						EnemyID = tInfos[i].TankID,
						EnemyAI = tInfos[i].TankAI,
						MaxSpeed = tInfos[i].MaxSpeed,
						SpawnTimeout = tInfos[i].SpawnTimeout,
						AddSpawnTimeout = tInfos[i].AddSpawnTimeout,
						EnemyTargetType = EnemyTargetType.COMMON_TARGET,
						VehicleSlotIDs = vSitIDs
					});
			}
		}
		
        /// <summary>
        /// Gives consecutive blocks of the pool to each entry in order. With counts [2, 0, 3] on
        /// four settings, entries 0 and 1 take the first params, the zero entry is skipped, and
        /// entries 2 and 3 take the third params, which is cut short by the end of the pool.
        /// Settings after the last block keep their values.
        /// </summary>
        public void ApplySpecialParams(List<SpecialParams> specialParams)
        {
            int currentIndex = 0;
            for (int i = 0; i < specialParams.Count; i++)
            {
                int targetCount = specialParams[i].targetCount;
                if (targetCount > 0)
                {
                    int j = currentIndex;
                    for (; j < targetCount + currentIndex && j < EnemySettings.Count; ++j)
                    {
                        EnemySettings[j].EnemyTargetType = specialParams[i].targetType;
                        EnemySettings[j].EnemyTargetNameID = specialParams[i].targetNameID;
						EnemySettings[j].NeedKillToPart = specialParams[i].partOfBodyWoundedType;
                    }

                    // The next block starts where this one stopped, which may be before the
                    // intended end if the pool ran out.
                    currentIndex = j;
                }
            }
        }
    }
	
	public void TuneAIHumanByParameters(GameObject go, string humanId)
    {
        AIHumanParameters hParams = GetHumanParameters(humanId);

        // The model, scale, destroyed model, health and params all come from the human entry with
        // this id.
        go.GetComponent<AIModel>().Model = ResourcesManager.Load<GameObject>(hParams.modelName);
        
        if (go.GetComponent<AIModel>().Model)
        {
            go.GetComponent<AIModel>().Model.transform.localScale 
				= Vector3.one * Random.Range(hParams.MinScaleInCentimeters, hParams.MaxScaleInCentimeters) / 180;
        }
        go.GetComponent<AIModel>().DestroyedModel = ResourcesManager.Load<GameObject>(hParams.destroyedModelName);
		go.GetComponent<AIBehaviour>().MaxHealth = hParams.MaxHealth;

        go.GetComponent<AIHumanBehaviour_Wrapper>().Params = hParams;

        // Renaming to the id makes the object name match its config entry.
        go.name = humanId;
	}
	
	public void TuneDestructionByParameters(GameObject go, string destructionId)
    {
        VehicleParameters dParams = GetVehicleParameters(destructionId);

        // The behaviour component is added if it is missing, so any object can be configured as a
        // destruction.
        var destructionBehaviour = Util.GetOrAddComponent<AIDestructionBehaviour>(go);
        if (destructionBehaviour != null)
        {
            destructionBehaviour.MaxHealth  = dParams.MaxHealth;
            destructionBehaviour.HintUpPosition = dParams.HintUpPosition;
            destructionBehaviour.AnihilateEffect  = ResourcesManager.Load<GameObject>(dParams.ExplosionModelPath);
            destructionBehaviour.ExplosionDamage = dParams.ExplosionDamage;
            destructionBehaviour.ExplosionRadius = dParams.ExplosionRadius;
			
			// A default single destruction level, which swaps in the destroyed model, is built
			// only when none is configured. Existing levels are left untouched.
			if(destructionBehaviour.Destructions == null || destructionBehaviour.Destructions.Length == 0)
			{
				destructionBehaviour.Destructions = new LevelOfDestruction[1];
				destructionBehaviour.Destructions[0] = new LevelOfDestruction();
	            destructionBehaviour.Destructions[0].DoReplaceModel = true;
	            destructionBehaviour.Destructions[0].DoClearPart    = false;
	            
				destructionBehaviour.Destructions[0].ReplaceObject  = ResourcesManager.Load<GameObject>(dParams.DestroyedModelPath);
			}
        }
	}
	
	public void TuneVehicleByParameters(GameObject go, string vehicleId)
    {
        VehicleParameters vParams = GetVehicleParameters(vehicleId);

        // Each component is configured only if it is present on the object, so vehicles can lack
        // any of them.
        AITankBehaviour_Wrapper behaviour = go.GetComponent<AITankBehaviour_Wrapper>();
        if (behaviour != null)
        {
            VehicleParameters.VehicleBehaviourParameters bParams = vParams.BehaviourParameters;
            behaviour.Explosion = ResourcesManager.Load<GameObject>(bParams.ExplosionModelPath);
            behaviour.MaxHealth = bParams.MaxHealth;
            behaviour.Ally      = bParams.Ally;
        }

        AITankModel model = go.GetComponent<AITankModel>();
        if (model != null)
        {
            model.Model = ResourcesManager.Load<GameObject>(vParams.ModelParameters.ModelPath);
            if (model.Model.animation != null)
            {
                model.Model.animation.playAutomatically = false;
            }
            model.DestroyedModel = ResourcesManager.Load<GameObject>(vParams.ModelParameters.DestroyedModelPath);
            model.alignPoints    = Vector3S.Parse(vParams.ModelParameters.AlignPoints);
        }

        GunTankWeaponBehaviour gunWeaponBehaviour = go.GetComponent<GunTankWeaponBehaviour>();
        if (gunWeaponBehaviour != null)
        {
            gunWeaponBehaviour.WeaponOwner = vParams.GunWeaponParameters.WeaponOwner;
            // Weapons whose owner is DUMMIES_WEAPON keep their owner but get no muzzle flash,
            // shooting or exhaust effects.
            if (gunWeaponBehaviour.WeaponOwner != ProjectileOwner.DUMMIES_WEAPON)
            {
                gunWeaponBehaviour.MuzzleFlashModel = ResourcesManager.Load<GameObject>(vParams.GunWeaponParameters.MuzzleFlashModelPath);
                gunWeaponBehaviour.ShootingEffect   = ResourcesManager.Load<GameObject>(vParams.GunWeaponParameters.ShootingEffectModelPath);
                gunWeaponBehaviour.ExhaustEffect    = ResourcesManager.Load<GameObject>(vParams.GunWeaponParameters.ExhaustEffectModelPath);
            }
        }

        MachineGunTankWeaponBehaviour machinGunWeaponBehaviour = go.GetComponent<MachineGunTankWeaponBehaviour>();
        if (machinGunWeaponBehaviour != null)
        {
            machinGunWeaponBehaviour.WeaponOwner = vParams.MachineGunWeaponParameters.WeaponOwner;
            if (machinGunWeaponBehaviour.WeaponOwner != ProjectileOwner.DUMMIES_WEAPON)
            {
                machinGunWeaponBehaviour.WeaponOwner = vParams.MachineGunWeaponParameters.WeaponOwner;
                machinGunWeaponBehaviour.MuzzleFlashModel = ResourcesManager.Load<GameObject>(vParams.MachineGunWeaponParameters.MuzzleFlashModelPath);
                machinGunWeaponBehaviour.ShootingEffect   = ResourcesManager.Load<GameObject>(vParams.MachineGunWeaponParameters.ShootingEffectModelPath);
                machinGunWeaponBehaviour.ExhaustEffect    = ResourcesManager.Load<GameObject>(vParams.MachineGunWeaponParameters.ExhaustEffectModelPath);
            }
        }

        go.name = vehicleId;
	}

    public string GetTargetName(EnemySetting setting, bool plural, bool localize)
    {
		EnemyTargetName item = null;
		// The name is looked up by EnemyTargetNameID first and falls back to EnemyID. The result
		// is an empty string when neither matches.
		if (!string.IsNullOrEmpty(setting.EnemyTargetNameID))
		{
			item = EnemyTargetNamesConfig.items.Find(it => it.EnemyID.Equals(setting.EnemyTargetNameID));
		}
		if (null == item) item = EnemyTargetNamesConfig.items.Find(it => it.EnemyID.Equals(setting.EnemyID));
        var names = string.Empty;
		
        if (item != null)
        {
			// Each part is localized separately when requested, before any joining.
			System.Func<string, string> funcLocalizeIfNeed = str => localize ? Strings.GetString(str) : str;
			
            if (plural)
            {
                // Uses EnemyNamePlural if it is set. Otherwise the name and type plural are joined
                // with a space, so "Red" and "Tanks" give "Red Tanks".
                names = !string.IsNullOrEmpty(item.EnemyNamePlural) ? funcLocalizeIfNeed(item.EnemyNamePlural) : funcLocalizeIfNeed(item.EnemyName) + " " + funcLocalizeIfNeed(item.EnemyTypePlural);
            }
            else
            {
                names = funcLocalizeIfNeed(item.EnemyName);
            }
        }
        return names;
    }
	
	/// <summary>
	/// After this, the next access to each config property loads it again.
	/// </summary>
	public void ResetConfigs()
	{
		_humansConfig = null;
		_vehiclesConfig = null;
		_enemiesConfig = null;
		_enemyTargetNamesConfig = null;
		_enemyVehicleSitters = null;
	}
	
	/// <summary>
	/// Recomputed on each access for the current region. A VehicleType of false marks a destruction
	/// and true marks a tank, as TankIDs below shows.
	/// </summary>
	public List<string> DestructionIDs
	{
		get
		{
			return VehiclesConfig.items
				.Where(vehicle => vehicle.VehicleType == false && vehicle.Region == RegionsHelper.GetCurrentRegion())
					.Select(vehicle => vehicle.VehicleID)
						.ToList();
		}
	}
	
	public List<string> TankIDs
	{
		get
		{
			return VehiclesConfig.items
				.Where(vehicle => vehicle.VehicleType == true && vehicle.Region == RegionsHelper.GetCurrentRegion())
					.Select(vehicle => vehicle.VehicleID)
						.ToList();
		}
	}
}
