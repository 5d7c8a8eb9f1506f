/*
 * Drives the turn cycle. Joining players are parented under Players and linked into a ring through
 * NextPlayer and PreviousPlayer. Each OnTurnEnd notification moves CurrentPlayer along that ring,
 * removes a player whose cash is under BankruptMinimum, re-ranks, and then either starts the next
 * turn or ends the game. PlayerCompList mirrors the children of Players and is rebuilt at start,
 * at load and at removal. BuildSaveState and LoadSaveState store the player, current player and
 * brigadier references as GameObject names and resolve them again with GameObject.Find.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

public class scr_cs_gamemanager : MonoBehaviour {
	
	public GameState State;
	public GameObject Players;
	public GameObject SleepingPlayers;
	public GameObject CurrentPlayer;
	public GameObject Brigadier;
	public GameObject FirstPlayer;
	public GameObject Spaces;
	public GameObject StartSpace;
	public int TurnNumber;
	public int RoundNumber;
	public scr_cs_gamecamera GameCamera;
	public scr_cs_jukebox JukeBox;
	public scr_cs_showwinner ShowWinnerDialog;
	public AudioListener ListenerComp;
	public scr_cs_newgame NewGameDialog;
	public scr_cs_player[] PlayerComponentList;
	public GameObject EnvironmentAudio;
	public scr_cs_spinner SpinnerComp;
	public scr_cs_xmlmanager XMLManager;
	public scr_cs_loadsavedialog SaveDialog;
	public scr_cs_loadsavedialog LoadDialog;
	public scr_cs_mainmenu MainMenuDialog;
	public Vector2 MinRes;
	public Vector2 MaxRes;
	public GameObject PauseMenu;
	public scr_cs_newgameintro NewGameIntro;
	public scr_cs_hud HUD;
	public scr_cs_hud_mainmenu_button MainMenuButton;
	public GameObject SelectActionCardDialog;

	
	/// <summary>
	/// RankPlayers sorts this list in place, so after ranking its order follows the sorter rather
	/// than child order.
	/// </summary>
	List<scr_cs_player> PlayerCompList;
	/// <summary>
	/// While false, UpdateInput ignores Escape and lifts any pause; Reset sets it back to true.
	/// </summary>
	public bool InputEnabled = true;

	// Use this for initialization
	void Start () {
		ValidateResolution();
		
		NotificationCentre.AddObserver(this, "OnTurnEnd");
		NotificationCentre.AddObserver(this, "OnNewGameComplete");
		NotificationCentre.AddObserver(this, "OnNewGamePrepare");
		NotificationCentre.AddObserver(this, "OnLoadGamePrepare");
		
		// The list is created here, so StartGame, LoadGame and RemovePlayer must not run before
		// Start.
		PlayerCompList = new List<scr_cs_player>();
	
	}
	
	void Update () {
		UpdateInput();
	
	}

	void OnTurnEnd ()
	{
		scr_cs_player EndingPlayer = this.CurrentPlayer.GetComponent<scr_cs_player>();

		// The next player is taken before any removal, so relinking the neighbours in RemovePlayer
		// does not change who plays next.
		this.CurrentPlayer = EndingPlayer.NextPlayer;
		// Bankruptcy here is judged on cash alone; asset value is not counted.
		if (EndingPlayer.cash < EndingPlayer.BankruptMinimum)
		{
			this.RemovePlayer(EndingPlayer);
		}
		this.TurnNumber++;
		// The division is between ints, so it truncates before FloorToInt. For example, turn 7
		// with 3 players gives round 2. The divisor is the player count after any removal.
		this.RoundNumber = Mathf.FloorToInt(this.TurnNumber / this.Players.transform.childCount);
		this.RankPlayers();
		// With one or fewer players left the game ends: the camera frames the player whose turn
		// just ended, the winner dialog opens, and Reset returns all state to startup.
		if (this.Players.transform.childCount <= 1)
		{
			this.ListenerComp.enabled = true;
			this.SetEnvironmentAudio(false);
			this.GameCamera.MoveToObject(EndingPlayer.transform, this.GameCamera.PlayerDistance, this.GameCamera.PlayerHeight);
			this.ShowWinnerDialog.ShowDialog();
			this.Reset();
		}
		else
		{
			// If no human is left among the remaining players, the game returns to the main menu
			// instead of letting computer players continue alone.
			int HumanCount = 0;
			for (int i = 0; i < this.Players.transform.childCount; i++)
			{
				if (this.Players.transform.GetChild(i).GetComponent<scr_cs_player>().Controller == PlayerController.Human)
				{
					HumanCount++;
				}
			}
			if (HumanCount <= 0)
			{
				this.ListenerComp.enabled = true;
				this.SetEnvironmentAudio(false);
				this.GameCamera.ResetCamera();
				this.Reset();
				this.ShowMainMenu(MainMenuState.IsNew);
			}
			else
			{
				// SendMessage here requires a StartTurn receiver on the chosen player object.
				this.CurrentPlayer.SendMessage("StartTurn");
			}
		}
	}


	/// <summary>
	/// Sorts with MyRankingSorter, then numbers from the end. With 3 players, index 2 gets rank 0,
	/// index 1 gets rank 1 and index 0 gets rank 2, so whatever the sorter puts last ranks first.
	/// </summary>
	void RankPlayers ()
	{
		MyRankingSorter comparer = new MyRankingSorter();

		this.PlayerCompList.Sort(comparer);

		int NextRank = 0;
		for (int i = PlayerCompList.Count - 1; i >= 0; i--)
		{
			PlayerCompList[i].Rank = NextRank; 
			NextRank++;
		}

	}

	/// <summary>
	/// Splices RemPlayer out of the ring by pointing its neighbours at each other; with two players
	/// both neighbours are the same object, which then links to itself. The list is rebuilt from
	/// the Players children as they stand after RemPlayer.Reset, and OnPlayerRemove is posted only
	/// after that rebuild.
	/// </summary>
	public void RemovePlayer (scr_cs_player RemPlayer)
	{
		scr_cs_player PrevPlayer = RemPlayer.PreviousPlayer.GetComponent<scr_cs_player>();
		scr_cs_player NextPlayer = RemPlayer.NextPlayer.GetComponent<scr_cs_player>();
		PrevPlayer.NextPlayer = NextPlayer.gameObject;
		NextPlayer.PreviousPlayer = PrevPlayer.gameObject;
		
		RemPlayer.Reset();
		
		this.PlayerCompList.Clear();
		
		for (int i = 0; i < this.Players.transform.childCount; i++)
		{
			this.PlayerCompList.Add(this.Players.transform.GetChild(i).GetComponent<scr_cs_player>());
		}
		NotificationCentre.PostNotification(this, "OnPlayerRemove");
	}

	/// <summary>
	/// ConfigurePlayers runs first because it decides who sits under Players; the first child then
	/// becomes FirstPlayer and plays turn 1 of round 0. The scene listener stays off during play
	/// and is turned back on by Reset or by the end-of-game paths.
	/// </summary>
	public void StartGame()
	{
		this.ConfigurePlayers();
		this.FirstPlayer = this.Players.transform.GetChild(0).gameObject;
		this.State = GameState.IsOnPlaying;
		this.ListenerComp.enabled = false;
		this.PlayerCompList.Clear();
		for (int i = 0; i < this.Players.transform.childCount; i++)
		{
			PlayerCompList.Add(Players.transform.GetChild(i).GetComponent<scr_cs_player>());
		}
		this.RankPlayers();
		TurnNumber = 1;
		RoundNumber = 0;
		this.CurrentPlayer = this.FirstPlayer;
		this.FirstPlayer.SendMessage("StartTurn");
		this.SetEnvironmentAudio(true);
		this.JukeBox.StartJukeBox(-1);

	}

	/// <summary>
	/// Reset runs before loading, so state starts from defaults. The loaded file then supplies
	/// TurnNumber, RoundNumber and CurrentPlayer, which is why none of them are set here.
	/// CurrentPlayer is resolved from its saved name and must match a scene object.
	/// </summary>
	public void LoadGame (string FileName)
	{
		this.Reset();
		XMLManager.LoadGameState(FileName);
		this.State = GameState.IsOnPlaying;
		this.ListenerComp.enabled = false;
		this.PlayerCompList.Clear();
		for (int i = 0; i < this.Players.transform.childCount; i++)
		{
			this.PlayerCompList.Add(Players.transform.GetChild(i).GetComponent<scr_cs_player>());
		}
		this.RankPlayers();
		this.CurrentPlayer.SendMessage("StartTurn");
		this.SetEnvironmentAudio(true);
		this.JukeBox.StartJukeBox(-1);		
	}

	public void OnNewGameComplete ()
	{
		this.StartGame();
	}

	/// <summary>
	/// Players at or below IsWaiting in the enum order join the game. The rest are
	/// hidden under SleepingPlayers. The links then form a ring in child order, with the last
	/// player wrapping to the first.
	/// </summary>
	public void ConfigurePlayers ()
	{
		for (int i = 0; i < PlayerComponentList.Length; i++)
		{
			if (this.PlayerComponentList[i].State <= PlayerState.IsWaiting)
			{
				this.PlayerComponentList[i].transform.parent = this.Players.transform;
				this.PlayerComponentList[i].GetComponent<MeshRenderer>().enabled = true;
			}
			else
			{
				this.PlayerComponentList[i].transform.parent = this.SleepingPlayers.transform;
				this.PlayerComponentList[i].GetComponent<MeshRenderer>().enabled = false;
			}
		}
		for (int i = 0; i < this.Players.transform.childCount; i++)
		{
			scr_cs_player PlayerComp = this.Players.transform.GetChild(i).GetComponent<scr_cs_player>();
			PlayerComp.NextPlayer = (((i + 1) >= this.Players.transform.childCount) ? this.Players.transform.GetChild(0).gameObject : this.Players.transform.GetChild(i + 1).gameObject);
			PlayerComp.PreviousPlayer = ((i - 1) < 0) ? this.Players.transform.GetChild(this.Players.transform.childCount - 1).gameObject : this.Players.transform.GetChild(i - 1).gameObject;
		}
	}

	/// <summary>
	/// Only children that have both an AudioSource and a clip are played or stopped; the rest are
	/// skipped.
	/// </summary>
	public void SetEnvironmentAudio (bool Play = true)
	{
		for (int i = 0; i < this.EnvironmentAudio.transform.childCount; i++)
		{
			GameObject child = this.EnvironmentAudio.transform.GetChild(i).gameObject;
			if (child.audio)
			{
				if (child.audio.clip)
				{
					if (Play)
					{
						child.audio.Play();
					}
					else
					{
						child.audio.Stop();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The Brigadier message uses DontRequireReceiver, so a missing Reset there raises no error.
	/// Every entry of PlayerComponentList is reset, sleeping players included.
	/// </summary>
	public void Reset () {
		TurnNumber = RoundNumber = 0;
		State = GameState.IsOnStartup;
		ListenerComp.enabled = true;
		InputEnabled = true;
		Brigadier.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
		
		for (int i = 0; i < PlayerComponentList.Length; i++) {
			PlayerComponentList[i].Reset();
		}
		
	}
	
	/// <summary>
	/// References are written as names, with an empty string for a missing one. Each player under
	/// Players then adds its own entry to Obj, so sleeping players are not saved.
	/// </summary>
	public void BuildSaveState (ref SaveState Obj)
	{
		scr_cs_brigadier BrigComponent = this.Brigadier.GetComponent<scr_cs_brigadier>();
		Obj.TurnNumber = TurnNumber;
		Obj.RoundNumber = RoundNumber;
		Obj.SpinnerResult = this.SpinnerComp.Result;
		Obj.BrigVisible = this.Brigadier.active;
		Obj.BrigChase = (BrigComponent.ChaseObject) ? BrigComponent.ChaseObject.name : "";
		Obj.CurrentPlayer = (this.CurrentPlayer) ? this.CurrentPlayer.gameObject.name : "";
		Obj.FirstPlayer = (this.FirstPlayer) ? this.FirstPlayer.gameObject.name : "";
		for (int i = 0; i < Players.transform.childCount; i++)
		{
			Players.transform.GetChild(i).GetComponent<scr_cs_player>().BuildSaveState(ref Obj);
		}
	}

	/// <summary>
	/// Player states are applied before ConfigurePlayers, so the loaded State values decide who
	/// rejoins Players and how the ring is relinked. Players and references are looked up by name,
	/// so each saved name must match an object in the scene.
	/// </summary>
	public void LoadSaveState (SaveState Obj)
	{
		scr_cs_brigadier BrigComponent = this.Brigadier.GetComponent<scr_cs_brigadier>();
		TurnNumber = Obj.TurnNumber;
		RoundNumber = Obj.RoundNumber;
		SpinnerComp.Result = Obj.SpinnerResult;
		
		for (int i = 0; i < Obj.Players.Count; i++)
		{
			GameObject PlayerObj = GameObject.Find(Obj.Players[i].ObjectName);
			scr_cs_player PlayerComp = PlayerObj.GetComponent<scr_cs_player>();
			PlayerComp.LoadSaveState(Obj.Players[i]);
		}
		
		Brigadier.SetActiveRecursively(Obj.BrigVisible);
		ConfigurePlayers();
		// An empty name means no chase object was saved, and the brigadier's target is left
		// unchanged.
		if (Obj.BrigChase.Length > 0)
		{
			BrigComponent.SetChaseObject(GameObject.Find(Obj.BrigChase));
		}

		CurrentPlayer = GameObject.Find(Obj.CurrentPlayer);
		FirstPlayer = GameObject.Find(Obj.FirstPlayer);
	}

	/// <summary>
	/// Only a new-game menu moves the camera to its start position; the in-game menu keeps the
	/// current view.
	/// </summary>
	public void ShowMainMenu(MainMenuState MenuState = MainMenuState.IsNew)
	{
		if (MenuState == MainMenuState.IsNew)
		{
			GameCamera.SetCamStartPos();
		}
		this.State = GameState.IsOnMenu;
		StartCoroutine(this.MainMenuDialog.ShowDialog(MenuState));
	}

	/// <summary>
	/// Quits only when both dimensions are out of range. With MinRes 800x600, a 640x480 screen
	/// quits but 640x700 does not.
	/// </summary>
	public void ValidateResolution ()
	{
		
		if (Screen.width < MinRes.x && Screen.height < MinRes.y)
		{
			Application.Quit();
		}
		
		if (Screen.width > MaxRes.x && Screen.height > MaxRes.y)
		{
			Application.Quit();
		}
	}

	public void OnNewGamePrepare ()
	{
		StartCoroutine(this.NewGameIntro.PlayNewGameIntro(IntroMode.NewGame));
	}

	public void OnLoadGamePrepare ()
	{
		StartCoroutine(this.NewGameIntro.PlayNewGameIntro(IntroMode.RestoreGame));
	}

	/// <summary>
	/// Toggles on timeScale. A running game freezes with audio muted and the pause menu shown; a
	/// frozen one resumes with both restored.
	/// </summary>
	public void Pause ()
	{

		
		if (Time.timeScale > 0)
		{
			Time.timeScale = 0;
			AudioListener.volume = 0;
			this.PauseMenu.SetActiveRecursively(true);
		}
		else
		{
			Time.timeScale = 1;
			AudioListener.volume = 1;
			this.PauseMenu.SetActiveRecursively(false);
		}

	}

	public void UpdateInput ()
	{
		// Whenever input is not accepted, a paused game is unpaused here, so a pause does not
		// carry into menus or dialogs.
		if (this.State != GameState.IsOnPlaying || !this.InputEnabled || SelectActionCardDialog.active)
		{
			if (Time.timeScale <= 0)
			{
				this.Pause();
			}
			return;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape opens the in-game menu when its HUD button is showing and the game is
			// running; otherwise it toggles pause, which also resumes a paused game.
			if (this.HUD.MainMenuButton.gameObject.active && Time.timeScale > 0)
			{
				// Stopping before playing restarts the click sound even if it is still playing.
				this.audio.Stop();
				this.audio.Play();
				this.MainMenuButton.IsHovered = false;
				this.ShowMainMenu(MainMenuState.IsInGame);
				return;
			}
			else
			{
				this.Pause();
				return;
			}
		}

	}
}
