/*
 * Checks that start-up plays the intro and then shows the main menu with no game running. It also
 * calls the game manager's ConfigurePlayers and RemovePlayer directly on hand-set player states.
 * The test checks the players' container, the NextPlayer and PreviousPlayer links, and the
 * OnPlayerRemove notification.
 */
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void TheStartPlaysTheIntroThenShowsTheMainMenu() {
		Play.Start();
		// The intro is on screen after one second. By ten seconds the five menu buttons are live,
		// Save is dimmed and there is no Cancel.
		Play.Run(1f);
		Assert.Contains("sprite IntroBackground", Host.Look());
		Play.Run(9f);
		string screen = Host.Look();
		foreach (string button in new[] { "NewGame", "Load", "Rules", "Credits", "Quit" }) {
			Assert.Contains("button " + button + "\n", screen.Replace("\r", ""));
		}
		Assert.Contains("button Save (dimmed)", screen);
		Assert.DoesNotContain("button Cancel", screen);
		Assert.DoesNotContain("IntroBackground", screen);
		Play.NoErrors();
	}

	[Fact]
	public void ConfigurePlayersRingsThePlayingSlotsAndRemovePlayerSplicesOneOut() {
		scr_cs_gamemanager manager = Play.Start();
		Play.Run(0.1f);
		Play.Player(1).State = PlayerState.IsWaiting;
		// Slot 2 is marked removed. ConfigurePlayers parks it under SleepingPlayers and rings the
		// rest 1 → 3 → 4 → 1.
		Play.Player(2).State = PlayerState.IsRemoved;
		Play.Player(3).State = PlayerState.IsWaiting;
		Play.Player(4).State = PlayerState.IsWaiting;

		manager.ConfigurePlayers();

		Assert.Equal(3, manager.Players.transform.childCount);
		Assert.Same(manager.SleepingPlayers.transform, Play.Player(2).transform.parent);
		Assert.Same(Play.Player(3).gameObject, Play.Player(1).NextPlayer);
		Assert.Same(Play.Player(1).gameObject, Play.Player(4).NextPlayer);
		Assert.Same(Play.Player(4).gameObject, Play.Player(1).PreviousPlayer);

		bool told = false;
		GameObject listener = new GameObject("Listener");
		Listener.Heard = () => told = true;
		// The listener registers with NotificationCentre for OnPlayerRemove before the removal.
		NotificationCentre.AddObserver(listener.AddComponent<Listener>(), "OnPlayerRemove");
		// Removing slot 3 links 1 and 4 directly in both directions, leaves two players, and sends
		// the notification.
		manager.RemovePlayer(Play.Player(3));

		Assert.Same(Play.Player(4).gameObject, Play.Player(1).NextPlayer);
		Assert.Same(Play.Player(1).gameObject, Play.Player(4).PreviousPlayer);
		Assert.Equal(2, manager.Players.transform.childCount);
		Assert.True(told);
		Play.NoErrors();
	}

	/// <summary>
	/// Heard is static so the test can set it before the component exists. OnPlayerRemove calls it
	/// when the notification arrives.
	/// </summary>
	class Listener : MonoBehaviour {
		public static System.Action Heard;

		void OnPlayerRemove() {
			Heard();
		}
	}
}
