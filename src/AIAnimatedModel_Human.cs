/*
 * Drives the visible body of a human AI character. It swaps the model's own bones for a shared
 * animated skeleton, optionally a cloned ragdoll bone tree, builds its hit colliders, and plays
 * its pose, shooting, hit and death clips by name. Callers start a clip through a Do/Start method
 * that also stores an end callback and the clip to wait for. LateUpdate fires that callback once
 * the clip stops, and the callback may chain a new request. LateUpdate also bends the spine toward
 * the pitch set by LookAt and keeps shrunk any bones whose limbs DetachSomePieces replaced with
 * gib prefabs. Other members tint materials for outline and burn effects, scale clip speed for
 * freezing, and toggle renderers, animations and colliders for visibility.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIAnimatedModel_Human : AIModel
{
    /// <summary>
    /// Resource path of the skeleton prefab that InitSkeleton instantiates once per character; its
    /// Animation component then plays every clip named in this class.
    /// </summary>
    private const string SKELETON_PATH = "Enemies/Skeleton/ai_human";

    /// <summary>
    /// Attachment points searched from the model's root after the skeleton swap; WeaponDummy
    /// chooses among the three weapon points by the equipped weapon type.
    /// </summary>
    private const string DUMMY_HELMET_NAME = "Dummy_helmet";
    private const string COMMON_WEAPON_DUMMY_NAME = "Dummy_weap";
    private const string BAZOOKA_WEAPON_DUMMY_NAME = "Dummy_bazooka";
    private const string SMG_WEAPON_DUMMY_NAME = "Dummy_weap_smg";

    /// <summary>
    /// Static, so it is shared by every instance: consecutive StandBurn reads alternate between the
    /// two burn clips across all characters, not per character.
    /// </summary>
    private static int _lastStandBurn = 0;

    /// <summary>
    /// Instance of the skeleton prefab; once it is set, InitSkeleton returns before repeating the
    /// skeleton work.
    /// </summary>
    private UnityEngine.GameObject _skeleton = null;

    private Transform _dummyHelmet = null;
    private Transform _dummyWeapon = null;
    private Transform _dummyBazooka = null;
    private Transform _dummySMG = null;

    /// <summary>
    /// True only when a destroyed model supplied ragdoll bones and ragdoll quality is not Off;
    /// Awake switches the ragdoll off when it is set.
    /// </summary>
    private bool _ragdollInited = false;

    /// <summary>
    /// Root bone name looked up in the model, the skeleton and the destroyed model; the ragdoll
    /// clone is renamed to it so later lookups still find a root of this name.
    /// </summary>
    private string SKELETON_ROOT_BONE = "Bip01";

    /// <summary>
    /// Collider names are compared exactly against these lists by GetPartOfBodyWoundedType, with
    /// head names checked before body names.
    /// </summary>
    public string[] BodyBoneName = new string[] { "Bip01 Spine1", "Bip01 Spine", "Bip01 Spine2" };
    public string[] HeadBoneName = new string[] { "Bip01 Head" , "Bip01 Neck" };
    public string TaggingBoneName = "Bip01 Spine1";

    public string ColliderBodyName = "Bip01 Spine1 Collider";
    public string ColliderHeadName = "Bip01 Head Collider";

    public string GrenadeBindBoneName = "Bip01 R Hand";

    public string TaggingColliderName = "Tagging Collider";
    public float TaggingColliderRadius = 1.0f;

    //newmodel Parts of body for dynamic gibs - Declare a string for the most common lower respectively top body bone names for detaching.
    private string _rightHalfLegName = "Bip01 R Calf";
    private string _rightFullLegName = "Bip01 R Thigh";
    private string _leftHalfLegName = "Bip01 L Calf";
    private string _leftFullLegName = "Bip01 L Thigh";
    private string _rightHalfArmName = "Bip01 R Forearm";
    private string _rightFullArmName = "Bip01 R UpperArm";
    private string _leftHalfArmName = "Bip01 L Forearm";
    private string _leftFullArmName = "Bip01 L UpperArm";

    public Vector3 TaggingColliderOffset = new Vector3(0.0f, 0.5f, 0.0f);

    public float HeadColliderRadius = 0.15f;
    public Vector3 HeadColliderOffset = new Vector3(0, 0, 0.02f);

    /// <summary>
    /// Capsule sizes for the single body collider that ConstructCollider builds on the character
    /// root.
    /// </summary>
    public float BodyColliderRadius = 0.3f;
    public float BodyColliderLength = 1.35f;
    public Vector3 BodyColliderOffset = new Vector3(0.0399f, 0.0131f, 0);

    private Animation _theAnimation;

    private Transform _aimingBone;

    /// <summary>
    /// Collider objects created by ConstructCollider; the tagging one exists only for non-ally
    /// characters, so code that reads it checks the ally flag or null first.
    /// </summary>
    private GameObject _bodyColliderBone = null;
    private GameObject _headColliderBone = null;
    private GameObject _taggingColliderBone = null;

    /// <summary>
    /// Pending end callback and the clip it waits for; LateUpdate invokes the callback once that
    /// clip is no longer playing. Each Do/Start method that takes a callback overwrites both, so
    /// only the latest request is waited on.
    /// </summary>
    private AIAnimationEndedDelegate _onEndDelegate = null;
    private string _waitAnimation = string.Empty;

    /// <summary>
    /// Requested clip speed versus the speed last written to every animation state; Update copies
    /// the first into the states only when the two differ.
    /// </summary>
    private float _targetAnimationsSpeed = 1f;
	private float _realAnimationsSpeed = 1f;

    /// <summary>
    /// Filled in Awake and used by Visible; renderers and animations come from the whole object,
    /// colliders only from the model hierarchy.
    /// </summary>
    private Renderer[] _renderersCache = null;
    private Animation[] _animationsCache = null;
    private Collider[] _collidersCache = null;

    /// <summary>
    /// Spine2 bone found in Awake; bending it in LateUpdate tilts the upper body. _aimAngleUp is
    /// the requested pitch and _curAimAngleUp the pitch applied, which follows the request at a
    /// bounded rate.
    /// </summary>
    private Transform _spine = null;
    private bool _haveSpine = false;
    private float _aimAngleUp = 0.0f;
    private float _curAimAngleUp = 0.0f;
    private bool _applyAimAngleUp = false;

	/// <summary>
	/// Scale written to detached bones each LateUpdate, one hundredth of full size.
	/// </summary>
	private Vector3 _detachedPartLocalScale = Vector3.one * 0.01f;
    /// <summary>
    /// Bones hidden by DetachSomePieces and the gib objects spawned for them; Assembly restores the
    /// first list and destroys the second.
    /// </summary>
    private List<Transform> _detachedParts = new List<Transform>();
    private List<Transform> _detachedPartsInstances = new List<Transform>();
	public bool NeedDetachHead = false;

	/// <summary>
	/// Cached visibility; _visibleSet makes the first assignment to Visible apply even when the
	/// value is unchanged.
	/// </summary>
	private bool _visible = true;
    private bool _visibleSet = false;

    /// <summary>
    /// Outline strength kept between 0 and 1; each Show*Reaction call raises it by _outlineSpeedUp
    /// per second of frame time, and OutlineCoroutine lowers it by _outlineSlowdown per second.
    /// </summary>
    private float _outlineAmount;
    private bool _outlineCoroutine = false;
    private float _outlineSpeedUp = 3;
    private float _outlineSlowdown = 2;

	private Color _outlineColor = Color.red;

    private bool _isToastedEnabled;

    /// <summary>
    /// Frozen mesh copy made by CreateSnapshot; it lives outside this hierarchy, so DestroySnapshot
    /// has to remove it explicitly.
    /// </summary>
    private GameObject _snapShot;

    #region Animations

    private string[] _runAnimations = new string[] { "run" };

    private string[] standBurnAnimations = new string[] { "standBurn1", "standBurn2" };
    private string[] stuntAnimations = new string[] { "standStunt1", "standStunt2", "standStunt3" };

    protected virtual string[] RunAnimation
    {
        get { return _runAnimations; }
    }

    protected virtual string StartRunAnimation
    {
        get { return "dipToRunFront"; }
    }

    protected virtual string EndRunAnimation
    {
        get { return "runToDipFront"; }
    }

    protected virtual string ShockIdle
    {
        get { return "standShock"; }
    }

    protected virtual string StandBurn
    {
        get 
        {
            // The counter advances before it is read, so the first call made by any character
            // returns the second clip: 0 becomes 1, then 1 becomes 0.
            _lastStandBurn = (_lastStandBurn + 1) % 2;
            return standBurnAnimations[_lastStandBurn]; 
        }
    }

    protected virtual string StuntIdle
    {
        // Integer Random.Range excludes its upper bound, so each of the three stunt clips is
        // equally likely.
        get { return stuntAnimations[Random.Range(0, stuntAnimations.Length)]; }
    }

    private string[] flyAnimations = new string[] { "fly1", "fly2", "fly3" };
    protected virtual string FlyAnimation
    {
        get { return flyAnimations[Random.Range(0, flyAnimations.Length)]; }
    }

    protected virtual string FallAnimation
    {
        get { return "fallGround"; }
    }

    protected virtual string FallStandupStandAnimation
    {
        get { return "layToStand"; }
    }

    protected virtual string SniperLayToStand
    {
        get { return "hideToDip"; }
    }

    protected virtual string SniperStandToLay
    {
        get { return "dipToHide"; }
    }

    protected virtual string FallStandupSitPoseAnimation
    {
        get { return "layToCoverSit"; }
    }

    string[] death_animations = new string[] { "death", "death1" };
    protected virtual string DeathAnimation
    {
        get { return death_animations[Random.Range(0, death_animations.Length)]; }
    }

    protected virtual string SMGDeathAnimation
    {
        get { return "death2"; }
    }

    protected virtual string XRayDeathAnimation
    {
        get { return "standDeathXray"; }
    }

    protected virtual string CoverSitDeathAnimation
    {
        get { return "coverSitDeath"; }
    }

    protected virtual string SitShootDeathAnimation
    {
        get { return "sitShootDeath"; }
    }

    protected virtual string ReloadAnimation
    {
        get { return "reload"; }
    }

    public virtual string StandIdle
    {
        get { return "idle"; }
    }

    protected virtual string StandShootloop
    {
        get { return "shootLoop"; }
    }

    protected virtual string StandShootSingle
    {
        get { return "shoot"; }
    }

    protected virtual string[] StandToCoverSit
    {
        // These array properties build a new array on each read; DoCoverSitToShootingPose reads
        // them twice, once for the length and once to index.
        get { return new string[] { "standToCoverSit", "standToCoverSit2" }; }
    }

    protected virtual string[] CoverSitIdle
    {
        get { return new string[] { "coverSitIdle", "coverSitIdle1", "coverSitIdle2", "coverSitIdle3" }; }
    }

    protected virtual string[] CoverSitToStand
    {
        get { return new string[] { "coverSitToStand", "coverSitToStand2" }; }
    }

    protected virtual string[] Crouch
    {
        get { return new string[] { "runCrouch", "runCrouch1" }; }
    }

    protected virtual string StrafeLeft
    {
        get { return "runStrafeLeft"; }
    }

    protected virtual string StrafeRight
    {
        get { return "runStrafeRight"; }
    }

    protected virtual string[] CoverSitToLeftSit
    {
        get { return new string[] { "coverSitToLeftSit", "coverSitToLeftSit2" }; }
    }

    protected virtual string[] LeftSitToCoverSit
    {
        get { return new string[] { "leftSitToCoverSit", "leftSitToCoverSit2" }; }
    }

    protected virtual string LeftSitIdle
    {
        get { return "leftSitIdle"; }
    }

    protected virtual string LeftSitShootloop
    {
        get { return "leftSitShootLoop"; }
    }

    protected virtual string LeftSitShootSingle
    {
        get { return "leftSitShoot"; }
    }

    protected virtual string[] CoverSitToRightSit
    {
        get { return new string[] { "coverSitToRightSit", "coverSitToRightSit2" }; }
    }

    protected virtual string[] RightSitToCoverSit
    {
        get { return new string[] { "rightSitToCoverSit", "rightSitToCoverSit2" }; }
    }

    protected virtual string RightSitIdle
    {
        get { return "rightSitIdle"; }
    }

    protected virtual string RightSitShootloop
    {
        get { return "rightSitShootLoop"; }
    }

    protected virtual string RightSitShootSingle
    {
        get { return "rightSitShoot"; }
    }

    protected virtual string[] CoverSitToShootSit
    {
        get { return new string[] { "sitToDip", "sitToDip2" }; }
    }

    protected virtual string[] ShootSitToCoverSit
    {
        get { return new string[] { "dipToSit", "dipToSit2" }; }
    }

    protected virtual string ShootSitIdle
    {
        get { return "dipIdle"; }
    }

    protected virtual string ShootSitShootloop
    {
        get { return "dipShootLoop"; }
    }

    protected virtual string ShootSitShootSingle
    {
        get { return "dipShoot"; }
    }

    public virtual string WalkIdle
    {
        get { return "walkRifleUp"; }
    }

    public virtual string WalkPatrol
    {
        get { return "walkPatrol1"; }
    }

    public virtual string[] IdlePatrol
    {
        get { return new string[] { "idlePatrol1", "idlePatrol2", "idlePatrol3", "idlePatrol4" }; }
    }

    public virtual string[] Afraid
    {
        get { return new string[] { "stayFear1", "stayFear2", "stayFear3" }; }
    }

    protected virtual string[] RotatonBackLeftRightForward
    {
        // Indexed by StartRotation: 0 is the back turn, 1 the left turn, 2 the right turn and 3
        // the forward patrol walk.
        get { return new string[] { "standToWalkBack", "standToWalkLeft", "standToWalkRight", WalkPatrol }; }
    }

    protected virtual string WalkIdleLeft
    {
        get { return "walkRifleUpLeft"; }
    }

    protected virtual string WalkIdleRight
    {
        get { return "walkRifleUpRight"; }
    }

    protected virtual string WalkShootloop
    {
        get { return "walkShootLoop"; }
    }

    protected virtual string WalkShootSingle
    {
        get { return "walkShoot"; }
    }

    protected virtual string GrenadeThrowLongStart
    {
        get { return "standGrenadeThrow_start"; }
    }

    protected virtual string GrenadeThrowLongEnd
    {
        get { return "standGrenadeThrow_end"; }
    }

    protected virtual string GrenadeThrowCloseStart
    {
        get { return "standGrenadeThrowClose_start"; }
    }

    protected virtual string GrenadeThrowCloseEnd
    {
        get { return "standGrenadeThrowClose_end"; }
    }

    protected virtual string GrenadeThrowCloseStartThemself
    {
        get { return "standGrenadeThrowFail_start"; }
    }

    protected virtual string GrenadeThrowCloseEndThemself
    {
        get { return "standGrenadeThrowFail_end"; }
    }

    protected virtual string OfficerSpawning
    {
        get { return "officerSpawn"; }
    }

    protected virtual string OfficerSpawningLeft
    {
        get { return "officerSpawnLeft"; }
    }

    protected virtual string OfficerSpawningRight
    {
        get { return "officerSpawnRight"; }
    }

    protected virtual string StationaryGunShootloop
    {
        get { return "machinegunShootLoop"; }
    }

    protected virtual string CoverSitToStationaryGunShootSit
    {
        get { return "coverSitToMachinegun"; }
    }

    protected virtual string SurrendererStandAnimation
    {
        get { return "surrender"; }
    }

    protected virtual string SurrendererIdleAnimation
    {
        get { return "surrenderIdle"; }
    }

    protected virtual string SurrendererLieDownAnimation
    {
        get { return "lieDown"; }
    }

    protected virtual string StandImpact
    {
        get { return "standImpact"; }
    }

    protected virtual string RightImpact
    {
        get { return "rightSitImpact"; }
    }

    protected virtual string LeftImpact
    {
        get { return "leftSitImpact"; }
    }

    protected virtual string DipImpact
    {
        get { return "dipImpact"; }
    }

    protected virtual string CoverSitImpact
    {
        get { return "coverSitImpact"; }
    }

    protected virtual string MachineGunImpactAnimation
    {
        get { return "machinegunImpact"; }
    }

    protected virtual string PsychoIdleAnimation1
    {
        get { return "psyhoIdle"; }
    }

    protected virtual string PsychoIdleAnimation2
    {
        get { return "PsyhoIdle2"; }
    }

    protected virtual string PsychoStartAnimation
    {
        get { return "standToPsyho";  }
    }

    private string[] _runFireAnimations = new string[] { "runBurn1", "runBurn2" };

    protected virtual string BurningAnimation
    {
        get { return _runFireAnimations[Random.Range(0, _runFireAnimations.Length)]; }
    }

    /// <summary>
    /// Returns the base name with 1, 2 or 3 appended, each equally likely; for example "standHit"
    /// with random index 1 gives "standHit2".
    /// </summary>
    private string GetRandomAnimNameFromRange3(string baseName)
    {
        int[] switchArray = new int[] { 1, 2, 3 };

        int randomIndex = Random.Range(0, switchArray.Length);
        string hitAnimationName = baseName + switchArray[randomIndex];

        int callNumber = switchArray[randomIndex];
        switchArray[randomIndex] = switchArray[switchArray.Length - 1];
        switchArray[switchArray.Length - 1] = callNumber;

        return hitAnimationName;
    }

    protected virtual string StandHit
    {
        get { return GetRandomAnimNameFromRange3("standHit"); }
    }

    protected virtual string CoverSitHit
    {
        get { return GetRandomAnimNameFromRange3("coverSitHit"); }
    }

    protected virtual string DipHit
    {
        get { return GetRandomAnimNameFromRange3("dipHit"); }
    }

    protected virtual string LeftSitHit
    {
        get { return GetRandomAnimNameFromRange3("leftSitHit"); }
    }

    protected virtual string RightSitHit
    {
        get { return GetRandomAnimNameFromRange3("rightSitHit"); }
    }

    protected virtual string MachinegunHit
    {
        get { return GetRandomAnimNameFromRange3("machinegunHit"); }
    }

    /// <summary>
    /// Builds the seat clip name by adding a suffix to the base name; for example base "X" with
    /// Moto_Drive_Type gives "XDriveIdle". Slot types not listed fall back to the dip idle clip and
    /// ignore the base name.
    /// </summary>
    public string SittingInVehicleSlot(EVehicleSlotType type, string animationBase)
    {
        switch (type)
        {
            case EVehicleSlotType.Cannon_Reloader:
                return animationBase + "Idle";
            case EVehicleSlotType.Moto_Drive_Type:
                return animationBase + "DriveIdle";
            case EVehicleSlotType.Avto_Drive_Type:
                return animationBase + "DriveIdle";
            case EVehicleSlotType.Avto_Passenger_Idle:
                return animationBase + "PassengerIdle";
            case EVehicleSlotType.Avto_Passenger1_Idle:
                return animationBase + "PassengerIdle1";
            default:
                return ShootSitIdle;
        }
    }

    protected string ReloadCannon
    {
        get { return "cannonReload"; }
    }

    /// <summary>
    /// Clip length in seconds at normal speed; DoSniperLayDown and DoSniperStandUp may play these
    /// clips at another speed, so the real duration is this length divided by that speed.
    /// </summary>
    public float SniperLayDownAnimationTime
    {
        get { return _theAnimation[SniperStandToLay].length; }
    }

    public float SniperStandUpAnimationTime
    {
        get { return _theAnimation[SniperLayToStand].length; }
    }
	
    #endregion

	public bool IsRagdollInited{
		get { return _ragdollInited; }
	}
	
    /// <summary>
    /// Both properties read the Spine2 bone found in Awake and need it to exist.
    /// </summary>
    public Vector3 AimingBonePosition
    {
        get { return _spine.transform.position; }
    }

    public Transform EffectBoneTransform
    {
        get { return _spine.transform; }
    }

    #region time speed multiplier

    public float TargetAnimationsSpeed
	{
		get { return _targetAnimationsSpeed; }
		set { _targetAnimationsSpeed = value; }
	}

    #endregion

    private static string AimingBoneName = "Bip01 Spine2";

    private void Start()
    {
        gameObject.AddComponent<VertexLightSync>();
    }

    protected override void InitSkeleton()
    {
        // The base setup runs before the guard, so it runs on every call, while the skeleton work
        // below happens only once.
        base.InitSkeleton();

        if (_skeleton)
            return;

        // Named SKELETON so that OnDrawGizmos can find it by that name.
        _skeleton = ResourcesManager.LoadAndInstantiateAsset<UnityEngine.GameObject>(SKELETON_PATH);
        _skeleton.name = "SKELETON";
        _theAnimation = _skeleton.animation;
        if (_theAnimation != null)
        {
            // Always animating keeps clips, and with them the end callbacks, advancing while
            // offscreen; Update reapplies this culling type if it is changed.
            ForceCullingType = AnimationCullingType.AlwaysAnimate;
            _theAnimation.cullingType = ForceCullingType;

            //Update Local Bounds
            Vector3 offsetBounds = _theAnimation.transform.InverseTransformPoint(BodyBoundingBoxSize.center);
            _theAnimation.localBounds = new Bounds(offsetBounds, BodyBoundingBoxSize.extents);
        }


        // The skeleton prefab's own skin is removed, so only its bones and its Animation are kept.
        SkinnedMeshRenderer skeletonRenderer = _skeleton.GetComponentInChildren<SkinnedMeshRenderer>();
        if (skeletonRenderer != null)
        {
            GameObject.DestroyImmediate(skeletonRenderer.gameObject);
        }

        // Found before any bones move, because this root and its parent are still needed after the
        // model's bones are rebound.
        Transform skeletonRootBone = Utils.FindTransform(_model.transform, SKELETON_ROOT_BONE, true);
        Transform skeletonRootParent = skeletonRootBone.parent;
        _ragdollInited = false;
		
		//ALL this should be done to initialize ragdoll
        if (DestroyedModel != null)
        {
            // The destroyed model's bone tree is cloned and put in place of the skeleton's own
            // root, so the animated bones are also the ragdoll bones.
            Transform raggyBone = Utils.FindTransform(DestroyedModel.transform, SKELETON_ROOT_BONE, true);
            GameObject raggyModel = GameObject.Instantiate(raggyBone.gameObject) as GameObject;
            raggyModel.name = SKELETON_ROOT_BONE;

            Transform oldSkeletonRootBone = Utils.FindTransform(_skeleton.transform, SKELETON_ROOT_BONE, true);
            Transform oldSkeletonRootParent = oldSkeletonRootBone.parent;
            // DetachChildren empties the root's parent before the old root is destroyed, so the
            // clone is its only child afterwards.
            oldSkeletonRootBone.parent.DetachChildren();
            GameObject.DestroyImmediate(oldSkeletonRootBone.gameObject);
            raggyModel.transform.parent = oldSkeletonRootParent;
            // Ragdoll use is switched on only when the quality setting allows it; the cloned bones
            // stay in place either way.
            if (NormandyQualityRenderSettings.RagdollQuality != NormandyQualityRenderSettings.ERagdollQuality.Off)
            {
                _ragdollInited = true;
            }
        }

        Utils.ReplaceBonesByRootBones(_model, _skeleton);
        // Destroy takes effect at the end of the frame, so the old root is unparented first to
        // take it out of the hierarchy that the lookups below search.
        skeletonRootBone.parent = null;
        GameObject.Destroy(skeletonRootBone.gameObject);
        // The skeleton takes the old root's place under the same parent.
        _skeleton.transform.parent = skeletonRootParent;

        _dummyHelmet = Utils.FindTransform(_model.transform.root, DUMMY_HELMET_NAME);
        _dummyHelmet.localRotation = Quaternion.Euler(0, -90, -180);

        _dummyBazooka = Utils.FindTransform(_model.transform.root, BAZOOKA_WEAPON_DUMMY_NAME);
        _dummyWeapon = Utils.FindTransform(_model.transform.root, COMMON_WEAPON_DUMMY_NAME);
        _dummySMG = Utils.FindTransform(_model.transform.root, SMG_WEAPON_DUMMY_NAME);

        // The model's own Animation is removed; clips play only on the skeleton's component.
        GameObject.DestroyImmediate(_model.animation);

        // Bounds are applied to the whole hierarchy, starting from the old root's parent.
        ApplyCustomBoundingBox(skeletonRootParent, BodyBoundingBoxSize);

        GameMessenger.Subscribe(GameMessenger.Messages.PlayerStartShooting, this);
        GameMessenger.Subscribe(GameMessenger.Messages.PlayerEndShooting, this);
    }

    /// <summary>
    /// Walks the hierarchy depth first and gives every skinned renderer the same world box,
    /// converted into that transform's local space with extents divided by its local scale; for
    /// example, a half-size of 0.5 under a scale of 0.5 becomes 1.
    /// </summary>
    private void ApplyCustomBoundingBox(Transform rootTransform, Bounds boundingBox)
    {
        SkinnedMeshRenderer renderer = rootTransform.GetComponent<SkinnedMeshRenderer>();
        if (renderer != null)
        {
            Vector3 offsetBounds = rootTransform.InverseTransformPoint(boundingBox.center);
            renderer.localBounds = new Bounds(offsetBounds, new Vector3(boundingBox.extents.x / renderer.transform.localScale.x, boundingBox.extents.z / renderer.transform.localScale.z, boundingBox.extents.y / renderer.transform.localScale.y));

            //setting loightprobe anchor to skinned mesh renderer means, that lightprobes will become more expensive, but if it works well - we'll be forced to use it :( 
            renderer.lightProbeAnchor = rootTransform;
        }

        for (int i = 0; i < rootTransform.childCount; ++i)
        {
            ApplyCustomBoundingBox(rootTransform.GetChild(i), boundingBox);
        }
    }

    #region Component methods

    protected override void Awake()
    {
        base.Awake();
        // Starts with the ragdoll off when InitSkeleton has already prepared it.
        if(_ragdollInited)
        {
            SwitchRagdoll(false);
        }
        
        _renderersCache = GetComponentsInChildren<Renderer>();
        _animationsCache = GetComponentsInChildren<Animation>();
        _collidersCache = Model.GetComponentsInChildren<Collider>();

        // Drops any pending clip callback, so none carries over into this life of the object.
        _onEndDelegate = null;
        _waitAnimation = string.Empty;

        if (!NormandyQualityRenderSettings.UseDynamicShadows)
        {
            // Without dynamic shadows, a blob shadow is parented under the character; its random
            // lift of 0.001 to 0.021 gives each character's blob its own height above the ground.
            GameObject blobShadowPrefab = ResourcesManager.LoadAndInstantiateAsset<GameObject>("Assets/Resources/Prefabs/BlobShadow.prefab");
            blobShadowPrefab.transform.parent = _transform;
            blobShadowPrefab.transform.localPosition = new Vector3(0, 0.001f + Random.value * 0.02f, 0);
            blobShadowPrefab.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        }

        foreach (SkinnedMeshRenderer renderer in GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            // Bone weight quality of every skinned mesh follows the quality setting.
            renderer.quality = NormandyQualityRenderSettings.AIBoneWeightQuality;
        }

        _aimAngleUp = 0.0f;
        _curAimAngleUp = 0.0f;
        _applyAimAngleUp = false;

        // A missing Spine2 bone turns off pitch aiming in LookAt and LateUpdate through
        // _haveSpine.
        _spine = Utils.FindTransformRecursive(transform, AimingBoneName);
        _haveSpine = _spine != null;

		NeedDetachHead = false;		
    }

	public void DetachHead(HitDescriptor hitDescriptor)
	{
	}

    /// <summary>
    /// Draws a number from 0 to 1 inclusive and succeeds when it is positive and no greater than
    /// the probability, so a probability of 0 never succeeds and 0.5 succeeds about half the time.
    /// </summary>
    private bool IsEventOccur(float eventProbability)
    {
        float random = UnityEngine.Random.Range(0.0f, 1.0f);
        return random <= eventProbability && random > 0.0f;
    }

    /// <summary>
    /// Reactivates every detached bone at full size and destroys all spawned gibs, leaving both
    /// lists empty.
    /// </summary>
    public void Assembly()
    {
        foreach(var piece in _detachedParts)
        {
            piece.gameObject.SetActive(true);
            piece.localScale = Vector3.one;
        }

        for (int i = 0; i < _detachedPartsInstances.Count;i++)
        {
            if (_detachedPartsInstances[i])
                GameObject.Destroy(_detachedPartsInstances [i].gameObject);
        }
        _detachedPartsInstances.Clear();

        _detachedParts.Clear();
    }

    public override void DetachSomePieces(HitDescriptor hitDescriptor)
    {
        // Restores limbs from any earlier call and destroys its gibs before rolling again.
        Assembly();

        Transform head = Utils.FindTransform(_transform, HeadBoneName[0]);
        Transform RightHalfLeg = Utils.FindTransform(_transform, _rightHalfLegName);
        Transform RightFullLeg = Utils.FindTransform(_transform, _rightFullLegName);
        Transform LeftHalfLeg = Utils.FindTransform(_transform, _leftHalfLegName);
        Transform LeftFullLeg = Utils.FindTransform(_transform, _leftFullLegName);
        Transform RightHalfArm = Utils.FindTransform(_transform, _rightHalfArmName);
        Transform RightFullArm = Utils.FindTransform(_transform, _rightFullArmName);
        Transform LeftHalfArm = Utils.FindTransform(_transform, _leftHalfArmName);
        Transform LeftFullArm = Utils.FindTransform(_transform, _leftFullArmName);


        Dictionary<GameObject, Transform> piecesToDetach = new Dictionary<GameObject, Transform>();

        // Default chances: the head never detaches, because a probability of 0 cannot succeed, and
        // each full limb and each half limb has 0.5.
        float headEventProbability = 0.0f;
        float leftLegEventProbability = 0.5f;
        float rightLegEventProbability = 0.5f;
        float rightArmEventProbability = 0.5f;
        float leftArmEventProbability = 0.5f;
        float rightHalfArmEventProbability = 0.5f;
        float rightHalfLegEventProbability = 0.5f;
        float leftHalfArmEventProbability = 0.5f;
        float leftHalfLegEventProbability = 0.5f;

        // For a rocket, each leg flips a coin that allows either its half leg or its full leg; the
        // other chance is zeroed, so only one variant per leg can be rolled.
        if (hitDescriptor.weaponType == WeaponType.ROCKET_LAUNCHER)
        {
            bool leftHalfLegOnly = IsEventOccur(0.5f);
            bool rightHalfLegOnly = IsEventOccur(0.5f);

            if (leftHalfLegOnly)
            {
                leftLegEventProbability = 0.0f;
            }
            else
            {
                leftHalfLegEventProbability = 0.0f;
            }

            if (rightHalfLegOnly)
            {
                rightLegEventProbability = 0.0f;
            }
            else
            {
                rightHalfLegEventProbability = 0.0f;
            }
        }
        else if (hitDescriptor.weaponType == WeaponType.GRENADE)//grenades also have very low chance to dismember pieces
        {
            // Grenades lower only the full-leg chances to 0.1; half legs and arms keep 0.5.
            rightLegEventProbability = 0.1f;
            leftLegEventProbability = 0.1f;
        }

        //event occurance bools
        bool leftLegEvent = IsEventOccur(leftLegEventProbability);
        bool leftHalfLegEvent = IsEventOccur(leftHalfLegEventProbability);
        bool rightLegEvent = IsEventOccur(rightLegEventProbability);
        bool rightHalfLegEvent = IsEventOccur(rightHalfLegEventProbability);

        bool leftArmEvent = IsEventOccur(leftArmEventProbability);
        bool leftHalfArmEvent = IsEventOccur(leftHalfArmEventProbability);
        bool rightArmEvent = IsEventOccur(rightArmEventProbability);
        bool rightHalfArmEvent = IsEventOccur(rightHalfArmEventProbability);
        bool headEvent = IsEventOccur(headEventProbability);

        // For each limb the full piece wins over the half piece, so each side adds at most one
        // bone and one dictionary entry, and both variants share the same gib prefab. For example,
        // on a rifle hit a full left leg roll of 0.7 fails and a half left leg roll of 0.3
        // succeeds, so the left calf is hidden and a left leg gib spawns.
        if (leftLegEvent)
        {
            GameObject localGibleftLeg = ResourcesManager.Load<GameObject>("Assets/Resources/Enemies/EnemyDestructibleParts/EnemyLeftLeg.prefab");

            _detachedParts.Add(LeftFullLeg);
            piecesToDetach.Add(localGibleftLeg, LeftFullLeg);
        }
        else if (leftHalfLegEvent)
        {
            GameObject localGibleftLeg = ResourcesManager.Load<GameObject>("Assets/Resources/Enemies/EnemyDestructibleParts/EnemyLeftLeg.prefab");

            _detachedParts.Add(LeftHalfLeg);
            piecesToDetach.Add(localGibleftLeg, LeftHalfLeg);
        }

        if (rightLegEvent)
        {
            GameObject localGibRightLeg = ResourcesManager.Load<GameObject>("Assets/Resources/Enemies/EnemyDestructibleParts/EnemyRightLeg.prefab");
            _detachedParts.Add(RightFullLeg);
            piecesToDetach.Add(localGibRightLeg, RightFullLeg);
        }
        else if (rightHalfLegEvent)
        {
            GameObject localGibRightLeg = ResourcesManager.Load<GameObject>("Assets/Resources/Enemies/EnemyDestructibleParts/EnemyRightLeg.prefab");
            _detachedParts.Add(RightHalfLeg);
            piecesToDetach.Add(localGibRightLeg, RightHalfLeg);
        }

        if (leftArmEvent)
        {
            GameObject localGibLeftArm = ResourcesManager.Load<GameObject>("Assets/Resources/Enemies/EnemyDestructibleParts/EnemyLeftArm.prefab");
            _detachedParts.Add(LeftFullArm);
            piecesToDetach.Add(localGibLeftArm, LeftFullArm);
        }

        else if (leftHalfArmEvent)
        {
            GameObject localGibLeftArm = ResourcesManager.Load<GameObject>("Assets/Resources/Enemies/EnemyDestructibleParts/EnemyLeftArm.prefab");
            _detachedParts.Add(LeftHalfArm);
            piecesToDetach.Add(localGibLeftArm, LeftHalfArm);
        }

        if (rightArmEvent)
        {
            GameObject localGibRightArm = ResourcesManager.Load<GameObject>("Assets/Resources/Enemies/EnemyDestructibleParts/EnemyRightArm.prefab");
            _detachedParts.Add(RightFullArm);
            piecesToDetach.Add(localGibRightArm, RightFullArm);
        }

        else if (rightHalfArmEvent)
        {
            GameObject localGibRightArm = ResourcesManager.Load<GameObject>("Assets/Resources/Enemies/EnemyDestructibleParts/EnemyRightArm.prefab");
            _detachedParts.Add(RightHalfArm);
            piecesToDetach.Add(localGibRightArm, RightHalfArm);
        }

        if (headEvent)
        {
            GameObject localGibHead = ResourcesManager.Load<GameObject>("Assets/Resources/Enemies/EnemyDestructibleParts/EnemyHead.prefab");
            _detachedParts.Add(head);
            piecesToDetach.Add(localGibHead, head);
        }

        // Each gib is made at the bone's pose, so that it takes its centre there, and given the hit
        // so it can react to it. The bone object is then deactivated.
        foreach (KeyValuePair<GameObject, Transform> kvp in piecesToDetach)
        {
            GameObject localPiece = (GameObject.Instantiate(kvp.Key, kvp.Value.position, kvp.Value.rotation) as GameObject);
            localPiece.transform.rotation = kvp.Value.rotation;
            localPiece.transform.position = kvp.Value.position;
            AIEnemyDestructibleModel localDestroyableModel = localPiece.GetComponent<AIEnemyDestructibleModel>();
            localDestroyableModel.hitDescriptor = hitDescriptor;
            // The deactivated bone stays in _detachedParts, so LateUpdate keeps it shrunk and
            // Assembly can bring it back.
            kvp.Value.gameObject.SetActive(false);
            _detachedPartsInstances.Add(localPiece.transform);
        }
    }

    public bool Visible
    {
        get
        {
            return _visible;
        }
        set
        {
            // Applies on the first assignment or on a change, while repeated equal assignments do
            // nothing. Renderers, animations and colliders are toggled together, skipping entries
            // destroyed since Awake.
            if ((_visible != value) || (!_visibleSet))
            {
                _visible = value;
                _visibleSet = true;

                if (_renderersCache != null)
                {
                    foreach (Renderer r in _renderersCache)
                    {
                        if (r != null)
                        {
                            r.enabled = value;
                        }
                    }
                }

                if (_animationsCache != null)
                {
                    foreach (Animation a in _animationsCache)
                    {
                        if (a != null)
                        {
                            a.enabled = value;
                        }
                    }
                }

                if (_collidersCache != null)
                {
                    foreach (Collider c in _collidersCache)
                    {
                        if (c != null)
                        {
                            c.enabled = value;
                        }
                    }
                }
            }
        }
    }

    IEnumerator OutlineCoroutine()
    {
        // Flag read by the Show*Reaction methods so that only one coroutine runs; the loop keeps
        // reading the shared amount and colour, so later calls change the running effect.
        _outlineCoroutine = true;

        List<Material> objectsThatShowOutline = new List<Material>();
        Renderer[] allRenderers = GetComponentsInChildren<Renderer>();
        foreach(Renderer rend in allRenderers)
        {
            // Renderer.material gives this renderer its own material instance, so keyword and
            // value changes stay on this character.
            if(rend.material != null)
            {
                objectsThatShowOutline.Add(rend.material);

                List<string> materialKeywords = new List<string>(rend.material.shaderKeywords);
                // Turns the outline shader variant on by swapping the keywords.
                materialKeywords.Add("OUTLINE_ENABLED");
                materialKeywords.Remove("OUTLINE_DISABLED");
                rend.material.shaderKeywords = materialKeywords.ToArray();
            }
        }

        while (_outlineAmount > 0.0f)
        {
            // Decays by 2 per second, so from 1 the loop ends after about half a second. The
            // shader receives the amount squared times two: 0.5 gives 0.5 and 1 gives 2.
            _outlineAmount = Mathf.Clamp01(_outlineAmount - _outlineSlowdown * Time.deltaTime);

            foreach (Material material in objectsThatShowOutline)
            {
                material.SetFloat("_OutlineAmount", _outlineAmount * _outlineAmount * 2);
				material.SetColor ("_OutlineColor", _outlineColor);
			}

            // The loop advances once per physics step.
            yield return new WaitForFixedUpdate();
        }

        // Once the amount reaches 0, the variant is switched back off and the flag is cleared, so
        // the next reaction starts a new coroutine.
        foreach (Material mat in objectsThatShowOutline)
        {
            if (mat != null)
            {
                List<string> materialKeywords = new List<string>(mat.shaderKeywords);
                materialKeywords.Remove("OUTLINE_ENABLED");
                materialKeywords.Add("OUTLINE_DISABLED");
                mat.shaderKeywords = materialKeywords.ToArray();
            }
        }

        _outlineCoroutine = false;
        objectsThatShowOutline = null;
    }
    
    /// <summary>
    /// Each call raises the amount by 3 per second of frame time, for example 0.05 at 60 frames per
    /// second, so it has to be called every frame to build up against the coroutine's decay; each
    /// call replaces the colour.
    /// </summary>
    public void ShowPoisonReaction()
    {
        _outlineAmount = Mathf.Clamp01(_outlineAmount + _outlineSpeedUp * Time.deltaTime);
        _outlineColor = new Color(0.3f, 1f, 0.2f);

        if (!_outlineCoroutine)
        {
            StartCoroutine(OutlineCoroutine());
        }
    }
    /// <summary>
    /// Same build-up as the poison reaction, with a reddish colour.
    /// </summary>
    public void ShowPsychoReaction()
    {
        _outlineAmount = Mathf.Clamp01(_outlineAmount + _outlineSpeedUp * Time.deltaTime);
        _outlineColor = new Color(1f, 0.3f, 0.2f);
        if (!_outlineCoroutine)
        {
            StartCoroutine(OutlineCoroutine());
        }
    }

    /// <summary>
    /// Same build-up as the poison reaction, with a bluish colour.
    /// </summary>
    public void ShowFreezeReaction()
    {
        _outlineAmount = Mathf.Clamp01(_outlineAmount + _outlineSpeedUp * Time.deltaTime);
        _outlineColor = new Color(0.5f, 0.5f, 1f);

        if (!_outlineCoroutine)
        {
            StartCoroutine(OutlineCoroutine());
        }
    }

    /// <summary>
    /// Writes the burn value to every renderer's material and marks the tint as set, which
    /// HideBurningReaction and CreateSnapshot read.
    /// </summary>
    public void ShowBurningReaction(float toastedValue)
    {
        Renderer[] allRenderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in allRenderers)
        {
            if (rend.material != null)
            {
                rend.material.SetFloat("_ToastedValue", toastedValue);
            }
        }
        _isToastedEnabled = true;
    }

    public void HideBurningReaction()
    {
        // Resets only when a tint was applied; the reset value written is 1.
        if(_isToastedEnabled)
        {
            _isToastedEnabled = false;

            Renderer[] allRenderers = GetComponentsInChildren<Renderer>();
            foreach (Renderer rend in allRenderers)
            {
                if (rend.material != null)
                {
                    rend.material.SetFloat("_ToastedValue", 1f);
                }
            }
        }
    }

    private void Update()
    {
        // Reasserts the forced culling type whenever something has changed it.
        if (_skeleton != null && _theAnimation != null && _theAnimation.cullingType != this.ForceCullingType)
        {
            _theAnimation.cullingType = this.ForceCullingType;
        }

		// Speed is pushed to every state only when the target has moved; for example, Freeze(0.3)
		// sets 0.7, and the next Update writes 0.7 to all states once.
		if (_targetAnimationsSpeed != _realAnimationsSpeed)
		{
			foreach (AnimationState state in _theAnimation)
			{
				state.speed = _targetAnimationsSpeed;
			}
			_realAnimationsSpeed = _targetAnimationsSpeed;
		}
	}

    /// <summary>
    /// Stores the pitch only while aiming is on; otherwise the target pitch is reset to 0.
    /// </summary>
    private void SetAimAngle(float angle)
    {
        _aimAngleUp = 0.0f;
        if (_applyAimAngleUp)
        {
            _aimAngleUp = angle;
        }
    }

    public void StartApplyAimAngle()
    {
        _applyAimAngleUp = true;
    }

    public void EndApplyAimAngle()
    {
        _applyAimAngleUp = false;
    }

    /// <summary>
    /// Maps the freeze amount to clip speed: 0 keeps full speed, 0.25 gives 0.75, and 1 stops all
    /// clips.
    /// </summary>
    public void Freeze(float freezeAmount)
    {
        _targetAnimationsSpeed = 1.0f - freezeAmount;
    }

    /// <summary>
    /// Puts detached bones back to full scale before each physics step; LateUpdate shrinks them
    /// again after animation, so the shrink is in place when the frame is drawn.
    /// </summary>
    public void FixedUpdate()
    {
        for (int i = 0; i < _detachedParts.Count; i++)
        {
            Transform localDetachedPart = _detachedParts[i];
            localDetachedPart.localScale = Vector3.one;
        }
    }


	public void LateUpdate()
	{
        // Invisible characters skip all of this, end callbacks included, and those callbacks wait
        // until the character is visible again.
        if(!_visible)
        {
            return;
        }

        // Shrinks detached bones after animation has posed them, so the geometry bound to them
        // nearly vanishes this frame.
        for (int i = 0; i < _detachedParts.Count; i++)
        {
            Transform localDetachedPart = _detachedParts[i];
            localDetachedPart.localScale = _detachedPartLocalScale;
        }

        // Fires when the awaited clip has stopped. The callback may start another clip and set a
        // new callback; the stored callback is cleared only if it is still the same one, so a
        // chained request survives.
        if (!_theAnimation.IsPlaying(_waitAnimation) && _onEndDelegate != null)
        {
            AIAnimationEndedDelegate call = _onEndDelegate;
            _onEndDelegate();
            if (call == _onEndDelegate)
                {
                _onEndDelegate = null;
                    _waitAnimation = string.Empty;
                }
        }

        // Nothing to do when aiming is off and the applied pitch is already back near zero.
        if (!_applyAimAngleUp && Mathf.Approximately(0.0f, _curAimAngleUp))
            return;

        if (!_haveSpine)
            return;

        // Rotate adds to the current pose, so it is applied only while a clip plays and reposes
        // the spine each frame; otherwise the rotation would stack up frame after frame.
        if (!_theAnimation.isPlaying)
            return;

        if (!Mathf.Approximately(_curAimAngleUp, _aimAngleUp))
        {
            // Moves the applied pitch toward the target at 70 degrees per second without
            // overshoot: at 60 frames per second that is about 1.17 degrees per frame, so going
            // from 0 to 30 degrees takes about 0.43 seconds.
            const float maxDeviationInSec = 70.0f;

            float signeum = Mathf.Sign(_aimAngleUp - _curAimAngleUp);

            _curAimAngleUp += signeum * maxDeviationInSec * Time.deltaTime;

            if (signeum < 0)
            {
                if (_curAimAngleUp < _aimAngleUp)
            {
                _curAimAngleUp = _aimAngleUp;
            }
            }
            else
            {
                if (_curAimAngleUp > _aimAngleUp)
                {
                    _curAimAngleUp = _aimAngleUp;
                }
            }
        }

        // Pitches the spine about the character's right axis in world space.
        _spine.Rotate(_transform.right, _curAimAngleUp, Space.World);
	}
	
	#endregion

    #region Model info

    /// <summary>
    /// Searched anew on every read.
    /// </summary>
    public Transform GrenadeBindDummy
    {
        get
        {
            return Utils.FindTransform(_transform, GrenadeBindBoneName);
        }
    }

    #region Dummy points

    /// <summary>
    /// Calls InitSkeleton first so that the helmet point exists even if it is read before setup;
    /// repeat calls skip the skeleton work.
    /// </summary>
    public Transform HelmetDummy
    {
        get
        {
            InitSkeleton();
            return _dummyHelmet;
        }
    }

    /// <summary>
    /// Picks the bazooka point for the AI rocket launcher, the SMG point for the AI machine gun and
    /// the common point otherwise; it needs an AIHumanBehaviour_Wrapper on the same object.
    /// </summary>
    public Transform WeaponDummy
    {
        get
        {
            Transform result = _dummyWeapon;
            AIHumanBehaviour_Wrapper behavior = GetComponent<AIHumanBehaviour_Wrapper>();
            switch (behavior.Weapon.WeaponType)
            {
                case WeaponType.AIHUMAN_ROCKET_LAUNCHER:
                    result = _dummyBazooka;
                    break;
                case WeaponType.AIHUMAN_MACHINE_GUN:
                    result = _dummySMG;
                    break;
                default:
                    break;
            }
            return result;
        }
    }
    #endregion

    #endregion

	#region Scene design helping

	/// <summary>
	/// Editor aid: a red line along Spine1's up axis and yellow lines from each bone of the
	/// SKELETON object to its parent.
	/// </summary>
	private void OnDrawGizmos()
    {
        Transform spine = Utils.FindTransform(_transform, "Bip01 Spine1");
        if (spine == null)
            return;

        Gizmos.color = Color.red;
        Gizmos.DrawLine(spine.position, spine.position + spine.up);

		Transform skeleton = Utils.FindTransform(_transform, "SKELETON");

		Gizmos.color = Color.yellow;
		GizmoBones(skeleton);
    }

    /// <summary>
    /// Recursive; the starting transform also draws a line to its own parent.
    /// </summary>
    private void GizmoBones(Transform tr)
    {
        if (tr.parent != null)
        {
            Gizmos.DrawLine(tr.position, tr.parent.position);
        }

        foreach (Transform child in tr)
        {
            GizmoBones(child);
        }
    }

	#endregion

    /// <summary>
    /// Finds the bone by name under the character and passes it to the shared collider builder.
    /// </summary>
    void AddColliderToBone(out GameObject colliderBone, string colliderName, string boneName, ColliderParams colParams)
    {
        Transform bone = Utils.FindTransform(_transform, boneName);
        Utils.AddColliderToTransform(out colliderBone, colliderName, bone, colParams, Vector3.zero, gameObject);
    }

    protected override void ConstructCollider()
    {
        AIBehaviour behaviour = GetComponent<AIBehaviour>();
        // Without a behaviour there is no ally flag, so no colliders are built.
        if (behaviour == null)
            return;

        // Allies and enemies go on separate layers; every collider built here uses that layer
        // except the tagging sphere.
        int layer = behaviour.Ally ? Const.AllyLayer : Const.EnemyLayer;

        // The model's bone colliders get the same layer and are enabled, with the ArmorBehaviour
        // type passed to both helpers.
        Utils.SetLayerColliders(_model.transform, layer, typeof (ArmorBehaviour));
        Utils.EnableColliders(_model.transform, true, typeof (ArmorBehaviour));

        CapsuleParams capParams = new CapsuleParams();
        capParams.ColliderLength = BodyColliderLength;
        capParams.ColliderOffset = BodyColliderOffset;
        capParams.ColliderRadius = BodyColliderRadius;
        capParams.Layer = layer;

        // One capsule on the character root with the inspector sizes; IsBodyCollider and
        // SetActiveDefaultCollider work on the object created here.
        Utils.AddColliderToTransform(out _bodyColliderBone, ColliderBodyName, _transform, capParams, Vector3.up, gameObject);

        // Only enemies get the tagging sphere, which goes on the tagging layer.
        if (!behaviour.Ally)
        {
            ShpereParams sp = new ShpereParams();
            sp.ColliderOffset = TaggingColliderOffset;
            sp.ColliderRadius = TaggingColliderRadius;
            sp.Layer = Const.TaggingLayer;
            Utils.AddColliderToTransform(out _taggingColliderBone, TaggingColliderName, _transform, sp, Vector3.up, gameObject);
        }
        _aimingBone = Utils.FindTransform(_transform, AimingBoneName);
    }

    /// <summary>
    /// Toggles the capsule and, for enemies, the tagging sphere; their rigidbodies stay kinematic
    /// in both states.
    /// </summary>
    protected override void SwitchCollider(bool enable)
    {
        AIHumanBehaviour_Wrapper behaviour = GetComponent<AIHumanBehaviour_Wrapper>();
        if (behaviour == null)
            return;

        Transform collider = _bodyColliderBone.transform;
        collider.collider.enabled = enable;
        collider.rigidbody.isKinematic = true;
        if (!behaviour.Ally)
        {
            Transform tagging = _taggingColliderBone.transform;
            tagging.collider.enabled = enable;
            tagging.rigidbody.isKinematic = true;
        }
    }
    public override void SwitchRagdoll(bool enabled)
    {
        base.SwitchRagdoll(enabled);
        if (enabled)
        {
            // Stopping the clips and dropping the pending callback keeps animation and
            // LateUpdate's callback from acting on a ragdoll.
            _theAnimation.Stop();
            _waitAnimation = string.Empty;
            _onEndDelegate = null;
        }

        SkinnedMeshRenderer smr = GetComponentInChildren<SkinnedMeshRenderer>();
        if (smr)
        {
            // The skin is updated offscreen only while ragdolled.
            smr.updateWhenOffscreen = enabled;
        }
    }
	/// <summary>
	/// Builds a frozen copy of the skinned mesh, passing the burn tint flag, then unparents it so
	/// it stays where it is and puts it on the Enemy layer.
	/// </summary>
	public void CreateSnapshot()
	{
		_snapShot = FreezeSkinned.GenerateFrozenSkin(GetComponentInChildren<SkinnedMeshRenderer>(), _isToastedEnabled);
		_snapShot.transform.parent = null;
		_snapShot.layer=LayerMask.NameToLayer("Enemy");
	}

	public void DestroySnapshot()
	{
		if(_snapShot!=null)
		{
			// The mesh is destroyed on its own because destroying a GameObject does not destroy
			// the meshes it references.
			GameObject.Destroy(_snapShot.GetComponent<MeshFilter>().sharedMesh);
			GameObject.Destroy(_snapShot);
		}
	}
	
	public void MoveSnapshot(Vector3 dir)
	{
		if(_snapShot!=null)
			_snapShot.transform.position += dir;
	}

	/// <summary>
	/// Plays a random cover idle variant with an end callback; DoCoverSitIdle plays the first
	/// variant without changing the callback, so any pending callback then waits on that clip.
	/// </summary>
	public void StartCoverSitIdle(AIAnimationEndedDelegate onEnd)
	{
		_onEndDelegate = onEnd;
		string[] arr = CoverSitIdle;
		int index = Random.Range(0, arr.Length);
		CrossFadeAnimation(arr[index]);
		_waitAnimation = arr[index];
	}
	
	public void DoCoverSitIdle()
	{
		_waitAnimation = CoverSitIdle[0];
		CrossFadeAnimation(_waitAnimation);
	}
	
	/// <summary>
	/// Computes the rotation applied to the forward and right axes directly from the quaternion
	/// components; for the identity rotation the results are (0,0,1) and (1,0,0).
	/// </summary>
	private static void ForwardAndRight(out Vector3 forward, out Vector3 right, ref Quaternion rotation)
    {
            float doubleX = rotation.x * 2f;
            float doubleY = rotation.y * 2f;
            float doubleZ = rotation.z * 2f;
            float xx = rotation.x * doubleX;
            float yy = rotation.y * doubleY;
            float zz = rotation.z * doubleZ;
            float xy = rotation.x * doubleY;
            float xz = rotation.x * doubleZ;
            float yz = rotation.y * doubleZ;
            float wx = rotation.w * doubleX;
            float wy = rotation.w * doubleY;
            float wz = rotation.w * doubleZ;
            forward.x = xz + wy;
            forward.y = yz - wx;
        forward.z = 1.0f - (xx + yy);
            right.x = 1.0f - (yy + zz);
            right.y = xy + wz;
            right.z = xz - wy;
    }

    public void LookAt(Vector3 point, float latency)
    {
        if (_haveSpine)
            {
            // Pitch toward the target is measured from 0.15 above the spine as the arccosine of
            // the unit direction's y minus 90 degrees: a level target gives 0, one straight above
            // gives -90 and one straight below gives 90.
            Vector3 aimDirection = _spine.position;
            aimDirection.y += 0.15f;
            aimDirection.x = point.x - aimDirection.x;
            aimDirection.y = point.y - aimDirection.y;
            aimDirection.z = point.z - aimDirection.z;
                aimDirection.Normalize();

            float aimAngle = Mathf.Abs(Mathf.Acos(aimDirection.y) * 180f / Mathf.PI) - 90.0f;
            SetAimAngle(aimAngle);
        }

        Vector3 position = _transform.position;
        Quaternion myRotation = _transform.rotation;
        Vector3 forward;
        Vector3 right;

		// Yaw only from here on: the target is flattened to the character's height.
		point.y = position.y;
        ForwardAndRight(out forward, out right, ref myRotation);

        Vector3 targetDirection;
            targetDirection.x = point.x - position.x;
            targetDirection.y = point.y - position.y;
            targetDirection.z = point.z - position.z;
            targetDirection.Normalize();

        // Unsigned angle between the facing and the target, negated when the right axis shows the
        // target on the left.
        float turnAngle = Mathf.Acos(forward.x * targetDirection.x + forward.y * targetDirection.y + forward.z * targetDirection.z) * 180f / Mathf.PI;

        if (right.x * targetDirection.x + right.y * targetDirection.y + right.z * targetDirection.z <= 0f)
            {
                turnAngle = -turnAngle;
            }

        // With a latency the turn is spread over time: 90 degrees, a 0.02 s frame and a latency of
        // 0.5 give 3.6 degrees this call, while a latency of 0 or less turns fully at once.
        if (latency > 0)
            {
                turnAngle = turnAngle * Time.deltaTime / latency;
            }

        // Tiny turns are skipped; the turn is applied about local up.
        if (turnAngle > 1e-05f || turnAngle < -1e-05f)
            _transform.localRotation *= Quaternion.AngleAxis(turnAngle, Vector3.up);
        }

    /// <summary>
    /// Returns the transition clip's length so the caller can time it; the callback fires when the
    /// clip stops.
    /// </summary>
    public float StartRun(AIAnimationEndedDelegate onEnd)
    {
        _waitAnimation = StartRunAnimation;
        CrossFadeAnimation(_waitAnimation, 0.3f);
        _onEndDelegate = onEnd;

        return _theAnimation[_waitAnimation].length;
    }

    public float EndRun(AIAnimationEndedDelegate onEnd)
    {
        _waitAnimation = EndRunAnimation;
        CrossFadeAnimation(_waitAnimation, 0.3f);
        _onEndDelegate = onEnd;

        return _theAnimation[_waitAnimation].length;
    }

    /// <summary>
    /// Random run variant, stopping the other clips on its layer.
    /// </summary>
    public void Run()
    {
        string animRun = RunAnimation[Random.Range(0, RunAnimation.Length)];
        CrossFadeAnimation(animRun, 0.3f, PlayMode.StopSameLayer);
    }

    public void StartRunAwayFromFire()
    {
        CrossFadeAnimation(BurningAnimation);
    }

    public void StartCrouch()
    {
        string crouch = Crouch[UnityEngine.Random.Range(0, Crouch.Length)];
        CrossFadeAnimation(crouch, 0.5f, PlayMode.StopSameLayer);
    }

    public void StartStrafeLeft()
    {
        CrossFadeAnimation(StrafeLeft, 0.3f, PlayMode.StopSameLayer);
    }

    public void StartStrafeRight()
    {
        CrossFadeAnimation(StrafeRight, 0.3f, PlayMode.StopSameLayer);
    }

    /// <summary>
    /// Looping fire per pose with a one-second fade; poses not listed start nothing.
    /// </summary>
    public void StartShootingLooped(AIHuman_ShootPoseType pose)
    {
        switch(pose)
        {
            case AIHuman_ShootPoseType.PoseStanding:
                {
                    CrossFadeAnimation(StandShootloop, 1.0f);
                }
                break;

            case AIHuman_ShootPoseType.PoseSitLeft:
                {
                    CrossFadeAnimation(LeftSitShootloop, 1.0f);
                }
                break;

            case AIHuman_ShootPoseType.PoseSitRight:
                {
                    CrossFadeAnimation(RightSitShootloop, 1.0f);
                }
                break;
           
            case AIHuman_ShootPoseType.PoseSit:
                {
                    CrossFadeAnimation(ShootSitShootloop, 1.0f);
                }
                break;

            case AIHuman_ShootPoseType.PoseWalk:
                {
                    CrossFadeAnimation(WalkShootloop, 1.0f);
                }
                break;

            case AIHuman_ShootPoseType.PoseStationaryGun:
                {
                    CrossFadeAnimation(StationaryGunShootloop, 1.0f);
                }
                break;
        }
    }
	
	public void StartSittingInVehicleSlot(EVehicleSlotType type, string baseAnimation)
	{
		//Animations don't play on the lowest quality mode, so the animation component is switched off there.
		if (NormandyQualityRenderSettings.AnimationsQuality == NormandyQualityRenderSettings.EAnimationsQuality.Low)
		{
			_theAnimation.enabled = false;
		}


        string sittingInSlotAnimation = SittingInVehicleSlot(type, baseAnimation);
        CrossFadeAnimation(sittingInSlotAnimation, 0.6f);
	}
	
	public void BlendSittingInVehicleSlotAnimations(EVehicleSlotType type, string baseAnimation,float curAngle, float minAngle, float maxAngle)
	{
        //Animation blending and setting weights doesn't work on the lowest quality mode.
        if (NormandyQualityRenderSettings.AnimationsQuality == NormandyQualityRenderSettings.EAnimationsQuality.Low)
        {
            _theAnimation.enabled = false;
            return;
        }
        // Needs the three clips named by the base plus DriveIdle, TurnLeftIdle and TurnRightIdle;
        // if any is missing it returns without change.
        AnimationState driveIdle = _theAnimation[baseAnimation + "DriveIdle"];
        AnimationState leftTurnIdle = _theAnimation[baseAnimation + "TurnLeftIdle"];
        AnimationState rightTurnIdle = _theAnimation[baseAnimation + "TurnRightIdle"];


        if((driveIdle == null)||(leftTurnIdle == null)||(rightTurnIdle == null))
        {
            return;
        }

        // All three go on layer 1; both turn clips start off and are enabled only for their side.
        driveIdle.layer = 1;
        driveIdle.weight = 1.0f;

        leftTurnIdle.layer = 1;
        leftTurnIdle.weight = 1.0f;
        leftTurnIdle.enabled = false;
        leftTurnIdle.blendMode = AnimationBlendMode.Blend;
        
        rightTurnIdle.layer = 1;
        rightTurnIdle.weight = 1.0f;
        rightTurnIdle.enabled = false;
        rightTurnIdle.blendMode = AnimationBlendMode.Blend;
		
        float it = 0.0f;
		// The weight is the clamped angle over the limit on its side. With limits -30 and 30, an
		// angle of -15 gives left 0.5 and drive 0.5, 30 gives right 1 and drive 0, and 0 leaves
		// drive at 1 with both turns off. The limits need opposite signs for the weights to fall
		// between 0 and 1.
		curAngle = Mathf.Clamp(curAngle,minAngle, maxAngle);
		if(curAngle < 0.0f)
		{
			it = curAngle / minAngle;
			leftTurnIdle.enabled = true;
			leftTurnIdle.weight = it;
			driveIdle.weight = 1.0f - it;
        }
        else
        {
			leftTurnIdle.enabled = false;
		}
		
		if(curAngle > 0.0f)
		{
			it = curAngle / maxAngle;
			rightTurnIdle.enabled = true;
			rightTurnIdle.weight = it;
			driveIdle.weight = 1.0f - it;
        }
        else
        {
			rightTurnIdle.enabled = false;
        }


    }

    public void DoReloadCannon(AIAnimationEndedDelegate onEnd)
    {
        _waitAnimation = ReloadCannon;
        CrossFadeAnimation(_waitAnimation);
        _onEndDelegate = onEnd;
    }

    /// <summary>
    /// PlayAnimation starts the clip at once without blending.
    /// </summary>
    public void DoFlyFall(AIAnimationEndedDelegate onEnd)
    {
        _waitAnimation = FallAnimation;

        PlayAnimation(_waitAnimation);
        _onEndDelegate = onEnd;
    }

    public void DoFlyFallStandup(AIAnimationEndedDelegate onEnd)
    {
        _waitAnimation = FallStandupSitPoseAnimation;
        PlayAnimation(_waitAnimation);
        _onEndDelegate = onEnd;
    }

    /// <summary>
    /// Speed is set on the state after play starts; the callback fires when the clip stops, so a
    /// higher speed shortens the wait.
    /// </summary>
    public void DoSniperLayDown(AIAnimationEndedDelegate onEnd, float speed)
    {
        _waitAnimation = SniperStandToLay;

        PlayAnimation(_waitAnimation);
        _theAnimation[_waitAnimation].speed = speed;

        _onEndDelegate = onEnd;
    }

    public void DoSniperStandUp(AIAnimationEndedDelegate onEnd, float speed)
    {
        _waitAnimation = SniperLayToStand;

        PlayAnimation(_waitAnimation);
        _theAnimation[_waitAnimation].speed = speed;

        _onEndDelegate = onEnd;
    }

    /// <summary>
    /// Picks the single-shot clip for the pose; for any other pose the callback runs at once,
    /// inside this call.
    /// </summary>
    public void DoSingleShot(AIHuman_ShootPoseType pose, AIAnimationEndedDelegate onEnd)
    {
        string shootAnimation = null;

        switch (pose)
        {
            case AIHuman_ShootPoseType.PoseStanding:
                {
                    shootAnimation = StandShootSingle;
                    break;
                }

            case AIHuman_ShootPoseType.PoseSitLeft:
                {
                    shootAnimation = LeftSitShootSingle;
                    break;
                }

            case AIHuman_ShootPoseType.PoseSitRight:
                {
                    shootAnimation = RightSitShootSingle;
                    break;
                }
            
            case AIHuman_ShootPoseType.PoseSit:
                {
                    shootAnimation = ShootSitShootSingle;
                    break;
                }

            case AIHuman_ShootPoseType.PoseWalk:
                {
                    shootAnimation = WalkShootSingle;
                    break;
                }
        }

        if (shootAnimation != null)
        {
            _waitAnimation = shootAnimation;
            CrossFadeAnimation(shootAnimation, 0.5f);
            _onEndDelegate = onEnd;
        }
        else
        {
            onEnd();
        }
    }

    /// <summary>
    /// Clears the awaited clip and callback, so LateUpdate has nothing to fire.
    /// </summary>
    public void ResetAnimationDelegate()
    {
        _waitAnimation = null;
        _onEndDelegate = null;
    }

    public void DoStunt(AIAnimationEndedDelegate endDelegate)
    {
        _onEndDelegate = endDelegate; 
        _waitAnimation = StuntIdle;
        CrossFadeAnimation(_waitAnimation, 0.5f);
    }

    /// <summary>
    /// StandBurn alternates its clips across all characters.
    /// </summary>
    public void DoBurningStay(AIAnimationEndedDelegate endDelegate)
    {
        _onEndDelegate = endDelegate;
        _waitAnimation = StandBurn;
        CrossFadeAnimation(_waitAnimation, 0.3f);
    }

    /// <summary>
    /// Standing snaps into the shock clip; the other listed poses blend into the same clip.
    /// </summary>
    public void StartShock(AIHuman_ShootPoseType pose)
    {
        switch (pose)
        {
            case AIHuman_ShootPoseType.PoseStanding:
                {
                    PlayAnimation(ShockIdle);
                }
                break;

            case AIHuman_ShootPoseType.PoseSitLeft:
                {
                    CrossFadeAnimation(ShockIdle);
                }
                break;

            case AIHuman_ShootPoseType.PoseSitRight:
                {
                    CrossFadeAnimation(ShockIdle);
                }
                break;
           
            case AIHuman_ShootPoseType.PoseSit:
                {
                    CrossFadeAnimation(ShockIdle);
                }
                break;
           
            case AIHuman_ShootPoseType.PoseWalk:
                {
                    CrossFadeAnimation(ShockIdle);

                }
                break;
        }
    }

    public void StartIdle(AIHuman_ShootPoseType pose,float angle)
    {
        switch (pose)
        {
            case AIHuman_ShootPoseType.PoseStanding:
                {
                    CrossFadeAnimation(StandIdle);
                }
                break;

            case AIHuman_ShootPoseType.PoseSitLeft:
                {
                    CrossFadeAnimation(LeftSitIdle);
                }
                break;

            case AIHuman_ShootPoseType.PoseSitRight:
                {
                    CrossFadeAnimation(RightSitIdle);
                }
                break;
           
            case AIHuman_ShootPoseType.PoseSit:
                {
                    CrossFadeAnimation(ShootSitIdle);
                }
                break;            
            
            // Walking picks the clip by angle: within 10 degrees goes straight, a positive angle
            // goes left and anything else goes right; for example, 25 gives the left walk.
            case AIHuman_ShootPoseType.PoseWalk:
                {
                    if (Mathf.Abs(angle) < 10f)
                    {
                        CrossFadeAnimation(WalkIdle);
                    }
                    else if (angle > 0f)
                    {
                        CrossFadeAnimation(WalkIdleLeft);
                    }
                    else
                    {
                        CrossFadeAnimation(WalkIdleRight);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Thin wrappers over the skeleton's Animation; every clip in this class starts through them.
    /// </summary>
    public void PlayAnimation(string animation)
    {
        _theAnimation.Play(animation);
    }

    public void PlayAnimation(string animation, PlayMode mode)
    {
        _theAnimation.Play( animation, mode );
    }

    public void CrossFadeAnimation(string animation)
    {
        _theAnimation.CrossFade(animation);
    }

    public void CrossFadeAnimation(string animation, float fadeLength)
    {
        _theAnimation.CrossFade(animation, fadeLength);
    }

    public void CrossFadeAnimation(string animation, float fadeLength, PlayMode mode)
    {
        _theAnimation.CrossFade(animation, fadeLength, mode);
    }

    /// <summary>
    /// Sets the wrap mode after starting the fade, either looping or playing once.
    /// </summary>
    public void CrossFadeAnimation(string animation, float fadeLength, bool loop)
    {
        _theAnimation.CrossFade(animation, fadeLength);
        _theAnimation[animation].wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
    }

    /// <summary>
    /// Picks by turn angle: under 15 degrees walks forward (0), over 135 uses the back clip (180),
    /// other positive angles use the left clip (-90) and negative ones the right clip (90). For
    /// example, 40 gives standToWalkLeft and -90. clipLength is the clip length divided by the
    /// state's speed.
    /// </summary>
    public void StartRotation(float angle, out float clipLength, out float animationAngle)
    {
        float fadeLength = 0.5f;

        if (Mathf.Abs(angle) < 15f)
        {
            animationAngle = 0f;
            _waitAnimation = RotatonBackLeftRightForward[3];
        }
        else if (Mathf.Abs(angle) > 135f)
        {
            animationAngle = 180f;
            _waitAnimation = RotatonBackLeftRightForward[0];
        }
        else if (angle > 0)
        {
            animationAngle = -90f;
            _waitAnimation = RotatonBackLeftRightForward[1];
        }
        else
        {
            animationAngle = 90f;
            _waitAnimation = RotatonBackLeftRightForward[2];
        }

        CrossFadeAnimation(_waitAnimation, fadeLength);

        clipLength = _theAnimation[_waitAnimation].length / _theAnimation[_waitAnimation].speed;
    }

    /// <summary>
    /// StopAll halts every layer, including a reload on layer 1.
    /// </summary>
    public void DoXrayDeath(AIHuman_DeathPoseType deathPose, AIAnimationEndedDelegate onEnd)
    {
        _waitAnimation = XRayDeathAnimation;

        PlayAnimation(_waitAnimation, PlayMode.StopAll);
        _onEndDelegate = onEnd;
    }

    public void DoSMGDeath(AIHuman_DeathPoseType deathPose, AIAnimationEndedDelegate onEnd)
    {
        _waitAnimation = SMGDeathAnimation;

        CrossFadeAnimation(_waitAnimation, 0.3f, PlayMode.StopAll);
        _onEndDelegate = onEnd;
    }

    /// <summary>
    /// Chooses by death pose; the standing pose draws one of two clips.
    /// </summary>
    public void DoDeath(AIHuman_DeathPoseType deathPose, AIAnimationEndedDelegate onEnd)
    {
        switch (deathPose)
        {
            case AIHuman_DeathPoseType.PoseSitShoot:
                _waitAnimation = SitShootDeathAnimation;
                break;

            case AIHuman_DeathPoseType.PoseStanding:
                _waitAnimation = DeathAnimation;
                break;

            case AIHuman_DeathPoseType.PoseCoverSit:
                _waitAnimation = CoverSitDeathAnimation;
                break;
        }

        CrossFadeAnimation(_waitAnimation, 0.3f, PlayMode.StopAll);
        _onEndDelegate = onEnd;
    }

    /// <summary>
    /// Random patrol idle that stops all other clips.
    /// </summary>
    public void DoIdle(AIAnimationEndedDelegate onEnd)
    {
        int rndAnim = Random.Range(0, IdlePatrol.Length);
        string patrolAnim = IdlePatrol[rndAnim];

        PlayAnimation(patrolAnim, PlayMode.StopAll);
        _waitAnimation = patrolAnim;
        _onEndDelegate = onEnd;
    }

    public void DoAfraid(AIAnimationEndedDelegate onEnd)
    {
        int rndAnim = Random.Range(0, Afraid.Length);
        string patrolAnim = Afraid[rndAnim];

        PlayAnimation(patrolAnim, PlayMode.StopAll);
        _waitAnimation = patrolAnim;
        _onEndDelegate = onEnd;
    }

    /// <summary>
    /// Plays at 1 to 1.5 times the current global speed, so a frozen character surrenders slower;
    /// for example, speed 0.5 with a roll of 1.2 gives 0.6. Update overwrites it the next time the
    /// target speed changes.
    /// </summary>
    public void DoSurrenderStand(AIAnimationEndedDelegate onEnd)
    {
        _theAnimation[SurrendererStandAnimation].speed = Random.Range(1f, 1.5f) * _realAnimationsSpeed;
        PlayAnimation(SurrendererStandAnimation, PlayMode.StopAll);

        _waitAnimation = SurrendererStandAnimation;
        _onEndDelegate = onEnd;
    }

    /// <summary>
    /// Starts the looping idle; any pending callback stays and now waits on this clip.
    /// </summary>
    public void SurrenderIdle()
    {
        CrossFadeAnimation(SurrendererIdleAnimation);

        _waitAnimation = SurrendererIdleAnimation;
    }

    public void DoSurrenderLieDown(AIAnimationEndedDelegate onEnd)
    {
        _theAnimation[SurrendererLieDownAnimation].speed = Random.Range(1f, 1.5f) * _realAnimationsSpeed;
        CrossFadeAnimation(SurrendererLieDownAnimation);

        _waitAnimation = SurrendererLieDownAnimation;
        _onEndDelegate = onEnd;
    }

    /// <summary>
    /// Reload plays on layer 1, mixed only from Spine1 down its tree, so the upper body reloads
    /// while layer 0 keeps moving the legs; StopSameLayer leaves layer 0 alone.
    /// </summary>
    public void DoReload(AIAnimationEndedDelegate onEnd)
    {
        _theAnimation[ReloadAnimation].layer = 1;
        _theAnimation[ReloadAnimation].AddMixingTransform(Utils.FindTransform(_transform, "Bip01 Spine1"), true);

        PlayAnimation(ReloadAnimation, PlayMode.StopSameLayer);

        _waitAnimation = ReloadAnimation;
        _onEndDelegate = onEnd;
    }

    /// <summary>
    /// A throw at themself overrides the distance choice.
    /// </summary>
    public void DoGrenadeThrowStart(bool forThemself, bool longDistance, AIAnimationEndedDelegate onEnd)
    {
        string anim = longDistance ? GrenadeThrowLongStart : GrenadeThrowCloseStart;
        if (forThemself)
        {
            anim = GrenadeThrowCloseStartThemself;
        }
        
        CrossFadeAnimation(anim);

        _waitAnimation = anim;
        _onEndDelegate = onEnd;
    }

    public void DoGrenadeThrowEnd(bool forThemself, bool longDistance, AIAnimationEndedDelegate onEnd)
    {
        string anim = longDistance ? GrenadeThrowLongEnd : GrenadeThrowCloseEnd;
        if (forThemself)
        {
            anim = GrenadeThrowCloseEndThemself;
        }

        CrossFadeAnimation(anim);

        _waitAnimation = anim;
        _onEndDelegate = onEnd;
    }

    /// <summary>
    /// The standing pose and any pose not listed use the standing clip.
    /// </summary>
    public void DoOfficerSpawning(AIAnimationEndedDelegate onEnd, AIHuman_ShootPoseType pose)
    {
        string anim = string.Empty;

        switch (pose)
        {
            case AIHuman_ShootPoseType.PoseStanding:
                anim = OfficerSpawning;
                break;
            case AIHuman_ShootPoseType.PoseSitLeft:
                anim = OfficerSpawningLeft;
                break;
            case AIHuman_ShootPoseType.PoseSitRight:
                anim = OfficerSpawningRight;
                break;
            default: anim = OfficerSpawning;
                break;
        }

        CrossFadeAnimation(anim);

        _waitAnimation = anim;
        _onEndDelegate = onEnd;
    }

    /// <summary>
    /// A random 0 or 1 picks between the two variants in each of these arrays; transitionTime is
    /// the clip length at normal speed.
    /// </summary>
    public void DoShootingPoseToCoverSit(AIHuman_ShootPoseType pose, AIAnimationEndedDelegate onEnd, out float transitionTime)
    {
        string anim = string.Empty;
        int randomVariant = UnityEngine.Random.Range(0, 2);
        switch (pose)
        {
            case AIHuman_ShootPoseType.PoseStanding:
                anim = StandToCoverSit[randomVariant];
                break;

            case AIHuman_ShootPoseType.PoseSitLeft:
                anim = LeftSitToCoverSit[randomVariant];
                break;

            case AIHuman_ShootPoseType.PoseSitRight:
                anim = RightSitToCoverSit[randomVariant];
                break;

            case AIHuman_ShootPoseType.PoseSit:
                anim = ShootSitToCoverSit[randomVariant];
                break;
        }

        CrossFadeAnimation(anim);

        _waitAnimation = anim;
        transitionTime = _theAnimation[_waitAnimation].length;
        _onEndDelegate = onEnd;
    }

    /// <summary>
    /// The variant is drawn over each array's length; the stationary gun has a single clip.
    /// </summary>
    public void DoCoverSitToShootingPose(AIHuman_ShootPoseType pose, AIAnimationEndedDelegate onEnd, out float transitionTime)
    {
        string anim = string.Empty;
        int randomVariant = 0;

        switch (pose)
        {
            case AIHuman_ShootPoseType.PoseStanding:
                {
                    randomVariant = UnityEngine.Random.Range(0, CoverSitToStand.Length);
                    anim = CoverSitToStand[randomVariant];
                }
                break;

            case AIHuman_ShootPoseType.PoseSitLeft:
                {
                    randomVariant = UnityEngine.Random.Range(0, CoverSitToLeftSit.Length);
                    anim = CoverSitToLeftSit[randomVariant];
                }
                break;

            case AIHuman_ShootPoseType.PoseSitRight:
                {
                    randomVariant = UnityEngine.Random.Range(0, CoverSitToRightSit.Length);
                    anim = CoverSitToRightSit[randomVariant];
                }
                break;

            case AIHuman_ShootPoseType.PoseSit:
                {
                    randomVariant = UnityEngine.Random.Range(0, CoverSitToShootSit.Length);
                    anim = CoverSitToShootSit[randomVariant];
                }
                break;

            case AIHuman_ShootPoseType.PoseStationaryGun:
                {
                    anim = CoverSitToStationaryGunShootSit;
                }
                break;
        }
        

        CrossFadeAnimation(anim);

        _waitAnimation = anim;
        transitionTime = _theAnimation[_waitAnimation].length;
        _onEndDelegate = onEnd;
    }

    /// <summary>
    /// Reads the Spine2 bone found in ConstructCollider.
    /// </summary>
    public override Vector3 GetAimingBoneLocation()
    {
        return _aimingBone.position;
    }

    public void StartImpact(AIAnimationEndedDelegate onEnd, AIHuman_ImpactPoseType pose, bool hardDamage, out bool impact)
    {
        if (pose != AIHuman_ImpactPoseType.PoseNothing)
        {
            impact = true;

            // Light damage draws a numbered hit clip, and hard damage uses a fixed impact clip.
            if (!hardDamage)
            {
                switch (pose)
                {
                    case AIHuman_ImpactPoseType.PoseStanding:
                        _waitAnimation = StandHit;
                        break;

                    case AIHuman_ImpactPoseType.PoseSitLeft:
                        _waitAnimation = LeftSitHit;
                        break;

                    case AIHuman_ImpactPoseType.PoseSitRight:
                        _waitAnimation = RightSitHit;
                        break;

                    case AIHuman_ImpactPoseType.PoseSit:
                        _waitAnimation = DipHit;
                        break;

                    case AIHuman_ImpactPoseType.PoseCover:
                        _waitAnimation = CoverSitHit;
                        break;

                    case AIHuman_ImpactPoseType.PoseStationaryGun:
                        _waitAnimation = MachinegunHit;
                        break;
                }
            }
            else
            {
                switch (pose)
                {
                    case AIHuman_ImpactPoseType.PoseStanding:
                        _waitAnimation = StandImpact;
                        break;

                    case AIHuman_ImpactPoseType.PoseSitLeft:
                        _waitAnimation = LeftImpact;
                        break;

                    case AIHuman_ImpactPoseType.PoseSitRight:
                        _waitAnimation = RightImpact;
                        break;

                    case AIHuman_ImpactPoseType.PoseSit:
                        _waitAnimation = DipImpact;
                        break;

                    case AIHuman_ImpactPoseType.PoseCover:
                        _waitAnimation = CoverSitImpact;
                        break;

                    case AIHuman_ImpactPoseType.PoseStationaryGun:
                        _waitAnimation = MachineGunImpactAnimation;
                        break;
                }
            }

            CrossFadeAnimation(_waitAnimation, 0.05f);

            // Wraps the earlier callback so that both run when the impact ends, the new one first
            // and then the one that was waiting, so a clip cut short by the hit still reports its
            // end.
            AIAnimationEndedDelegate oldEndDelegate = _onEndDelegate;
            _onEndDelegate = () =>
            {
                if (onEnd != null)
                {
                    onEnd();
                }
                if (oldEndDelegate != null)
                {
                    oldEndDelegate();
                }
            };
        }
        else
        {
            impact = false;
        }
    }

    /// <summary>
    /// Prefers the tagging sphere, which only enemies have, then the body capsule.
    /// </summary>
    public Transform BodyTransform()
    {
        if (_taggingColliderBone != null)
            return _taggingColliderBone.transform;
        if (_bodyColliderBone != null)
            return _bodyColliderBone.transform;
        return null;
    }

    public bool IsBodyCollider(GameObject obj)
    {
        return (_bodyColliderBone == obj);
    }

    public void StartAnimationTest(string animation, AIAnimationEndedDelegate endDelegate, float fadeLength)
    {
        // Returns when no clip has that name; otherwise plays it once with the callback.
        if (_theAnimation[animation] == null)
            return;

        _onEndDelegate = endDelegate;
        _waitAnimation = animation;
        CrossFadeAnimation(animation, fadeLength);
        _theAnimation[animation].wrapMode = WrapMode.Once;
    }

	bool FindColliderByName(Collider collider, string[] names)
	{
		for(int i=0; i<names.Length; i++)
		{
			if( names[i] == collider.name)
				return true;
		}
		return false;
	}

    /// <summary>
    /// Only the first collider decides, since every path inside the loop returns: a name in
    /// HeadBoneName gives a head shot, one in BodyBoneName a chest shot and any other a limb shot;
    /// a null or empty array gives NONE.
    /// </summary>
    public PartOfBodyWoundedType GetPartOfBodyWoundedType(Collider[] colliders)
    {
        if ((colliders != null) && (colliders.Length > 0))
        {
            foreach (Collider coll in colliders)
            {
				if(FindColliderByName(coll,HeadBoneName))
                {
                    return PartOfBodyWoundedType.HEAD_SHOT;
				}
				if(FindColliderByName(coll,BodyBoneName))
                {
                    return PartOfBodyWoundedType.CHEST_SHOT;
                }

                return PartOfBodyWoundedType.LIMB_SHOT;
            }
        }

        return PartOfBodyWoundedType.NONE;
    }

    /// <summary>
    /// Maps each shot type to a localized hint key; NONE gives the empty string.
    /// </summary>
    public static string GetTextByBodyWoundedType(PartOfBodyWoundedType woundedType)
    {
        string hintText = string.Empty;

        if (woundedType == PartOfBodyWoundedType.HEAD_SHOT)
        {
            hintText = Zenmetor.Localization.Strings.GetString("HEADSHOT");
        }
        else if (woundedType == PartOfBodyWoundedType.CHEST_SHOT)
        {
            hintText = Zenmetor.Localization.Strings.GetString("HEARTSHOT");
        }
        else if (woundedType == PartOfBodyWoundedType.LIMB_SHOT)
        {
            hintText = Zenmetor.Localization.Strings.GetString("LIMBSHOT");
        }

        return hintText;
    }

    /// <summary>
    /// Switches between the single capsule and the model's bone colliders: true enables the capsule
    /// object and disables all cached colliders, and false does the reverse.
    /// </summary>
    public void SetActiveDefaultCollider(bool active)
    {
        foreach (Collider localCollider in _collidersCache)
        {
            localCollider.enabled = !active;
        }

        _bodyColliderBone.SetActive(active);
    }
}
