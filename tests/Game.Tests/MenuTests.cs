/*
 * Checks the main menu's dialogs, the in-game menu, pausing, the camera, the HUD, the jukebox, the
 * cursor and the viewport. Each test builds the scene through Play.Start, drives it with clicks,
 * keys, pointer moves and simulated seconds, then asserts on the text dump that Host.Look returns.
 * Most tests begin from MainMenu, which waits through the intro, or from InGame, which waits for
 * the first spin of a two-human game. Each test ends with Play.NoErrors, so an error logged
 * anywhere on the way fails it.
 */
using UnityEngine;
using Xunit;

public class MenuTests {
	static string Screen() {
		// Stripping carriage returns leaves bare "\n" line ends. An expected string such as
		// "button NewGame\n" can then match a live button while failing against "button NewGame
		// (dimmed)".
		return Host.Look().Replace("\r", "");
	}

	static void MainMenu() {
		Play.Start(1);
		// Play.Until runs frames until the Rules button is shown and fails after 20 seconds of
		// game time, which covers the intro.
		Play.Until(() => Play.Shown("Rules"), 20f, "the main menu");
	}

	// A new game of two humans, at the first player's spin.
	static scr_cs_gamemanager InGame() {
		scr_cs_gamemanager manager = Play.Start(1);
		// Slots 1 and 2 are human, and slots 3 and 4 are not playing.
		Play.NewGame("human", "human", "none", "none");
		// The HUD's menu button being shown marks the point where the first player can spin.
		Play.Until(() => Play.Shown("HudMenu"), 10f, "the first spin");
		return manager;
	}

	[Fact]
	public void TheRulesPagesWrapRoundBothWaysAndCloseBackToTheMenu() {
		MainMenu();
		Play.Click("Rules");
		// Rules opens on page 1 and hides the main menu's buttons.
		Assert.Contains("sprite RulesPage1: rules_page_1", Screen());
		Assert.DoesNotContain("button NewGame", Screen());
		// Previous on page 1 wraps to page 3, and two Nexts then go 3 → 1 → 2.
		Play.Click("RulesPrevious");
		Assert.Contains("sprite RulesPage3", Screen());
		Assert.DoesNotContain("sprite RulesPage1", Screen());
		Play.Click("RulesNext");
		Play.Click("RulesNext");
		string page2 = Screen();
		Assert.Contains("sprite RulesPage2", page2);
		// The page's label shows the first line of rules_2.txt, trimmed.
		Assert.Contains("label RulesText: " + scr_cs_scene.Text("rules_2.txt").text.Split('\n')[0].Trim(), page2);
		Play.Click("RulesClose");
		Assert.False(Play.Shown("RulesDialog"));
		// Closing the rules dialog brings NewGame back as a live button.
		Assert.Contains("button NewGame\n", Screen());
		Play.NoErrors();
	}

	[Fact]
	public void CreditsCloseBackToTheMenu() {
		MainMenu();
		Play.Click("Credits");
		Assert.Contains("label CreditsText: Credits", Screen());
		Assert.DoesNotContain("button Rules", Screen());
		Play.Click("CreditsClose");
		// After CreditsClose the credits label is gone from the dump, and Rules is a live button
		// again.
		Assert.DoesNotContain("CreditsText", Screen());
		Assert.Contains("button Rules\n", Screen());
		Play.NoErrors();
	}

	[Fact]
	public void QuitWarnsFirstNoReturnsToTheMenuAndYesSaysGoodbyeAndEnds() {
		MainMenu();
		Play.Click("Quit");
		Assert.Contains("label QuitWarningText", Screen());
		// While the quit warning is open, Load is dimmed. After QuitNo it is live again.
		Assert.Contains("button Load (dimmed)", Screen());
		Play.Click("QuitNo");
		string menu = Screen();
		Assert.DoesNotContain("QuitWarningText", menu);
		Assert.Contains("button Load\n", menu);
		// With no game going there is still nothing to save.
		Assert.Contains("button Save (dimmed)", menu);

		Play.Click("Quit");
		Play.Click("QuitYes");
		// One second after QuitYes, the goodbye clip is playing but no quit has been requested
		// yet. Two seconds later the quit has been requested.
		Play.Run(1f);
		scr_cs_mainmenu mainMenu = Play.Get<scr_cs_mainmenu>("MainMenu");
		Assert.Same(mainMenu.ByeClip, mainMenu.audio.clip);
		Assert.True(mainMenu.audio.isPlaying);
		Assert.False(Engine.QuitRequested);
		Play.Run(2f);
		Assert.True(Engine.QuitRequested);
		Play.NoErrors();
	}

	[Fact]
	public void EscapeAndTheHudButtonOpenTheInGameMenuCancelResumesAndNewGameAsksFirst() {
		scr_cs_gamemanager manager = InGame();
		Host.Key(KeyCode.Escape);
		Play.Until(() => Play.Shown("Cancel"), 5f, "the in-game menu");
		// Escape opens the in-game menu, where Save is live because a game is running, and it
		// takes input away from the game manager.
		Assert.Contains("button Save\n", Screen());
		Assert.False(manager.InputEnabled);
		Play.Click("Cancel");
		Play.Until(() => Play.Shown("HudMenu"), 5f, "play again");
		// Cancel gives input back and leaves the game in IsOnPlaying.
		Assert.True(manager.InputEnabled);
		Assert.Equal(GameState.IsOnPlaying, manager.State);

		// The pointer on the HUD's button, away from the spinner.
		Input.mousePosition = new Vector3(40f, 680f, 0f);
		Play.Click("HudMenu");
		Play.Until(() => Play.Shown("NewGame"), 5f, "the in-game menu");
		Play.Click("NewGame");
		Assert.Contains("label NewGameWarningText", Screen());
		// Declining the warning keeps both players in the Players container.
		Play.Click("NewGameNo");
		Assert.DoesNotContain("NewGameWarningText", Screen());
		Assert.Contains("button Cancel\n", Screen());
		Assert.Equal(2, manager.Players.transform.childCount);
		Play.Click("NewGame");
		// Accepting empties the Players container, disables player 1 and opens the name field of a
		// new setup.
		Play.Click("NewGameYes");
		Assert.True(Play.Shown("NameField"));
		Assert.Equal(0, manager.Players.transform.childCount);
		Assert.Equal(PlayerState.IsDisabled, Play.Player(1).State);
		Play.NoErrors();
	}

	[Fact]
	public void EscapeOutsideTheSpinPausesAndResumes() {
		InGame();
		Host.Key(KeyCode.Space);
		// Space starts the spin, and HudMenu is hidden while the spin runs.
		Play.Until(() => !Play.Shown("HudMenu"), 2f, "the spin");
		Host.Key(KeyCode.Escape);
		// Escape at this point sets timeScale to 0 and shows "Paused". Time.time stays the same
		// across a further second of frames, and a second Escape restores timeScale 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("label PausedText: Paused", Screen());
		float now = Time.time;
		Play.Run(1f);
		Assert.Equal(now, Time.time);
		Host.Key(KeyCode.Escape);
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("PausedText", Screen());
		Play.NoErrors();
	}

	[Fact]
	public void TheCameraPansAndZoomsWithinItsLimits() {
		scr_cs_gamemanager manager = InGame();
		scr_cs_gamecamera camera = manager.GameCamera;
		Assert.Equal(CameraState.Free, camera.State);
		Vector3 start = camera.transform.position;
		// Holding LeftArrow and then W for four seconds each drives the free dummy against its
		// limits, ending at (XLimit.y, 0, ZLimit.x).
		Host.Key(KeyCode.LeftArrow, 4f);
		Host.Key(KeyCode.W, 4f);
		Assert.Equal(new Vector3(camera.XLimit.y, 0f, camera.ZLimit.x), camera.FreeDummy.position);
		Play.Run(2f);
		// Two seconds later the camera itself has moved more than 30 units towards the dummy.
		Assert.True((camera.transform.position - start).magnitude > 30f, "the camera follows its dummy");
		// A pointer at the bottom-right corner of the 1280×720 screen scrolls the dummy to the
		// opposite corner, (XLimit.x, 0, ZLimit.y).
		Input.mousePosition = new Vector3(1279f, 1f, 0f);
		Play.Run(4f);
		Assert.Equal(new Vector3(camera.XLimit.x, 0f, camera.ZLimit.y), camera.FreeDummy.position);

		// The pointer goes back onto the HUD's button so that edge scrolling stops before the zoom
		// checks.
		Input.mousePosition = new Vector3(40f, 680f, 0f);
		// Holding Minus for ten seconds clamps the height at MaxHeight. Holding Equals clamps it
		// at MinHeight.
		Host.Key(KeyCode.Minus, 10f);
		Assert.Equal(camera.MaxHeight, camera.height);
		Host.Key(KeyCode.Equals, 10f);
		Assert.Equal(camera.MinHeight, camera.height);
		// Scrolling by -1 raises the height above MinHeight. HudZoom then adds exactly 5, compared
		// to three decimals.
		Input.Scroll(-1f);
		Play.Run(0.1f);
		float scrolled = camera.height;
		Assert.True(scrolled > camera.MinHeight);
		Play.Click("HudZoom");
		Assert.Equal(scrolled + 5f, camera.height, 3);
		Play.NoErrors();
	}

	[Fact]
	public void TheHudShowsTheCurrentPlayerWithRosetteAndEasedColouredCash() {
		InGame();
		scr_cs_player player = Play.Player(1);
		scr_cs_hud hud = Play.Get<scr_cs_hud>("HUD");
		string screen = Screen();
		Assert.Contains("label HudName: " + player.Name, screen);
		Assert.Contains("sprite HudPortrait: " + player.SpriteName, screen);
		// The rosette sprite is the HUD's Rosettes entry at the player's Rank, and the stripe
		// takes the player's colour.
		Assert.Contains("sprite HudRosette: " + hud.Rosettes[player.Rank], screen);
		Assert.Equal(player.PlayerColor, hud.PlayerColorStripe.color);

		// Cash is eased and not set at once. After 0.2 s the label shows neither 10,000 nor 2,000,
		// and after a further 3 s it reads 2,000.
		player.SetCash(2000f, "test");
		Play.Run(0.2f);
		Assert.DoesNotContain("label HudCash: $  2,000", Screen());
		Assert.DoesNotContain("label HudCash: $  10,000", Screen());
		Play.Run(3f);
		Assert.Contains("label HudCash: $  2,000", Screen());
		// The label's text carries the colour code: StandardCashColor for 2,000 and
		// NegativeCashColor for -500.
		Assert.Contains(hud.StandardCashColor, hud.PlayerCash.text);
		player.SetCash(-500f, "test");
		Play.Run(5f);
		Assert.Contains("label HudCash: $  -500", Screen());
		Assert.Contains(hud.NegativeCashColor, hud.PlayerCash.text);
		Play.NoErrors();
	}

	[Fact]
	public void TheJukeboxPlaysItsTracksOneAfterAnother() {
		Play.Start(1);
		scr_cs_jukebox jukebox = Play.Get<scr_cs_jukebox>("JukeBox");
		Play.Run(1f);
		// One second in, the first track is loaded and playing. After 100 more seconds it is still
		// playing.
		Assert.Same(jukebox.Tracks[0], jukebox.PlayingClip);
		Assert.True(jukebox.audio.isPlaying);
		Play.Run(100f);
		Assert.Equal(JukeBoxState.IsPlaying, jukebox.State);
		// Once the jukebox goes idle at the end of a track, within 0.1 s it is playing again, with
		// the audio source holding the clip it reports as playing.
		Play.Until(() => jukebox.State == JukeBoxState.IsIdle, 30f, "the end of the first track");
		Play.Run(0.1f);
		Assert.Equal(JukeBoxState.IsPlaying, jukebox.State);
		Assert.Same(jukebox.PlayingClip, jukebox.audio.clip);
		Assert.True(jukebox.audio.isPlaying);
		Play.NoErrors();
	}

	[Fact]
	public void TheCursorFollowsThePointerAndTheViewportFitsItsCorners() {
		Play.Start(1);
		// 960 and 540 are three quarters of the 1280×720 screen. The expected offsets are 0.25
		// each, plus 0.01 in x and -0.01 in y.
		Input.mousePosition = new Vector3(960f, 540f, 0f);
		Play.Run(0.1f);
		Vector2 offset = Play.Get<UIAnchor>("Cursor").relativeOffset;
		Assert.Equal(0.01f + 0.25f, offset.x, 4);
		Assert.Equal(-0.01f + 0.25f, offset.y, 4);

		UIViewport viewport = Play.Get<UIViewport>("ViewportCamera");
		Vector3 a = viewport.sourceCamera.WorldToScreenPoint(viewport.topLeft.position);
		Vector3 b = viewport.sourceCamera.WorldToScreenPoint(viewport.bottomRight.position);
		Rect rect = viewport.camera.rect;
		// The viewport rect is the two corners' screen points as fractions of 1280×720. x comes
		// from the top-left corner, y from the bottom-right corner, and width and height are their
		// spans. The orthographic size equals the rect's height.
		Assert.Equal(a.x / 1280f, rect.x, 4);
		Assert.Equal(b.y / 720f, rect.y, 4);
		Assert.Equal((b.x - a.x) / 1280f, rect.width, 4);
		Assert.Equal((a.y - b.y) / 720f, rect.height, 4);
		Assert.Equal(rect.height, viewport.camera.orthographicSize, 4);
		Play.NoErrors();
	}
}
