/*
 * Checks when the Brigadier starts its chase, the fine it takes, and how the chase moves from
 * player to player as spaces change.
 */
using UnityEngine;
using Xunit;

public class BrigadierTests {
	[Fact]
	public void OnceEveryoneHasPassedTheStartTheBrigadierChasesAndFinesTheChasedPlayer() {
		scr_cs_gamemanager manager = Play.Start();
		Play.NewGame("human", "human", "none", "none");
		scr_cs_player first = Play.Player(1);
		scr_cs_brigadier brigadier = Play.Get<scr_cs_brigadier>("Brigadier");
		// Both players have passed the start at least once, as the test's name requires for the
		// chase to begin.
		first.StartSpacePasses = 1;
		Play.Player(2).StartSpacePasses = 2;
		// From space 13, a spin of 4 goes round past the start to Space01, paying 2,000: 10,000
		// becomes 12,000.
		Play.Place(1, 13);
		Play.Until(() => first.TurnProgress == TurnState.OnRoll && first.State == PlayerState.IsActiveModifier, 20f, "the spin");
		Assert.False(brigadier.gameObject.active);
		first.GetComponent<scr_cs_mod_spinwheel>().AmountToSpin = 4;
		Host.Key(KeyCode.Space);
		Play.Until(() => first.TurnProgress == TurnState.OnMove, 10f, "the move");
		Host.Key(KeyCode.Space);
		Play.Until(() => Play.Shown("UpgradeContinue"), 20f, "the business on Space01");

		Assert.True(brigadier.gameObject.active);
		Assert.Same(first.gameObject, brigadier.ChaseObject);
		Assert.True(Play.Shown("HudBrigadier"));
		Assert.Equal(12000f, first.cash);
		Play.Click("UpgradeContinue");
		Play.Until(() => Play.Shown("BrigadierClose"), 10f, "the Brigadier's message");

		// The fine is the cash lost after the dialog, between 100 and 999. The message must show
		// it with thousands separators and contain no unreplaced "<Brig" text.
		float fine = 12000f - first.cash;
		Assert.InRange(fine, 100f, 999f);
		string message = Play.Get<UILabel>("BrigadierText").text;
		Assert.Contains("The Brigadier", message);
		Assert.Contains(string.Format("{0:#,###0}", fine), message);
		Assert.DoesNotContain("<Brig", message);
		Play.Click("BrigadierClose");
		Play.Until(() => manager.CurrentPlayer == Play.Player(2).gameObject, 10f, "the next turn");
		Play.Run(0.2f);
		Assert.False(Play.Shown("HudBrigadier"));
		Play.NoErrors();
	}

	[Fact]
	public void PassingASpaceHandsTheChaseToThePlayerStandingThereAndBack() {
		scr_cs_gamemanager manager = Play.Start();
		Play.NewGame("human", "human", "human", "none");
		scr_cs_brigadier brigadier = Play.Get<scr_cs_brigadier>("Brigadier");
		// The Brigadier is switched on and aimed at player 1 by hand, with player 2 standing on
		// Space03.
		brigadier.gameObject.SetActiveRecursively(true);
		brigadier.SetChaseObject(Play.Player(1).gameObject);
		Play.Player(2).CurrentSpace = Play.Object("Space03");

		// Space05 holds no player, so the chase stays with player 1. Space03 then hands it to
		// player 2, and a second change there sends it to the current player.
		Play.Get<scr_cs_space>("Space05").SpaceChange();
		Assert.Same(Play.Player(1).gameObject, brigadier.ChaseObject);

		Play.Get<scr_cs_space>("Space03").SpaceChange();
		Assert.Same(Play.Player(2).gameObject, brigadier.ChaseObject);

		Play.Get<scr_cs_space>("Space05").SpaceChange();
		Assert.Same(Play.Player(2).gameObject, brigadier.ChaseObject);

		Play.Get<scr_cs_space>("Space03").SpaceChange();
		Assert.Same(manager.CurrentPlayer, brigadier.ChaseObject);
		Play.NoErrors();
	}
}
