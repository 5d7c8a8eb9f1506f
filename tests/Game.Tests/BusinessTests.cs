/*
 * Checks buying, upgrading and building entrances on businesses, by a human through the upgrade
 * dialog and by a computer on its own, and how rent and levels follow. The computer tests make
 * slot 1 an AI current player with Computer, land it with Land, and count the OnSpaceComplete
 * notifications a Listener adds to the static Completions. The level test counts upgrade and
 * downgrade notifications in Changes the same way. Both counters are static, so their values carry
 * across calls within the run.
 */
using UnityEngine;
using Xunit;

public class BusinessTests {
	// A computer in slot 1 as the current player, with that much cash.
	static scr_cs_player Computer(scr_cs_gamemanager manager, float cash) {
		// The player is made current directly rather than by a turn, so Land can act on it without
		// a spin.
		scr_cs_player player = Play.Player(1);
		player.Controller = PlayerController.AI;
		player.cash = cash;
		manager.CurrentPlayer = player.gameObject;
		return player;
	}

	/// <summary>
	/// Each Land resets this count, so a test reads only the completions of its last landing.
	/// </summary>
	static int Completions;

	class Listener : MonoBehaviour {
		void OnSpaceComplete() {
			// Registered with NotificationCentre.AddObserver under the name OnSpaceComplete.
			Completions++;
		}
	}

	static void Land(string space) {
		Completions = 0;
		Play.Object(space).SendMessage("ActivateSpace");
		// A short run lets the landing's immediate effects settle. Where completion follows a
		// purchase bubble, the tests run 3 s more.
		Play.Run(0.1f);
	}

	static bool Dimmed(string button) {
		// A button counts as dimmed when its UIButton component is disabled.
		return !Play.Get<UIButton>(button).enabled;
	}

	[Fact]
	public void AHumanBuysUpgradesAndBuildsAnEntranceAndARivalLandingTherePaysTheRent() {
		Play.Start();
		Play.NewGame("human", "human", "none", "none");
		scr_cs_player alice = Play.Player(1), bob = Play.Player(2);
		// Bob's 1,000 is below both prices on Space03; he later ends at 350 after paying 650 rent.
		bob.cash = 1000f;

		// Space03 offers the Tea Room and the Bakery; the Bakery's page comes first.
		Play.Spin(1, 3, "StartSpace");
		Play.Until(() => Play.Shown("UpgradeDialog"), 20f, "the upgrade dialog");
		Assert.Equal("The Bakery", Play.Text("UpgradeTitle"));
		Assert.Equal("Purchase for $1,750\n", Play.Text("UpgradeSubtitle"));
		Assert.True(Play.Shown("UpgradeRight"));
		Play.Click("UpgradeHelpButton");
		Assert.True(Play.Shown("PurchaseHelp"));
		Assert.False(Play.Shown("EntranceHelp"));
		Play.Click("Purchase");
		Assert.Same(alice.gameObject, Play.House(2).PlayerOwner);
		Assert.Equal(AuctionHouseLevel.Level1, Play.House(2).Level);
		Assert.True(Play.Shown("Business2Anchor"));
		Assert.Equal("anchor_level_1", Play.House(2).Anchor.GetComponent<MeshRenderer>().material.name);
		// 10,000 - 1,750 = 8,250, with the 1,750 counted as assets.
		Assert.Equal(10000f - 1750f, alice.cash);
		Assert.Equal(1750f, alice.AssetValue);
		Assert.Equal("Thank you for your custom!", Play.Text("UpgradeSubtitle"));
		Assert.True(Dimmed("Purchase"));
		Play.Click("UpgradeContinue");

		// Bob can't afford the one business left to him there.
		Play.Spin(2, 3, "StartSpace");
		Play.Until(() => Play.Shown("UpgradeDialog"), 20f, "Bob's upgrade dialog");
		Assert.Equal("The Tea Room", Play.Text("UpgradeTitle"));
		Assert.Equal("This business costs $1,500\n", Play.Text("UpgradeSubtitle"));
		Assert.True(Dimmed("Purchase"));
		// There is no right arrow because the Tea Room is the only page Bob is offered.
		Assert.False(Play.Shown("UpgradeRight"));
		Play.Click("UpgradeContinue");

		// Space05: Alice pages to her Bakery and upgrades it.
		Play.Spin(1, 2, "Space03");
		Play.Until(() => Play.Shown("UpgradeDialog"), 20f, "the upgrade dialog on Space05");
		Assert.Equal("The Tailor", Play.Text("UpgradeTitle"));
		Play.Click("UpgradeRight");
		Assert.Equal("Upgrade for $1,250\nEntrance for $600", Play.Text("UpgradeSubtitle"));
		Play.Click("Upgrade");
		Assert.Equal(AuctionHouseLevel.Level2, Play.House(2).Level);
		Assert.Equal("anchor_level_2", Play.House(2).Anchor.GetComponent<MeshRenderer>().material.name);
		Assert.True(Dimmed("Entrance"));
		Play.Click("UpgradeContinue");

		Play.Spin(2, 3, "Space03");
		// Back on Space03 she builds its entrance.
		Play.Spin(1, 2, "Space01");
		Play.Until(() => Play.Shown("UpgradeDialog"), 20f, "the upgrade dialog on Space03");
		Play.Click("Entrance");
		Assert.True(Play.Object("Business2Entrance1").active);
		// 10,000 - 1,750 - 1,250 - 600 = 6,400 in cash; assets hold the same 3,600.
		Assert.Equal(10000f - 1750f - 1250f - 600f, alice.cash);
		Assert.Equal(1750f + 1250f + 600f, alice.AssetValue);
		Play.Click("UpgradeContinue");

		// Bob lands on it and pays the Level2 rent to Alice.
		Play.Spin(2, 2, "Space01");
		Play.Until(() => Play.Shown("StayDialog"), 20f, "the stay dialog");
		Assert.Equal("The Bakery", Play.Text("StayTitle"));
		Assert.Equal("You pay $650\nto " + alice.Name, Play.Text("StaySubtitle"));
		// Rent at Level2 is 650: Bob goes from 1,000 to 350 and Alice from 6,400 to 7,050.
		Assert.Equal(1000f - 650f, bob.cash);
		Assert.Equal(10000f - 1750f - 1250f - 600f + 650f, alice.cash);
		Play.Click("StayContinue");
		Play.Until(() => Play.Manager.CurrentPlayer == alice.gameObject, 20f, "Alice's turn");
		Play.NoErrors();
	}

	[Fact]
	public void TheComputerPurchasesWhatCanEarnMostThatItCanPayForOrGivesUp() {
		scr_cs_gamemanager manager = Play.Start();
		Play.Run(0.1f);
		// The listener is registered before any landing, so Completions sees every
		// OnSpaceComplete.
		NotificationCentre.AddObserver(new GameObject("Listener").AddComponent<Listener>(), "OnSpaceComplete");
		scr_cs_player computer = Computer(manager, 5000f);

		// Space03 holds entrances of The Tea Room (top rate 1,200) and The Bakery (1,250), each
		// with two free spaces: the Bakery scores more.
		Land("Space03");
		Assert.Same(computer.gameObject, Play.House(2).PlayerOwner);
		Assert.Null(Play.House(1).PlayerOwner);
		Assert.Equal(AuctionHouseLevel.Level1, Play.House(2).Level);
		Assert.Same(computer.AuctionHouses.transform, Play.House(2).transform.parent);
		Assert.Equal(5000f - 1750f, computer.cash);
		Assert.Equal(1750f, computer.AssetValue);
		Assert.Equal("Archibald\n[E5C74C]Purchases\n[FFFFFF]Level 1\n-[E5C74C]$[FFFFFF]1,750", Play.Get<UILabel>("PurchaseBubbleText").text);
		// There is no completion yet; it comes after the purchase bubble, within the 3 s run.
		Assert.Equal(0, Completions);
		Play.Run(3f);
		Assert.Equal(1, Completions);

		// A rival's entrance on the Bakery's other space (Space05) leaves it one free space.
		Play.House(2).RemoveUpgrade();
		computer.cash = 5000f;
		Play.Own(Play.Player(2), 3, AuctionHouseLevel.Level1);
		Play.Entrance(3, 1).SetActiveRecursively(true);
		// Now 1,250 × 1 = 1,250 against 1,200 × 2 = 2,400, so the Tea Room wins.
		Land("Space03");
		Assert.Same(computer.gameObject, Play.House(1).PlayerOwner);
		Assert.Null(Play.House(2).PlayerOwner);
		Play.House(1).RemoveUpgrade();
		Play.Entrance(3, 1).SetActiveRecursively(false);

		// The Bakery scores more but costs more than the cash.
		computer.cash = 1600f;
		// With 1,600, only the Tea Room's 1,500 can be paid.
		Land("Space03");
		Assert.Same(computer.gameObject, Play.House(1).PlayerOwner);
		Play.House(1).RemoveUpgrade();
		Play.Run(3f);

		// Neither can be paid for, nor (below $500) the entrance that gates them: the space
		// completes at once.
		foreach (float cash in new[] { 1000f, 400f }) {
			computer.cash = cash;
			Land("Space03");
			Assert.Null(Play.House(1).PlayerOwner);
			Assert.Null(Play.House(2).PlayerOwner);
			Assert.Equal(cash, computer.cash);
			// Completions is already 1 right after the 0.1 s run, so the space completed with no
			// bubble.
			Assert.Equal(1, Completions);
			Assert.False(Play.Shown("PurchaseBubble"));
		}
		Play.NoErrors();
	}

	[Fact]
	public void TheComputerBuildsAnEntranceThenUpgradesItsOwnBusinessToTheTop() {
		scr_cs_gamemanager manager = Play.Start();
		Play.Run(0.1f);
		NotificationCentre.AddObserver(new GameObject("Listener").AddComponent<Listener>(), "OnSpaceComplete");
		scr_cs_player computer = Computer(manager, 10000f);
		// The computer owns the Bakery at Level1 and has 10,000 in cash.
		Play.Own(computer, 2, AuctionHouseLevel.Level1);

		// Its Bakery has no entrance on Space03 yet: it builds one and leaves the Tea Room.
		Land("Space03");
		Assert.True(Play.Entrance(2, 1).active);
		Assert.False(Play.Entrance(2, 2).active);
		Assert.Null(Play.House(1).PlayerOwner);
		Assert.Equal(AuctionHouseLevel.Level1, Play.House(2).Level);
		// Only the 600 entrance is paid; the Tea Room stays unowned.
		Assert.Equal(10000f - 600f, computer.cash);
		Assert.Contains("Entrance", Play.Get<UILabel>("PurchaseBubbleText").text);
		Play.Run(3f);

		// With its entrance there it upgrades, a level a visit, to Level3.
		Land("Space03");
		Assert.Equal(AuctionHouseLevel.Level2, Play.House(2).Level);
		Assert.Equal(10000f - 600f - 1250f, computer.cash);
		Play.Run(3f);
		Land("Space03");
		Assert.Equal(AuctionHouseLevel.Level3, Play.House(2).Level);
		// Each visit adds one level, so 600 + 1,250 + 2,250 = 4,100 is spent, leaving 5,900.
		// Assets count the same 4,100, with nothing added for the Level1 given by Play.Own.
		Assert.Equal(10000f - 600f - 1250f - 2250f, computer.cash);
		Assert.Equal(600f + 1250f + 2250f, computer.AssetValue);
		Assert.Contains("Level 3", Play.Get<UILabel>("PurchaseBubbleText").text);
		Play.Run(3f);

		// Fully upgraded, with the unowned Tea Room no upgrade: it gives up.
		Land("Space03");
		Assert.Equal(AuctionHouseLevel.Level3, Play.House(2).Level);
		Assert.Null(Play.House(1).PlayerOwner);
		Assert.Equal(10000f - 600f - 1250f - 2250f, computer.cash);
		Assert.Equal(1, Completions);
		Play.NoErrors();
	}

	/// <summary>
	/// Changes starts at 0 and is never reset, so the counts asserted below assume no earlier
	/// change was counted.
	/// </summary>
	static int Changes;

	class ChangeListener : MonoBehaviour {
		void OnAuctionHouseUpgrade() {
			Changes++;
		}

		void OnAuctionHouseDowngrade() {
			Changes--;
		}
	}

	[Fact]
	public void ABusinessUpgradesNoFurtherThanLevel3AndIsReleasedWhenItsLastLevelIsRemoved() {
		Play.Start();
		Play.Run(0.1f);
		// One listener is registered under both names: each upgrade adds 1 and each downgrade
		// takes 1 away.
		NotificationCentre.AddObserver(new GameObject("Listener").AddComponent<ChangeListener>(), "OnAuctionHouseUpgrade");
		NotificationCentre.AddObserver(Play.Get<ChangeListener>("Listener"), "OnAuctionHouseDowngrade");
		scr_cs_player player = Play.Player(1);
		scr_cs_auctionhouse house = Play.House(2);
		MeshRenderer anchor = house.Anchor.GetComponent<MeshRenderer>();
		Play.Own(player, 2, AuctionHouseLevel.Level3);
		// Owning at Level3 raised three upgrade notifications.
		Assert.Equal(3, Changes);
		Assert.Equal("anchor_level_3", anchor.material.name);
		// The business flag shares the owner's material.
		Assert.Same(player.GetComponent<MeshRenderer>().material, Play.Get<MeshRenderer>("Business2Flag").material);

		// Going past Level3 changes nothing and adds no count.
		house.UpgradeHouse();
		Assert.Equal(AuctionHouseLevel.Level3, house.Level);
		Assert.Equal(3, Changes);

		house.RemoveUpgrade();
		Assert.Equal(AuctionHouseLevel.Level2, house.Level);
		Assert.Equal("anchor_level_2", anchor.material.name);
		Assert.Same(player.gameObject, house.PlayerOwner);
		// Two more removals take the business from Level2 to None. It is released back to its
		// stack, its anchor is hidden, and the count returns to 0.
		house.RemoveUpgrade();
		house.RemoveUpgrade();
		Assert.Equal(AuctionHouseLevel.None, house.Level);
		Assert.Null(house.PlayerOwner);
		Assert.Same(house.AuctionHouseStack.transform, house.transform.parent);
		Assert.False(house.Anchor.active);
		Assert.Equal(0, Changes);

		// Removing at None changes neither the level nor the count.
		house.RemoveUpgrade();
		Assert.Equal(AuctionHouseLevel.None, house.Level);
		Assert.Equal(0, Changes);
		Play.NoErrors();
	}
}
