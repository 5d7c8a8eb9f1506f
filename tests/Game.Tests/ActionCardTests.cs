/*
 * Drives whole games through the Play helpers to check action cards: how they are drawn, how the
 * computer chooses a card and a target, and what each card does to its target. Give and Use skip
 * the dialogs. Give briefly makes the owner the current player to draw a card. Use then sets the
 * card's parent and player the way the select-player dialog does. Tests that use these helpers
 * call EndAlicesTurn so the effects play out on later turns, and every test ends with
 * Play.NoErrors.
 */
using UnityEngine;
using Xunit;

public class ActionCardTests {
	// The card into the owner's hand, as the action-card space has it do.
	static scr_event_card Give(string card, int owner) {
		// ActivateCard works on the current player, so the owner is swapped in for the call. The
		// previous current player is put back afterwards, leaving the turn order as the test set
		// it.
		GameObject current = Play.Manager.CurrentPlayer;
		Play.Manager.CurrentPlayer = Play.Player(owner).gameObject;
		Play.Object(card).SendMessage("ActivateCard");
		Play.Manager.CurrentPlayer = current;
		return Play.Get<scr_event_card>(card);
	}

	// The card played on the target, as the select-player dialog does.
	static scr_event_card Use(string card, int owner, int target) {
		scr_event_card c = Give(card, owner);
		// The parent and PlayerComponent are both set to the target before UseCard is sent, as the
		// select-player dialog sets them. The tests then look for the card under the target's
		// ActiveCards.
		c.transform.parent = Play.Player(target).ActiveCards.transform;
		c.PlayerComponent = Play.Player(target);
		c.SendMessage("UseCard");
		return c;
	}

	static void EndAlicesTurn() {
		// Alice's spin of 6 ends her turn. The wait fails with the given message if player 2's
		// turn has not come within 30 seconds.
		Play.Spin(1, 6);
		Play.Until(() => Play.Manager.CurrentPlayer == Play.Player(2).gameObject, 30f, "Bob's turn");
	}

	[Fact]
	public void AHumanDrawsACardSpinsASevenAndUsesItOnTheNextPlayer() {
		Play.Start(3);
		Play.NewGame("human", "human", "none", "none");
		scr_cs_player alice = Play.Player(1), bob = Play.Player(2);
		GameObject deck = Play.Object("ActionCardDeck");
		// Only the Delay card is left to draw.
		GameObject aside = new GameObject("Aside");
		// The loop runs backwards because each reparented card leaves the deck and shifts the
		// indices of the cards after it. A forward loop would skip some of them.
		for (int i = deck.transform.childCount - 1; i >= 0; i--) {
			if (deck.transform.GetChild(i).name != "Delay") {
				deck.transform.GetChild(i).parent = aside.transform;
			}
		}

		// A spin of 4 from the start reaches the action-card space, which draws the lone Delay
		// into Alice's first hand slot.
		Play.Spin(1, 4);
		Play.Until(() => Play.Shown("ActionCardContinue"), 30f, "the action card dialog");
		string screen = Host.Look();
		Assert.Contains("label ActionCardTitle: Delay", screen);
		Assert.Contains("label HudCard1Title: Delay", screen);
		Play.Click("ActionCardContinue");

		// Bob spins a 1 to a business space and continues past its dialog.
		Play.Spin(2, 1);
		Play.Until(() => Play.Shown("UpgradeContinue"), 30f, "Bob's business");
		Play.Click("UpgradeContinue");

		// A seven lets Alice play a card. She picks Delay, then steps once along the player list
		// to Beatrice, the name player 2 shows on screen.
		Play.Spin(1, 7);
		Play.Until(() => Play.Shown("SelectCard"), 30f, "the card choice");
		Assert.Contains("label SelectCardTitle: Delay", Host.Look());
		Play.Click("SelectCard");
		Play.Until(() => Play.Shown("SelectPlayer"), 5f, "the player choice");
		Play.Click("SelectPlayerNext");
		Assert.Contains("label SelectPlayerName: Beatrice", Host.Look());
		Play.Click("SelectPlayer");
		Assert.Same(bob.ActiveCards.transform, Play.Object("Delay").transform.parent);
		// Only Alice's card phase ends; Bob's, idle, is left alone.
		Assert.Equal(0, bob.NumActiveModifiers);

		// Bob's next turn: the card shows, and he misses it without spinning.
		GameObject bobSpace = bob.CurrentSpace;
		// On Bob's next turn the Delay card is shown under his name. By the time Alice's turn
		// returns, his space is unchanged and the card is back in the deck.
		Play.Until(() => Play.Shown("CardShowDialog"), 10f, "the card on Bob's turn");
		screen = Host.Look();
		Assert.Contains("label HudName: Beatrice", screen);
		Assert.Contains("label CardShowTitle: Delay", screen);
		Play.Until(() => Play.Manager.CurrentPlayer == alice.gameObject, 20f, "Alice's turn");
		Assert.Same(bobSpace, bob.CurrentSpace);
		Assert.Same(deck.transform, Play.Object("Delay").transform.parent);
		Play.NoErrors();
	}

	[Fact]
	public void DrawingStopsAtAFullHandAndKeepsToThePlayersLevel() {
		Play.Start(4);
		Play.NewGame("human", "computer", "none", "none");
		scr_cs_player alice = Play.Player(1);
		// With the cap at Level0, every drawn card must be Level0, whatever else the deck holds.
		alice.MaximumCardLevel = CardLevel.Level0;
		GameObject space = Play.Object("Space10");
		for (int i = 0; i < 3; i++) {
			// Each ActivateSpace draws one card and opens the dialog at once, so the dialog is
			// checked without waiting. Three draws fill the hand.
			space.SendMessage("ActivateSpace");
			Assert.True(Play.Shown("GetActionCardDialog"));
			Play.Click("ActionCardContinue");
		}
		Assert.Equal(3, alice.ActionCards.transform.childCount);
		for (int i = 0; i < 3; i++) {
			Assert.Equal(CardLevel.Level0, alice.ActionCards.transform.GetChild(i).GetComponent<scr_event_card>().Level);
		}
		Assert.Contains("label HudCard3Title: ", Host.Look());

		// A full hand draws nothing.
		space.SendMessage("ActivateSpace");
		Assert.False(Play.Shown("GetActionCardDialog"));
		Assert.Equal(3, alice.ActionCards.transform.childCount);
		Play.NoErrors();
	}

	[Fact]
	public void SpinAndTurnCardsActOnTheTargetsNextTurn() {
		Play.Start(5);
		Play.NewGame("human", "computer", "computer", "computer");
		scr_cs_player bob = Play.Player(2), cuthbert = Play.Player(3), dorothea = Play.Player(4);
		// Bob starts on space 5, so the 1 forced by Loaded takes him to Space06 (5 + 1 = 6).
		Play.Place(2, 5);
		// Each Use stands for Alice playing a card: Loaded on Bob, Delay on Cuthbert, and both
		// ExtraTurn and AllOrNothing on Dorothea.
		Use("Loaded", 1, 2);
		Use("Delay", 1, 3);
		Use("ExtraTurn", 1, 4);
		Use("AllOrNothing", 1, 4);
		EndAlicesTurn();

		// Loaded Reels: Bob spins a 1.
		Play.Until(() => bob.TurnProgress == TurnState.OnMove, 30f, "Bob's move");
		Assert.Equal(1, Play.Manager.SpinnerComp.Result);
		// Delay: Cuthbert's turn ends before he spins.
		Play.Until(() => Play.Manager.CurrentPlayer == cuthbert.gameObject, 30f, "Cuthbert's turn");
		Assert.Same(Play.Object("Space06"), bob.CurrentSpace);
		Play.Until(() => Play.Manager.CurrentPlayer == dorothea.gameObject, 30f, "Dorothea's turn");
		Assert.Same(Play.Object("StartSpace"), cuthbert.CurrentSpace);
		// All or Nothing: a 1 or a 6; Extra Turn: Dorothea plays again.
		Play.Until(() => dorothea.TurnProgress == TurnState.OnMove, 30f, "Dorothea's move");
		Assert.Contains(Play.Manager.SpinnerComp.Result, new[] { 1, 6 });
		// The turns run Alice 1, Bob 2, Cuthbert 3, Dorothea 4. Turn 5 with Dorothea still current
		// is therefore her extra turn.
		Play.Until(() => Play.Manager.TurnNumber == 5, 60f, "Dorothea's extra turn");
		Assert.Same(dorothea.gameObject, Play.Manager.CurrentPlayer);
		Play.Until(() => Play.Manager.CurrentPlayer == Play.Player(1).gameObject, 60f, "Alice's turn");
		// All four cards are back in the deck once their targets' turns have passed.
		foreach (string card in new[] { "Loaded", "Delay", "ExtraTurn", "AllOrNothing" }) {
			Assert.Equal("ActionCardDeck", Play.Object(card).transform.parent.name);
		}
		Play.NoErrors();
	}

	[Fact]
	public void CashCardsActOnTheTargetsNextTurn() {
		Play.Start(6);
		Play.NewGame("human", "computer", "computer", "computer");
		scr_cs_player alice = Play.Player(1), bob = Play.Player(2), cuthbert = Play.Player(3), dorothea = Play.Player(4);
		// Bob starts on space 14. A spin of 2 brings him round to StartSpace, which adds 2,000 and
		// then the Bonus's 1,000.
		Play.Place(2, 14);
		Use("Taxes", 1, 2);
		Use("Robbery", 1, 2);
		Use("Bonus", 1, 2);
		Use("Gamble", 1, 3);
		Use("Credit", 1, 4);
		EndAlicesTurn();

		// Taxes: $1,000 to Alice; Robbery: $1,000 lost; Start Bonus: half the start cash more.
		Play.Spin(2, 2);
		Play.Until(() => Play.Manager.CurrentPlayer == cuthbert.gameObject, 30f, "Cuthbert's turn");
		// Alice holds 10,000 plus the 1,000 that Taxes takes from Bob.
		Assert.Equal(11000f, alice.cash);
		Assert.Same(Play.Object("StartSpace"), bob.CurrentSpace);
		// 10,000 - 1,000 Taxes - 1,000 Robbery + 2,000 + 1,000 Bonus = 11,000.
		Assert.Equal(10000f - 1000f - 1000f + 2000f + 1000f, bob.cash);
		// Gamble: a win or a loss, and the turn ends where he stands.
		Play.Until(() => Play.Manager.CurrentPlayer == dorothea.gameObject, 30f, "Dorothea's turn");
		// The gamble must change Cuthbert's cash and leave it between 8,000 and 11,999.
		Assert.NotEqual(10000f, cuthbert.cash);
		Assert.InRange(cuthbert.cash, 8000f, 11999f);
		Assert.Same(Play.Object("StartSpace"), cuthbert.CurrentSpace);
		// Credit: $300 for each point of the spin, and no move.
		Play.Spin(4, 4);
		Play.Until(() => Play.Manager.CurrentPlayer == alice.gameObject, 30f, "Alice's turn");
		// Credit pays 300 × 4 = 1,200 for the spin of 4, so 10,000 becomes 11,200.
		Assert.Equal(11200f, dorothea.cash);
		Assert.Same(Play.Object("StartSpace"), dorothea.CurrentSpace);
		Play.NoErrors();
	}

	[Fact]
	public void MoveAndBrigadierCardsActAtOnce() {
		Play.Start(7);
		Play.NewGame("human", "computer", "computer", "computer");
		scr_cs_player alice = Play.Player(1), bob = Play.Player(2), cuthbert = Play.Player(3), dorothea = Play.Player(4);
		// Dorothea starts on space 9, the place Swap then gives to Alice.
		Play.Place(4, 9);

		Use("Teleport", 1, 2);
		// After Teleport, the model's animation time matches the NormalizedTime of the space it
		// landed on.
		Assert.Equal(bob.CurrentSpace.GetComponent<scr_cs_space>().NormalizedTime, bob.animation["Take 001"].normalizedTime);
		Use("Detour", 1, 3);
		Assert.Same(Play.Object("Space12"), cuthbert.CurrentSpace);
		// Space12 gives an animation time of 12 / 16 = 0.75: the space's index over the sixteen
		// spaces of the ring.
		Assert.Equal(12 / 16f, cuthbert.animation["Take 001"].normalizedTime);
		Use("Swap", 1, 4);
		Assert.Same(Play.Object("Space09"), alice.CurrentSpace);
		// Swap trades places. Alice goes to Dorothea's Space09 and Dorothea to Alice's start.
		Assert.Same(Play.Object("StartSpace"), dorothea.CurrentSpace);

		// Escape: usable only while the Brigadier chases its holder; it sends him after the target.
		scr_cs_brigadier brigadier = Play.Get<scr_cs_brigadier>("Brigadier");
		scr_event_card escape = Give("Escape", 1);
		// CanUse is only refreshed by CheckCardUsage, so the message is sent again after the
		// Brigadier starts chasing Alice.
		escape.SendMessage("CheckCardUsage");
		Assert.False(escape.CanUse);
		brigadier.gameObject.SetActiveRecursively(true);
		brigadier.SetChaseObject(alice.gameObject);
		escape.SendMessage("CheckCardUsage");
		Assert.True(escape.CanUse);
		Use("Escape", 1, 3);
		Assert.Same(cuthbert.gameObject, brigadier.ChaseObject);
		Play.NoErrors();
	}

	[Fact]
	public void TheComputerPlaysItsBestUsableCardOnThePlayerItCanHurt() {
		Play.Start(8);
		Play.NewGame("human", "computer", "computer", "computer");
		scr_cs_player bob = Play.Player(2), cuthbert = Play.Player(3);
		// Cuthbert's Level2 business has an upgrade to lose, while Dorothea's two Level1
		// businesses have none. Sabotage can therefore only hurt Cuthbert.
		scr_cs_auctionhouse upgraded = Play.Own(Play.Player(3), 3, AuctionHouseLevel.Level2);
		Play.Own(Play.Player(4), 4, AuctionHouseLevel.Level1);
		Play.Own(Play.Player(4), 5, AuctionHouseLevel.Level1);
		// Delay scores 10, Sabotage 40; Escape would score 50 but can't be used.
		Give("Delay", 2);
		Give("Escape", 2);
		Give("Sabotage", 2);
		EndAlicesTurn();

		// Bob's seven sets off the computer's card play.
		Play.Spin(2, 7);
		Play.Until(() => Play.Shown("UseCardBubble"), 30f, "the computer's card");
		Assert.Contains("label UseCardBubbleText: Beatrice / Uses Card / Sabotage / On / Cuthbert", Host.Look());
		Assert.Same(cuthbert.ActiveCards.transform, Play.Object("Sabotage").transform.parent);
		// Two of Bob's three cards remain, since only Sabotage was played.
		Assert.Equal(2, bob.ActionCards.transform.childCount);
		// Cuthbert's next turn takes his upgrade.
		Play.Until(() => cuthbert.TurnProgress == TurnState.OnRoll, 60f, "Cuthbert's spin");
		// At Cuthbert's spin his business drops from Level2 to Level1.
		Assert.Equal(AuctionHouseLevel.Level1, upgraded.Level);

		// A seven with no usable card: Sabotage finds no upgrade to take, and the turn goes on.
		Give("Sabotage", 3);
		Play.Spin(3, 7);
		Play.Until(() => Play.Manager.CurrentPlayer == Play.Player(4).gameObject, 30f, "Dorothea's turn");
		Assert.Same(cuthbert.ActionCards.transform, Play.Object("Sabotage").transform.parent);
		Play.NoErrors();
	}

	[Fact]
	public void TheComputerPlaysHelpfulCardsOnItselfAndHarmfulOnesOnOthers() {
		Play.Start(9);
		Play.NewGame("human", "computer", "computer", "none");
		scr_cs_player bob = Play.Player(2);
		// For each helpful card, the recommended player must be Bob himself.
		foreach (string card in new[] { "Bonus", "ExtraTurn", "Credit" }) {
			scr_event_card c = Give(card, 2);
			c.SendMessage("ScoreCard");
			Assert.Same(bob, c.RecommendedPlayer);
		}
		foreach (string card in new[] { "Delay", "AllOrNothing", "Teleport", "Detour", "Taxes", "Robbery", "Swap" }) {
			scr_event_card c = Give(card, 2);
			// Each harmful card is scored ten times, and none of the scorings may recommend Bob.
			for (int i = 0; i < 10; i++) {
				c.SendMessage("ScoreCard");
				Assert.NotSame(bob, c.RecommendedPlayer);
			}
		}
		Play.NoErrors();
	}
}
