/*
 * Plays games with the event deck cut down to chosen cards, checking what each event card does and
 * when it goes back to the deck. OnlyInDeck moves cards between the deck and the Parked holder
 * that Begin creates for each game, so a test can change the deck mid-game. Cards that act at once
 * are drawn through Land, which sends ActivateSpace straight to Space02. Held cards go through
 * HoldThenNextPreRoll, which draws the card, plays a round and waits for Archibald's next
 * pre-roll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventCardTests {
	/// <summary>
	/// Begin replaces this holder for each game.
	/// </summary>
	static GameObject Parked;

	// A new game, with Archibald (a human) first.
	static void Begin(params string[] kinds) {
		Play.Start(1);
		Play.NewGame(kinds);
		Parked = new GameObject("ParkedCards");
	}

	// Leaves only the named cards in the event deck; the others wait aside.
	static void OnlyInDeck(params string[] names) {
		GameObject deck = Play.Object("EventCardDeck");
		// The children of both holders are gathered first, because reparenting inside the counting
		// loops would shift the indices and skip cards.
		List<Transform> cards = new List<Transform>();
		foreach (GameObject holder in new[] { deck, Parked }) {
			for (int i = 0; i < holder.transform.childCount; i++) {
				cards.Add(holder.transform.GetChild(i));
			}
		}
		foreach (Transform card in cards) {
			// A card goes to the deck when its name is among those given, and otherwise to Parked,
			// so an empty list empties the deck.
			card.parent = Array.IndexOf(names, card.name) >= 0 ? deck.transform : Parked.transform;
		}
	}

	static bool InDeck(string card) {
		return Play.Object(card).transform.parent == Play.Object("EventCardDeck").transform;
	}

	static void WaitForPreRoll(int slot) {
		scr_cs_player player = Play.Player(slot);
		// The wait ends when the player reaches PreRoll with a State no later than
		// IsActiveModifier in the enum's order.
		Play.Until(() => player.State <= PlayerState.IsActiveModifier && player.TurnProgress == TurnState.PreRoll, 60f, player.Name + "'s pre-roll");
	}

	// Archibald lands on space 2 with only that card in the deck and plays on; Beatrice, a
	// computer, spins to the empty space 6; then it is Archibald's next pre-roll.
	static scr_cs_player HoldThenNextPreRoll(string card) {
		OnlyInDeck(card);
		// A spin of 2 from the start lands on Space02, the event space.
		Play.Spin(1, 2);
		Play.Until(() => Play.Shown("GetEventCardDialog"), 30f, "the event card dialog");
		Assert.Contains("label EventCardTitle: " + Play.Get<scr_event_card>(card).Name, Host.Look());
		Play.Click("EventCardContinue");
		// A held card waits under the player's ActiveCards until its effect comes round.
		Assert.Same(Play.Player(1).ActiveCards.transform, Play.Object(card).transform.parent);
		// Beatrice's 6 ends on the empty space 6, so nothing else intervenes before Archibald's
		// turn.
		Play.Spin(2, 6);
		WaitForPreRoll(1);
		return Play.Player(1);
	}

	static void Land() {
		// Lands without a spin or a turn, so one player can draw several cards in a row.
		Play.Object("Space02").SendMessage("ActivateSpace");
	}

	[Fact]
	public void AHumanLandsOnAnEventSpaceSeesTheCardAndPlaysOn() {
		Begin("human", "computer", "none", "none");
		OnlyInDeck("Windfall");
		Play.Spin(1, 2);
		Play.Until(() => Play.Shown("GetEventCardDialog"), 30f, "the event card dialog");
		// A second's run lets the HUD show the new cash: 10,000 + 500.
		Play.Run(1f);
		string screen = Host.Look();
		Assert.Contains("label EventCardTitle: Windfall", screen);
		Assert.Contains("label EventCardSubtitle: Collect $500", screen);
		Assert.Contains("sprite EventCardPicture: card_Windfall", screen);
		Assert.Contains("label HudCash: $  10,500", screen);
		Assert.DoesNotContain("EventCardHelpText", screen);
		Play.Click("EventCardHelpButton");
		Assert.Contains("label EventCardHelpText: ", Host.Look());
		// A right-button press closes the help and leaves the dialog.
		Input.PressMouse(1);
		Play.Run(0.1f);
		Input.ReleaseMouse(1);
		Assert.False(Play.Shown("EventCardHelp"));
		Assert.True(Play.Shown("GetEventCardDialog"));
		Play.Click("EventCardContinue");
		Assert.False(Play.Shown("GetEventCardDialog"));
		Play.Until(() => Play.Manager.CurrentPlayer == Play.Player(2).gameObject, 20f, "Beatrice's turn");
		Assert.Contains("label HudName: Beatrice", Host.Look());
		Assert.Equal(10500f, Play.Player(1).cash);
		Assert.True(InDeck("Windfall"));
		Play.NoErrors();
	}

	[Fact]
	public void CardsThatActAtOnceMoveCashOrThePlayerAndStayInTheDeck() {
		Begin("human", "computer", "computer", "none");
		scr_cs_player a = Play.Player(1), b = Play.Player(2), c = Play.Player(3);

		OnlyInDeck("Festival");
		Land();
		// Whatever Festival paid Archibald, each of the other players received the same amount.
		float award = a.cash - 10000f;
		Assert.InRange(award, 100f, 500f);
		Assert.Equal(10000f + award, b.cash);
		Assert.Equal(10000f + award, c.cash);
		// Cash is kept whole; the subtitle rounds the award.
		string shown = Play.Get<scr_ec_06>("Festival").SubTitle;
		Assert.Contains("label EventCardSubtitle: " + shown, Host.Look());
		// The subtitle's whole number is never below the exact award and at most 1 above it.
		Assert.InRange(int.Parse(shown.Replace("Everyone gets $", "")) - award, 0f, 1f);
		Play.Click("EventCardContinue");

		OnlyInDeck("Party");
		Land();
		// Party: Archibald pays 200 and each of the two others gets 100.
		Assert.Equal(10000f + award - 200f, a.cash);
		Assert.Equal(10000f + award + 100f, b.cash);
		Assert.Equal(10000f + award + 100f, c.cash);
		Play.Click("EventCardContinue");

		OnlyInDeck("OldDebt");
		Land();
		// OldDebt brings Archibald 200 above where Party left him.
		Assert.Equal(10000f + award, a.cash);
		scr_cs_player debtor = b.cash < c.cash ? b : c;
		Assert.Equal(10000f + award - 100f, debtor.cash);
		Assert.Contains("label EventCardSubtitle: Collect $200 from " + debtor.Name, Host.Look());
		Play.Click("EventCardContinue");

		OnlyInDeck("Train");
		Land();
		Play.Click("EventCardContinue");
		Assert.Same(Play.Object("Space08"), a.CurrentSpace);
		// Space08 sits at 8 / 16 = 0.5 of the animation, checked to three decimals.
		Assert.Equal(0.5f, a.animation["Take 001"].normalizedTime, 3);
		// Train is not held, so nothing is left under ActiveCards.
		Assert.Equal(0, a.ActiveCards.transform.childCount);
		// The next move starts from there: 4 on from space 8 is the empty space 12.
		Play.Spin(1, 4);
		Play.Until(() => a.TurnProgress == TurnState.OnSpace, 30f, "the landing");
		Assert.Same(Play.Object("Space12"), a.CurrentSpace);

		// A computer gets a bubble instead of the dialog, and play goes on.
		OnlyInDeck("Windfall");
		// Beatrice's cash is read before her turn, so the bubble's 500 can be checked against it.
		float bCash = b.cash;
		Play.Until(() => Play.Manager.CurrentPlayer == b.gameObject, 30f, "Beatrice's turn");
		Play.Spin(2, 2);
		Play.Until(() => Play.Shown("EventCardBubble"), 30f, "the event card bubble");
		Assert.Contains("label EventCardBubbleText: Beatrice / Gets / Chance Event / Collect $500", Host.Look());
		Assert.False(Play.Shown("GetEventCardDialog"));
		Assert.Equal(bCash + 500f, b.cash);
		Play.Until(() => Play.Manager.CurrentPlayer == c.gameObject, 30f, "Cuthbert's turn");
		Play.NoErrors();
	}

	[Fact]
	public void TheDrawTakesOnlyCardsThePlayersLevelAndTheCardsUsageAllow() {
		Begin("human", "computer", "none", "none");
		scr_cs_player a = Play.Player(1);

		a.MaximumCardLevel = CardLevel.Level0;
		OnlyInDeck("Dividend", "Windfall");
		// Five Windfalls take the cash from 10,500 to 12,500, while Dividend is never drawn at
		// Level0.
		for (int i = 1; i <= 5; i++) {
			Land();
			Assert.Equal(10000f + 500f * i, a.cash);
			Play.Click("EventCardContinue");
		}
		Assert.True(InDeck("Dividend"));

		// With no business, neither the upgrade nor its loss can be used.
		a.MaximumCardLevel = CardLevel.Level2;
		// All five draws must be Windfall.
		OnlyInDeck("Renovation", "Fire", "Windfall");
		for (int i = 0; i < 5; i++) {
			Land();
			Assert.Contains("label EventCardTitle: Windfall", Host.Look());
			Play.Click("EventCardContinue");
		}

		// A business at its first level can be upgraded but has no upgrade to lose.
		scr_cs_auctionhouse house = Play.Own(a, 3, AuctionHouseLevel.Level1);
		OnlyInDeck("Renovation", "Fire");
		Land();
		Assert.Contains("label EventCardTitle: Renovation", Host.Look());
		Assert.Same(house, Play.Get<scr_ec_03>("Renovation").HouseToUpgrade);
		Assert.True(InDeck("Fire"));
		Play.Click("EventCardContinue");
		Play.NoErrors();
	}

	[Fact]
	public void JuryServiceEndsTheNextTurnAndShortcutFixesTheNextSpinThenBothGoBack() {
		Begin("human", "computer", "none", "none");
		scr_cs_player a = HoldThenNextPreRoll("JuryService");
		Play.Until(() => Play.Shown("CardShowDialog"), 10f, "the card show");
		Assert.Contains("label CardShowTitle: Jury Service", Host.Look());
		Assert.Contains("label CardShowSubtitle: Miss 1 turn", Host.Look());
		Play.Until(() => Play.Manager.CurrentPlayer == Play.Player(2).gameObject, 20f, "Beatrice's turn");
		// Jury Service ends Archibald's turn after one lever pull. He is still on Space02 and the
		// card is back in the deck.
		Assert.Equal(1, a.GetComponent<scr_cs_mod_spinwheel>().LeverPulls);
		Assert.Same(Play.Object("Space02"), a.CurrentSpace);
		Assert.True(InDeck("JuryService"));
		Assert.Equal(0, a.ActiveCards.transform.childCount);

		Begin("human", "computer", "none", "none");
		a = HoldThenNextPreRoll("Shortcut");
		Play.Until(() => a.TurnProgress == TurnState.OnRoll, 20f, "the spin");
		// Shortcut sets the amount to 6 before the spin, so Space02 + 6 = Space08.
		Assert.Equal(6, a.GetComponent<scr_cs_mod_spinwheel>().AmountToSpin);
		Assert.True(InDeck("Shortcut"));
		Play.Spin(1, -1);
		Play.Until(() => a.TurnProgress == TurnState.OnSpace, 30f, "the landing");
		Assert.Equal(6, Play.Get<scr_cs_spinner>("Spinner").Result);
		Assert.Same(Play.Object("Space08"), a.CurrentSpace);
		Play.NoErrors();
	}

	[Fact]
	public void DividendPaysAtTheNextTwoPreRollsThenGoesBack() {
		Begin("human", "computer", "none", "none");
		scr_cs_player a = HoldThenNextPreRoll("Dividend");
		Play.Until(() => Play.Shown("CardShowDialog"), 10f, "the card show");
		Assert.Contains("label CardShowTitle: Dividend", Host.Look());
		Play.Until(() => a.TurnProgress == TurnState.OnRoll, 20f, "the spin");
		// Dividend pays 200 per pre-roll: 10,200 after the first, and 10,400 after the second,
		// when the card goes back.
		Assert.Equal(10200f, a.cash);
		Assert.Same(a.ActiveCards.transform, Play.Object("Dividend").transform.parent);

		// A 4 and a 6 carry the round on to Archibald's next pre-roll.
		Play.Spin(1, 4);
		Play.Spin(2, 6);
		WaitForPreRoll(1);
		Play.Until(() => a.TurnProgress == TurnState.OnRoll, 20f, "the spin");
		Assert.Equal(10400f, a.cash);
		Assert.True(InDeck("Dividend"));
		Play.NoErrors();
	}

	[Fact]
	public void RenovationUpgradesAndFireTakesAnUpgradeAtTheNextPreRollThenGoBack() {
		Begin("human", "computer", "none", "none");
		scr_cs_auctionhouse house = Play.Own(Play.Player(1), 3, AuctionHouseLevel.Level1);
		scr_cs_player a = HoldThenNextPreRoll("Renovation");
		Assert.Equal(AuctionHouseLevel.Level1, house.Level);
		// The upgrade happens while the house sheet is shown, and the sheet is gone by the spin.
		Play.Until(() => Play.Shown("HouseSheetDialog") && house.Level == AuctionHouseLevel.Level2, 20f, "the upgrade");
		Play.Until(() => a.TurnProgress == TurnState.OnRoll, 20f, "the spin");
		Assert.Equal(AuctionHouseLevel.Level2, house.Level);
		Assert.False(Play.Shown("HouseSheetDialog"));
		Assert.True(InDeck("Renovation"));

		Begin("human", "computer", "none", "none");
		// Fire needs an upgrade to take, so the house starts at Level2.
		house = Play.Own(Play.Player(1), 3, AuctionHouseLevel.Level2);
		a = HoldThenNextPreRoll("Fire");
		Assert.Equal(AuctionHouseLevel.Level2, house.Level);
		Play.Until(() => a.TurnProgress == TurnState.OnRoll, 30f, "the spin");
		Assert.Equal(AuctionHouseLevel.Level1, house.Level);
		// Fire drops one level but leaves the house with its owner.
		Assert.Same(a.AuctionHouses.transform, house.transform.parent);
		Assert.True(InDeck("Fire"));
		Play.NoErrors();
	}
}
