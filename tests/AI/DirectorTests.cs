/*
 * Checks an AIHivemind through what it hands out to units. Arrive builds a fresh level, a player
 * and a blocking with points and spawner controllers under it. It activates the blocking, takes
 * the director from its Hivemind, registers three fire points with that director and runs one
 * frame. Enemy puts a soldier at a spawn object's position and enrols it there as alive. Each test
 * starts with Arrive and then requests points and tickets while Engine advances game time. A
 * ticket granted to one unit stays held until its release call, so the order of requests and
 * releases in each test matters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The AI director of a blocking (scene content: two vantage points, three fire points and a
/// soldiers' spawner 20 m before the player) on the "assault" preset, made as the level activates
/// the blocking.
/// </summary>
public class DirectorTests : CombatTest
{
	/// <summary>
	/// Filled by Arrive; no test reads them before calling it.
	/// </summary>
	Blocking bunker;
	AIHivemind director;
	BlockingPointsController points;
	AIHumanSpawner spawner;
	List<AIHumanFirePoint_Base> firePoints;

	/// <summary>
	/// Makes a GameObject called name as a child of parent and returns the T added to it, which
	/// lets Arrive nest Points and Spawners under the blocking.
	/// </summary>
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child.AddComponent<T>();
	}

	void Arrive()
	{
		StartLevel();
		new GameObject("Player").AddComponent<PlayerRoot>();
		bunker = new GameObject("Bunker").AddComponent<Blocking>();
		bunker.Parameters.HivemindID = "assault";
		points = Child<BlockingPointsController>(bunker.gameObject, "Points");
		for (int id = 0; id < 2; id++)
		{
			points.VantagePoints.Add(Child<VantagePoint>(points.gameObject, "VP" + id));
		}
		BlockingSpawnersController spawners = Child<BlockingSpawnersController>(bunker.gameObject, "Spawners");
		spawner = Child<AIHumanSpawner>(spawners.gameObject, "Spawner");
		spawner.transform.position = new Vector3(0f, 0f, 20f);
		spawners.HumanSpawners.Add(spawner);
		// Activate runs once the vantage points and spawner are attached; the director is read
		// from Hivemind after it, and the fire points are registered with that director.
		bunker.Activate();
		director = bunker.Hivemind;
		// Three fire points 2 to 3 m in front of the spawner at z 20: one at z 18 on its line, two
		// at z 17 offset 2 m to each side, each a child of Points named FP.
		firePoints = new[] { new Vector3(0f, 0f, 18f), new Vector3(2f, 0f, 17f), new Vector3(-2f, 0f, 17f) }
			.Select(p => { AIHumanFirePoint_Base fp = Child<AIHumanFirePoint_Base>(points.gameObject, "FP"); fp.transform.position = p; return fp; }).ToList();
		director.RegisterFirePoints(firePoints);
		Engine.RunFrame(1f / 30f);
	}

	/// <summary>
	/// Spawns a soldier from the soldier setting at from's position, binds it to the blocking and
	/// to from through OnSpawn, and adds it to from's AliveEnemies. Its near and cross
	/// probabilities for choosing fire points are set to 0 after OnSpawn, so any value OnSpawn gave
	/// them is replaced.
	/// </summary>
	AIHumanBehaviour_Wrapper Enemy(AISpawnObject from)
	{
		EnemySetting setting = new EnemySetting { EnemyID = "soldier" };
		AIHumanBehaviour_Wrapper unit = (AIHumanBehaviour_Wrapper)AIFactory.Spawn(setting);
		unit.transform.position = from.transform.position;
		unit.OnSpawn(bunker, from, setting, false);
		from.AliveEnemies.Add(unit);
		unit.Params.selectingFPParameters.NearProbability = 0f;
		unit.Params.selectingFPParameters.CrossProbability = 0f;
		return unit;
	}

	[Fact]
	public void TheDirectorCyclesItsPeriodsKeepsPeaceAndFearAndLetsAlliesFinishOffWhenTheyDidTheWork()
	{
		Arrive();
		Assert.Same(bunker, LevelRoot.CurrentBlocking);
		Assert.Equal(0.8f, director.CurrentDamageMultiplier);
		// On the assault preset the multiplier starts at 0.8, reads 1.5 after 10.1 s and 0.8 again
		// after 5.1 s more.
		Engine.RunFor(10.1f);
		Assert.Equal(1.5f, director.CurrentDamageMultiplier);
		Engine.RunFor(5.1f);
		Assert.Equal(0.8f, director.CurrentDamageMultiplier);

		// A peace time of 4 s sets TimeToAfraid to 4; FinishAfraidTime zeroes it, and
		// FinishPeaceTime is a separate message that clears PeaceTime.
		GameMessenger.Send(GameMessenger.Messages.StartPeaceTime, 4f);
		Assert.True(director.PeaceTime);
		Assert.Equal(4f, director.TimeToAfraid);
		GameMessenger.Send(GameMessenger.Messages.FinishAfraidTime);
		Assert.Equal(0f, director.TimeToAfraid);
		GameMessenger.Send(GameMessenger.Messages.FinishPeaceTime);
		Assert.False(director.PeaceTime);

		Enemy(spawner);
		Enemy(spawner);
		// The ally comes from its own AIAllySpawnSystem, not the blocking's spawner, and is marked
		// Ally only after spawning.
		AIHumanBehaviour_Wrapper ally = Enemy(new GameObject("Allies").AddComponent<AIAllySpawnSystem>());
		ally.Ally = true;
		// Before any damage is recorded, every shooting point offered to the ally has zero
		// dispersion.
		Assert.All(director.RetrieveShootingPoints(ally, false), t => Assert.Equal(Vector3.zero, t.dispersion));
		// Allies then deal 300 of the 400 damage and the player 100; afterwards at least one of
		// the ally's points is expected to carry dispersion Vector3.down.
		director.EnemyGetDamage(new HitDescriptor { projectileOwner = WeaponOwner.Ally }, 300f);
		director.EnemyGetDamage(new HitDescriptor { projectileOwner = WeaponOwner.Player }, 100f);
		Assert.Contains(director.RetrieveShootingPoints(ally, false), t => t.dispersion == Vector3.down);
		// An ally has no soldiers' spawner: its sniper point comes from the blocking's points.
		firePoints[2].Ally = true;
		Assert.Same(firePoints[2], director.RetrieveSniperFirepoint(ally));
	}

	[Fact]
	public void TicketsRationTheSoldiersActionsARefusalIsNullAndAReleaseFreesThem()
	{
		Arrive();
		AIHumanBehaviour_Wrapper first = Enemy(spawner);
		AIHumanBehaviour_Wrapper second = Enemy(spawner);
		// The first request takes the shooting ticket and gets 3 to 5 points; the second gets null
		// while that ticket is held, and a list once ReleaseShootingTicket frees it.
		Assert.InRange(director.RetrieveShootingPoints(first, true).Count, 3, 5);
		Assert.Null(director.RetrieveShootingPoints(second, true));
		director.ReleaseShootingTicket(first);
		Assert.NotNull(director.RetrieveShootingPoints(second, true));

		// Both stand on the fire point at z 18; the first gets AdvanceShort and becomes Occupier
		// of the point it is given, and the second is refused until the first's advance ticket is
		// released.
		first.CurrentFP = second.CurrentFP = firePoints[0];
		EAdvanceType advance;
		AIHumanFirePoint_Base next = director.RetrieveAdvanceFirepoint(first, out advance, true);
		Assert.Equal(EAdvanceType.AdvanceShort, advance);
		Assert.Same(first, next.Occupier);
		Assert.Null(director.RetrieveAdvanceFirepoint(second, out advance, true));
		director.ReleaseAdvanceTicket(first);
		Assert.NotNull(director.RetrieveAdvanceFirepoint(second, out advance, true));
		// The sniper ticket is never released here, so once the first holds it the second's sniper
		// request is null.
		Assert.NotNull(director.RetrieveSniperFirepoint(first));
		Assert.Null(director.RetrieveSniperFirepoint(second));

		// The charge target is the player's rotation transform, and only one soldier is granted a
		// charge, matching the assault period's ChargeTickets of 1 checked in the tank test.
		Engine.RunFor(5.1f);
		AIHivemind.ChargeInfo charge = director.RetrieveChargeDestination(first, true);
		Assert.Same(PlayerRoot.RotationTransform, charge.target_transform);
		Assert.Null(director.RetrieveChargeDestination(second, true));
		// Charge, grenade and stationary-gun tickets are each released right after their check, so
		// each kind is asked for with none of its own tickets held.
		director.ReleaseChargeTicket(first);
		Assert.NotNull(director.RetrieveGrenadeThrowDestination(first, true));
		Assert.Null(director.RetrieveGrenadeThrowDestination(second, true));
		director.ReleaseGrenadeTicket(first);

		// The point gets a StationaryGun parent and both soldiers have DoShootingWithStationaryGun
		// on; the first is granted the gun and the second refused while the first holds it.
		AIHumanFirePoint_StationaryGun gun = new GameObject("GunPoint").AddComponent<AIHumanFirePoint_StationaryGun>();
		gun.StationaryGunParent = new GameObject("Gun").AddComponent<StationaryGun>();
		first.CurrentFP = second.CurrentFP = gun;
		first.Params.stationaryGunShootingParameters.DoShootingWithStationaryGun = second.Params.stationaryGunShootingParameters.DoShootingWithStationaryGun = true;
		Assert.NotNull(director.RetrieveStationaryGunOnFP(first, true));
		Assert.Null(director.RetrieveStationaryGunOnFP(second, true));
		director.ReleaseStationaryGunTicket(first);

		// The first stands at a seat whose slot is Busy and gets null; the second, at a seat with
		// a new slot, is given that slot.
		AIHumanFirePoint_VehicleSit taken = new GameObject("Taken").AddComponent<AIHumanFirePoint_VehicleSit>();
		taken.Slot = new VehicleSlot { VehicleState = Vehicle.State.Busy };
		AIHumanFirePoint_VehicleSit free = new GameObject("Free").AddComponent<AIHumanFirePoint_VehicleSit>();
		free.Slot = new VehicleSlot();
		first.CurrentFP = taken;
		second.CurrentFP = free;
		first.Params.vehicleSitingParameters.DoVehicleSit = second.Params.vehicleSitingParameters.DoVehicleSit = true;
		Assert.Null(director.RetrieveSitIntoVehicle(first, true));
		Assert.Same(free.Slot, director.RetrieveSitIntoVehicle(second, true));
	}

	[Fact]
	public void TanksFireInQueueOrderAndTheRegistryAndTheLastOfficerKeepTheirBounds()
	{
		Arrive();
		AITankBehaviour_Wrapper lead = new GameObject("Lead").AddComponent<AITankBehaviour_Wrapper>();
		AITankBehaviour_Wrapper wing = new GameObject("Wing").AddComponent<AITankBehaviour_Wrapper>();
		// The tanks join the gun queue after 4.1 s of play; the lead, registered first, is served
		// and the wing refused.
		Engine.RunFor(4.1f);
		director.RegistrateTankShotGunQueue(lead);
		director.RegistrateTankShotGunQueue(wing);
		Assert.Null(director.RetrieveTankShotGunDestination(wing, true));
		Assert.NotNull(director.RetrieveTankShotGunDestination(lead, true));
		// Right after the lead releases its gun ticket the wing is still refused, and the
		// machine-gun ticket goes to the lead alone; only after 4.1 s more do both of the wing's
		// requests succeed.
		director.ReleaseTankShotGunTicket(lead);
		Assert.Null(director.RetrieveTankShotGunDestination(wing, true));
		Assert.NotNull(director.RetrieveTankShotMachinegunDestination(lead, true));
		Assert.Null(director.RetrieveTankShotMachinegunDestination(wing, true));
		director.ReleaseTankShotMachinegunTicket(lead);
		Engine.RunFor(4.1f);
		Assert.NotNull(director.RetrieveTankShotGunDestination(wing, true));
		Assert.NotNull(director.RetrieveTankShotMachinegunDestination(wing, true));

		// Unregistering the three fire points empties both the points controller's FirePoints and
		// the spawner's ReachableFirepoints.
		director.UnregisterFirePoints(firePoints);
		Assert.Empty(points.FirePoints);
		Assert.Empty(spawner.ReachableFirepoints);

		// An officer with DoSpawning on still gets no spawn info in this scene.
		AIHumanBehaviour_Wrapper officer = Enemy(spawner);
		officer.Params.officerSpawningParameters.DoSpawning = true;
		Assert.Null(director.RetrieveOfficersSpawnInfo(officer));
		Assert.Equal(1, AIHivemind.Config.periods.First(p => p.name == "assault").ChargeTickets);
	}
}
