using UnityEngine;
using Xunit;

public class DebtTests {
	// Gives the player the house at that level and its entrances, with their worth in assets.
	static void Own(scr_cs_player player, int b, AuctionHouseLevel level, params int[] entrances) {
		scr_cs_auctionhouse house = Play.House(b);
		for (int l = (int)house.Level + 1; l <= (int)level; l++) {
			player.AssetValue += house.LevelCosts[l];
		}
		Play.Own(player, b, level);
		foreach (int e in entrances) {
			Play.Entrance(b, e).SetActiveRecursively(true);
			player.AssetValue += Play.Entrance(b, e).GetComponent<scr_cs_entrancecard>().EntrancePrice;
		}
	}

	[Fact]
	public void AHumanInDebtSellsThenABankruptRivalLeavesAndTheLastPlayerWins() {
		scr_cs_gamemanager manager = Play.Start();
		Play.NewGame("human", "human", "none", "none");
		scr_cs_player alice = Play.Player(1), bob = Play.Player(2);
		Own(alice, 2, AuctionHouseLevel.Level1, 1, 2);
		alice.cash = -400f;
		bob.cash = 200f;
		bob.CurrentSpace = Play.Object("Space03");

		// The forced sale: a page for each entrance, then the business.
		Play.Until(() => Play.Shown("ForcedSaleDialog"), 20f, "the forced sale");
		Assert.Equal("The Bakery", Play.Text("SaleTitle"));
		Assert.Equal("Sell Entrance 1 for $600", Play.Text("SaleSubtitle"));
		Play.Click("SaleNext");
		Assert.Equal("Sell Entrance 2 for $600", Play.Text("SaleSubtitle"));
		Play.Click("SaleNext");
		Assert.Equal("Sell Level 1 for $1,750", Play.Text("SaleSubtitle"));
		Play.Click("SalePrevious");
		Play.Click("SalePrevious");
		Play.Click("Sell");
		Assert.False(Play.Shown("ForcedSaleDialog"));
		Assert.False(Play.Entrance(2, 1).active);
		Assert.True(Play.Entrance(2, 2).active);
		Assert.Equal(200f, alice.cash);
		Assert.Equal(1750f + 600f, alice.AssetValue);

		// Alice goes on to an empty space; Bob lands on her entrance on Space05 and can't pay.
		Play.Spin(1, 6);
		Play.Spin(2, 2);
		Play.Until(() => Play.Shown("StayDialog"), 30f, "the stay dialog");
		Assert.Equal("rosette_2nd", Play.Get<UISprite>("HudRosette").spriteName);
		Play.Click("StayContinue");
		Play.Until(() => Play.Shown("BankruptDialog"), 10f, "the bankrupt dialog");
		Assert.Equal(bob.Name + " is Bankrupt!", Play.Text("BankruptTitle"));
		Assert.Contains(bob.Name, Play.Text("BankruptText"));
		Assert.Contains(alice.Name, Play.Text("BankruptText"));
		Assert.DoesNotContain("<", Play.Text("BankruptText"));
		Assert.Equal(200f + 350f, alice.cash);

		Play.Click("BankruptOk");
		Play.Until(() => Play.Shown("WinnerDialog"), 10f, "the winner");
		Assert.Equal(alice.Name + " is the Winner!", Play.Text("WinnerTitle"));
		Assert.Contains(alice.Name, Play.Text("WinnerText"));
		Assert.False(Play.Shown("HudName"));
		Assert.Equal(0, manager.Players.transform.childCount);
		Play.Click("WinnerConfirm");
		Play.Until(() => Play.Shown("NewGame"), 10f, "the main menu");
		Play.NoErrors();
	}

	// The forced-sale bubbles shown from now until the condition holds.
	static string Sales(System.Func<bool> until) {
		string sales = "", shown = null;
		Play.Until(() => {
			string text = Play.Shown("ForcedSaleBubble") ? Play.Text("ForcedSaleBubbleText") + " " + Play.Get<UISprite>("ForcedSaleBubblePicture").spriteName : null;
			if (text != null && text != shown) {
				sales += text.Replace("\n", " ") + "\n";
			}
			shown = text;
			return until();
		}, 60f, "the sales");
		return sales;
	}

	[Fact]
	public void AComputerSellsUpgradesThenEntrancesThenBusinessesLowestEarnersFirst() {
		Play.Start();
		Play.NewGame("computer", "human", "none", "none");
		scr_cs_player computer = Play.Player(1);
		// The Tea Room at Level3 earns 1,200 an entrance, the Bakery at Level2 650: the Bakery
		// goes first though bought later.
		Own(computer, 1, AuctionHouseLevel.Level3, 1);
		Own(computer, 2, AuctionHouseLevel.Level2, 1, 2);
		computer.cash = -1000f;

		string sales = Sales(() => computer.cash >= 0f && !Play.Shown("ForcedSaleBubble"));
		Assert.Equal(computer.Name + "  [E5C74C]Sells [FFFFFF]Upgrades [E5C74C]For: [FBD53B]$[FFFFFF]1,250 business_2\n", sales);
		Assert.Equal(250f, computer.cash);
		Assert.Equal(AuctionHouseLevel.Level1, Play.House(2).Level);
		Assert.Equal(AuctionHouseLevel.Level3, Play.House(1).Level);

		// A deeper debt, at the next phase: all upgrades, then entrances, then the Bakery itself.
		computer.cash = -6000f;
		Own(computer, 2, AuctionHouseLevel.Level2);
		sales = Sales(() => computer.cash >= 0f && !Play.Shown("ForcedSaleBubble"));
		Assert.Equal(
			"Upgrades $1,250 business_2\nUpgrades $3,000 business_1\nEntrances $1,200 business_2\n" +
			"Entrances $500 business_1\nThe Business $1,750 business_2\n",
			sales.Replace(computer.Name + "  [E5C74C]Sells [FFFFFF]", "").Replace(" [E5C74C]For: [FBD53B]$[FFFFFF]", " $"));
		Assert.Equal(-6000f + 1250f + 3000f + 1200f + 500f + 1750f, computer.cash);
		Assert.Null(Play.House(2).PlayerOwner);
		Assert.Equal(AuctionHouseLevel.Level1, Play.House(1).Level);
		Assert.False(Play.Entrance(1, 1).active || Play.Entrance(2, 1).active || Play.Entrance(2, 2).active);
		Assert.Equal(1500f, computer.AssetValue);
		Play.NoErrors();
	}

	[Fact]
	public void ABankruptComputerLeavesTheRingAndWithOnlyComputersLeftTheGameReturnsToTheMenu() {
		scr_cs_gamemanager manager = Play.Start();
		Play.NewGame("human", "computer", "computer", "computer");
		scr_cs_player human = Play.Player(1), second = Play.Player(2), third = Play.Player(3);
		Play.Spin(1, 6);

		// With nothing to sell the computer is bankrupt after its spin; at its turn's end it
		// leaves the ring.
		Play.Until(() => second.TurnProgress == TurnState.OnMove, 30f, "the computer's move");
		second.cash = -100f;
		Play.Until(() => Play.Shown("BankruptDialog"), 30f, "the bankrupt dialog");
		Assert.Equal(second.Name + " is Bankrupt!", Play.Text("BankruptTitle"));
		float spinnerHeight = manager.GameCamera.SpinnerHeight;
		Play.Click("BankruptOk");
		Play.Until(() => manager.CurrentPlayer == third.gameObject, 10f, "the next turn");
		// Leaving keeps the spinner's view as the last spin left it.
		Assert.Equal(spinnerHeight, manager.GameCamera.SpinnerHeight);
		Assert.Equal(3, manager.Players.transform.childCount);
		Assert.Same(manager.SleepingPlayers.transform, second.transform.parent);
		Assert.Same(third.gameObject, human.NextPlayer);
		Assert.Same(human.gameObject, third.PreviousPlayer);
		Assert.Equal(third.Name, Play.Text("HudName"));

		// The human goes the same way: two computers are left and the main menu opens.
		human.cash = -5000f;
		Play.Until(() => Play.Shown("BankruptDialog"), 120f, "the human's bankruptcy");
		Assert.Equal(human.Name + " is Bankrupt!", Play.Text("BankruptTitle"));
		Play.Click("BankruptOk");
		Play.Until(() => Play.Shown("NewGame"), 10f, "the main menu");
		Assert.False(Play.Shown("WinnerDialog"));
		Assert.Equal(GameState.IsOnMenu, manager.State);
		Assert.Equal(0, manager.Players.transform.childCount);
		Play.NoErrors();
	}
}
