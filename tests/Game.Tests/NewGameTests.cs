/*
 * Plays through the new-game dialog slot by slot, with Human, Computer, NotPlaying, Next and Back,
 * as a player would. The first test checks the resulting ring of players and the start of the
 * first turn. The second test checks the two warnings that block play and that Back on the first
 * slot leaves the dialog.
 */
using UnityEngine;
using Xunit;

public class NewGameTests {
	[Fact]
	public void ANewGameRingsThePlayingSlotsAndStartsTheFirstPlayersTurn() {
		scr_cs_gamemanager manager = Play.Start();
		Play.Until(() => Play.Shown("NewGame"), 20f, "the main menu");
		Play.Click("NewGame");
		// Slot 1 is a human named Alice and slot 2 a computer. Slot 3 is passed with only Next.
		// Slot 4 is a human whose portrait is stepped once.
		Play.Click("Human");
		Assert.True(Host.Type("NameField", "Alice"));
		Play.Click("Next");
		Play.Click("Computer");
		Play.Click("Next");
		Play.Click("Next");
		Play.Click("Human");
		Play.Click("PortraitNext");
		Play.Click("Next");
		Play.Until(() => Play.Shown("WelcomeStart"), 20f, "the welcome message");
		// The menu backing is already gone when the welcome message appears.
		Assert.False(Play.Shown("MenuBacking"));
		Play.Click("WelcomeStart");
		Play.Run(0.5f);

		Assert.Equal(GameState.IsOnPlaying, manager.State);
		// Slot 3 did not join, so it is parked under SleepingPlayers, and the NextPlayer ring
		// skips it: 1 → 2 → 4 → 1.
		Assert.Equal(3, manager.Players.transform.childCount);
		Assert.Same(manager.SleepingPlayers.transform, Play.Player(3).transform.parent);
		Assert.Same(Play.Player(2).gameObject, Play.Player(1).NextPlayer);
		Assert.Same(Play.Player(4).gameObject, Play.Player(2).NextPlayer);
		Assert.Same(Play.Player(1).gameObject, Play.Player(4).NextPlayer);
		Assert.Equal(PlayerController.AI, Play.Player(2).Controller);
		// Slot 4 keeps the name Ebenezer without any typing, and one PortraitNext gives it
		// portrait_5.
		Assert.Equal("Ebenezer", Play.Player(4).Name);
		Assert.Equal("portrait_5", Play.Player(4).SpriteName);
		Assert.Same(Play.Player(1).gameObject, manager.CurrentPlayer);
		Assert.Equal(PlayerState.IsActiveModifier, Play.Player(1).State);
		Assert.Contains("label HudName: Alice", Host.Look());
		Assert.True(manager.JukeBox.State == JukeBoxState.IsPlaying);
		Play.NoErrors();
	}

	[Fact]
	public void PlayWarnsWithoutAHumanOrWithOnePlayerAndBackOnTheFirstSlotCancels() {
		Play.Start();
		Play.Until(() => Play.Shown("NewGame"), 20f, "the main menu");
		Play.Click("NewGame");
		Play.Click("Computer");
		Play.Click("Next");
		Play.Click("Computer");
		for (int i = 0; i < 3; i++) {
			// With two computers, the last Next past the empty slots 3 and 4 raises the no-human
			// warning. Any key, here A, dismisses it.
			Play.Click("Next");
		}
		Assert.Contains("label NewGameWarningMessage: Must have at least 1 human player", Host.Look());
		Host.Key(KeyCode.A);
		Assert.False(Play.Shown("NewGameWarningMessage"));

		for (int i = 0; i < 3; i++) {
			// Three Backs return to slot 1. With only slot 1 human and slot 2 not playing, play is
			// blocked with the two-player warning.
			Play.Click("Back");
		}
		Play.Click("Human");
		Play.Click("Next");
		Play.Click("NotPlaying");
		for (int i = 0; i < 3; i++) {
			Play.Click("Next");
		}
		Assert.Contains("label NewGameWarningMessage: Must have at least 2 players", Host.Look());

		for (int i = 0; i < 4; i++) {
			// Three Backs reach slot 1, and a fourth Back there closes the dialog back to the main
			// menu.
			Play.Click("Back");
		}
		Assert.False(Play.Shown("NewGameDialog"));
		Assert.True(Play.Shown("NewGame"));
		Play.NoErrors();
	}
}
