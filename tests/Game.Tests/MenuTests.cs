/*
 * Tests the menus and the intro by calling their button handlers, pressing keys and stepping time
 * with Play. It then checks UI enable flags, Time.timeScale, and the requests Host records in
 * Application.quitRequested, Application.openedURL and SceneManager.requestedScene. The intro test
 * waits for each step with Play.Until and a timeout, so it fixes the order of shots, dialogue and
 * slab appearances rather than exact times.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// The start menu, the intro and its skip, the pause menu and the thank-you screen (JOBS.md 1, 2,
/// 21, 23).
/// </summary>
public class MenuTests : GameTest
{
	[Fact]
	public void PlayThenOkStoresTheNameAndStartsTheIntroAndExitQuits()
	{
		Battle battle = new Battle();
		StartScreen start = battle.startScreen;
		Play.Frame();
		// Play swaps the play button for the name field and OK. OK stores the typed name under
		// "Name", hides the canvas, starts Take00 and shows the skip button.
		start.PlayButton();
		Assert.True(start.inputField.enabled && start.okButton.enabled);
		Assert.False(start.playButton.enabled);

		start.nameText.text = "Morgana";
		start.nameEnteredOKButton();
		Play.Frame();
		Assert.Equal("Morgana", PlayerPrefs.GetString("Name"));
		Assert.True(start.cinematicAnims.IsPlaying("Take00"));
		Assert.False(start.GetComponent<Canvas>().enabled);
		Assert.False(start.okButton.enabled);
		Assert.True(start.skipButton.enabled);

		start.ExitButton();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void TheTitleClipRestartsEveryFourSeconds()
	{
		Battle battle = new Battle();
		// With a restart every four seconds, 8.5 seconds give plays at 0, 4 and 8, which makes
		// three.
		Play.Seconds(8.5f);

		Animator title = battle.title.GetComponent<Animator>();
		Assert.Equal("TitleSeq01", title.stateName);
		Assert.Equal(3, title.timesPlayed);
	}

	[Fact]
	public void TheIntroClipsEventsRunTheDialogueAndBuildTheBoard()
	{
		Battle battle = new Battle();
		Cinematic cinematic = battle.cinematic;
		Animation shots = cinematic.GetComponent<Animation>();
		Text line = cinematic.dialogueIntroTextDisplay;
		Play.Frame();
		battle.startScreen.nameText.text = "Morgana";
		battle.startScreen.nameEnteredOKButton();
		Play.Frame();

		// At this point the focal length is checked only within 3.2 to 3.6. Once Take02 plays it
		// must be exactly 2.16.
		Play.Seconds(3f);
		Assert.InRange(cinematic.camFX.GetComponent<DepthOfField>().focalLength, 3.2f, 3.6f);
		Assert.True(Play.Until(() => shots.IsPlaying("Take01") && cinematic.dialogueIntroBG.enabled, 5f));
		Assert.Equal("Morgana", cinematic.playerNameT.text);
		Assert.StartsWith("I shall defend these lands", line.text);
		Assert.True(Play.Until(() => shots.IsPlaying("Take02"), 8f));
		Assert.False(cinematic.dialogueIntroBG.enabled);
		Assert.Equal(2.16f, cinematic.camFX.GetComponent<DepthOfField>().focalLength);
		// For the second line, the speaker name switches from the entered player name to the other
		// speaker's.
		Assert.True(Play.Until(() => cinematic.dialogueIntroBG.enabled, 2f));
		Assert.Equal("Asag", cinematic.playerNameT.text);
		Assert.True(Play.Until(() => line.text == "Embrace the dark!  You know there is no other choice.", 7f));
		Assert.True(Play.Until(() => shots.IsPlaying("Take03"), 7f));
		Assert.Equal(65f, cinematic.camFX.GetComponent<Camera>().fieldOfView);

		// All four good slabs appear before any evil slab, then the four evil slabs appear.
		// cinematicEnded turns true only after both sets.
		Assert.True(Play.Until(() => Count("GoodSlabs") == 4, 6f));
		Assert.Equal(0, Count("EvilSlabs"));
		Assert.True(Play.Until(() => Count("EvilSlabs") == 4, 5f));
		Assert.False(Cinematic.cinematicEnded);
		Assert.True(Play.Until(() => Cinematic.cinematicEnded, 6f));
		Assert.True(battle.evilWizard.startIdles);
		// The first tutorial line appears 2.1 seconds after the intro ends.
		Play.Seconds(2.1f);
		Assert.Equal("Use Power Crystals to collect mana.", cinematic.dialogueText.text);
	}

	[Fact]
	public void EscapeSkipsTheIntroToPlay()
	{
		Battle battle = new Battle();
		Cinematic cinematic = battle.cinematic;
		Play.Frame();
		battle.startScreen.nameEnteredOKButton();
		Play.Frame();
		// Escape during Take00 ends the intro at once. The camera jumps to gameCamPos, the skip
		// button hides, time runs at scale 1, and the same tutorial line follows 2.1 seconds
		// later.
		Host.PressKey("escape");
		Play.Frame();

		Assert.True(Cinematic.cinematicEnded);
		Assert.False(cinematic.GetComponent<Animation>().IsPlaying("Take00"));
		Assert.Equal(cinematic.gameCamPos.position, cinematic.transform.position);
		Assert.False(battle.startScreen.skipButton.enabled);
		Assert.Equal(1f, Time.timeScale);
		Play.Seconds(2.1f);
		Assert.Equal("Use Power Crystals to collect mana.", cinematic.dialogueText.text);
	}

	[Fact]
	public void TheMenuButtonStopsTimeAndEscapeGivesItBack()
	{
		Battle battle = StartBattle();
		MenuButton menu = battle.menuButton;
		// Opening the menu pauses the game with timeScale 0 and shows its buttons with their up
		// text. Escape restores scale 1 and hides them again.
		menu.toggleMenu();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(menu.menuBG.enabled && menu.restartButton.GetComponent<Image>().enabled);
		Assert.True(menu.exitButton.transform.GetChild(0).GetComponent<Text>().enabled);
		Assert.False(menu.exitButton.transform.GetChild(1).GetComponent<Text>().enabled);

		Host.PressKey("escape");
		Play.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(menu.menuBG.enabled || menu.exitButton.GetComponent<Image>().enabled);
	}

	[Fact]
	public void PauseMenuButtonsPressRestartAndExit()
	{
		Battle battle = StartBattle();
		Text up = battle.restartButton.transform.GetChild(0).GetComponent<Text>();
		Text down = battle.restartButton.transform.GetChild(1).GetComponent<Text>();
		battle.menuButton.toggleMenu();
		// ButtonDown and ButtonUp swap which of the two text children is visible.
		battle.restartButton.ButtonDown();
		Assert.True(down.enabled && !up.enabled);
		battle.restartButton.ButtonUp();
		Assert.True(up.enabled && !down.enabled);
		// Mana is set to 80 so that the restart's reset back to 50 within 3 seconds is visible.
		SpawnUnitsScript.mana = 80;
		battle.restartButton.RestartButton();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(battle.menuButton.menuBG.enabled);
		Play.Seconds(3f);
		Assert.Equal(50, SpawnUnitsScript.mana);

		battle.menuButton.toggleMenu();
		// Exit unpauses and hides the dialogue at once, but requests the quit only between 0.2 and
		// 0.3 seconds later.
		battle.exitButton.ExitButton();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(battle.cinematic.dialogueBG.enabled);
		Play.Seconds(0.2f);
		Assert.False(Application.quitRequested);
		Play.Seconds(0.1f);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void TheThankYouScreenLightsItsLinksOpensThemAndClosesToTheStart()
	{
		Battle battle = StartBattle();
		ThankYouScript blog = battle.blogLink;
		// Pointer over and pointer exit set the text to the component's two colours. Pointer down
		// opens each link, which Host records in Application.openedURL.
		blog.PointerOver();
		Assert.Equal(blog.pointerOverColor, blog.GetComponent<Text>().color);
		blog.PointerExit();
		Assert.Equal(blog.pointerExitColor, blog.GetComponent<Text>().color);
		blog.PointerDownBlogLink();
		Assert.Equal("http://blog.example/", Application.openedURL);
		blog.PointerDownTwitterLink();
		Assert.Equal("https://twitter.com/ExampleStudio", Application.openedURL);

		// The level is set to 3 so the test can show that closing the thank-you screen resets it
		// to 1 while requesting the Start scene.
		FightModeScript.level = 3;
		battle.cinematic.CloseButtonThankYou();
		Assert.Equal("Start", SceneManager.requestedScene);
		Assert.Equal(1, FightModeScript.level);
	}
}
