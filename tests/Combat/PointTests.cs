/*
 * Builds three vantage points in a blocking's points controller. It checks their neighbour links,
 * warning markers across a pause, and a cover point that spawns and removes a destructible prop.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PointTests : CombatTest
{
	[Fact]
	public void VantagePointsFindTheirNeighboursAgeTheirWarningsAndTheirCoverPointsSpawnProps()
	{
		StartLevel();
		BlockingPointsController points = new GameObject("Points").AddComponent<BlockingPointsController>();
		// Ids 0 to 2 in list order: once Points is set, the middle point links to 0 on the left
		// and 2 on the right, and the end points have no outer neighbour.
		for (int id = 0; id < 3; id++)
		{
			VantagePoint point = new GameObject("VP" + id).AddComponent<VantagePoint>();
			point.id = id;
			points.VantagePoints.Add(point);
		}
		blocking.Points = points;
		VantagePoint middle = points.VantagePoints[1];
		Assert.Same(points.VantagePoints[0], middle.LeftVantagePoint);
		Assert.Same(points.VantagePoints[2], middle.RightVantagePoint);
		Assert.Null(points.VantagePoints[0].LeftVantagePoint);
		Assert.Null(points.VantagePoints[2].RightVantagePoint);

		// The grenade marker is added first and returned first. Both markers remain through 2
		// paused seconds; 1.5 s after resuming, the rocket is returned instead.
		VantagePoint.WarningMarker grenade = new VantagePoint.WarningMarker(WarningMarkerType.GRENADE, 1f, 0.5f);
		middle.AddWarningMarker(grenade);
		middle.AddWarningMarker(new VantagePoint.WarningMarker(WarningMarkerType.ROCKET, 3f, 0.5f));
		Assert.Same(grenade, middle.GetWarningMarker());
		TimeManager.Pause();
		Engine.RunFor(2f);
		Assert.Equal(2, middle.GetWarningMarkers().Length);
		TimeManager.Resume();
		Engine.RunFor(1.5f);
		Assert.Equal(WarningMarkerType.ROCKET, middle.GetWarningMarker()._type);

		GameObject sandbags = new GameObject("Sandbags");
		sandbags.AddComponent<AIDestructionBehaviour>().Destructions = new[] { new LevelOfDestruction { HealthShare = 0.5f } };
		GameObject coverObject = new GameObject("CoverPoint_1");
		// The object stays inactive while CoverPoint is added and its destruction is set, since
		// Unity runs Awake and OnEnable only when an inactive object is activated. Activating it
		// then spawns the prop as its child instance.
		coverObject.SetActive(false);
		CoverPoint cover = coverObject.AddComponent<CoverPoint>();
		cover.destruction = sandbags.GetComponent<AIDestructionBehaviour>();
		coverObject.SetActive(true);
		AIDestructionBehaviour prop = coverObject.GetComponentInChildren<AIDestructionBehaviour>();
		Assert.Same(cover.instance, prop.gameObject);
		middle.CoverType = VantagePoint.CoverTypeEnum.CoverSitting;
		middle.Covers = new List<AIDestructionBehaviour> { prop };
		Assert.True(middle.ContainsCover());
		Assert.False(middle.CoverDestroyed());

		// After DisableInstance the cover counts as destroyed at once, but the child is gone only
		// after a frame; EnableInstance restores it immediately.
		cover.DisableInstance();
		Assert.True(middle.CoverDestroyed());
		Engine.RunFrame(1f / 30f);
		Assert.Equal(0, coverObject.transform.childCount);
		cover.EnableInstance();
		Assert.Equal(1, coverObject.transform.childCount);
	}
}
