/*
 * Drives the endless runner by building a Runner, stepping frames, injecting touches with Tap and
 * gathering scene components with All, then asserting the hero's position, animation clips, game
 * state and the level pieces. Each test starts from its own new Runner. Inside a test the order of
 * steps matters, because every tap, frame step or camera move changes the positions that the
 * following asserts read. HighestJump is the measuring helper: it samples the hero's height while
 * it steps frames.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The runner: the hero, its enemies and the endless level (JOBS.md 25, 26, 27).
/// </summary>
public class RunnerTests : GameTest
{
	/// <summary>
	/// Injects a single touch in its Began phase at a screen point. The tests choose the point to
	/// pick what the tap does: (100, 100) makes the hero jump, (100, 650) does not, and a fruit's
	/// own screen point hits that fruit.
	/// </summary>
	static void Tap(float x, float y)
	{
		Host.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
	}

	/// <summary>
	/// Steps seconds * 60 frames and returns the largest hero y seen, starting from 0. For 2
	/// seconds that is 120 calls of Play.Frame. A hero that stays on the ground gives exactly 0,
	/// which the later Assert.Equal(0f, ...) relies on.
	/// </summary>
	static float HighestJump(ControllerScript hero, float seconds)
	{
		float top = 0f;
		for (int i = 0; i < seconds * 60f; i++)
		{
			Play.Frame();
			top = System.Math.Max(top, hero.transform.position.y);
		}
		return top;
	}

	/// <summary>
	/// Collects component T from every scene object that has one, in the order SceneObjects yields
	/// them. Objects without T are skipped, so an empty list means no such component is present.
	/// </summary>
	static List<T> All<T>()
	{
		List<T> found = new List<T>();
		foreach (GameObject go in Host.SceneObjects())
		{
			T script = go.GetComponent<T>();
			if (script != null)
				found.Add(script);
		}
		return found;
	}

	[Fact]
	public void TheHeroRunsJumpsFromTheGroundOnALeftTapAndTapsFruitOnTheRight()
	{
		Runner runner = new Runner();
		ControllerScript hero = runner.hero;
		Play.Seconds(1f);
		// After one second the hero is near x 6, and the camera trails 4.5 to 5.5 units to its
		// right.
		Assert.InRange(hero.transform.position.x, 5.9f, 6.1f);
		Assert.InRange(runner.camera.transform.position.x - hero.transform.position.x, 4.5f, 5.5f);

		// The second tap comes half a second into the jump, while the hero is in the air. The peak
		// measured over the next two seconds must still lie between 5 and 5.2, and the hero must
		// be back at y 0 at the end.
		Tap(100f, 100f);
		Play.Seconds(0.5f);
		Tap(100f, 100f);
		Assert.InRange(HighestJump(hero, 2f), 5f, 5.2f);
		Assert.Equal(0f, hero.transform.position.y);
		// A tap at y 650 must not start a jump: the sampled height stays exactly 0 for half a
		// second.
		Tap(100f, 650f);
		Assert.Equal(0f, HighestJump(hero, 0.5f));

		// Takes the first fruit more than two units ahead of the hero. A tap at x 100 at that
		// fruit's screen height stops it, so its moveSpeed reads 0 one frame later.
		FruitScript fruit = All<FruitScript>().Find(f => f.transform.position.x > hero.transform.position.x + 2f);
		Tap(100f, runner.ScreenPoint(fruit.transform.position).y);
		Play.Frame();
		Assert.Equal(0f, fruit.moveSpeed);
		Vector2 onScreen = runner.ScreenPoint(fruit.transform.position);
		float y = fruit.transform.position.y;
		// A tap right on the stopped fruit throws it up 4.5 to 5.5 units within a quarter second,
		// and the fruit must then be destroyed within one second.
		Tap(onScreen.x, onScreen.y);
		Play.Seconds(0.25f);
		Assert.InRange(fruit.transform.position.y - y, 4.5f, 5.5f);
		Assert.True(Play.Until(() => fruit == null, 1f));
	}

	[Theory]
	[InlineData("Obstacle", true)]
	[InlineData("Dead", false)]
	public void AnObstacleOrADeadZoneEndsTheRun(string tag, bool falls)
	{
		Runner runner = new Runner();
		Play.Frame();
		// The object is placed 1.5 units ahead of the hero on the ground, in its path. With either
		// tag the run must end within a second.
		GameObject thing = Build.Object(tag).At(runner.hero.transform.position.x + 1.5f, 0f, 0f).Tagged(tag);
		Build.Box(thing, 1f, 1f, 1f, 0.5f);
		Assert.True(Play.Until(() => runner.mains.gameState == GameState.GameOver, 1f));
		// The hero's x at game over must not change over the next half second. Only the Obstacle
		// case plays Death and shows the stars; the Dead case shows neither.
		float stopped = runner.hero.transform.position.x;
		Play.Seconds(0.5f);

		Assert.Equal(stopped, runner.hero.transform.position.x);
		Assert.Equal(falls, runner.hero.character.IsPlaying("Death"));
		Assert.Equal(falls, runner.hero.starsGO.activeSelf);
	}

	[Fact]
	public void EnemiesWalkOnceSeenAndAStompKills()
	{
		Runner runner = new Runner();
		Play.Frame();
		// The enemies the level built are destroyed and CameraFollow is switched off. After that,
		// the only enemies are the six placed here, and only the test moves the camera.
		foreach (EnemyBehaviourScript generated in All<EnemyBehaviourScript>())
			Object.Destroy(generated.gameObject);
		runner.camera.GetComponent<CameraFollow>().enabled = false;
		List<EnemyBehaviourScript> enemies = new List<EnemyBehaviourScript>();
		// Places six enemies at x -80, -77, -74, -71, -68 and -65. Within half a second none of
		// them becomes visible, and each one stays exactly at its spawn x.
		for (int i = 0; i < 6; i++)
			enemies.Add(Object.Instantiate(runner.generate.enemyPrefab, new Vector3(-80f + 3f * i, 0f, 0f), Quaternion.identity).GetComponent<EnemyBehaviourScript>());
		Play.Seconds(0.5f);
		Assert.All(enemies, enemy => Assert.False(enemy.isvisible));
		Assert.All(enemies, enemy => Assert.Equal(-80f, enemy.transform.position.x - 3f * enemies.IndexOf(enemy)));

		// Moving the camera to x -70 brings all six into view within a second. Over the next half
		// second each stays visible and moves: right when TypeOfEnemy returns 1, left otherwise.
		runner.camera.transform.position = new Vector3(-70f, 0f, -10f);
		Assert.True(Play.Until(() => enemies.TrueForAll(enemy => enemy.isvisible), 1f));
		Vector3[] seen = enemies.ConvertAll(enemy => enemy.transform.position).ToArray();
		Play.Seconds(0.5f);
		for (int i = 0; i < enemies.Count; i++)
		{
			Assert.True(enemies[i].isvisible);
			float moved = enemies[i].transform.position.x - seen[i].x;
			Assert.Equal(enemies[i].TypeOfEnemy() == 1 ? 1 : -1, System.Math.Sign(moved));
		}

		// The hero comes down on the head of an enemy out of the camera's sight.
		ControllerScript hero = runner.hero;
		Tap(100f, 100f);
		// Waits for the hero to rise above y 4 and then fall below 3, so that it is coming down.
		// Only then is the target enemy spawned directly beneath it.
		Assert.True(Play.Until(() => hero.transform.position.y > 4f, 1f));
		Assert.True(Play.Until(() => hero.transform.position.y < 3f, 2f));
		Vector3 below = new Vector3(hero.transform.position.x, 0f, 0f);
		EnemyBehaviourScript target = Object.Instantiate(runner.generate.enemyPrefab, below, Quaternion.identity).GetComponent<EnemyBehaviourScript>();
		// The enemy's second child must be destroyed by the stomp. The run must still be going,
		// and two frames later the hero must be higher than at the kill, so the stomp bounces it
		// up.
		GameObject top = target.transform.GetChild(1).gameObject;
		Assert.True(Play.Until(() => target.character.IsPlaying("Death"), 0.5f));
		Assert.False(top);
		Assert.Equal(GameState.GameRunning, runner.mains.gameState);
		float stomped = hero.transform.position.y;
		Play.Frame();
		Play.Frame();
		Assert.True(hero.transform.position.y > stomped);
	}

	[Fact]
	public void ATouchEndsTheRunWithTheEnemysLaughOnce()
	{
		Runner runner = new Runner();
		ControllerScript hero = runner.hero;
		Play.Seconds(1f);
		// An enemy seen just ahead of the hero, then in its way.
		EnemyBehaviourScript enemy = Object.Instantiate(runner.generate.enemyPrefab, hero.transform.position + Vector3.right * 2f, Quaternion.identity).GetComponent<EnemyBehaviourScript>();
		Play.Frame();
		// At two units ahead the enemy becomes visible in one frame. Moving it to 0.6 units ahead
		// ends the run in the next frame, with the enemy laughing and the hero dying.
		Assert.True(enemy.isvisible);
		enemy.transform.position = hero.transform.position + Vector3.right * 0.6f;
		Play.Frame();
		Assert.Equal(GameState.GameOver, runner.mains.gameState);
		Assert.True(enemy.character.IsPlaying("Laugh"));
		Assert.True(hero.character.IsPlaying("Death"));
		// Nothing moves any more, so neither clip starts again.
		Play.Seconds(1.6f);
		// After 1.6 more seconds the enemy has moved on to LaughLoop, and the hero's Death clip
		// has ended without restarting.
		Assert.True(enemy.character.IsPlaying("LaughLoop"));
		Assert.False(hero.character.IsPlaying("Death"));
	}

	[Fact]
	public void EachPieceFillsItselfAndBuildsTheNextPieceOrABridgeOnceSeen()
	{
		Runner runner = new Runner();
		Play.Frame();
		// The opening level holds 6 to 9 fruits and enemies in all, and exactly one of them is an
		// enemy.
		int objects = All<FruitScript>().Count + All<EnemyBehaviourScript>().Count;
		Assert.InRange(objects, 6, 9);
		Assert.Single(All<EnemyBehaviourScript>());

		// The camera moves on by itself, so that the hero's fate does not stop the level.
		runner.camera.GetComponent<CameraFollow>().enabled = false;
		Transform view = runner.camera.transform;
		// Each check of the condition pushes the camera 0.2 units right, so the level advances
		// only while Play.Until keeps checking. Because of the && order, lastPFIdx is read only
		// once the camera is past x 0, and the wait ends when it equals 3.
		Assert.True(Play.Until(() => (view.position += Vector3.right * 0.2f).x > 0f && runner.generate.lastPFIdx == 3, 60f));
		// Takes the newest BossIsland clone, which must have no gap. Driving on, a Bridge clone
		// must appear, the first piece must be gone by then, and lastPFIdx must later return to 0.
		NextEnvironmentPicker boss = All<NextEnvironmentPicker>().FindLast(piece => piece.name == "BossIsland(Clone)");
		Play.Frame();
		Assert.False(boss.isGap);
		Assert.True(Play.Until(() => (view.position += Vector3.right * 0.2f).x > 0f && All<NextEnvironmentPicker>().Exists(piece => piece.name == "Bridge(Clone)"), 20f));
		Assert.False(runner.firstPiece);
		Assert.True(Play.Until(() => (view.position += Vector3.right * 0.2f).x > 0f && runner.generate.lastPFIdx == 0, 20f));
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(3, false)]
	public void GapsComeOnlyWhileTheLastPieceIsBelowIndexThree(int lastPFIdx, bool gaps)
	{
		Runner runner = new Runner();
		// lastPFIdx is set before the ten pieces are made. The pieces are copies of platform
		// prefab 1, stacked 10 units apart from y -200 down, and they are checked after a single
		// frame.
		runner.generate.lastPFIdx = lastPFIdx;
		List<NextEnvironmentPicker> pieces = new List<NextEnvironmentPicker>();
		for (int i = 0; i < 10; i++)
			pieces.Add(Object.Instantiate(runner.generate.platformPrefabs[1], new Vector3(0f, -200f - 10f * i, 0f), Quaternion.identity).GetComponent<NextEnvironmentPicker>());
		Play.Frame();

		// With index 0 at least one of the ten pieces has a gap, and with index 3 none has. In
		// both cases at least one piece has no gap. gapGO is active exactly when isGap is true,
		// and noGapGO exactly when it is false.
		Assert.Equal(gaps, pieces.Exists(piece => piece.isGap));
		Assert.Contains(pieces, piece => !piece.isGap);
		Assert.All(pieces, piece => Assert.Equal(piece.isGap, piece.gapGO.activeSelf));
		Assert.All(pieces, piece => Assert.NotEqual(piece.isGap, piece.noGapGO.activeSelf));
	}

	[Fact]
	public void ObstaclesFarBehindGoWhileRunningAndTheHillsLeapfrog()
	{
		Runner runner = new Runner();
		Play.Frame();
		runner.camera.GetComponent<CameraFollow>().enabled = false;
		Transform view = runner.camera.transform;
		// Each check moves the camera 1 unit right until it reaches x 100. At that point the hills
		// stand at 120 and 60. By x 160, hill 1 has moved from 60 to 180, which is 120 units and
		// in front of hill 0.
		Assert.True(Play.Until(() => (view.position += Vector3.right).x >= 100f, 2f));
		Assert.Equal(new Vector3(120f, 0f, 50f), runner.hills[0].transform.position);
		Assert.Equal(new Vector3(60f, 0f, 50f), runner.hills[1].transform.position);
		Assert.True(Play.Until(() => (view.position += Vector3.right).x >= 160f, 2f));
		Assert.Equal(new Vector3(180f, 0f, 50f), runner.hills[1].transform.position);

		// While the state is GameOver, obstacles 71 and 69 units behind the camera both survive
		// half a second. One frame after GameRunning is restored, the one 71 behind is gone and
		// the one 69 behind remains.
		runner.mains.gameState = GameState.GameOver;
		float camera = runner.camera.transform.position.x;
		GameObject behind = Object.Instantiate(runner.generate.obstaclePrefab, new Vector3(camera - 71f, 0f, 0f), Quaternion.identity);
		GameObject near = Object.Instantiate(runner.generate.obstaclePrefab, new Vector3(camera - 69f, 0f, 0f), Quaternion.identity);
		Play.Seconds(0.5f);
		Assert.True(behind);
		runner.mains.gameState = GameState.GameRunning;
		Play.Frame();
		Assert.False(behind);
		Assert.True(near);
	}
}
