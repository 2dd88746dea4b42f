/*
 * Builds soldiers with the Soldier helper and checks the body that AIAnimatedModel_Human puts on
 * them: collider layers and the link back to the soldier, clip playback and the order of end
 * callbacks, torn limbs and their reassembly, pushes on loose pieces, material changes from status
 * looks, and renderers switched off by Visible. Clips gives each test the Animation that plays the
 * soldier's clips, so it can see which clip runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A soldier's animated body (AIAnimatedModel_Human), on the shared skeleton.
/// </summary>
public class SoldierBodyTests : CombatTest
{
	/// <summary>
	/// The clips play on the Animation of Soldier/SKELETON under the wrapper, not on the wrapper
	/// itself.
	/// </summary>
	static Animation Clips(AIHumanBehaviour_Wrapper soldier)
	{
		return soldier.transform.Find("Soldier/SKELETON").GetComponent<Animation>();
	}

	[Fact]
	public void TheBodyIsBuiltOnTheSkeletonPlaysClipsWithTheirCallbacksAndTurnsToAPoint()
	{
		StartLevel();
		AIHumanBehaviour_Wrapper soldier = Soldier(Vector3.zero);
		AIAnimatedModel_Human body = soldier.Model;
		Animation clips = Clips(soldier);
		// The body's capsule is on the enemy layer and its RootResponder points back to the
		// soldier's GameObject; the tagging collider sits on a separate tagging layer.
		Collider hitBox = Utils.FindTransform(soldier.transform, body.ColliderBodyName).GetComponent<CapsuleCollider>();
		Assert.Equal(Const.EnemyLayer, hitBox.gameObject.layer);
		Assert.Same(soldier.gameObject, hitBox.GetComponent<RootResponder>().RootObject);
		Assert.Equal(Const.TaggingLayer, Utils.FindTransform(soldier.transform, body.TaggingColliderName).gameObject.layer);
		Assert.NotNull(body.HelmetDummy);

		List<string> ended = new List<string>();
		// StartRun returns its clip length, 0.5 s: at 0.4 s its callback has not run, and by 0.6 s
		// it has.
		Assert.Equal(0.5f, body.StartRun(() => ended.Add("run")));
		Engine.RunFor(0.4f);
		Assert.Empty(ended);
		Engine.RunFor(0.2f);
		body.Run();
		Engine.RunFor(1f);
		Assert.True(clips.IsPlaying("run"));
		// Reload plays on animation layer 1, and its callback fires within the next 1.6 s.
		body.DoReload(() => ended.Add("reload"));
		Assert.Equal(1, clips["reload"].layer);
		Engine.RunFor(1.6f);
		bool impact;
		// A hard standing impact (the true argument) sets impact and plays standImpact; the three
		// callbacks arrive in the order run, reload, hit.
		body.StartImpact(() => ended.Add("hit"), AIHuman_ImpactPoseType.PoseStanding, true, out impact);
		Assert.True(impact && clips.IsPlaying("standImpact"));
		Engine.RunFor(0.9f);
		Assert.Equal(new[] { "run", "reload", "hit" }, ended);
		// Going from standing fire to cover takes 0.6 s and from cover to sitting fire 0.5 s,
		// given back through the out values.
		body.DoShootingPoseToCoverSit(AIHuman_ShootPoseType.PoseStanding, null, out float toCover);
		body.DoCoverSitToShootingPose(AIHuman_ShootPoseType.PoseSit, null, out float toDip);
		Assert.Equal(new[] { 0.6f, 0.5f }, new[] { toCover, toDip });
		body.DoDeath(AIHuman_DeathPoseType.PoseCoverSit, null);
		Assert.True(clips.IsPlaying("coverSitDeath"));
		body.StartSittingInVehicleSlot(EVehicleSlotType.Avto_Drive_Type, "truck");
		Assert.True(clips.IsPlaying("truckDriveIdle"));

		// A turn time of 0 faces the soldier toward the point at once: for a point on +x, forward
		// becomes Vector3.right.
		body.LookAt(new Vector3(10f, 0f, 0f), 0f);
		AssertNear(Vector3.right, soldier.transform.forward);
	}

	[Fact]
	public void SoftHitsPlayEachOfTheirThreeClips()
	{
		StartLevel();
		AIHumanBehaviour_Wrapper soldier = Soldier(Vector3.zero);
		Animation clips = Clips(soldier);
		HashSet<string> played = new HashSet<string>();
		// After each of thirty soft standing hits the loop notes which of standHit1 to standHit3
		// is playing, and all three must have been seen.
		for (int hit = 0; hit < 30; hit++)
		{
			bool impact;
			soldier.Model.StartImpact(null, AIHuman_ImpactPoseType.PoseStanding, false, out impact);
			played.UnionWith(new[] { "standHit1", "standHit2", "standHit3" }.Where(clips.IsPlaying));
		}
		Assert.Equal(3, played.Count);
	}

	[Fact]
	public void ARocketTearsLimbsOffThatFlyApartAndAssemblyPutsThemBack()
	{
		StartLevel();
		// A fixed seed of 3 makes the random draws, and so which limbs tear off, the same on each
		// run.
		Random.InitState(3);
		AIHumanBehaviour_Wrapper soldier = Soldier(new Vector3(0f, 0f, 25f));
		// A 500-damage rocket explosion on a soldier 25 m off; each detached piece must match one
		// of the eight limb bones now inactive.
		soldier.SendMessage("OnHit", new HitDescriptor { damage = 500f, weaponType = WeaponType.ROCKET_LAUNCHER, explosion = true, powerExplosion = 20f });
		AIEnemyDestructibleModel[] gibs = Object.FindObjectsOfType<AIEnemyDestructibleModel>();
		string[] limbs = { "Bip01 L Thigh", "Bip01 L Calf", "Bip01 R Thigh", "Bip01 R Calf", "Bip01 L UpperArm", "Bip01 L Forearm", "Bip01 R UpperArm", "Bip01 R Forearm" };
		Transform[] bones = limbs.Select(l => Utils.FindTransformRecursive(soldier.transform, l)).ToArray();
		Assert.NotEmpty(gibs);
		Assert.Equal(gibs.Length, bones.Count(b => !b.gameObject.activeSelf));
		Engine.RunFrame(1f / 30f);
		// After one frame the first piece's bodies are non-kinematic and moving upward.
		Rigidbody[] bodies = gibs[0].GetComponentsInChildren<Rigidbody>();
		Assert.All(bodies, b => Assert.False(b.isKinematic));
		Assert.All(bodies, b => Assert.True(b.velocity.y > 0f));

		// Assembly reactivates each limb bone at unit scale, and after a frame no destructible
		// piece remains.
		soldier.Model.Assembly();
		Engine.RunFrame(1f / 30f);
		Assert.All(bones, b => Assert.True(b.gameObject.activeSelf && b.localScale == Vector3.one));
		Assert.Empty(Object.FindObjectsOfType<AIEnemyDestructibleModel>());
	}

	[Fact]
	public void APiecesBodiesArePushedFromTheirOwnCentre()
	{
		Boot();
		// The piece sits at x 10 with an explosion power of 10; its bodies' x velocities staying
		// within 0.001 of 0 shows they are not pushed away from the world origin.
		AIEnemyDestructibleModel piece = Object.Instantiate(Prefab<AIEnemyDestructibleModel>("Enemies/EnemyDestructibleParts/EnemyHead"), new Vector3(10f, 0f, 0f), Quaternion.identity);
		piece.hitDescriptor = new HitDescriptor { powerExplosion = 10f };
		Engine.RunFrame(1f / 30f);
		Assert.All(piece.GetComponentsInChildren<Rigidbody>(), b => Assert.Equal(0f, b.velocity.x, 3));
	}

	[Fact]
	public void StatusLooksSetTheMaterialsAndFreezingSlowsTheClips()
	{
		StartLevel();
		AIHumanBehaviour_Wrapper soldier = Soldier(Vector3.zero);
		AIAnimatedModel_Human body = soldier.Model;
		Material skin = soldier.GetComponentInChildren<SkinnedMeshRenderer>().material;
		// ShowBurningReaction writes its value to _ToastedValue, and HideBurningReaction sets it
		// back to 1.
		body.ShowBurningReaction(0.4f);
		Assert.Equal(0.4f, skin.GetFloat("_ToastedValue"));
		body.HideBurningReaction();
		Assert.Equal(1f, skin.GetFloat("_ToastedValue"));

		// The freeze look is renewed each frame for five frames, turning on an outline of colour
		// (0.5, 0.5, 1); after 1 s without renewal the keyword switches to OUTLINE_DISABLED.
		for (int frame = 0; frame < 5; frame++)
		{
			body.ShowFreezeReaction();
			Engine.RunFrame(1f / 30f);
		}
		Assert.Contains("OUTLINE_ENABLED", skin.shaderKeywords);
		Assert.True(skin.GetFloat("_OutlineAmount") > 0f);
		Assert.Equal(new Color(0.5f, 0.5f, 1f), skin.GetColor("_OutlineColor"));
		Engine.RunFor(1f);
		Assert.Contains("OUTLINE_DISABLED", skin.shaderKeywords);

		// Freeze(0.75) slows every clip to 1 - 0.75 = 0.25 of normal speed.
		body.Freeze(0.75f);
		Engine.RunFrame(1f / 30f);
		Assert.All(Clips(soldier).Cast<AnimationState>(), s => Assert.Equal(0.25f, s.speed));
	}

	[Fact]
	public void HidingASoldierTurnsOffItsRenderersClipsAndCollidersAndShowingTurnsThemOn()
	{
		StartLevel();
		AIHumanBehaviour_Wrapper soldier = Soldier(Vector3.zero);
		Renderer skin = soldier.GetComponentInChildren<SkinnedMeshRenderer>();
		Collider head = Utils.FindTransformRecursive(soldier.transform, "Bip01 Head").GetComponent<Collider>();
		// Visible false turns off the skinned renderer, the Animation and the head collider
		// together; true turns all three back on.
		soldier.Model.Visible = false;
		Assert.False(skin.enabled || Clips(soldier).enabled || head.enabled);
		soldier.Model.Visible = true;
		Assert.True(skin.enabled && Clips(soldier).enabled && head.enabled);
	}
}
