/*
 * Coordinates the AI soldiers and tanks of one blocking by rationing what they may do at any
 * moment: advancing, shooting, charging, throwing grenades, manning stationary guns, boarding
 * vehicles, spawning officers and firing tank weapons. Init stores the point and spawner
 * controllers and loads this preset's periods; Update then cycles through those periods on their
 * durations and runs the action cooldown timers. An AI asks through a Retrieve method, which
 * returns null to refuse or returns a result and, when asked with a ticket, records the caller in
 * that action's holder list, capped by the current period's ticket count. Holders stay counted
 * until the matching Release method, or ReleaseAllTickets, removes them. Messenger events switch
 * peace time, afraid time, tank escape and convoy attack flags for the blocking that owns this
 * hivemind.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Normandy.AIHuman;
using Normandy.AITank;
using Random = UnityEngine.Random;

public class AIHivemind : MonoBehaviour
{
    /// <summary>
    /// Go-ahead for a charge; the target is the player's rotation transform at the moment the
    /// charge was granted.
    /// </summary>
    public class ChargeInfo
    {
        public Transform target_transform;
    }

    /// <summary>
    /// Carries no data: a non-null instance returned by RetrieveGrenadeThrowDestination is itself
    /// the permission to throw.
    /// </summary>
    public class GrenadeThrowInfo
    {
    }

    /// <summary>
    /// Snapshot array of this blocking's human spawners, copied at grant time so later changes to
    /// the controller's list do not alter it.
    /// </summary>
    public class OfficerSpawnInfo
    {
        public AIHumanSpawner[] AvailableSpawners;
    }

    /// <summary>
    /// Empty go-ahead token returned by both tank fire methods, the gun and the machinegun one.
    /// </summary>
    public class TankShotGunInfo
    {
    }

    public class TankShotMachinegunInfo
    {
    }

    /// <summary>
    /// This blocking's own clones of the configured periods; null until Init runs, and Update does
    /// nothing while it is null.
    /// </summary>
    private List<HivemindPeriod> _periods;
    /// <summary>
    /// Static, so one loaded config is shared by every hivemind until ResetConfigs clears it.
    /// </summary>
    private static HivemindConfig _config;
    private string _presetName;
    private int _currentPeriodIndex = 0;
    private float _currentPeriodTimer = 0.0f;
    /// <summary>
    /// Seconds since the last granted charge; starts at zero, so the first charge must still wait
    /// the period's MinChargeInterval.
    /// </summary>
    private float _lastChargeTimer;
    private BlockingPointsController _pointsController;
    private BlockingSpawnersController _spawnersController;
    /// <summary>
    /// Set by OnCurrentBlockingStarted and never cleared here; SniperVSSniperCanBeRun simply
    /// reports it.
    /// </summary>
    private bool _playerFinishedTranslation;

    public bool IsNeedTankEscape { get; private set; }
    public bool PeaceTime { get; private set; }
    public float TimeToAfraid { get; private set; }
    public bool ConvoyCanAttack { get; set; }

    public float PeaceTimeTimeOut;

    private HivemindPeriod CurrentPeriod
    {
        get
        {
            return _currentPeriodIndex >= 0 && _currentPeriodIndex < _periods.Count ? _periods[_currentPeriodIndex] : null;
        }
    }

    /// <summary>
    /// Every Current multiplier falls back to 1 when there is no current period, which is the case
    /// before Init loads the periods.
    /// </summary>
    public float CurrentDamageMultiplier
    {
        get { return CurrentPeriod != null ? CurrentPeriod.DamageMultiplier : 1.0f; }
    }

    public float CurrentHPMultiplier
    {
        get { return CurrentPeriod != null ? CurrentPeriod.HPMultiplier : 1.0f; }
    }

    public float CurrentMachineGunDamageMultiplierVehicles
    {
        get { return CurrentPeriod != null ? CurrentPeriod.MachineGunDamageMultiplierVehicles : 1.0f; }
    }

    public float CurrentTankGunDamageMultiplierVehicles
    {
        get { return CurrentPeriod != null ? CurrentPeriod.TankGunDamageMultiplierVehicles : 1.0f; }
    }

    public float CurrentHPMultiplierVehicles
    {
        get { return CurrentPeriod != null ? CurrentPeriod.HPMultiplierVehicles : 1.0f; }
    }

    /// <summary>
    /// Uniform draw between the config's MinSpeechDelay and MaxSpeechDelay; with no config the
    /// range is 5 to 15 seconds, since Random.value lies in 0..1.
    /// </summary>
    public float SpeechDelay
    {
        get
        {
            if (Config != null)
            {
                return Random.value * (Config.MaxSpeechDelay - Config.MinSpeechDelay) + Config.MinSpeechDelay;
            }
            else
            {
                return Random.value * 10.0f + 5.0f;
            }
        }
    }

    /// <summary>
    /// Clears the shared cache so that the next read of Config loads the config again, for every
    /// hivemind at once.
    /// </summary>
    public static void ResetConfigs()
    {
        _config = null;
    }

    public static HivemindConfig Config
    {
        get
        {
            if (_config == null)
            {
                _config = HivemindConfig.LoadInstance();
            }

            return _config;
        }
    }

    /// <summary>
    /// Builds one line per living human as id,state label=health, with line breaks removed from the
    /// label so each entry stays on one line, followed by one id=health line per living tank.
    /// </summary>
    public string DebugString()
    {
        string s = String.Empty;
        foreach (Normandy.AIHuman.AIHumanBehaviour h in AllLivingHumans)
        {
            s += h.Params.humanId + "," + h.StateMachine.DebugLabel().Replace("\n", string.Empty) + "=" + h.HealthPercentage + "\n";
        }

        foreach (Normandy.AITank.AITankBehaviour t in AllLivingTanks)
        {
            s += t.GetId() + "=" + t.HealthPercentage + "\n";
        }

        return s;
    }

    private void OnDestroy()
    {
        GameMessenger.Unsubscribe(GameMessenger.Messages.StartPeaceTime, this);
        GameMessenger.Unsubscribe(GameMessenger.Messages.FinishPeaceTime, this);
        GameMessenger.Unsubscribe(GameMessenger.Messages.FinishAfraidTime, this);
        GameMessenger.Unsubscribe(GameMessenger.Messages.TankGetDamage, this);
        GameMessenger.Unsubscribe(GameMessenger.Messages.SetConvoyCanAttack, this);
        GameMessenger.Unsubscribe(GameMessenger.Messages.CurrentBlockingStarted, this);
    }

    /// <summary>
    /// The blocking-start and peace-start subscriptions are made in Awake, before the rest in
    /// Start, and OnDestroy removes all six.
    /// </summary>
    private void Awake()
    {
        GameMessenger.Subscribe(GameMessenger.Messages.CurrentBlockingStarted, this);
        GameMessenger.Subscribe(GameMessenger.Messages.StartPeaceTime, this);
    }

	private void Start ()
    {
        GameMessenger.Subscribe(GameMessenger.Messages.FinishPeaceTime, this);
        GameMessenger.Subscribe(GameMessenger.Messages.FinishAfraidTime, this);
        GameMessenger.Subscribe(GameMessenger.Messages.TankGetDamage, this);
        GameMessenger.Subscribe(GameMessenger.Messages.SetConvoyCanAttack, this);

        // Every ticket and queue list is created here, so the Retrieve, Register and Release
        // methods that touch them rely on Start having run.
        _advanceTicketsHolders = new List<Normandy.AIHuman.AIHumanBehaviour>();
        _shootingTicketsHolders = new List<Normandy.AIHuman.AIHumanBehaviour>();
        _chargeTicketHolders = new List<Normandy.AIHuman.AIHumanBehaviour>();
        _grenadeTicketHolders = new List<Normandy.AIHuman.AIHumanBehaviour>();
        _stationaryGunTicketHolders = new List<Normandy.AIHuman.AIHumanBehaviour>();
        _sitIntoVehicleTicketHolders = new List<Normandy.AIHuman.AIHumanBehaviour>();
        _tankShotGunTicketHolders = new List<AITankBehaviour>();
        _tankQueue = new List<AITankBehaviour>();
        _tankShotMachinegunTicketHolders = new List<AITankBehaviour>();
        _tankMachinegunQueue = new List<AITankBehaviour>();

        _currentPeriodIndex = 0;
        _currentPeriodTimer = 0.0f;
        PeaceTime = false;
        IsNeedTankEscape = false;
	}


    /// <summary>
    /// Must be called before the hivemind does anything: Update waits for the periods, and every
    /// Retrieve method uses the controllers and CurrentPeriod.
    /// </summary>
    public void Init(BlockingPointsController pointsController, BlockingSpawnersController spawnersController, string hivemindID, bool canThrowGrenade)
    {
        _pointsController = pointsController;
        _spawnersController = spawnersController;
        _presetName = hivemindID;
        _canThrowGrenade = canThrowGrenade;
        LoadPeriods();
    }

    private void OnCurrentBlockingStarted()
    {
        _playerFinishedTranslation = true;
    }

    /// <summary>
    /// Peace messages are ignored unless this hivemind belongs to the current blocking, so other
    /// blockings' hiveminds keep fighting.
    /// </summary>
    private void OnStartPeaceTime(float timeToAfraid)
    {
        if (LevelRoot.CurrentBlocking != null && LevelRoot.CurrentBlocking.Hivemind == this)
        {
            PeaceTime = true;
            TimeToAfraid = timeToAfraid;
        }
    }

    private void OnFinishPeaceTime()
    {
        if (LevelRoot.CurrentBlocking != null && LevelRoot.CurrentBlocking.Hivemind == this)
        {
            // Zeroing the timeout keeps the countdown in Update from running on into a later peace
            // time.
            PeaceTimeTimeOut = 0;
            PeaceTime = false;
        }
    }

    private void OnFinishAfraidTime()
    {
        if (LevelRoot.CurrentBlocking != null && LevelRoot.CurrentBlocking.Hivemind == this)
        {
            TimeToAfraid = 0;
        }
    }

    private void OnSetConvoyCanAttack()
    {
        ConvoyCanAttack = true;
    }

    /// <summary>
    /// The escape flag is only ever set here; apart from Start nothing in this class clears it, so
    /// one hit on a special target is enough.
    /// </summary>
    private void OnTankGetDamage(AITankBehaviour tankBehaviour)
    {
        if (tankBehaviour != null && tankBehaviour.IsSpecialTarget())
        {
            IsNeedTankEscape = true;
        }
    }

    /// <summary>
    /// Any hit not owned by an ally is counted as player damage; RetrieveShootingPoints compares
    /// the two totals.
    /// </summary>
    public void EnemyGetDamage(HitDescriptor hitDescriptor, float damage)
    {
        if (hitDescriptor.projectileOwner == WeaponOwner.Ally)
        {
            _alliesDamage += damage;
        }
        else
        {
            _playerDamage += damage;
        }
    }

    private void LoadPeriods()
    {
        // When no period matches the preset name, the first configured period is used, so
        // CurrentPeriod is never null after Init. The periods are this blocking's copies.
        _periods = Config.periods.FindAll(p => p.name == _presetName).ConvertAll(p => p.Clone());
        if (_periods.Count == 0)
        {
            _periods.Clear();
            _periods.Add(Config.periods[0].Clone());
        }
    }

    /// <summary>
    /// Marker transforms used only while a tutorial is running; they are created lazily as children
    /// of this object.
    /// </summary>
    private Transform _enemyHumanNonTarget;
    private Transform _nearestEnemyHuman;
    private Transform _nearestEnemyTank;
    /// <summary>
    /// Running damage totals for the allied side and for everyone else, fed by EnemyGetDamage and
    /// never reset here.
    /// </summary>
    private float _alliesDamage;
    private float _playerDamage;
    private List<Normandy.AIHuman.AIHumanBehaviour> _advanceTicketsHolders;
    private List<Normandy.AIHuman.AIHumanBehaviour> _shootingTicketsHolders;
    private List<Normandy.AIHuman.AIHumanBehaviour> _chargeTicketHolders;
    private float _lastGrenadeTimer;
    private List<Normandy.AIHuman.AIHumanBehaviour> _grenadeTicketHolders;
    /// <summary>
    /// Officer spawns already granted by this hivemind, counted across all of its soldiers and
    /// compared with each caller's SpawnRepeats.
    /// </summary>
    private int _officersSpawnsCount;
    private List<Normandy.AIHuman.AIHumanBehaviour> _stationaryGunTicketHolders;
    private List<Normandy.AIHuman.AIHumanBehaviour> _sitIntoVehicleTicketHolders;
    private float _lastTankShotGunTimer;
    private List<AITankBehaviour> _tankShotGunTicketHolders;
    /// <summary>
    /// Tanks waiting to fire the main gun, in order of registration; the head of the queue fires
    /// first whenever more than one tank is waiting.
    /// </summary>
    private List<AITankBehaviour> _tankQueue;
    private float _lastTankShotMachinegunTimer;
    private List<AITankBehaviour> _tankShotMachinegunTicketHolders;
    private List<AITankBehaviour> _tankMachinegunQueue;
    /// <summary>
    /// Gates charges as well as grenades; both Retrieve methods refuse when it is false.
    /// </summary>
    private bool _canThrowGrenade = true;
    
    private void Update ()
    {
        if (!LevelRoot.IsGameplayStarted)
        {   
            return;
        }

        if (_periods == null)
        {
            return;
        }

        _currentPeriodTimer += Time.deltaTime;
        // The countdown runs only while it is positive, so a timeout of zero or less leaves peace
        // time on until a FinishPeaceTime message arrives. With a timeout of 3 and frames of 0.02
        // s, peace ends after 150 frames.
        if (PeaceTime && PeaceTimeTimeOut > 0.0f)
        {
            PeaceTimeTimeOut -= Time.deltaTime;
            if (PeaceTimeTimeOut <= 0.0f)
            {
                PeaceTime = false;
            }
        }

        // Periods wrap around. With 3 periods, index 2 moves to (2 + 1) % 3 = 0 once its Duration
        // has passed; the timer is checked after adding this frame's time.
        if (_currentPeriodTimer > CurrentPeriod.Duration)
        {
            _currentPeriodIndex = (_currentPeriodIndex + 1) % _periods.Count;
            _currentPeriodTimer = 0.0f;
        }

        // These timers keep growing until a successful Retrieve call resets one, and they are
        // compared with the period's minimum intervals.
        _lastChargeTimer += Time.deltaTime;
        _lastGrenadeTimer += Time.deltaTime;
        _lastTankShotGunTimer += Time.deltaTime;
        _lastTankShotMachinegunTimer += Time.deltaTime;

        if (MainSingleton.TutorialRoot != null)
        {
            // The Unity bool check also becomes true when a marker has been destroyed, so it is
            // created again.
            if (!_enemyHumanNonTarget)
            {
                _enemyHumanNonTarget = new GameObject("EnemyHumanNonTarget").transform;
                _enemyHumanNonTarget.parent = transform;
            }

            if (!_nearestEnemyHuman)
            {
                _nearestEnemyHuman = new GameObject("NearestEnemyHuman").transform;
                _nearestEnemyHuman.parent = transform;
            }

            if (!_nearestEnemyTank)
            {
                _nearestEnemyTank = new GameObject("NearestEnemyTank").transform;
                _nearestEnemyTank.parent = transform;
            }

            // The markers follow the controller's nearest enemy human, nearest enemy tank and
            // non-target human positions every frame.
            _nearestEnemyHuman.position = _spawnersController.GetNearestEnemyHumanPosition();
            _nearestEnemyTank.position = _spawnersController.GetNearestEnemyTankPosition();
            _enemyHumanNonTarget.position = _spawnersController.GetEnemyHumanNonTargetPosition();
        }
        UpdateTanksSoundsVolume();
    }

    /// <summary>
    /// Only the three tanks nearest the player keep their sounds; each later tank in the sorted
    /// order is muted.
    /// </summary>
    private void UpdateTanksSoundsVolume()
    {
        Vector3 playerRootPosition = PlayerRoot.Position;
        if (AllLivingTanks.Count > 0)
        {
            // AllLivingTanks builds a fresh list on each read, so this sort does not reorder the
            // spawners' own lists.
            var tanksBehaviours = AllLivingTanks;
            // Orders tanks by squared distance to the player; the difference is truncated to int,
            // so two tanks whose squared distances differ by less than 1 compare as equal.
            tanksBehaviours.Sort((AITankBehaviour x, AITankBehaviour y) => (int)(Vector3.SqrMagnitude(x.transform.position - playerRootPosition) - Vector3.SqrMagnitude(y.transform.position - playerRootPosition)));

            for (int i = 0; i < tanksBehaviours.Count; ++i)
            {
                if (i < 3) 
                {
                    tanksBehaviours[i].MuteSounds(false);
                }
                else
                {
                    tanksBehaviours[i].MuteSounds(true);
                }
            }
        }
    }

    /// <summary>
    /// Unlike SelectFPs, there is no reachability or stationary gun filter here: any ready point on
    /// the caller's side qualifies, and the chosen point is marked as occupied before it is
    /// returned.
    /// </summary>
    public AIHumanFirePoint_Base RetrieveSniperFirepoint(AIHumanBehaviour aiBeh)
    {
        List<AIHumanFirePoint_Base> availablePoints = null;
        // Если у AIBeh есть спавнер, то берем все точки стрельбы из спавнера.
        if (aiBeh.ParentSpawner != null && aiBeh.ParentSpawner.FPs != null && aiBeh.ParentSpawner.FPs.Count > 0)
        {
            availablePoints = aiBeh.ParentSpawner.FPs.FindAll(fp => fp.Ally == aiBeh.Ally && fp.IsReadyToUse());
        }
        else
        {
            availablePoints = _pointsController.FirePoints.FindAll(fp => fp.Ally == aiBeh.Ally && fp.IsReadyToUse());
        }
        // With no free matching point there is none to give.
        if (availablePoints.Count == 0)
        {
            return null;
        }
        // Integer Random.Range excludes the upper bound, so every available point can be drawn.
        int index = UnityEngine.Random.Range(0, availablePoints.Count);
        availablePoints[index].Occupier = aiBeh;
        return availablePoints[index];
    }

    /// <summary>
    /// Returns null instead of an empty list. Candidates are ready points on the caller's side that
    /// appear as the dummy of a path reachable from the soldier's current firepoint, or from its
    /// spawner when the current point lists none.
    /// </summary>
    private List<AIHumanFirePoint_Base> SelectFPs(AIHumanBehaviour aiBeh)
    {
        if (_pointsController.FirePoints.Count == 0)
        {
            return null;
        }
        // Clears null entries from the controller's shared list itself, not only from this
        // selection.
        _pointsController.FirePoints.RemoveAll(fp => fp == null);
        List<AIHumanFirePoint_Base> selectedFP = _pointsController.FirePoints.FindAll(fp =>
            fp.Ally == aiBeh.Ally && fp.IsReadyToUse());

        List<AIHumanDummyPath> reachableFPs;
        
        if (aiBeh.CurrentFP == null || aiBeh.CurrentFP.ReachableFirepoints == null || aiBeh.CurrentFP.ReachableFirepoints.Count == 0)
        {
            reachableFPs = aiBeh.ParentSpawner != null ? aiBeh.ParentSpawner.ReachableFirepoints : null;
        }
        else
        {
            reachableFPs = aiBeh.CurrentFP.ReachableFirepoints;
        }

        if (reachableFPs == null)
        {
            return null;
        }

        selectedFP.RemoveAll(fp => reachableFPs.Find(path => (path.dummy == fp)) == null);

        // Stationary gun points are offered only to soldiers who may use stationary guns and only
        // while the period grants stationary gun tickets; points without a gun parent are always
        // dropped.
        if (!aiBeh.Params.stationaryGunShootingParameters.DoShootingWithStationaryGun || CurrentPeriod.StationaryGunTickets == 0)
        {
            selectedFP.RemoveAll(fp => (fp as AIHumanFirePoint_StationaryGun) != null);
        }

        selectedFP.RemoveAll(fp => (fp as AIHumanFirePoint_StationaryGun) != null && (fp as AIHumanFirePoint_StationaryGun).StationaryGunParent == null);

        if (selectedFP.Count == 0)
        {
            return null;
        }
        return selectedFP;
    }

    /// <summary>
    /// The advance type is always chosen and written to the out parameter, even when no point is
    /// returned.
    /// </summary>
    public AIHumanFirePoint_Base RetrieveAdvanceFirepoint(AIHumanBehaviour aiBeh, out EAdvanceType advanceType, bool withTicket)
    {
        List<AIHumanFirePoint_Base> selectedFP = SelectFPs(aiBeh);
        // A soldier without good protection moves without taking an advance ticket, so the ticket
        // cap never holds it in place.
        if (!aiBeh.HasGoodProtection)
        {
            withTicket = false;
        }

        advanceType = SelectAdvancementType(aiBeh, selectedFP);

        // Since && binds tighter than ||, a full ticket list only refuses requests made with a
        // ticket, while a missing or empty selection refuses every request.
        if (withTicket && _advanceTicketsHolders.Count >= CurrentPeriod.AdvancementTickets || selectedFP == null || selectedFP.Count == 0)
        {
            return null;
        }

        // Vehicle points are reserved for the AdvanceVehicle type.
        if (advanceType != EAdvanceType.AdvanceVehicle)
        {
            selectedFP.RemoveAll(fp => fp.IsVehiclePoint());
        }

        List<AIHumanFirePoint_Base> candidateFPs = new List<AIHumanFirePoint_Base>();

        foreach (AIHumanFirePoint_Base fp in selectedFP)
        {
            Vector3 distVector = fp.transform.position - aiBeh.transform.position;
            float dist = distVector.sqrMagnitude;

            switch (advanceType)
            {
                case EAdvanceType.AdvanceAny:
                    candidateFPs.Add(fp);
                    break;
                case EAdvanceType.AdvanceAnyNonBroken:
                    if (fp.HasGoodProtection)
                    {
                        candidateFPs.Add(fp);
                    }
                    break;
                case EAdvanceType.AdvanceShort:
                    // Short keeps protected points within ShortMaxDistance; squared values are
                    // compared, so with a limit of 5 a point needs a squared distance of at most
                    // 25.
                    if (dist <= aiBeh.Params.selectingFPParameters.ShortMaxDistance * aiBeh.Params.selectingFPParameters.ShortMaxDistance && fp.HasGoodProtection)
                    {
                        candidateFPs.Add(fp);
                    }
                    break;
                case EAdvanceType.AdvanceNear:
                    // Near takes the ring between the short and near limits, for example more than
                    // 5 m and at most 15 m away. The point may also be at most 5 m farther from
                    // the player than the soldier is now.
                    if (dist > aiBeh.Params.selectingFPParameters.ShortMaxDistance * aiBeh.Params.selectingFPParameters.ShortMaxDistance &&
                        dist <= aiBeh.Params.selectingFPParameters.NearMaxDistance * aiBeh.Params.selectingFPParameters.NearMaxDistance &&
                        Vector3.Magnitude(fp.transform.position - PlayerRoot.Position) < Vector3.Magnitude(aiBeh.transform.position - PlayerRoot.Position) + 5)
                    {
                        candidateFPs.Add(fp);
                    }
                    break;
                case EAdvanceType.AdvanceCross:
                    // Cross uses the open ring between CrossMinDistance and CrossMaxDistance,
                    // needs protection, and has the same 5 m rule about distance to the player.
                    if (dist > aiBeh.Params.selectingFPParameters.CrossMinDistance * aiBeh.Params.selectingFPParameters.CrossMinDistance
                        && dist < aiBeh.Params.selectingFPParameters.CrossMaxDistance * aiBeh.Params.selectingFPParameters.CrossMaxDistance && fp.HasGoodProtection && Vector3.Magnitude(fp.transform.position - PlayerRoot.Position)
                        < Vector3.Magnitude(aiBeh.transform.position - PlayerRoot.Position) + 5)
                    {
                        candidateFPs.Add(fp);
                    }
                    break;
                case EAdvanceType.AdvanceRetreat:
                    // A retreat point must be protected and farther from the player than the
                    // soldier currently stands.
                    if (Vector3.SqrMagnitude(fp.transform.position - PlayerRoot.Position) > Vector3.SqrMagnitude(aiBeh.transform.position - PlayerRoot.Position) && fp.HasGoodProtection)
                    {
                        candidateFPs.Add(fp);
                    }
                    break;
                case EAdvanceType.AdvanceCannon:
                    if (fp.SpecialToUse && !fp.IsVehiclePoint())
                    {
                        candidateFPs.Add(fp);
                    }
                    break;
                case EAdvanceType.AdvanceVehicle:
                    if (fp.SpecialToUse && fp.IsVehiclePoint())
                    {
                        candidateFPs.Add(fp);
                    }
                    break;
                default:
                    break;
            }
        }

        // Ascending score of squared distance plus Temperature times FPTemperatureSensitivity. A
        // point 10 m away with temperature 0 scores 100; one 5 m away with temperature 2 and
        // sensitivity 50 scores 25 + 100 = 125, so the farther but cooler point comes first.
        candidateFPs.Sort((AIHumanFirePoint_Base x, AIHumanFirePoint_Base y) => (int)((Vector3.SqrMagnitude(aiBeh.transform.position - x.transform.position) + x.Temperature * AIHivemind.Config.FPTemperatureSensitivity) - (Vector3.SqrMagnitude(aiBeh.transform.position - y.transform.position) + y.Temperature * AIHivemind.Config.FPTemperatureSensitivity)));

        if (candidateFPs.Count == 0)
        {
            return null;
        }

        // A stationary gun point always wins if one is left. Otherwise an enemy soldier with at
        // least two candidates takes one of the two best at random, while an ally always takes the
        // best.
        int adv_pointID = candidateFPs.FindIndex(fp => (fp as AIHumanFirePoint_StationaryGun) != null);
        if (adv_pointID < 0)
        {
            adv_pointID = candidateFPs.Count >= 2 && !aiBeh.Ally ? Random.Range(0, 2) : 0;
        }

        AIHumanFirePoint_Base outsideFP = candidateFPs[adv_pointID];
        outsideFP.Occupier = aiBeh;
        if (withTicket)
        {
            _advanceTicketsHolders.Add(aiBeh);
        }
        return outsideFP;
    }

    public bool SniperVSSniperCanBeRun()
    {
        return _playerFinishedTranslation;
    }

    /// <summary>
    /// Checks run in a fixed order: vehicle sitters, a ready special cannon point in the selection,
    /// no current point, poor protection, ally, too few friends, then a weighted random pick.
    /// </summary>
    private EAdvanceType SelectAdvancementType(AIHumanBehaviour aiBeh, List<AIHumanFirePoint_Base> selectedFP)
    {
        if (aiBeh.IsVehicleSitters())
        {
            return EAdvanceType.AdvanceVehicle;
        }

        if (selectedFP != null)
        {
            if (selectedFP.Find(fp => fp as AIHumanFirePoint_VehicleSit != null && !(fp as AIHumanFirePoint_VehicleSit).IsVehiclePoint() && fp.IsReadyToUse() && fp.SpecialToUse) != null)
            {
                return EAdvanceType.AdvanceCannon;
            }
        }

        if (aiBeh.CurrentFP == null)
        {
            return EAdvanceType.AdvanceAny;
        }

        if (!aiBeh.HasGoodProtection)
        {
            return EAdvanceType.AdvanceAnyNonBroken;
        }

        if (aiBeh.Ally)
        {
            return EAdvanceType.AdvanceAny;
        }

        // Counts living humans on the caller's side, minus one for the caller itself.
        int friendsCount = FindElements(AllLivingHumans, bh => (bh.Ally == aiBeh.Ally)).Count - 1;

        if (friendsCount < aiBeh.Params.selectingFPParameters.RetreatIfLessFriendsThan)
        {
            return EAdvanceType.AdvanceRetreat;
        }

        // Weighted pick. With Short 0.5, Near 0.3 and Cross 0.2, a roll of 0.6 is not below 0.5
        // but is below 0.8, so Near is chosen. If all three weights are 0 the roll is 0 and Cross
        // is returned.
        float probSum = aiBeh.Params.selectingFPParameters.ShortProbability + aiBeh.Params.selectingFPParameters.NearProbability +
                        aiBeh.Params.selectingFPParameters.CrossProbability;

        float roll = Random.Range(0f, probSum);

        if (roll < aiBeh.Params.selectingFPParameters.ShortProbability)
        {
            return EAdvanceType.AdvanceShort;
        }
        else
        {
            if (roll < aiBeh.Params.selectingFPParameters.ShortProbability + aiBeh.Params.selectingFPParameters.NearProbability)
            {
                return EAdvanceType.AdvanceNear;
            }
        }

        return EAdvanceType.AdvanceCross;
    }

    /// <summary>
    /// Removes only the first element that Equals the given one, then stops.
    /// </summary>
    private void RemoveElementFromList<T>(List<T> list, T element)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].Equals(element))
            {
                list.RemoveAt(i);
                break;
            }
        }
    }

    public void ReleaseAdvanceTicket(AIHumanBehaviour aiBeh)
    {
        RemoveElementFromList(_advanceTicketsHolders, aiBeh);
    }

    /// <summary>
    /// Breaks the link in both directions: the point loses its occupier and that occupier loses its
    /// current point.
    /// </summary>
    public void ReleaseFirepoint(AIHumanFirePoint_Base fpToRelease)
    {
        if (fpToRelease == null)
        {
            return;
        }

        AIHumanBehaviour lastOccupier = fpToRelease.Occupier;
        fpToRelease.Occupier = null;
        if (lastOccupier != null)
        {
            lastOccupier.CurrentFP = null;
        }
    }

    /// <summary>
    /// Builds a new list on every read: enemies still alive in each of this blocking's human
    /// spawners, then the allied humans from the ally spawn system when it has a list.
    /// </summary>
    public List<AIHumanBehaviour> AllLivingHumans
    {
        get
        {
            List<AIHumanBehaviour> list = new List<AIHumanBehaviour>();
            foreach (AIHumanSpawner spawner in _spawnersController.HumanSpawners)
            {
                foreach (AIBehaviour beh in spawner.AliveEnemies)
                {
                    if (beh is AIHumanBehaviour)
                    {
                        list.Add(beh as AIHumanBehaviour);
                    }
                }
            }

            if (AIAllySpawnSystem.AlliesHuman != null)
            {
                foreach (AIBehaviour beh in AIAllySpawnSystem.AlliesHuman)
                {
                    if (beh is AIHumanBehaviour)
                    {
                        list.Add(beh as AIHumanBehaviour);
                    }
                }
            }
            return list;
        }
    }

    /// <summary>
    /// Also a new list per read, holding only the tank behaviours among each tank spawner's alive
    /// entries.
    /// </summary>
    public List<AITankBehaviour> AllLivingTanks
    {
        get
        {
            List<AITankBehaviour> list = new List<AITankBehaviour>();
            foreach (AITankSpawner spawner in _spawnersController.TankSpawners)
            {
                foreach (AIBehaviour beh in spawner.AliveEnemies)
                {
                    AITankBehaviour tank = beh as AITankBehaviour;
                    if (tank != null)
                    {
                        list.Add(tank);
                    }
                }
            }
            return list;
        }
    }

    /// <summary>
    /// Sums each tank spawner's AlreadySpawnedCount rather than counting the tanks that are alive.
    /// </summary>
    public int AllSpawnedTanksCount
    {
        get
        {
            int count = 0;
            foreach (AITankSpawner spawner in _spawnersController.TankSpawners)
            {
                count += spawner.AlreadySpawnedCount;
            }
            return count;
        }
    }

    public List<AITarget> RetrieveShootingPoints(AIHumanBehaviour aiBeh, bool withTicket)
    {
        return RetrieveShootingPoints(aiBeh, withTicket, false);
    }

    /// <summary>
    /// Returns a new list of the elements that pass the filter and leaves the source list
    /// unchanged.
    /// </summary>
    private List<T> FindElements<T>(List<T> list, Func<T, bool> func)
    {
        List<T> resList = new List<T>();
        for (int i = 0; i < list.Count; ++i)
        {
            if (func(list[i]))
            {
                resList.Add(list[i]);
            }
        }
        return resList;
    }

    /// <summary>
    /// Returns a sequence of aim targets for one burst, or null when the shooting tickets are used
    /// up or an ally has no valid opponent. The ticket is recorded only after the points are built.
    /// </summary>
    public List<AITarget> RetrieveShootingPoints(AIHumanBehaviour aiBeh, bool withTicket, bool forceShootPlayer)
    {
        if (withTicket && _shootingTicketsHolders.Count >= CurrentPeriod.ShootingTickets)
        {
            return null;
        }

        // The +1 makes the maximum inclusive, so MinShotsPerSequence 3 and MaxShotsPerSequence 5
        // give a burst of 3 to 5 shots.
        int shotsPerSequence = UnityEngine.Random.Range(aiBeh.ShootingParameters.FirepointLoopParams.MinShotsPerSequence, aiBeh.ShootingParameters.FirepointLoopParams.MaxShotsPerSequence + 1);
        List<AITarget> resPoints = new List<AITarget>();
        List<AIHumanBehaviour> opponents = FindElements(AllLivingHumans, beh => beh.Ally != aiBeh.Ally);
        Func<TargetInfo> getPointsFunction = null;
        float sphere_radius = 0;
        bool shootPlayer = false;
        Vector3 dispersion = Vector3.zero;
        if (aiBeh.Ally)
        {
            opponents.RemoveAll(beh => !beh.StateMachine.IsValidAITarget);
            if (opponents.Count == 0)
            {
                return null;
            }
            // An ally aims at one randomly chosen valid opponent through that opponent's own
            // aim-point delegate.
            getPointsFunction = opponents[Random.Range(0, opponents.Count)].PointThatEnemyWillAim;
            float oppsHealth = 0;
            opponents.ForEach(o => oppsHealth += o.Health);
            // Allies' share in percent is allies' damage times 100 over player damage plus the
            // opponents' remaining health. Allies 40, player 60 and health 100 give 4000 / 160 =
            // 25; above AlliesDamagePercent, or with one opponent left, the aim shifts down and
            // spreads.
            if (opponents.Count == 1 || _alliesDamage * 100 / (_playerDamage + oppsHealth) > AIHivemind.Config.AlliesDamagePercent)
            {
                // Они хеня в себя лупят — пусть добьют наконец.
                dispersion -= 1.0f * Vector3.up;
                sphere_radius = 1;
            }
        }
        else
        {
            // An enemy may only target opponents standing on a firepoint listed as shootable from
            // its own current point; without a current point, or without that list, every opponent
            // is dropped.
            opponents.RemoveAll(beh => !beh.StateMachine.IsValidAITarget ||
                aiBeh.CurrentFP == null || aiBeh.CurrentFP.ShootingAvailableFirepoints == null ||
                ((aiBeh.CurrentFP.ShootingAvailableFirepoints != null) &&
                    (aiBeh.CurrentFP.ShootingAvailableFirepoints.Find(fpp => fpp.dummy == beh.CurrentFP) == null)));
            // The player becomes the target when forced, when the probability roll succeeds, or
            // when no opponent is left; a radius of 0.5 then spreads the shots around the player.
            if (forceShootPlayer || Random.value < aiBeh.ShootingParameters.FirepointLoopParams.ChoosePlayerAsTargetProbability || opponents.Count == 0)
            {
                sphere_radius = 0.5f;
                getPointsFunction = PlayerRoot.PointThatEnemyWillAim;
                shootPlayer = true;
            }
            else
            {
                getPointsFunction = opponents[Random.Range(0, opponents.Count)].PointThatEnemyWillAim;
            }
        }

        for (int i = 0; i < shotsPerSequence; ++i)
        {
            resPoints.Add(new AITarget
            {
                player = shootPlayer,
                pointToAimDelegate = getPointsFunction,
                dispersion = dispersion
            });

            // Every shot except index 2n/3 in integer division gets an offset, so with 5 shots
            // index 10 / 3 = 3 stays on the aim point. With a radius of 0, as when an enemy aims
            // at another AI, the offsets are zero.
            if (i != 2 * shotsPerSequence / 3)
            {
                // The delegate is called once here only to find the horizontal direction from
                // target to shooter; the sideways axis is perpendicular to it.
                Vector3 point = aiBeh.transform.position - resPoints[resPoints.Count - 1].pointToAimDelegate().point;
                point.y = 0;
                point.Normalize();
                Vector3 side = Vector3.Cross(point, Vector3.up);

                float sideSign = 1;
                if (UnityEngine.Random.value > 0.5f)
                {
                    sideSign = -1;
                }

                // The offset is one radius to a random side plus a vertical shift drawn between
                // minus one radius and plus one radius.
                resPoints[resPoints.Count - 1].dispersion += sideSign * sphere_radius * side + 2 * sphere_radius * (0.5f - UnityEngine.Random.value) * Vector3.up;
            }
        }

        if (withTicket)
        {
            _shootingTicketsHolders.Add(aiBeh);
        }
        return resPoints;
    }

    public void ReleaseShootingTicket(AIHumanBehaviour aiBeh)
    {
        _shootingTicketsHolders.Remove(aiBeh);
    }

    /// <summary>
    /// Refused while grenades are disabled, while the blocking holds a tank, during the charge
    /// cooldown, while any grenade ticket is held, or when charge tickets are used up.
    /// </summary>
    public ChargeInfo RetrieveChargeDestination(AIHumanBehaviour aiBeh, bool withTicket)
    {
        if (!_canThrowGrenade)
        {
            return null;
        }

        if (_spawnersController.ContainsTank)
        {
            return null;
        }

        if (_lastChargeTimer < CurrentPeriod.MinChargeInterval)
        {
            return null;
        }

        if (_grenadeTicketHolders.Count > 0) //что бы не плодить потом с тиками
        {
            return null;
        }

        if (withTicket && _chargeTicketHolders.Count >= CurrentPeriod.ChargeTickets)
        {
            return null;
        }

        Vector3 toEnemy = Vector3.Normalize(aiBeh.transform.position - PlayerRoot.Position);
        // The destination lies on the line from the player toward the soldier, DistanceToPlayer
        // away from the player.
        Vector3 destPoint = PlayerRoot.Position + aiBeh.Params.chargeSequenceParameters.DistanceToPlayer*toEnemy;

        NavMeshPath navPath = new NavMeshPath();
        NavMesh.CalculatePath(aiBeh.transform.position, destPoint, 65535, navPath);
        // The navmesh path must be complete and no longer than twice the straight distance, so a
        // soldier 20 m from the player is refused when its path is over 40 m.
        if (navPath.status != NavMeshPathStatus.PathComplete
            || (Utils.CurveLength(navPath.corners) > 2 * Vector3.Distance(aiBeh.transform.position, PlayerRoot.Position)))
        {
            return null;
        }
        Vector3 fromPoint = destPoint + 1.5f * Vector3.up;

        // A cast from 1.5 above the destination, 1.5 units toward the player, refuses the charge
        // when Utils.CubeCast reports a hit.
        if (Utils.CubeCast(fromPoint, fromPoint + 1.5f * (-toEnemy), 0.2f, 0.2f, 65535, false))
        {
            return null;
        }

        ChargeInfo info = new ChargeInfo();
        info.target_transform = PlayerRoot.RotationTransform;
        if (withTicket)
        {
            _chargeTicketHolders.Add(aiBeh);
        }
        // The cooldown restarts on every granted charge, whether or not a ticket was taken.
        _lastChargeTimer = 0.0f;
        return info;
    }

    public void ReleaseChargeTicket(AIHumanBehaviour aiBeh)
    {
        _chargeTicketHolders.Remove(aiBeh);
    }

    /// <summary>
    /// Grants a throw only when every check passes; the result carries no data.
    /// </summary>
    public GrenadeThrowInfo RetrieveGrenadeThrowDestination(AIHumanBehaviour aiBeh, bool withTicket)
    {
        if (!_canThrowGrenade)
        {
            return null;
        }

        // At least two vantage points are required.
        if (_pointsController.VantagePoints == null || _pointsController.VantagePoints.Count <= 1)
        {
            return null;
        }

        // While the player has been inactive for less than the period's required time, a throw
        // passes this check only with DoGrenadeProbability.
        if (PlayerRoot.InactivityTimer < CurrentPeriod.GrenadeInactivityTimerRequired && UnityEngine.Random.value > aiBeh.Params.advanceActionParameter.DoGrenadeProbability)
        {
            return null;
        }

        // The soldier must be on a firepoint that supports the standing pose.
        if (aiBeh.CurrentFP == null || !aiBeh.CurrentFP.ShootPosesSupported.Contains(AIHuman_ShootPoseType.PoseStanding))
        {
            return null;
        }

        if (_lastGrenadeTimer < CurrentPeriod.MinGrenadeInterval)
        {
            return null;
        }

        if (_chargeTicketHolders.Count > 0) //что бы не плодить потом с тиками
        {
            return null;
        }

        if (withTicket && _grenadeTicketHolders.Count >= CurrentPeriod.GrenadeTickets)
        {
            return null;
        }
        if (PlayerRoot.Exists)
        {
            // Horizontal distance only; a soldier more than 25 m from the player is refused.
            if (Util.ZeroY(aiBeh.transform.position - PlayerRoot.Position).magnitude > 25f)
            {
                return null;
            }
        }

        GrenadeThrowInfo info = new GrenadeThrowInfo();
        if (withTicket)
        {
            _grenadeTicketHolders.Add(aiBeh);
        }

        // The cooldown starts only once the grenade holders fill the period's tickets. With
        // GrenadeTickets 2, two soldiers can be granted throws before the interval applies; a call
        // without a ticket also restarts it when the list is already full.
        if (_grenadeTicketHolders.Count >= CurrentPeriod.GrenadeTickets)
        {
            _lastGrenadeTimer = 0.0f;
        }
        return info;
    }

    public void ReleaseGrenadeTicket(AIHumanBehaviour aiBeh)
    {
        _grenadeTicketHolders.Remove(aiBeh);
    }

    // число обращений к спавнеру должно быть ограничено во избежании (что бы не накладывались)
    // большого количества спавнов врагов-офицеров. 
    public OfficerSpawnInfo RetrieveOfficersSpawnInfo(AIHumanBehaviour aiBeh)
    {
        if (aiBeh.Ally)
        {
            return null;
        }
        if (!aiBeh.Params.officerSpawningParameters.DoSpawning)
        {
            return null;
        }
        // Once officer spawns are used up and this soldier is the last living enemy, the current
        // period gets one more charge ticket and the charge cooldown is treated as already over.
        // The change stays with this blocking's copy of the period.
        if (_officersSpawnsCount >= aiBeh.Params.officerSpawningParameters.SpawnRepeats)
        {
            if (FindElements(AllLivingHumans, h => !h.Ally).Count > 1)
            {
                return null;
            }
            _lastChargeTimer = CurrentPeriod.MinChargeInterval;
            CurrentPeriod.ChargeTickets += 1;
            return null;
        }
        // The caller is excluded from the count. With MaxEnemiesAliveToStartSpawn 2 and three
        // enemies alive including the caller, 3 - 1 = 2 is not above 2, so the spawn is granted.
        if (FindElements(AllLivingHumans, h => !h.Ally).Count - 1 > aiBeh.Params.officerSpawningParameters.MaxEnemiesAliveToStartSpawn)
        {
            return null;
        }
        OfficerSpawnInfo info = new OfficerSpawnInfo();
        info.AvailableSpawners = new AIHumanSpawner[_spawnersController.HumanSpawners.Count];
        _spawnersController.HumanSpawners.CopyTo(info.AvailableSpawners);
        _officersSpawnsCount++;
        return info;
    }

    /// <summary>
    /// Unlike RetrieveShootingPoints, this returns fixed world positions taken when it is called.
    /// The ticket is recorded before the points are built.
    /// </summary>
    public Vector3[] RetrieveStationaryGunOnFP(AIHumanBehaviour aiBeh, bool withTicket)
    {
        AIHumanFirePoint_StationaryGun sgFP = (aiBeh.CurrentFP as AIHumanFirePoint_StationaryGun);

        if (sgFP == null)
        {
            return null;
        }
        if (aiBeh.Ally)
        {
            return null;
        }
        if (sgFP.StationaryGunParent == null)
        {
            return null;
        }
        if (!aiBeh.Params.stationaryGunShootingParameters.DoShootingWithStationaryGun)
        {
            return null;
        }
        if (withTicket && _stationaryGunTicketHolders.Count >= CurrentPeriod.StationaryGunTickets)
        {
            return null;
        }
        if (withTicket)
        {
            _stationaryGunTicketHolders.Add(aiBeh);
        }
        int shotsPerSequence = UnityEngine.Random.Range(aiBeh.ShootingParameters.FirepointLoopParams.MinShotsPerSequence, aiBeh.ShootingParameters.FirepointLoopParams.MaxShotsPerSequence + 1);
        float sphere_radius = 0;
        List<Vector3> resPoints = new List<Vector3>();
        List<AIHumanBehaviour> opponents = FindElements(AllLivingHumans, beh => beh.Ally != aiBeh.Ally);
        opponents.RemoveAll(beh =>
            aiBeh.CurrentFP.ShootingAvailableFirepoints == null ||
            ((aiBeh.CurrentFP.ShootingAvailableFirepoints != null) &&
                (aiBeh.CurrentFP.ShootingAvailableFirepoints.Find(fpp => fpp.dummy == beh.CurrentFP) == null))
        );
        Vector3 enemyPoint;
        // The player is chosen by the probability roll or when no opponent is reachable from the
        // current firepoint; only then is the spread radius 0.5.
        if (UnityEngine.Random.value < aiBeh.ShootingParameters.FirepointLoopParams.ChoosePlayerAsTargetProbability || opponents.Count == 0)
        {
            sphere_radius = 0.5f;
            enemyPoint = PlayerRoot.PointThatEnemyWillAim().point;
        }
        else
        {
            enemyPoint = opponents[Random.Range(0, opponents.Count)].PointThatEnemyWillAim().point;
        }

        for (int i = 0; i < shotsPerSequence; ++i)
        {
            // The shot at index 2n/3 goes exactly at the target; the others are offset sideways
            // and vertically in the same way as in RetrieveShootingPoints.
            if (i == 2 * shotsPerSequence / 3)
            {
                resPoints.Add(enemyPoint);

            }
            else
            {
                Vector3 point = aiBeh.transform.position - enemyPoint;
                point.y = 0;
                point.Normalize();
                Vector3 side = Vector3.Cross(point, Vector3.up);
                float sideSign = 1;
                if (UnityEngine.Random.value > 0.5f)
                {
                    sideSign = -1;
                }
                resPoints.Add(enemyPoint + sideSign * sphere_radius * side + 2 * sphere_radius * (0.5f - UnityEngine.Random.value) * Vector3.up);
            }
        }
        return resPoints.ToArray();
    }

    public void ReleaseStationaryGunTicket(AIHumanBehaviour aiBeh)
    {
        _stationaryGunTicketHolders.Remove(aiBeh);
    }

    /// <summary>
    /// Gives the slot of the vehicle-sit firepoint the enemy soldier is already on, and only while
    /// that slot is Free.
    /// </summary>
    public VehicleSlot RetrieveSitIntoVehicle(AIHumanBehaviour aiBeh, bool withTicket)
    {
        AIHumanFirePoint_VehicleSit vehicleSitFP = (aiBeh.CurrentFP as AIHumanFirePoint_VehicleSit);

        if (vehicleSitFP == null)
        {
            return null;
        }
        if (aiBeh.Ally)
        {
            return null;
        }
        if (!aiBeh.Params.vehicleSitingParameters.DoVehicleSit)
        {
            return null;
        }
        if (withTicket && _sitIntoVehicleTicketHolders.Count >= CurrentPeriod.SitIntoVehicleTickets)
        {
            return null;
        }
        if (vehicleSitFP.Slot.VehicleState != Vehicle.State.Free)
        {
            return null;
        }
        if (withTicket)
        {
            _sitIntoVehicleTicketHolders.Add(aiBeh);
        }
        return vehicleSitFP.Slot;
    }

    public void ReleaseSitIntoVehicleTicket(AIHumanBehaviour aiBeh)
    {
        _sitIntoVehicleTicketHolders.Remove(aiBeh);
    }

    public AIHumanSpawner RetrieveEscapeSpawn(AIHumanBehaviour aiBeh)
    {
        return _spawnersController.RetrieveEscapeSpawn(aiBeh.transform.position);
    }

    /// <summary>
    /// Adds the tank once; a tank already in the queue keeps its place.
    /// </summary>
    public void RegistrateTankShotGunQueue(AITankBehaviour aiBeh)
    {
        if (_tankQueue.Find(b => b == aiBeh) == null)
        {
            _tankQueue.Add(aiBeh);
        }
    }

    public TankShotGunInfo RetrieveTankShotGunDestination(AITankBehaviour aiBeh, bool withTicket)
    {
        if (_pointsController.VantagePoints == null || _pointsController.VantagePoints.Count < 1)
        {
            return null;
        }

        // The queue order applies only while more than one tank waits: with a queue of just one
        // tank, any tank passes this check.
        if (_tankQueue.Count > 1 && _tankQueue[0] != aiBeh)
        {
            return null;
        }

        if (_lastTankShotGunTimer < CurrentPeriod.MinTankShotGunInterval)
        {
            return null;
        }

        if (withTicket && _tankShotGunTicketHolders.Count >= CurrentPeriod.TankShotGunTickets)
        {
            return null;
        }

        TankShotGunInfo info = new TankShotGunInfo();
        if (withTicket)
        {
            _tankShotGunTicketHolders.Add(aiBeh);
        }

        // As with grenades, the cooldown restarts only when the holders fill the period's tank gun
        // tickets.
        if (_tankShotGunTicketHolders.Count >= CurrentPeriod.TankShotGunTickets)
        {
            _lastTankShotGunTimer = 0.0f;
        }

        return info;
    }

    /// <summary>
    /// Removing the tank from the queue as well lets the next waiting tank reach the head.
    /// </summary>
    public void ReleaseTankShotGunTicket(AITankBehaviour aiBeh)
    {
        if (_tankShotGunTicketHolders != null)
        {
            _tankShotGunTicketHolders.Remove(aiBeh);
        }
        if (_tankQueue != null)
        {
            _tankQueue.Remove(aiBeh);
        }
    }

    public void RegistrateTankShotMachinegunQueue(AITankBehaviour aiBeh)
    {
        if (_tankMachinegunQueue.Find(b => b == aiBeh) == null)
        {
            _tankMachinegunQueue.Add(aiBeh);
        }
    }

    /// <summary>
    /// Same rules as the gun version, but with its own queue, timer and ticket count.
    /// </summary>
    public TankShotGunInfo RetrieveTankShotMachinegunDestination(AITankBehaviour aiBeh, bool withTicket)
    {
        if (_pointsController.VantagePoints == null || _pointsController.VantagePoints.Count < 1)
        {
            return null;
        }

        if (_tankMachinegunQueue.Count > 1 && _tankMachinegunQueue[0] != aiBeh)
        {
            return null;
        }

        if (_lastTankShotMachinegunTimer < CurrentPeriod.MinTankShotMachinegunInterval)
        {
            return null;
        }

        if (withTicket && _tankShotMachinegunTicketHolders.Count >= CurrentPeriod.TankShotMachinegunTickets)
        {
            return null;
        }

        TankShotGunInfo info = new TankShotGunInfo();
        if (withTicket)
        {
            _tankShotMachinegunTicketHolders.Add(aiBeh);
        }

        if (_tankShotMachinegunTicketHolders.Count >= CurrentPeriod.TankShotMachinegunTickets)
        {
            _lastTankShotMachinegunTimer = 0.0f;
        }

        return info;
    }

    /// <summary>
    /// Removing the tank from the machinegun queue lets the next waiting tank reach the head.
    /// </summary>
    public void ReleaseTankShotMachinegunTicket(AITankBehaviour aiBeh)
    {
        if (_tankShotMachinegunTicketHolders != null)
        {
            _tankShotMachinegunTicketHolders.Remove(aiBeh);
        }
        if (_tankMachinegunQueue != null)
        {
            _tankMachinegunQueue.Remove(aiBeh);
        }
    }

    /// <summary>
    /// Each point is added to both the points controller and the spawners controller, so the two
    /// stay in step.
    /// </summary>
    public void RegisterFirePoints(List<AIHumanFirePoint_Base> fpoints)
    {
        if (fpoints == null)
        {
            return;
        }

        foreach (AIHumanFirePoint_Base fp in fpoints)
        {
            _pointsController.AddFirePoint(fp);
            _spawnersController.AddFirepointBlocking(fp);
        }
    }

    public void UnregisterFirePoints(List<AIHumanFirePoint_Base> fpoints)
    {
        if (fpoints == null)
        {
            return;
        }

        foreach (AIHumanFirePoint_Base fp in fpoints)
        {
            UnregisterFirePoint(fp);
        }
    }

    /// <summary>
    /// Removes the point from both controllers, mirroring RegisterFirePoints.
    /// </summary>
    public void UnregisterFirePoint(AIHumanFirePoint_Base fpoint)
    {
        if (fpoint == null)
        {
            return;
        }

        _pointsController.RemoveFirePoint(fpoint);
        _spawnersController.RemoveFirepointBlocking(fpoint);
    }

    /// <summary>
    /// Clears every human ticket list and frees the soldier's current firepoint, which also sets
    /// its CurrentFP to null. Tank tickets are not touched here.
    /// </summary>
    public void ReleaseAllTickets(AIHumanBehaviour aiBeh)
    {
        ReleaseShootingTicket(aiBeh);
        ReleaseFirepoint(aiBeh.CurrentFP);
        ReleaseAdvanceTicket(aiBeh);
        ReleaseChargeTicket(aiBeh);
        ReleaseGrenadeTicket(aiBeh);
        ReleaseStationaryGunTicket(aiBeh);
        ReleaseSitIntoVehicleTicket(aiBeh);
    }
}
