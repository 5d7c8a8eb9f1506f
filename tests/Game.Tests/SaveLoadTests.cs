/*
 * Saves a game to a slot, changes the game, loads the save back and checks that it matches. The
 * check compares the string snapshot that State builds before the save and after the load.
 * PlayOneTurn advances play by one spin, clicking through any dialog the landing opens. The second
 * test checks the load dialog's Accept button with no save and with a save written directly
 * through the XML manager.
 */
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class SaveLoadTests {
	/// <summary>
	/// These are the dialog buttons that can hold up a turn. PlayOneTurn clicks whichever are shown
	/// so the turn runs on without further input.
	/// </summary>
	static readonly string[] Continues = {
		"UpgradeContinue", "StayContinue", "ActionCardContinue", "EventCardContinue", "BrigadierClose", "SelectCard", "SelectPlayer"
	};

	// The current player spins; play goes on, past the dialogs, to the next human's spin.
	static void PlayOneTurn(scr_cs_gamemanager manager) {
		GameObject spinning = manager.CurrentPlayer;
		// Space spins for the current human. Each frame, any shown continue button is clicked,
		// until a different player is current and HudMenu is back, within 90 seconds.
		Host.Key(KeyCode.Space);
		Play.Until(() => {
			foreach (string name in Continues) {
				if (Play.Shown(name)) {
					Play.Click(name);
				}
			}
			return manager.CurrentPlayer != spinning && Play.Shown("HudMenu");
		}, 90f, "the next spin");
	}

	static string Names(GameObject container) {
		StringBuilder names = new StringBuilder();
		for (int i = 0; i < container.transform.childCount; i++) {
			// Child names are joined, each with a trailing comma, for example "A,B,", and no
			// children give "". Both the contents and the order enter the comparison.
			names.Append(container.transform.GetChild(i).name).Append(',');
		}
		return names.ToString();
	}

	// What a save holds, as one line per part.
	static string State(scr_cs_gamemanager manager) {
		StringBuilder state = new StringBuilder();
		scr_cs_brigadier brigadier = manager.Brigadier.GetComponent<scr_cs_brigadier>();
		// The snapshot covers the current player with turn and round, the Brigadier's activity and
		// chase target, and players 1 and 2: cash, space, turn progress, container, ring
		// neighbours, businesses and cards. It also covers Business3's level and shown parts.
		state.AppendLine(manager.CurrentPlayer.name + " turn " + manager.TurnNumber + " round " + manager.RoundNumber);
		state.AppendLine("brigadier " + manager.Brigadier.active + " " + (brigadier.ChaseObject ? brigadier.ChaseObject.name : ""));
		for (int i = 1; i <= 2; i++) {
			scr_cs_player p = Play.Player(i);
			state.AppendLine(p.name + " " + p.Name + " " + p.SpriteName + " " + p.Controller + " " + p.cash + " " + p.AssetValue + " "
				+ p.CurrentSpace.name + " " + p.TurnProgress + " " + p.transform.parent.name + " " + p.NextPlayer.name + " " + p.PreviousPlayer.name
				+ " houses " + Names(p.AuctionHouses) + " held " + Names(p.ActionCards) + " active " + Names(p.ActiveCards));
		}
		scr_cs_auctionhouse house = Play.Get<scr_cs_auctionhouse>("Business3");
		state.AppendLine(house.Level + " " + house.Anchor.active + " " + house.Entrances[0].active + " " + house.Entrances[1].active);
		return state.ToString();
	}

	[Fact]
	public void AGameSavedInTheMiddleLoadsBackAndItsTurnGoesOn() {
		scr_cs_gamemanager manager = Play.Start(1);
		Play.NewGame("human", "human", "none", "none");
		scr_cs_player first = Play.Player(1), second = Play.Player(2);
		Play.Until(() => Play.Shown("HudMenu"), 10f, "the first spin");
		PlayOneTurn(manager);

		// More to save: a business with its level and an entrance, a held and an active card, the
		// Brigadier on a chase.
		scr_cs_auctionhouse house = Play.Get<scr_cs_auctionhouse>("Business3");
		// Business3 goes to the second player with two upgrades, and its second entrance is shown.
		house.PlayerOwner = second.gameObject;
		house.UpgradeHouse();
		house.UpgradeHouse();
		house.StartCoroutine(house.Entrances[1].GetComponent<scr_cs_entrancecard>().ShowEntrance());
		// The card named Escape becomes a held card of the first player, and Dividend an active
		// card of the second player.
		scr_event_card held = Play.Get<scr_event_card>("Escape");
		held.PlayerComponent = first;
		held.transform.parent = first.ActionCards.transform;
		scr_event_card active = Play.Get<scr_event_card>("Dividend");
		active.PlayerComponent = second;
		active.transform.parent = second.ActiveCards.transform;
		manager.Brigadier.SetActiveRecursively(true);
		manager.Brigadier.GetComponent<scr_cs_brigadier>().SetChaseObject(first.gameObject);
		first.SetCash(4321f, "test");
		Play.Run(2f);
		string saved = State(manager);

		Host.Key(KeyCode.Escape);
		Play.Until(() => Play.Shown("Save"), 5f, "the in-game menu");
		Play.Click("Save");
		// Slot 2 is empty before the save. Accepting writes save_2.xml.
		Assert.Contains("label SaveDialogSlot2Label: Empty Save Slot", Host.Look());
		Play.Click("SaveDialogSlot2");
		Play.Click("SaveDialogAccept");
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "save_2.xml")));
		Play.Until(() => Play.Shown("HudMenu"), 5f, "play again");

		PlayOneTurn(manager);
		// A further turn and a removed upgrade make the live state differ from the snapshot. The
		// later equality therefore shows that the load restored it.
		house.RemoveUpgrade();
		Assert.NotEqual(saved, State(manager));

		Input.mousePosition = new Vector3(40f, 680f, 0f);
		Play.Click("HudMenu");
		Play.Until(() => Play.Shown("Load"), 5f, "the in-game menu");
		Play.Click("Load");
		// A filled slot's label reads "Save: " followed by a two-two-four digit date and a
		// two-digit hour, minute and second.
		Assert.Matches(@"label LoadDialogSlot2Label: Save: \d\d/\d\d/\d{4} \d\d:\d\d:\d\d", Host.Look());
		Play.Click("LoadDialogSlot2");
		Play.Click("LoadDialogAccept");
		Play.Until(() => Play.Shown("HudMenu"), 10f, "the loaded game");

		Assert.Equal(saved, State(manager));
		Assert.Contains("label HudName: " + second.Name, Host.Look());
		Assert.Same(second.gameObject, manager.CurrentPlayer);
		GameObject space = second.CurrentSpace;
		// After the load it is the second player's turn again. Spinning moves that player off the
		// saved space and passes play to the first player.
		PlayOneTurn(manager);
		Assert.NotSame(space, second.CurrentSpace);
		Assert.Same(first.gameObject, manager.CurrentPlayer);
		Play.NoErrors();
	}

	[Fact]
	public void TheLoadDialogDimsAcceptWhileNoSaveExistsAndLoadsOnlyACheckedSave() {
		scr_cs_gamemanager manager = Play.Start(1);
		Play.Until(() => Play.Shown("Load"), 20f, "the main menu");
		Play.Click("Load");
		string screen = Host.Look();
		Assert.Contains("label LoadDialogTitle: Load Game", screen);
		// Splitting on "Empty Save Slot" yields one piece more than the number of matches, so 4
		// pieces mean all three slots are empty. Accept is dimmed.
		Assert.Equal(3, screen.Split("Empty Save Slot").Length - 1);
		Assert.Contains("button LoadDialogAccept (dimmed)", screen);
		Play.Click("LoadDialogCancel");
		Play.Run(0.1f);
		Assert.Contains("button NewGame", Host.Look());

		// A save in the third slot lights Accept, but Accept on the empty first slot loads nothing.
		manager.XMLManager.SaveGameState(Path.Combine(Application.persistentDataPath, "save_3.xml"));
		Play.Click("Load");
		screen = Host.Look();
		Assert.Contains("button LoadDialogAccept\n", screen.Replace("\r", ""));
		Assert.Contains("label LoadDialogSlot3Label: Save: ", screen);
		// Accept without the third slot checked loads nothing: the dialog stays open and the
		// new-game intro is not shown.
		Play.Click("LoadDialogAccept");
		Play.Run(1f);
		Assert.True(Play.Shown("LoadDialog"));
		Assert.False(Play.Shown("NewGameIntro"));
		Play.NoErrors();
	}
}
