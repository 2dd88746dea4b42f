/*
 * Runs level-visual components under the test engine and checks what they produce frame by frame.
 * The components cover effects that follow the camera or player, particle cleanup, swaying
 * scenery, point-light shader values, cubemap light baking, dynamic-environment layering, and
 * decoration and nav-mesh setup. Every test calls Boot first, builds objects with Make or new
 * GameObject, then advances time with Engine.RunFrame or Engine.RunFor before asserting.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The small scripts a level's objects hold, and the level-building helpers.
/// </summary>
public class VisualTests : CombatTest
{
	/// <summary>
	/// Creates a named GameObject at the given world position and returns the new component of type
	/// T, so a scene object is set up in one call.
	/// </summary>
	static T Make<T>(string name, Vector3 position) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	[Fact]
	public void EffectsFollowTheCameraThePlayerOrThePlayersPlaceOnceGameplayStarted()
	{
		Boot();
		// Before StartLevel, a follow-player effect is expected to stay where it was placed.
		Transform idle = Make<EffectFollowPlayerPosition>("Idle", Vector3.one).transform;
		Engine.RunFrame(1f / 30f);
		Assert.Equal(Vector3.one, idle.position);

		StartLevel();
		PlayerRoot player = Make<PlayerRoot>("Player", new Vector3(1f, 0f, 2f));
		player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		CameraRoot rig = Make<CameraRoot>("CameraRoot", Vector3.zero);
		// The Camera is a child of the rig, so moving the rig to (0,2,0) also moves the camera.
		new GameObject("Camera").AddComponent<Camera>().transform.parent = rig.transform;
		rig.transform.position = new Vector3(0f, 2f, 0f);
		Transform onCamera = Make<EffectFollowCameraPosition>("Rain", Vector3.zero).transform;
		Transform onPlayer = Make<EffectFollowPlayerPosition>("Smoke", Vector3.zero).transform;
		Transform ahead = Make<EffectFollowPlayerPositionNotRotation>("Sky", Vector3.zero).transform;
		Engine.RunFrame(1f / 30f);
		// The rain is expected 5 units along the unrotated camera's forward (+z) from (0,2,0),
		// which gives (0,2,5).
		AssertNear(new Vector3(0f, 2f, 5f), onCamera.position);
		Assert.Equal(player.transform.position, onPlayer.position);
		Assert.Equal(player.transform.rotation, onPlayer.rotation);
		// The sky is expected 50 units along the player's forward: with a 90-degree yaw, forward
		// is +x, so (1,0,2) becomes (51,0,2), and its angles are expected as (270,270,0) rather
		// than the player's.
		AssertNear(new Vector3(51f, 0f, 2f), ahead.position);
		AssertNear(new Vector3(270f, 270f, 0f), ahead.eulerAngles);
	}

	[Fact]
	public void AParticleEffectGoesWhenItsParticlesStop()
	{
		Boot();
		ParticleSystem particles = Make<ParticleSystem>("Sparks", Vector3.zero);
		particles.duration = 0.5f;
		particles.gameObject.AddComponent<DestroyerParticleSystem>();
		// With a 0.5 s duration, the object still exists at 0.3 s and is gone by 0.7 s.
		Engine.RunFor(0.3f);
		Assert.NotNull(GameObject.Find("Sparks"));
		Engine.RunFor(0.4f);
		Assert.Null(GameObject.Find("Sparks"));
	}

	[Fact]
	public void ScenerySwaysWithinItsAngleAndRestsWhenDisabled()
	{
		Boot();
		// A fixed seed makes the random sway repeatable.
		Random.InitState(5);
		GameObject flag = new GameObject("Flag");
		// The 30-degree rest rotation is set while the object is inactive, before the sway
		// component is added and the object is reactivated.
		flag.SetActive(false);
		flag.transform.localRotation = Quaternion.Euler(0f, 30f, 0f);
		AnimatedGeometry sway = flag.AddComponent<AnimatedGeometry>();
		flag.SetActive(true);
		Engine.RunFor(1f);
		float swing = Quaternion.Angle(Quaternion.Euler(0f, 30f, 0f), flag.transform.localRotation);
		Assert.InRange(swing, 0.01f, sway.maxAngle);
		sway.enabled = false;
		// Disabling the component is expected to restore the rest rotation at once, without
		// running a frame.
		Assert.Equal(Quaternion.Euler(0f, 30f, 0f), flag.transform.localRotation);
	}

	[Fact]
	public void ACharacterIsLitByTheNearestPointLight()
	{
		Boot();
		Make<RenderManager>("Render", Vector3.zero);
		Make<Light>("Far", new Vector3(0f, 20f, 0f));
		Light lamp = Make<Light>("Lamp", new Vector3(0f, 3f, 0f));
		lamp.intensity = 2f;
		lamp.color = new Color(1f, 0.5f, 0f);
		Renderer body = Make<Renderer>("Body", Vector3.zero);
		body.gameObject.AddComponent<VertexLightSync>();
		Engine.RunFrame(1f / 30f);
		// The lamp at height 3 is nearer than the one at 20, so direction (0,-1,0) points from it
		// down to the body, and w is 2 × 100/169, about 1.18.
		Assert.Equal(new Vector4(0f, -1f, 0f, 2f * 100f / 169f), body.material.GetVector("_PointLightDirection"));
		// The colour sent to the shader is the lamp colour halved.
		Assert.Equal((Vector4)(lamp.color / 2f), body.material.GetVector("_NearestPointLightColor"));
	}

	[Fact]
	public void ALightIsBakedAtItsQualityLightsPointsFromItsCubemapAndGoesToTheNativeBaker()
	{
		Boot();
		Light lamp = Make<Light>("Lamp", Vector3.zero);
		LightCubemapBaker baker = lamp.gameObject.AddComponent<LightCubemapBaker>();
		baker.BakeQuality = LightCubemapBakeQuality.LightBakeQualityLow;
		baker.Bake(null);
		baker.AddNativeBaker();
		DD2NativeAPI.BakedLight baked = DD2NativeAPI.BakedLights[baker.GetInstanceID()];
		// Low quality is expected to give 32-texel faces, each holding 32 × 32 values.
		Assert.Equal(32, baked.Size);
		Assert.All(baked.Faces, face => Assert.Equal(32 * 32, face.Length));
		// A point 1 unit from the light gives 100/121, compared to four decimal places, while a
		// point 5 units away gives 0.
		Assert.Equal(100f / 121f, baker.CalculateLightingValue(new Vector3(1f, 0f, 0f), Vector3.left), 4);
		Assert.Equal(0f, baker.CalculateLightingValue(new Vector3(5f, 0f, 0f), Vector3.left));

		// Setting one texel in the private positive-x distance face through reflection is expected
		// to light a point in that direction that faces back toward the light.
		float[] face = new float[32 * 32];
		face[16 * 32 + 24] = 1f;
		typeof(LightCubemapBaker).GetField("_distance_pos_x", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(baker, face);
		Vector3 texel = new Vector3(4f, -0.125f, -2.125f);
		Assert.True(baker.CalculateLightingValue(texel, -texel.normalized) > 0f);
	}

	[Fact]
	public void ADynamicObjectGoesWhenTheSettingIsOffAndMovesToItsLayerOtherwise()
	{
		Boot();
		GameObject tree = Make<DynamicEnvironment>("Tree", Vector3.zero).gameObject;
		new GameObject("Leaves").transform.parent = tree.transform;
		Engine.RunFrame(1f / 30f);
		// After one frame, children of a dynamic object are moved onto the DynamicEnvironment
		// layer.
		Assert.Equal(LayerMask.NameToLayer("DynamicEnvironment"), tree.transform.Find("Leaves").gameObject.layer);
		NormandyQualityRenderSettings.UseDynamicEnvironment = false;
		try
		{
			Make<DynamicEnvironment>("Bush", Vector3.zero);
			Engine.RunFrame(1f / 30f);
			Assert.Null(GameObject.Find("Bush"));
		}
		finally
		{
			// The static setting is restored in finally so that later tests do not run with it
			// switched off.
			NormandyQualityRenderSettings.UseDynamicEnvironment = true;
		}
	}

	[Fact]
	public void ADecorationKeepsOnlyItsFirstDetailLevelAndNavMeshSettingsKeepNamesUnique()
	{
		Boot();
		Application.isPlaying = false;
		GameObject crate = DecorationFactory.Instantiate(new ConstructionGroupsManager.ConstructionInfo("Assets/Regions/Shared/Decorations/Crate.prefab"));
		Assert.Null(crate.GetComponent<LODGroup>());
		// Only one child, named Crate_, is expected to remain.
		Assert.Equal(new[] { "Crate_" }, crate.transform.Cast<Transform>().Select(t => t.name));

		NavMeshSettings settings = Make<NavMeshSettings>("NavMesh", Vector3.zero);
		settings.ValueChanged("agentRadius", 0.5f);
		settings.ValueChanged("agentHeight", 2f);
		// Setting agentRadius a second time updates its existing entry instead of adding a
		// duplicate, so the order stays radius, then height.
		settings.ValueChanged("agentRadius", 0.7f);
		Assert.Equal(new[] { "agentRadius:0.7", "agentHeight:2" }, settings.Props.Select(p => p.name + ":" + p.value));
	}
}
