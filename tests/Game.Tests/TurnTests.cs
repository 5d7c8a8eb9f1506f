/*
 * Plays single turns with a fixed roll: a human moving six spaces, a move that wraps past the
 * start space, and a computer's turn. Play.Spin waits for the spin and sets the roll. Park puts a
 * token on a later space first so that a move can wrap.
 */
using UnityEngine;
using Xunit;

public class TurnTests {
	// Puts the token on a space before its first move, as the cards that move players do.
	static void Park(scr_cs_player player, string space) {
		player.CurrentSpace = Play.Object(space);
		// The animation time must match the space, otherwise the token would move from its old
		// place on the track.
		player.animation["Take 001"].normalizedTime = Play.Get<scr_cs_space>(space).NormalizedTime;
	}

	[Fact]
	public void AHumanSpinsMovesThatManySpacesAndThePlayPassesOn() {
		scr_cs_gamemanager manager = Play.Start();
		Play.NewGame("human", "human", "none", "none");
		scr_cs_player first = Play.Player(1);
		// With the roll fixed at 6, the player is still on StartSpace when the move stage starts.
		// The token only moves after a further Space.
		Play.Spin(1, 6);
		Play.Until(() => first.TurnProgress == TurnState.OnMove, 10f, "the move");
		Play.Run(0.5f);
		Assert.Same(Play.Object("StartSpace"), first.CurrentSpace);
		Host.Key(KeyCode.Space);
		Play.Until(() => manager.CurrentPlayer == Play.Player(2).gameObject, 20f, "the next turn");
		Play.Run(0.2f);

		Assert.Same(Play.Object("Space06"), first.CurrentSpace);
		// Six of the track's 16 spaces gives a normalized time of 6/16 = 0.375. Cash stays at
		// 10000, and the HUD moves to the second player, Beatrice.
		Assert.Equal(6f / 16f, first.animation["Take 001"].normalizedTime, 3);
		Assert.Equal(10000f, first.cash);
		Assert.Equal(PlayerState.IsWaiting, first.State);
		Assert.Equal(2, manager.TurnNumber);
		Assert.Contains("label HudName: Beatrice", Host.Look());
		Play.NoErrors();
	}

	[Fact]
	public void AMoveThatWrapsRoundPassesTheStartSpaceAndPaysItsBonus() {
		scr_cs_gamemanager manager = Play.Start();
		Play.NewGame("human", "human", "none", "none");
		scr_cs_player first = Play.Player(1);
		// From Space13, a roll of 4 goes to 14, 15, the start space and then Space01.
		Park(first, "Space13");
		Play.Spin(1, 4);
		Play.Until(() => first.TurnProgress == TurnState.OnMove, 10f, "the move");
		Host.Key(KeyCode.Space);
		Play.Run(0.5f);
		// Still on the way to the start space: the bonus is not paid yet.
		Assert.Equal(10000f, first.cash);
		Play.Until(() => Play.Shown("UpgradeContinue"), 20f, "the business on Space01");

		Assert.Same(Play.Object("Space01"), first.CurrentSpace);
		// Passing the start space raises cash from 10000 to 12000 and counts one pass. The
		// business on Space01 then shows its upgrade dialog.
		Assert.Equal(12000f, first.cash);
		Assert.Equal(1, first.StartSpacePasses);
		Play.Click("UpgradeContinue");
		Play.Until(() => manager.CurrentPlayer == Play.Player(2).gameObject, 20f, "the next turn");
		Play.NoErrors();
	}

	[Fact]
	public void AComputersTurnRunsByItself() {
		scr_cs_gamemanager manager = Play.Start();
		Play.NewGame("computer", "human", "none", "none");
		scr_cs_player computer = Play.Player(1);
		// The computer spins by itself with the fixed roll of 6, ends on Space06 and hands an
		// active turn to the human.
		Play.Spin(1, 6);
		Play.Until(() => manager.CurrentPlayer == Play.Player(2).gameObject, 30f, "the human's turn");
		Play.Run(0.2f);

		Assert.Same(Play.Object("Space06"), computer.CurrentSpace);
		Assert.Equal(PlayerState.IsWaiting, computer.State);
		Assert.Equal(PlayerState.IsActiveModifier, Play.Player(2).State);
		Play.NoErrors();
	}
}
