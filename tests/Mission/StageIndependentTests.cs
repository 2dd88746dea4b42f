/*
 * Checks that a StageIndependentGameplayObject holds its object's children still until a level
 * root exists and counts as one major enemy. Once gameplay starts, the children run and the
 * component disables itself.
 */
using UnityEngine;
using Xunit;

public class StageIndependentTests : GameTest
{
	/// <summary>
	/// Counts its own Update calls to show whether the turret ran.
	/// </summary>
	class Gun : MonoBehaviour
	{
		public int updates;

		void Update()
		{
			updates++;
		}
	}

	[Fact]
	public void ADormantObjectCountsAsAMajorEnemyAndWakesWhenGameplayStarts()
	{
		Boot();
		GameObject tank = new GameObject("Tank");
		tank.SetActive(false);
		GameObject turret = new GameObject("Turret");
		turret.transform.parent = tank.transform;
		Gun gun = turret.AddComponent<Gun>();
		StageIndependentGameplayObject dormant = tank.AddComponent<StageIndependentGameplayObject>();
		tank.SetActive(true);
		Engine.RunFor(0.5f);
		Assert.Equal(0, gun.updates);
		Assert.Equal(1, GameStatistic.GetValueInt("major_enemy_total"));

		new GameObject("Level").AddComponent<LevelRoot>();
		Engine.RunFor(0.5f);
		Assert.True(gun.updates > 0);
		Assert.False(dormant.enabled);
	}
}
