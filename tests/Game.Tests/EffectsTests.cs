/*
 * Tests effect scripts by building bare objects, adding one script at a time, advancing time with
 * Play and checking what the script changed: removal, light, render queue, collision count,
 * spawned hit effect or texture offset. The timing theory brackets each removal between checks
 * made 0.05 seconds before and 0.05 seconds after the expected time.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Effects upkeep: timed removal, render queues, collision hand-offs, the hit effect under the
/// pointer and the scrolling water (JOBS.md 24).
/// </summary>
public class EffectsTests : GameTest
{
	/// <summary>
	/// The child Sparks system lasts 1.5 and the root's own system 0.5. DestroyParticleSystem is
	/// expected at 1.5, the longer of the two.
	/// </summary>
	[Theory]
	[InlineData(typeof(DestroyGameObjectFast), 0.1f)]
	[InlineData(typeof(DestroyGameObject2secs), 4f)]
	[InlineData(typeof(DestroyParticleSystem), 1.5f)]
	public void TimedEffectsRemoveThemselves(System.Type remover, float seconds)
	{
		GameObject effect = Build.Object("Effect");
		ParticleSystem particles = Build.Particles("Sparks", effect.transform);
		particles.duration = 1.5f;
		effect.AddComponent<ParticleSystem>().duration = 0.5f;
		effect.AddComponent(remover);
		// Checking 0.05 early and then 0.05 late pins each removal to a window of 0.1 seconds.
		Play.Seconds(seconds - 0.05f);
		Assert.True(effect);
		Play.Seconds(0.1f);
		Assert.False(effect);
	}

	[Fact]
	public void DestroyGameObjectPutsOutTheLightThenRemovesTheWholeRoot()
	{
		GameObject root = Build.Object("Explosion");
		GameObject flash = Build.Object("Flash", root.transform);
		Light light = flash.AddComponent<Light>();
		// The script sits on the child, yet the whole root is removed. The light is out within
		// 0.15 seconds, the root is still present at 2.05 and gone by 2.15.
		flash.AddComponent<DestroyGameObject>();
		Play.Seconds(0.15f);
		Assert.False(light.enabled);
		Play.Seconds(1.9f);
		Assert.True(root);
		Play.Seconds(0.1f);
		Assert.False(root);
	}

	[Fact]
	public void FixShaderQueueRaisesTheRenderersOrProjectorsQueue()
	{
		GameObject mesh = Build.Object("Mesh");
		MeshRenderer renderer = mesh.AddComponent<MeshRenderer>();
		// With AddQueue 3 the renderer's queue is 2000 + 3 = 2003 after one frame. The projector,
		// given no setting, stays at 2000 on the first frame and reaches 2001 only after 0.1
		// seconds.
		Build.Script<FixShaderQueue>(mesh, f => f.AddQueue = 3);
		GameObject shadow = Build.Object("Shadow");
		Projector projector = shadow.AddComponent<Projector>();
		Build.Script<FixShaderQueue>(shadow);
		Play.Frame();
		Assert.Equal(2003, renderer.sharedMaterial.renderQueue);
		Assert.Equal(2000, projector.material.renderQueue);
		Play.Seconds(0.1f);
		Assert.Equal(2001, projector.material.renderQueue);
	}

	[Fact]
	public void OnStartSendCollisionTellsItsEffectAtStartAndOnEachEnable()
	{
		GameObject effect = Build.Object("Effect");
		EffectSettings settings = Build.Object("Settings", effect.transform).AddComponent<EffectSettings>();
		// The sender sits two levels under the effect root, while EffectSettings is on a sibling
		// child. The count rises at start and again on each re-enable.
		GameObject sender = Build.Object("Sender", Build.Object("Holder", effect.transform).transform);
		sender.AddComponent<OnStartSendCollision>();
		Play.Frame();
		Assert.Equal(1, settings.collisions);
		sender.SetActive(false);
		sender.SetActive(true);
		Assert.Equal(2, settings.collisions);
	}

	[Fact]
	public void RayCastSpawnsTheHitEffectOnAnEnemyUnderThePointer()
	{
		// The camera sits at z -10 and looks along +z. The pointer at 640, 360 is taken as the
		// screen centre, so the ray meets the unit box at z 0 on its near face, z -0.5, where the
		// effect must appear.
		GameObject camera = Build.Object("MainCamera").At(0f, 1f, -10f).Tagged("MainCamera");
		camera.AddComponent<Camera>();
		GameObject hitFX = Build.Prefab("HitFX");
		Build.Script<RayCast>(camera, r => r.hitFX = hitFX);
		GameObject enemy = Build.Object("Enemy").At(0f, 1f, 0f).Tagged("EvilUnits");
		Build.Box(enemy, 1f, 1f, 1f);
		Host.SetMouse(new Vector3(640f, 360f, 0f));
		Play.Frame();
		Assert.Equal(new Vector3(0f, 1f, -0.5f), Find("HitFX(Clone)").transform.position);

		// Once the enemy is untagged, two frames pass without a new effect, so only
		// EvilUnits-tagged hits spawn one.
		enemy.tag = "Untagged";
		Object.Destroy(Find("HitFX(Clone)"));
		Play.Frame();
		Play.Frame();
		Assert.Null(Find("HitFX(Clone)"));
	}

	[Fact]
	public void WaterScrollsItsOwnTextureWithTime()
	{
		GameObject water = Build.Object("Water");
		MeshRenderer renderer = water.AddComponent<MeshRenderer>();
		// The shared material is kept to show that the offset goes on the instance from
		// renderer.material and not on the shared one. The offset is time times 0.5.
		Material shared = renderer.sharedMaterial;
		water.AddComponent<WaterScript>();
		Play.Seconds(2f);
		Assert.Equal(Time.time * 0.5f, renderer.material.mainTextureOffset.x, 4);
		Assert.Equal(0f, shared.mainTextureOffset.x);
	}
}
