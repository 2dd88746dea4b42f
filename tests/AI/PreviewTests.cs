/*
 * Drives two preview features. Mission3DObjective keeps a camera view and enemy markers placed
 * under it; on Show it moves the game camera to that view and spawns units at the markers.
 * CameraPreviewDummy moves a transform along a Trajectory's points over a given time and calls
 * back when done. The objective test collapses the markers before showing, so Show works from what
 * Collapse kept; the camera test checks positions mid-run, at the end, and for a run started from
 * another run's callback.
 */
using System.Linq;
using TrajectoryData;
using UnityEngine;
using Xunit;

/// <summary>
/// The mission's 3D objective preview and the camera's path preview.
/// </summary>
public class PreviewTests : CombatTest
{
	/// <summary>
	/// Sets the world position before parenting; assigning transform.parent keeps the world
	/// position, so the given position is the one in world space.
	/// </summary>
	static void Place(Component component, string name, Vector3 position, Transform parent)
	{
		component.name = name;
		component.transform.position = position;
		component.transform.parent = parent;
	}

	[Fact]
	public void TheObjectiveShowsItsEnemiesAtTheStoredPosesWithTheTanksSittersAndHideParksThemOnce()
	{
		StartLevel();
		GameObject rig = new GameObject("CameraRoot");
		rig.AddComponent<CameraRoot>();
		new GameObject("Camera").AddComponent<Camera>().transform.parent = rig.transform;
		Mission3DObjective objective = new GameObject("Objective").AddComponent<Mission3DObjective>();
		Camera view = new GameObject().AddComponent<Camera>();
		view.fieldOfView = 40f;
		Place(view, "View", new Vector3(1f, 2f, 3f), objective.transform);
		Place(new GameObject().AddComponent<AIHuman3DObjective>(), "B", new Vector3(10f, 0f, 0f), objective.transform);
		Place(new GameObject().AddComponent<AIHuman3DObjective>(), "A", new Vector3(-10f, 0f, 0f), objective.transform);
		// After Collapse and a frame the view and both markers are gone from under the objective,
		// yet Show still puts the camera and units at their positions.
		objective.Collapse();
		Engine.RunFrame(1f / 30f);
		Assert.Equal(0, objective.transform.childCount);

		// Markers were added as B at x 10 and then A at x -10, yet the first ID, soldier, is
		// expected at A's place and the panzer at B's; panzer_driver sits in the tank's first
		// vehicle sit at its Dummy_driver bone, in the sit-into-vehicle state.
		objective.Show(new[] { "soldier", "panzer" }, new[] { "panzer_driver" });
		Assert.Equal(new Vector3(1f, 2f, 3f), CameraRoot.Instance.transform.position);
		Assert.Equal(40f, CameraRoot.UnityCamera.fieldOfView);
		AIBehaviour[] shown = Object.FindObjectsOfType<AIBehaviour>().Where(u => u.gameObject.activeSelf).ToArray();
		Assert.Equal(new Vector3(-10f, 0f, 0f), shown.OfType<AIHumanBehaviour_Wrapper>().Single(u => !u.IsVehicleSitters()).transform.position);
		AITankBehaviour_Wrapper tank = shown.OfType<AITankBehaviour_Wrapper>().Single();
		Assert.Equal(new Vector3(10f, 0f, 0f), tank.transform.position);
		AIHumanBehaviour_Wrapper driver = shown.OfType<AIHumanBehaviour_Wrapper>().Single(u => u.IsVehicleSitters());
		Assert.Same(tank.VehicleSits[0], driver.CurrentFP);
		AssertNear(tank.transform.Find("Dummy_driver").position, driver.transform.position);
		Assert.IsType<Normandy.AIHuman.AIHumanState_SitIntoVehicle>(driver.StateMachine.CurrentState);

		Counter parked = new Counter();
		GameMessenger.Subscribe(GameMessenger.Messages.AIParked, parked);
		// Calling Hide twice still sends AIParked only three times, once per shown unit (soldier,
		// tank, driver), and leaves all of them inactive.
		objective.Hide();
		objective.Hide();
		Assert.Equal(3, parked.count);
		Assert.All(shown, u => Assert.False(u.gameObject.activeSelf));
	}

	[Fact]
	public void ACameraDummyFollowsThePathOverItsTimeAndCallsBackAtTheEnd()
	{
		Boot();
		Trajectory path = new GameObject("Path").AddComponent<Trajectory>();
		Place(new GameObject().transform, "Start", Vector3.zero, path.transform);
		Transform end = new GameObject().transform;
		Place(end, "End", new Vector3(10f, 0f, 0f), path.transform);
		// Turning End 90 degrees about y makes its forward +x, the way the mover is expected to
		// face at the end.
		end.rotation = Quaternion.Euler(0f, 90f, 0f);
		int finished = 0;
		Transform mover = CameraPreviewDummy.CreateAndPlay(path, 2f, () => finished++).transform;
		AssertNear(Vector3.zero, mover.position, 0.2f);

		// Halfway through the 2 s run the mover is near x 5.2 rather than exactly 5; 1.1 s more
		// passes the end, where it rests at x 10, has called back once and reports not playing.
		Engine.RunFor(1f);
		AssertNear(new Vector3(5.2f, 0f, 0f), mover.position, 0.05f);
		Engine.RunFor(1.1f);
		AssertNear(new Vector3(10f, 0f, 0f), mover.position);
		AssertNear(Vector3.right, mover.forward);
		Assert.Equal(1, finished);
		CameraPreviewDummy dummy = mover.GetComponent<CameraPreviewDummy>();
		Assert.False(dummy.IsPlaying);

		// A run that the callback starts calls its own callback back.
		dummy.Run(0.5f, () => dummy.Run(0.5f, () => finished += 10));
		// The two chained 0.5 s runs finish within 1.2 s, adding 10 to the earlier 1 for 11.
		Engine.RunFor(1.2f);
		Assert.Equal(11, finished);
	}
}
