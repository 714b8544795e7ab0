/*
 * Tests the battle camera by feeding simulated touches and a mouse position through Host, then
 * reading back the camera's Animation clips, the SwipeFunctions case number and the view
 * transforms. Swipe turns each gesture into three touch phases, with one frame after each. The
 * first two tests check which clip plays, at which speed, and which case is stored in
 * swipedLeftCaseNum. The theory places five view transforms at one start point and lets ScrollNav
 * pan them for one second with the pointer near a screen edge.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The camera's swipe views and edge scrolling (JOBS.md 22; the WASD views are in BoardTests).
/// </summary>
public class CameraTests : GameTest
{
	/// <summary>
	/// A frame follows each phase so that the handler sees Began, Moved and Ended in separate
	/// updates. The default y values of 300 keep the swipe purely horizontal.
	/// </summary>
	static void Swipe(float fromX, float toX, float fromY = 300f, float toY = 300f)
	{
		Host.SetTouches(new Touch { position = new Vector2(fromX, fromY), phase = TouchPhase.Began });
		Play.Frame();
		Host.SetTouches(new Touch { position = new Vector2(toX, toY), phase = TouchPhase.Moved });
		Play.Frame();
		Host.SetTouches(new Touch { position = new Vector2(toX, toY), phase = TouchPhase.Ended });
		Play.Frame();
	}

	[Fact]
	public void SwipesStepThroughTheViewsAndWrapBothWays()
	{
		Battle battle = new Battle();
		Animation camera = battle.cinematic.GetComponent<Animation>();
		Play.Frame();
		// A 300-pixel swipe from right to left counts as a left swipe. From the main view it plays
		// GoodIsoR and sets case 2.
		Swipe(600f, 300f);
		Assert.Equal(2, battle.swipes.swipedLeftCaseNum);
		Assert.True(camera.IsPlaying("GoodIsoR"));
		// Swiping back returns to case 0 by replaying the same clip at speed -1, not by playing
		// another clip.
		Swipe(300f, 600f, 300f, 300f);
		Assert.Equal(0, battle.swipes.swipedLeftCaseNum);
		Assert.Equal(-1f, camera["GoodIsoR"].speed);

		// From case 0, a rightward swipe wraps the other way to case 14 and GoodMain. A left swipe
		// then plays GoodMain forward, at speed 1, back to case 0.
		Swipe(300f, 600f);
		Assert.Equal(14, battle.swipes.swipedLeftCaseNum);
		Assert.True(camera.IsPlaying("GoodMain"));
		Swipe(600f, 300f);
		Assert.Equal(0, battle.swipes.swipedLeftCaseNum);
		Assert.Equal(1f, camera["GoodMain"].speed);
		// A drag that moves 20 pixels across and 500 up is not taken as a horizontal swipe, so the
		// case stays 0.
		Swipe(300f, 320f, 100f, 600f);
		Assert.Equal(0, battle.swipes.swipedLeftCaseNum);
	}

	[Fact]
	public void SwipeFunctionsWaitForTheClipAndPickTheLevelsViews()
	{
		Battle battle = new Battle();
		Animation camera = battle.cinematic.GetComponent<Animation>();
		// A separate SwipeFunctions is bound to the cinematic object, so its handlers can be
		// called directly without touches.
		SwipeFunctions swipes = Build.Script<SwipeFunctions>(Build.Object("SwipeFunctions"), s => s.camAnims = battle.cinematic.gameObject);
		Play.Frame();
		// Setting level 2 makes the handlers pick the _Lvl02 versions of the clips.
		FightModeScript.level = 2;
		swipes.SwipedLeft();
		Assert.True(camera.IsPlaying("GoodIsoR_Lvl02"));
		// A second left swipe while the clip is still playing is ignored, so the case stays 2.
		swipes.SwipedLeft();
		Assert.Equal(2, swipes.swipedLeftCaseNum);

		// Waiting 1.1 seconds lets the clip finish, so the next swipe is accepted.
		Play.Seconds(1.1f);
		swipes.SwipedRight();
		Assert.Equal(0, swipes.swipedLeftCaseNum);
		Assert.Equal(-1f, camera["GoodIsoR_Lvl02"].speed);
		Play.Seconds(1.1f);
		swipes.SwipedRight();
		Assert.Equal(14, swipes.swipedLeftCaseNum);
		Assert.True(camera.IsPlaying("GoodMain_Lvl02"));
	}

	/// <summary>
	/// Each row gives a pointer position near one edge, the start and the limit on the panned axis,
	/// and the axis itself: 0 reads x, and any other value reads z.
	/// </summary>
	[Theory]
	[InlineData(640f, 718f, 0f, 0f, 6.9f, 7f, 2)]
	[InlineData(640f, 2f, 0f, 0f, -21.9f, -22f, 2)]
	[InlineData(2f, 360f, -17.9f, -18f, 0f, 0f, 0)]
	[InlineData(1278f, 360f, 29.9f, 30f, 0f, 0f, 0)]
	public void EdgeScrollingPansTheViewsUpToTheLimits(float mouseX, float mouseY, float startX, float limitX, float startZ, float limitZ, int axis)
	{
		// Only level 5 has scroll limits; the level and the intro are left as they are.
		FightModeScript.level = 5;
		// views[0] is the camera position and views[4] is the default view. All five start at the
		// same point.
		Transform[] views = new Transform[5];
		for (int i = 0; i < 5; i++)
			views[i] = Build.Object("View" + i).At(startX, 10f, startZ).transform;
		foreach (string target in new[] { "UpTarget", "DownTarget", "LeftTarget", "RightTarget" })
			Build.Object(target);
		Build.Script<ScrollNav>(Build.Object("ScrollNav"), n =>
		{
			n.camPos = views[0];
			n.gameCamIsoL = views[1];
			n.gameCamIsoR = views[2];
			n.gameCamUp = views[3];
			n.gameCamDefault = views[4];
			// Each row starts only 0.1 from its limit, so one second at speed 60 would overshoot
			// by far if the pan were not stopped there.
			n.speed = 60f;
		});
		Host.SetMouse(new Vector3(mouseX, mouseY, 0f));
		Play.Seconds(1f);

		float position = axis == 0 ? views[0].position.x : views[0].position.z;
		float limit = axis == 0 ? limitX : limitZ;
		float start = axis == 0 ? startX : startZ;
		// The distance moved must lie between 0.1 and 0.21. For example, a start of 6.9 with a
		// limit of 7 allows z from 7.0 to 7.11.
		Assert.InRange(Mathf.Abs(position - start), Mathf.Abs(limit - start), Mathf.Abs(limit - start) + 0.11f);
		// The default view must end where the camera position ends, and edge scrolling must not
		// end the intro.
		Assert.Equal(views[0].position, views[4].position);
		Assert.False(Cinematic.cinematicEnded);
	}
}
