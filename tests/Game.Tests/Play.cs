using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game's own start as a player would: builds the scene, runs frames, clicks and keys.
/// </summary>
public static class Play {
	public static scr_cs_gamemanager Manager;

	// The program's own start, with a fixed seed and saves in a folder of the test's own.
	public static scr_cs_gamemanager Start(int seed = 1) {
		string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", saves);
		Engine.ErrorWriter = null;
		Manager = scr_cs_scene.Build();
		UnityEngine.Random.InitState(seed);
		return Manager;
	}

	public static void Run(float seconds) {
		Engine.Run(seconds);
	}

	// Runs frames until the condition holds, or fails after that many seconds of game time.
	public static void Until(Func<bool> condition, float seconds = 60f, string what = "condition") {
		for (int i = 0; i < seconds / Engine.Step; i++) {
			if (condition()) {
				return;
			}
			Engine.Frame();
		}
		Assert.True(condition(), "timed out waiting for " + what);
	}

	public static void Click(string name) {
		Assert.True(Host.Click(name), "nothing to click named " + name);
	}

	public static GameObject Object(string name) {
		foreach (GameObject obj in Engine.Objects) {
			if (obj.name == name) {
				return obj;
			}
		}
		throw new ArgumentException("no object named " + name);
	}

	public static T Get<T>(string name) where T : class {
		return Object(name).GetComponent<T>();
	}

	public static bool Shown(string name) {
		return Host.IsShown(Object(name));
	}

	public static scr_cs_player Player(int slot) {
		return Get<scr_cs_player>("Player" + slot);
	}

	// From the start: the intro, New Game, each slot set to "human", "computer" or "none", the
	// new-game intro and the welcome message's button.
	public static void NewGame(params string[] kinds) {
		Until(() => Shown("NewGame"), 20f, "the main menu");
		Click("NewGame");
		foreach (string kind in kinds) {
			Click(kind == "human" ? "Human" : kind == "computer" ? "Computer" : "NotPlaying");
			Click("Next");
		}
		Until(() => Shown("WelcomeStart"), 20f, "the welcome message");
		Click("WelcomeStart");
		Run(0.1f);
	}

	public static scr_cs_auctionhouse House(int b) {
		return Get<scr_cs_auctionhouse>("Business" + b);
	}

	public static GameObject Entrance(int b, int e) {
		return Object("Business" + b + "Entrance" + e);
	}

	// Gives the business to the player at that level, as buying and upgrading does.
	public static scr_cs_auctionhouse Own(scr_cs_player player, int b, AuctionHouseLevel level) {
		scr_cs_auctionhouse house = House(b);
		house.PlayerOwner = player.gameObject;
		while (house.Level < level) {
			house.UpgradeHouse();
		}
		return house;
	}

	public static string Text(string label) {
		return Get<UILabel>(label).text;
	}

	// Puts the player on that space, parked as a loaded game parks it.
	public static void Place(int slot, int space) {
		scr_cs_player player = Player(slot);
		player.CurrentSpace = space == 0 ? Object("StartSpace") : Object("Space" + space.ToString("00"));
		player.animation.Play();
		player.animation["Take 001"].speed = 0;
		player.animation["Take 001"].normalizedTime = space / 16f;
	}

	// Waits for the player's spin; the player is put on that space and a roll above 0 is fixed
	// first, as a card fixes it; a human then spins with Space, a computer by itself.
	public static void Spin(int slot, int roll, string from = null) {
		scr_cs_player player = Player(slot);
		Until(() => player.State == PlayerState.IsActiveModifier && player.TurnProgress == TurnState.OnRoll
			&& Manager.InputEnabled, 60f, player.Name + "'s spin");
		if (from != null) {
			player.CurrentSpace = Object(from);
		}
		if (roll > 0) {
			player.GetComponent<scr_cs_mod_spinwheel>().AmountToSpin = roll;
		}
		if (player.Controller == PlayerController.Human) {
			Host.Key(KeyCode.Space, 0.1f);
		}
	}

	public static void NoErrors() {
		Assert.Empty(Engine.Errors);
	}
}
