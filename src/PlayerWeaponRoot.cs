/*
 * Singleton that owns the player's active weapon behaviour and exposes static queries about it. On
 * the PlayerStartArriveToVP message, it installs the weapon for the current blocking's weapon
 * type, or the mission's trial weapon when one is set, and reloads its clip. Installing creates a
 * behaviour through WeaponFactory, kills the previous one and broadcasts WeaponInstalled; the
 * weapon data then has its parameters adjusted for difficulty. Most static getters fall back to 0,
 * "unknown", NONE or false when the singleton, behaviour or the data they check is missing.
 * IsCurrentWeapon, IsUsedTankWeapon and IsUsedRailWeapon read the current weapon directly.
 */
using System;
using UnityEngine;

/// <summary>
/// Контроллер за оръжията на играча.
/// </summary>
public class PlayerWeaponRoot :  SingletonMonoBehaviour<PlayerWeaponRoot> {
    private PlayerWeaponData  _currentWeapon  = null;
    private PlayerWeaponBehaviour _currentWeaponBehaviour = null;
    private bool _isAdditionalWeapon = false;

    /// <summary>
    /// Matches by Id, so a different data object with the same Id counts as current. An installed
    /// weapon is required.
    /// </summary>
    public static bool IsCurrentWeapon(PlayerWeaponData weapon) {
        return SingletonMonoBehaviour<PlayerWeaponRoot>.Instance._currentWeapon.Id == weapon.Id;
    }

    public static PlayerWeaponBehaviour CurrentWeaponBehaviour
    { 
        get
        {
            return SingletonMonoBehaviour<PlayerWeaponRoot>.Exists
				? SingletonMonoBehaviour<PlayerWeaponRoot>.Instance._currentWeaponBehaviour
				: null;
        }
    }

    public static bool IsAdditionalWeapon
    { 
        get
        {
			return SingletonMonoBehaviour<PlayerWeaponRoot>.Instance != null && SingletonMonoBehaviour<PlayerWeaponRoot>.Instance._isAdditionalWeapon;
        }
    }
	
	private void SetCurrentWeapon()
	{
		InstallCurrentWeaponByType(LevelRoot.CurrentBlocking.GetParameters().WeaponType);
		// Runs after the install, so CurrentWeaponBehaviour already refers to the new weapon whose
		// clip is reloaded.
		CurrentWeaponBehaviour.BaseWeaponData.WeaponClip.Reload();
	}
	
	void OnPlayerStartArriveToVP ()
	{
		SetCurrentWeapon();
	}

	public static PlayerWeaponData GetCurrentWeaponByType(WeaponType waponType)
	{
		return MainSingleton.PlayerData.GetWeaponDataForType(waponType);
	}
	
	public static void InstallCurrentWeaponByType(WeaponType waponType)
	{
		if (SingletonMonoBehaviour<PlayerWeaponRoot>.Exists)
		{
			// A non-empty TrialWeapon id from the loaded mission overrides the lookup by type.
			if (String.IsNullOrEmpty(SingletonMonoBehaviour<LevelRoot>.Instance.LoadedMissionData.TrialWeapon))
			{ 
				MainSingleton.PlayerData.CurrentWeapon = GetCurrentWeaponByType(waponType);
			}
			else 
			{
				MainSingleton.PlayerData.CurrentWeapon = Singleton<WeaponManager>.Instance.GetWeaponById(SingletonMonoBehaviour<LevelRoot>.Instance.LoadedMissionData.TrialWeapon);
			}
			// Without a PlayerWeaponRoot instance the whole call is skipped and PlayerData is left
			// unchanged.
			SingletonMonoBehaviour<PlayerWeaponRoot>.Instance.InstallWeapon(MainSingleton.PlayerData.CurrentWeapon);
		}
	}
	
	void Start ()
	{
        GameMessenger.Subscribe(GameMessenger.Messages.PlayerStartArriveToVP, this);    
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();

        DestroyCurrentWeapon();
        GameMessenger.Unsubscribe(GameMessenger.Messages.PlayerStartArriveToVP, this);
    }

    private void DestroyCurrentWeapon()
    {
        if (_currentWeaponBehaviour != null)
        {
            WeaponFactory.Kill(_currentWeaponBehaviour);
        }

        _currentWeaponBehaviour = null;
    }

    public void InstallWeapon(PlayerWeaponData weaponData) {
        // If the factory result is not a PlayerWeaponBehaviour, the cast gives null, and the
        // private overload then kills the current behaviour and leaves none installed.
        var creatingWeapon = WeaponFactory.Create(weaponData) as PlayerWeaponBehaviour;
        InstallWeapon(creatingWeapon);

        // This is assigned after WeaponInstalled has been sent, so a listener calling
        // IsCurrentWeapon during that message still sees the previous data.
        _currentWeapon = weaponData;
        _currentWeapon.ChangeParamsByDiffitucltType();
    }

    private void InstallWeapon(PlayerWeaponBehaviour weapon) {
        _isAdditionalWeapon = false;

        // Reinstalling the same behaviour keeps it and sends no message.
        if (_currentWeaponBehaviour == weapon) {
            return;
        }

        // The old behaviour is killed before the new one is stored, so two never coexist here.
        DestroyCurrentWeapon();

        _currentWeaponBehaviour = weapon;
        GameMessenger.Send(GameMessenger.Messages.WeaponInstalled, _currentWeaponBehaviour);
    }
    
    
    public static float GetClipSizeCurWeapon()
    {
        float clipSize = 0f;
        if (SingletonMonoBehaviour<PlayerWeaponRoot>.Exists
            && PlayerWeaponRoot.CurrentWeaponBehaviour != null
            && PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.WeaponClip != null)
        {
            clipSize = PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.WeaponClip.ClipSize;
        }
        return clipSize;
    }

    public static float GetBulletsInClipCurWeapon()
    {
        float bulletsInClip = 0f;
        if (SingletonMonoBehaviour<PlayerWeaponRoot>.Exists
            && PlayerWeaponRoot.CurrentWeaponBehaviour != null
            && PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.WeaponClip != null)
        {
            bulletsInClip = PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.WeaponClip.BulletsInClip;
        }
        return bulletsInClip;
    }

    public static string GetCurWeaponNameId()
    {
        string weaponId = "unknown";
        if (SingletonMonoBehaviour<PlayerWeaponRoot>.Exists
            && PlayerWeaponRoot.CurrentWeaponBehaviour != null
            && PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData != null)
        {
            weaponId = PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.NameId;
        }
        return weaponId;
    }

    public static WeaponType GetCurWeaponType()
    {
        WeaponType weaponType = WeaponType.NONE;
        if (SingletonMonoBehaviour<PlayerWeaponRoot>.Exists
            && PlayerWeaponRoot.CurrentWeaponBehaviour != null
            && PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData != null)
        {
            weaponType = PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.Type;
        }
        return weaponType;
    }

    public static bool IsClipFullCurWeapon()
    {
        bool fullClip = false;
        if (SingletonMonoBehaviour<PlayerWeaponRoot>.Exists
            && PlayerWeaponRoot.CurrentWeaponBehaviour != null
            && PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.WeaponClip != null)
        {
            fullClip = PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.WeaponClip.IsClipFull;
        }
        return fullClip;
    }
    
    public static bool IsClipEmptyCurWeapon()
    {
        bool isEmptyClip = false;
        if (SingletonMonoBehaviour<PlayerWeaponRoot>.Exists
            && PlayerWeaponRoot.CurrentWeaponBehaviour != null
            && PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.WeaponClip != null)
        {
            isEmptyClip = PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.WeaponClip.IsClipEmpty;
        }
        return isEmptyClip;
    }

    public static bool NeedReloadCurWeapon()
    {
        // Reload is needed when the clip holds a quarter or less of its size: with a clip of 30
        // the threshold is 7.5, so 7 bullets qualifies and 8 does not. With no weapon both values
        // are 0, and 0 <= 0 returns true.
        return GetBulletsInClipCurWeapon() <= 0.25f * GetClipSizeCurWeapon();
    }

    public static bool IsUsedTankWeapon()
    {
        // A rocket launcher counts as the tank weapon. This requires an installed behaviour.
        return CurrentWeaponBehaviour.WeaponType == WeaponType.ROCKET_LAUNCHER;
    }

    public static bool IsUsedRailWeapon()
    {
        return CurrentWeaponBehaviour.WeaponType == WeaponType.RAILGUN;
    }
}
