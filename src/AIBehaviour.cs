/*
 * Base component for AI units that tracks health, escape, surrender and activation flags, its
 * target classification and a list of burning affectors. OnSpawn resets the per-spawn state from
 * an EnemySetting, looks up the target name and creates a fresh affector list. OnPark stops and
 * destroys the affectors, sends AIParked and hands the unit to AIFactory.Free. CheckForDead sends
 * AIDied at most once per spawn, because only OnSpawn clears its flag. AddAffector either restarts
 * an existing burning affector or adds a new one and fires it with flame data adjusted by the
 * player's suit bonuses.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public abstract class AIBehaviour : MonoBehaviour
{
	/// <summary>
	/// Two behaviours are equal only when they are the same Unity object. The hash is taken from
	/// the same instance ID, so the two methods stay consistent for HashSet and Dictionary use.
	/// </summary>
	public class AIBehaviourCompared : IEqualityComparer<AIBehaviour>
	{
		public bool Equals(AIBehaviour a, AIBehaviour b)
		{
			return a.GetInstanceID() == b.GetInstanceID();
		}
		
		public int GetHashCode(AIBehaviour behaviour)
		{
			return behaviour.GetInstanceID().GetHashCode();
		}
	}
	
	/// <summary>
	/// Stays null until OnSpawn or AddAffector creates it. OnPark iterates it without a null check,
	/// so OnPark expects one of those to have run first.
	/// </summary>
	protected List<BaseAffector> _affectors;
	
	private IBlocking _parentBlocking;
	
	public float MaxHealth = 100;
	public bool  FromGlobalList;
	
	protected bool _majorUnit = true;
	
	public bool  Ally = false;

	protected bool _activated = false;
	public bool Activated
	{
		get
		{	
			return _activated;
		}
		set
		{	
			_activated = value;
		}
	}
	
	protected bool _escaped = false;
	public bool Escaped
	{
		get
		{	return _escaped;
		}
		set
		{	_escaped = value;
		}
	}
	
	protected bool _surrendered = false;
	public bool Surrendered
	{
		get
		{	
			return _surrendered;
		}
		set
		{	
			_surrendered = value;
		}
	}
		
	protected float _health = 0f;
	
	public IBlocking ParentBlocking
	{
		get
		{
			return _parentBlocking;
		}
		set
		{
			_parentBlocking = value;
		}
	}
	
	/// <summary>
	/// The base getter always returns null and the setter discards the value. Only an override can
	/// store a spawner.
	/// </summary>
	public virtual ISpawner SpawnObject
	{
		get
		{
			return null;
		}
		set
		{
		}
	}
	
	public bool MajorUnit
	{
		get
		{		
			return _majorUnit;
		}
		set
		{
			_majorUnit = value;
		}
	}

	private EnemyTargetType _enemyTargetType = EnemyTargetType.COMMON_TARGET;
	public EnemyTargetType enemyTargetType
	{
		get
		{
			return _enemyTargetType;
		}
		set
		{
			_enemyTargetType = value;
		}
	}

	/// <summary>
	/// RUNNING_TARGET and SPECIAL_TARGET both count as special. COMMON_TARGET and every other type
	/// do not.
	/// </summary>
	public bool IsSpecialTarget()
	{
		return _enemyTargetType == EnemyTargetType.RUNNING_TARGET || _enemyTargetType == EnemyTargetType.SPECIAL_TARGET;
	}
	
	private string _enemyTargetName = string.Empty;
	public string GetTargetName()
	{
		return _enemyTargetName;
	}

	/// <summary>
	/// The colour prefix from UIUtil is placed before the localized label: red "KILL ON SIGHT" for
	/// special targets, white "NOT A TARGET" for all others.
	/// </summary>
	public virtual string GetTargetInfo()
	{                                    
		return IsSpecialTarget() 
			? UIUtil.ToNGUIString(Color.red) + Zenmetor.Localization.Strings.GetString("KILL ON SIGHT")
			: UIUtil.ToNGUIString(Color.white) + Zenmetor.Localization.Strings.GetString("NOT A TARGET")
			; 
	}
	
	public virtual bool killedRight
	{
		get
		{
			return true;
		}
	}

	public virtual void SetActiveDefaultCollider(bool active)
	{
	}
	
	public virtual void OnSpawn(IBlocking parentBlocking, ISpawner parentSpawner, EnemySetting setting, bool prespawn)
	{
		_enemyTargetType = setting.EnemyTargetType;
		_escaped = false;
		_surrendered = false;
		// Asks for the singular form without localization, so the stored name is the raw config
		// text.
		_enemyTargetName = Singleton<AIConfiguration>.Instance.GetTargetName(setting, false, false);
		isDead = false;
		_cantBeTagged = true;

		// Health is not set here. _health keeps whatever value it had, or its initial 0.
		Activated = true;
		
		_affectors = new List<BaseAffector>();
	}

	public abstract TargetInfo PointThatEnemyWillAim();
	
	public abstract TargetInfo PointThatPlayerWillAim();

	bool _cantBeTagged = true;
	public void SetCanBeTagged(bool tagget)
	{
		_cantBeTagged = tagget;
	}
	
	public bool CantBeTagged()
	{
		return _cantBeTagged;
	}
	
	private bool isDead = false;
	
	/// <summary>
	/// The isDead flag makes repeated calls send AIDied only once, until OnSpawn clears the flag
	/// again.
	/// </summary>
	protected void CheckForDead()
	{
		if (!isDead)
		{
			isDead = true;
			GameMessenger.Send(GameMessenger.Messages.AIDied, this);
		}
	}
	
	public virtual void OnPark()
	{
		foreach(BaseAffector af in _affectors)
		{
			af.StopAffector();
			// Each affector is a component on this GameObject. Destroying it removes it, and the
			// Clear below then empties the list for the next spawn.
			Destroy(af);
		} 
		_affectors.Clear();
		
		GameMessenger.Send(GameMessenger.Messages.AIParked, this);
		AIFactory.Free(this);
	}
	
	public float Health
	{
		get
		{
			return _health;
		}
	}
	
	public float HealthPercentage
	{
		get
		{
			return Health / MaxHealth;
		}
	}
	
	/// <summary>
	/// Only zeroes health, which makes IsAlive false. It does not call CheckForDead, so no AIDied
	/// message is sent.
	/// </summary>
	public void RemoveHealth()
	{
		_health = 0;
	}
	
	public string GetId()
	{
		// The name must contain "(". The id is the text before the first one, so "Soldier(Clone)"
		// gives "Soldier".
		return this.name.Substring(0,this.name.IndexOf("("));
	}
	
	public virtual bool IsAlive
	{
		get
		{
			return _health > 0;
		}
	}
	
	public virtual Vector3 GetHintPosition()
	{
		return Vector3.zero;
	}
	
	public virtual void Activate()
	{
		Activated = true;
	}
	
	public virtual bool IsOnCurrentBlocking()
	{
		// A unit with no parent blocking counts as current everywhere.
		return ParentBlocking == null || LevelRoot.CurrentBlocking == ParentBlocking;
	}
	
	public virtual bool WillDead(HitDescriptor hitDescriptor)
	{
		// A hit exactly equal to the remaining health is lethal: with health 30, damage 30 returns
		// true.
		return hitDescriptor.damage >= Health;
	}
	
	public virtual bool CanApplyHit(HitDescriptor hitDescriptor)
	{
		return true;
	}
	
	public virtual void SetPause(bool pause)
	{
	}
	
	public bool HasAffector(AffectorType afType)
	{
		if (_affectors == null)
			return false;
		
		// Takes the first affector of the requested type. It counts only if it is a
		// BurningAffector that is currently playing.
		var af = _affectors.Find(a => a.affectorType == afType) as BurningAffector;
		
		return af != null && af.IsAffectorPlay();
	}
	
	public void AddAffector(WeaponFlameData flamethrowerData, HitDescriptor hitDescriptor)
	{
		if (_affectors == null)
		{
			_affectors = new List<BaseAffector>();
		}

		var af = _affectors.Find(a => a.affectorType == flamethrowerData.GetAffectorType()) as BurningAffector;
		// A burning affector of this type is restarted rather than stacked, so the unit keeps at
		// most one per affector type.
		if (af != null)
		{
			af.Reset();
			return;
		}

		af = gameObject.AddComponent<BurningAffector>();
		af.Init(this);
		_affectors.Add(af);
		
		BurnProjectileLaunchParameters bPLP = new BurnProjectileLaunchParameters();
		bPLP.selfDamage								   
			= flamethrowerData.immolateDamage;
		bPLP.aoe									   
			= flamethrowerData.immolatePlagueAOE;
		bPLP.duration								   
			= flamethrowerData.immolateDuration;
		bPLP.plagueDamage							  
			= flamethrowerData.immolatePlagueDamage;
		bPLP.plagueDuration							                
			= flamethrowerData.immolatePlagueDuration;
		bPLP.plagueChance							     
			= flamethrowerData.immolatePlagueChance;
		bPLP.WeaponType								
			= hitDescriptor.weaponType;
		bPLP.Owner									         
			= hitDescriptor.projectileOwner;
		
		// Suit bonuses apply only when MainSingleton exists. Without it the raw flame data is
		// used.
		if (MainSingleton.Exists)
		{
			int suitBonus		        
				= MainSingleton.PlayerData.GetSuitBonus(SuitAttributeType.FLAMETHROWER_IMMOLATION_CHANCE);
			
			if (suitBonus > 0)
			{
				// The chance bonus is added as given: a chance of 20 with bonus 5 becomes 25.
				bPLP.plagueChance += suitBonus;
			}
			
			suitBonus					   
				= MainSingleton.PlayerData.GetSuitBonus(SuitAttributeType.FLAMETHROWER_IMMOLATION_DURATION);
			
			if (suitBonus > 0)
			{
				// The duration bonus is a percentage: bonus 25 turns a plague duration of 4 into 4
				// * 1.25 = 5.
				bPLP.plagueDuration *= (1f + suitBonus / 100f);
			}
		}
		
		af.Fire(bPLP);
	}
	
	public virtual Transform BurningTransform()
	{
		return transform;
	}
}
