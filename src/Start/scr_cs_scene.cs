/*
 * Builds the whole game world in code: it creates GameObjects, adds components, sets the fields
 * those components read and links them to one another. Build is the entry point and creates its
 * parts in a fixed order: game manager, audio, intro, menus, camera, HUD, dialogs, the ring of
 * spaces, bubble windows, the Brigadier, each space's script, businesses with their entrances,
 * four players, then the card decks through BuildDecks, and last the new-game dialog. Later steps
 * read objects made earlier. For example, the list of auction spaces must be filled before
 * businesses place their entrances, and the player array must exist before the new-game dialog
 * takes it. Small helpers each make one object under an optional parent and attach one component.
 * Text comes from files under Texts/ beside the program, so a missing file throws from
 * File.ReadAllText during the build.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The game's start: builds in code the objects that the scene would hold, sets the fields that
/// the scripts read and wires them together. Art and sound are blank placeholders (sprite names,
/// clips with a length); the texts are plain files under Texts/.
/// </summary>
public static class scr_cs_scene {
	/// <summary>
	/// Size of the board ring. Each index up to NumSpaces is used to read SpaceKinds, which holds
	/// exactly 16 entries. BuildDecks also reads spaces[8] and spaces[12]. Any other value needs
	/// those arrays and indices changed with it.
	/// </summary>
	public const int NumSpaces = 16;
	/// <summary>
	/// Each player slot p reads PortraitNames[p], PortraitSprites[p] and PlayerColors[p]. The
	/// smallest of those arrays holds four colours, so this count cannot go above four unless more
	/// colours are added.
	/// </summary>
	public const int NumPlayers = 4;
	/// <summary>
	/// Length in seconds of the single "Take 001" animation state given to the Brigadier and to
	/// every player object.
	/// </summary>
	public const float LapTime = 16f;

	// The kind of each space round the ring, from the start space.
	static readonly string[] SpaceKinds = {
		"start", "auction", "event", "auction", "action", "auction", "empty", "auction",
		"event", "auction", "action", "auction", "empty", "auction", "event", "action"
	};
	/// <summary>
	/// There is one business per name, seven in all. SpaceKinds also has seven "auction" spaces
	/// (indices 1, 3, 5, 7, 9, 11, 13). Because the counts match, the entrance loop in Build gives
	/// every auction space exactly two entrances.
	/// </summary>
	static readonly string[] BusinessNames = {
		"The Tea Room", "The Bakery", "The Tailor", "The Bookshop", "The Barber", "The Pub", "The Hotel"
	};
	/// <summary>
	/// Parallel to PortraitNames: index p gives the sprite for the name at the same index. The
	/// new-game dialog receives both arrays whole.
	/// </summary>
	static readonly string[] PortraitSprites = { "portrait_1", "portrait_2", "portrait_3", "portrait_4", "portrait_5" };
	static readonly string[] PortraitNames = { "Archibald", "Beatrice", "Cuthbert", "Dorothea", "Ebenezer" };
	/// <summary>
	/// One colour per player slot, in slot order. The length must be at least NumPlayers.
	/// </summary>
	static readonly Color[] PlayerColors = {
		new Color(0.8f, 0.1f, 0.1f), new Color(0.1f, 0.3f, 0.8f), new Color(0.1f, 0.6f, 0.2f), new Color(0.9f, 0.7f, 0.1f)
	};

	/// <summary>
	/// Every object in the scene is created through this helper. Unity's bool conversion on the
	/// parent treats both null and a destroyed object as false, so in either case the new object
	/// stays at the root.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null) {
		GameObject obj = new GameObject(name);
		if (parent) {
			obj.transform.parent = parent.transform;
		}
		return obj;
	}

	/// <summary>
	/// Creates a child object that holds only a label. The text defaults to empty when the caller
	/// passes none.
	/// </summary>
	static UILabel Label(string name, GameObject parent, string text = "") {
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The generic form lets callers create a UIFilledSprite or UISlicedSprite in place of a plain
	/// sprite. With no sprite name given, the sprite keeps an empty name.
	/// </summary>
	static T Sprite<T>(string name, GameObject parent, string spriteName = "") where T : UISprite, new() {
		T sprite = Make(name, parent).AddComponent<T>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>
	/// Shorthand for the common case of a plain UISprite.
	/// </summary>
	static UISprite Sprite(string name, GameObject parent, string spriteName = "") {
		return Sprite<UISprite>(name, parent, spriteName);
	}

	/// <summary>
	/// Puts a UIButton and the script T on the same object and returns the script. Callers that
	/// need the button itself get it with GetComponent&lt;UIButton&gt;() on that script.
	/// </summary>
	static T Button<T>(string name, GameObject parent) where T : MonoBehaviour, new() {
		GameObject obj = Make(name, parent);
		obj.AddComponent<UIButton>();
		return obj.AddComponent<T>();
	}

	/// <summary>
	/// Every sound is a named placeholder clip of the given length, one second unless set.
	/// </summary>
	static AudioClip Clip(string name, float length = 1f) {
		return new AudioClip(name, length);
	}

	/// <summary>
	/// Adds an AudioSource to the object. The clip may be null, which leaves the source with no
	/// clip set.
	/// </summary>
	static AudioSource Audio(GameObject obj, AudioClip clip = null) {
		AudioSource source = obj.AddComponent<AudioSource>();
		source.clip = clip;
		return source;
	}

	/// <summary>
	/// Numbers clips from 1. For example, Clips("roll", 7) yields roll_1 through roll_7.
	/// </summary>
	static AudioClip[] Clips(string name, int count, float length = 1f) {
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) {
			clips[i] = Clip(name + "_" + (i + 1), length);
		}
		return clips;
	}

	/// <summary>
	/// Resolves the file under Texts/ in the program's base directory and trims surrounding
	/// whitespace. A name such as "help/scr_ec_01.txt" reaches a subfolder. The method is public,
	/// so code outside Build can load texts the same way.
	/// </summary>
	public static TextAsset Text(string file) {
		return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Texts", file)).Trim());
	}

	/// <summary>
	/// Loads the files in the given order, so index i of the result matches the i-th file name.
	/// </summary>
	static TextAsset[] Texts(params string[] files) {
		TextAsset[] texts = new TextAsset[files.Length];
		for (int i = 0; i < files.Length; i++) {
			texts[i] = Text(files[i]);
		}
		return texts;
	}

	/// <summary>
	/// Adds one animation state named "Take 001" with the given length and returns the Animation
	/// for any further setup.
	/// </summary>
	static Animation Track(GameObject obj, float length) {
		Animation anim = obj.AddComponent<Animation>();
		anim.AddState("Take 001", length);
		return anim;
	}

	/// <summary>
	/// Each bubble window is a root object with a follow script and an expander that grows it from
	/// a tenth of full size to full size in 0.3 s. It floats 2 units above what it follows and
	/// shows for 2 s. The final recursive deactivation hides the arrow, picture and label as well,
	/// so every bubble starts hidden.
	/// </summary>
	static GameObject Bubble(string name, Camera camera) {
		GameObject obj = Make(name);
		scr_cs_bubblewindow bubble = obj.AddComponent<scr_cs_bubblewindow>();
		scr_cswindowexpander expander = obj.AddComponent<scr_cswindowexpander>();
		Audio(obj);
		expander.StartScale = new Vector3(0.1f, 0.1f, 0.1f);
		expander.DestScale = Vector3.one;
		expander.ExpandTime = 0.3f;
		bubble.GameCamera = camera;
		bubble.FollowOffset = new Vector3(0f, 2f, 0f);
		bubble.WindowArrow = Sprite(name + "Arrow", obj, "bubble_arrow");
		bubble.WindowArrow.gameObject.AddComponent<UIAnchor>();
		bubble.ProfileSprite = Sprite(name + "Picture", obj);
		bubble.BubbleLabel = Label(name + "Text", obj);
		bubble.BubbleSound = Clip(name + "_sound");
		bubble.WindowDuration = 2f;
		obj.SetActiveRecursively(false);
		return obj;
	}

	// The house sheet's picture, level check marks and earnings, on the object that holds it.
	static scr_cs_housesheet HouseSheet(GameObject obj, string prefix) {
		// Writes into LevelCheckMarks and EarnLabelLevel by index 0 to 2 without allocating them.
		// The component must therefore already hold arrays of at least three slots. Child names
		// carry the prefix, for example "UpgradeLevel1Check".
		scr_cs_housesheet sheet = obj.AddComponent<scr_cs_housesheet>();
		sheet.AuctionHouseProfile = Sprite(prefix + "Picture", obj);
		sheet.EarnLevelsPrefix = "$";
		for (int i = 0; i < 3; i++) {
			sheet.LevelCheckMarks[i] = Sprite(prefix + "Level" + (i + 1) + "Check", obj, "check_mark");
			sheet.EarnLabelLevel[i] = Label(prefix + "Level" + (i + 1) + "Earns", obj);
		}
		return sheet;
	}

	/// <summary>
	/// Builds a menu button with scale, offset and sound effects, plus a relay that holds the
	/// target menu and message name. Several callers pass a null menu, such as the load/save
	/// Cancel, RulesClose, UpgradeHelpButton and WinnerConfirm buttons. The UIButton is returned so
	/// the main menu can collect its buttons.
	/// </summary>
	static UIButton Menu(string name, GameObject parent, string message, scr_cs_mainmenu menu) {
		GameObject obj = Make(name, parent);
		UIButton button = obj.AddComponent<UIButton>();
		obj.AddComponent<UIButtonScale>();
		scr_cs_menubutton relay = obj.AddComponent<scr_cs_menubutton>();
		obj.AddComponent<UIButtonOffset>();
		obj.AddComponent<UIButtonSound>();
		relay.MainMenu = menu;
		relay.MessageName = message;
		return button;
	}

	/// <summary>
	/// Builds the load and save dialogs from the same code; only DialogMode differs between them.
	/// Titles and headers each have two entries, and there are three slots, each with its own
	/// checkbox, label and file name at the same index.
	/// </summary>
	static scr_cs_loadsavedialog LoadSaveDialog(string name, SaveLoadState mode) {
		GameObject obj = Make(name);
		scr_cs_loadsavedialog dialog = obj.AddComponent<scr_cs_loadsavedialog>();
		dialog.DialogMode = mode;
		dialog.DialogTitle = new string[] { "Save Game", "Load Game" };
		dialog.DialogHeader = new string[] { "Choose a slot to save to", "Choose a slot to load" };
		dialog.FilePaths = new string[] { "save_1.xml", "save_2.xml", "save_3.xml" };
		dialog.Title = Label(name + "Title", obj);
		dialog.Header = Label(name + "Header", obj);
		dialog.CheckBoxes = new UICheckbox[3];
		dialog.CheckBoxLabels = new UILabel[3];
		for (int i = 0; i < 3; i++) {
			dialog.CheckBoxes[i] = Make(name + "Slot" + (i + 1), obj).AddComponent<UICheckbox>();
			dialog.CheckBoxLabels[i] = Label(name + "Slot" + (i + 1) + "Label", obj);
		}
		// Marks the first slot as chosen, so the dialog opens with a slot already selected.
		dialog.CheckBoxes[0].isChecked = true;
		dialog.AcceptButton = Button<scr_cs_loadsave_accept_button>(name + "Accept", obj).GetComponent<UIButton>();
		Menu(name + "Cancel", obj, "Cancel", null);
		return dialog;
	}

	/// <summary>
	/// Builds the whole scene. Every object that registers observers or hides itself in Start is
	/// left active for the first frame; dialogs and bubble windows start hidden.
	/// </summary>
	public static scr_cs_gamemanager Build() {
		Engine.NewScene();

		// Game manager
		GameObject managerObj = Make("GameManager");
		// The game manager and its XML manager live on one object and point at each other, so each
		// can reach the other.
		scr_cs_gamemanager manager = managerObj.AddComponent<scr_cs_gamemanager>();
		Audio(managerObj, Clip("menu_open"));
		manager.XMLManager = managerObj.AddComponent<scr_cs_xmlmanager>();
		manager.XMLManager.GameManager = manager;
		manager.MinRes = new Vector2(640f, 480f);
		manager.MaxRes = new Vector2(4096f, 4096f);

		// Jukebox and environment audio
		GameObject jukeObj = Make("JukeBox");
		scr_cs_jukebox jukebox = jukeObj.AddComponent<scr_cs_jukebox>();
		Audio(jukeObj);
		// Three music tracks of 120 s each: track_1, track_2 and track_3.
		jukebox.Tracks = Clips("track", 3, 120f);
		manager.JukeBox = jukebox;
		// Both ambient sounds are children of EnvironmentAudio, so the manager holds the whole
		// group through one object.
		manager.EnvironmentAudio = Make("EnvironmentAudio");
		Audio(Make("Birdsong", manager.EnvironmentAudio), Clip("birdsong", 30f));
		Audio(Make("StreetNoise", manager.EnvironmentAudio), Clip("street_noise", 30f));

		// Intro
		GameObject introObj = Make("Intro");
		scr_cs_intro intro = introObj.AddComponent<scr_cs_intro>();
		Audio(introObj, Clip("welcome_voice", 2f));
		intro.GameManager = manager;
		intro.JukeBox = jukebox;
		// The intro background is a filled sprite. FadeOutColor is black with zero alpha, that is
		// fully transparent.
		intro.Background = Sprite<UIFilledSprite>("IntroBackground", introObj, "intro_background");
		intro.Logo = Sprite("IntroLogo", introObj, "game_logo");
		intro.FadeOutColor = new Color(0f, 0f, 0f, 0f);

		// Pause menu and cursor
		manager.PauseMenu = Make("PauseMenu");
		Label("PausedText", manager.PauseMenu, "Paused");
		// The pause menu and its "Paused" label start hidden.
		manager.PauseMenu.SetActiveRecursively(false);
		GameObject cursorObj = Make("Cursor");
		cursorObj.AddComponent<UIAnchor>();
		Sprite("CursorImage", cursorObj, "cursor");
		scr_cs_cursor cursor = cursorObj.AddComponent<scr_cs_cursor>();
		cursor.CursorHotspotOffset = new Vector2(0.01f, -0.01f);

		// Game camera
		GameObject cameraObj = Make("GameCamera");
		Camera camera = cameraObj.AddComponent<Camera>();
		scr_cs_gamecamera gameCamera = cameraObj.AddComponent<scr_cs_gamecamera>();
		manager.ListenerComp = cameraObj.AddComponent<AudioListener>();
		// The camera starts where this marker stands: 40 up and 40 back, pitched 45 degrees down.
		// From (0, 40, -40) a 45-degree downward view meets the ground at z = 0, which is the
		// board's centre, where the spinner sits at its default position.
		GameObject firstPosition = Make("CameraFirstPosition");
		firstPosition.transform.position = new Vector3(0f, 40f, -40f);
		firstPosition.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
		cameraObj.transform.position = firstPosition.transform.position;
		cameraObj.transform.rotation = firstPosition.transform.rotation;
		gameCamera.GameManager = manager;
		gameCamera.CamFirstPosition = firstPosition.transform;
		gameCamera.CameraDummy = Make("CameraDummy").transform;
		gameCamera.FreeDummy = Make("CameraFreeDummy").transform;
		// The ±30 limits on x and z match the viewport corners set below. They also enclose the
		// ring of spaces at radius 20.
		gameCamera.XLimit = new Vector2(-30f, 30f);
		gameCamera.ZLimit = new Vector2(-30f, 30f);
		gameCamera.XMargin = new Vector2(0.02f, 0.98f);
		gameCamera.YMargin = new Vector2(0.02f, 0.98f);
		gameCamera.SpinnerHeight = 12f;
		gameCamera.SpinnerDistance = 10f;
		gameCamera.PlayerHeight = 14f;
		gameCamera.PlayerDistance = 12f;
		gameCamera.AuctionHouseHeight = 14f;
		gameCamera.AuctionHouseDistance = 12f;
		gameCamera.MoveTime = 0.3f;
		manager.GameCamera = gameCamera;

		// Viewport camera
		GameObject viewportObj = Make("ViewportCamera");
		viewportObj.AddComponent<Camera>();
		UIViewport viewport = viewportObj.AddComponent<UIViewport>();
		// The viewport camera takes its view from the game camera and frames the square from (-30,
		// 0, 30) to (30, 0, -30).
		viewport.sourceCamera = camera;
		viewport.topLeft = Make("ViewportTopLeft").transform;
		viewport.topLeft.position = new Vector3(-30f, 0f, 30f);
		viewport.bottomRight = Make("ViewportBottomRight").transform;
		viewport.bottomRight.position = new Vector3(30f, 0f, -30f);

		// HUD
		GameObject hudObj = Make("HUD");
		scr_cs_hud hud = hudObj.AddComponent<scr_cs_hud>();
		hud.GameManager = manager;
		hud.PlayerProfile = Sprite("HudPortrait", hudObj);
		hud.PlayerRosette = Sprite("HudRosette", hudObj);
		hud.PlayerColorStripe = Sprite<UISlicedSprite>("HudColour", hudObj, "colour_stripe");
		hud.PlayerName = Label("HudName", hudObj);
		hud.PlayerCash = Label("HudCash", hudObj);
		// Four rosette sprite names, one for each place among the four players.
		hud.Rosettes = new string[] { "rosette_1st", "rosette_2nd", "rosette_3rd", "rosette_4th" };
		// Cash colours are NGUI colour codes in [RRGGBB] form: white for normal cash, red for
		// negative cash.
		hud.StandardCashColor = "[FFFFFF]";
		hud.NegativeCashColor = "[FF0000]";
		hud.CashChaseSpeed = 10f;
		hud.ActionCardCovers = new UISprite[3];
		hud.ActionCardTitles = new UILabel[3];
		hud.ActionCardSubtitiles = new UILabel[3];
		// Builds three action-card slots; cover, title and subtitle share the index i.
		for (int i = 0; i < 3; i++) {
			hud.ActionCardCovers[i] = Sprite("HudCard" + (i + 1), hudObj);
			hud.ActionCardTitles[i] = Label("HudCard" + (i + 1) + "Title", hudObj);
			hud.ActionCardSubtitiles[i] = Label("HudCard" + (i + 1) + "Subtitle", hudObj);
		}
		hud.BrigadierProfile = Sprite("HudBrigadier", hudObj, "brigadier_badge");
		// This one menu button is shared by the HUD, the manager, the game camera and every
		// player's mover module.
		scr_cs_hud_mainmenu_button menuButton = Button<scr_cs_hud_mainmenu_button>("HudMenu", hudObj);
		menuButton.GameManager = manager;
		hud.MainMenuButton = menuButton.GetComponent<UIButton>();
		hud.MainMenuButtonComp = menuButton;
		Button<scr_cs_zoombutton>("HudZoom", hudObj).GameManager = manager;
		manager.HUD = hud;
		manager.MainMenuButton = menuButton;
		gameCamera.MainMenuButton = menuButton;

		// Main menu: its background and backing; the dialogs it opens stand apart, as it shows
		// all its children when it opens.
		GameObject menuObj = Make("MainMenu");
		scr_cs_mainmenu menu = menuObj.AddComponent<scr_cs_mainmenu>();
		Audio(menuObj);
		menu.HUD = hud;
		menu.GameManager = manager;
		menu.ByeClip = Clip("goodbye", 1.5f);
		menu.WelcomeClip = Clip("welcome", 1.5f);
		GameObject backgroundObj = Make("MenuBackground", menuObj);
		scr_cs_coloranimate colours = backgroundObj.AddComponent<scr_cs_coloranimate>();
		colours.SlicedSprite = Sprite<UISlicedSprite>("MenuBackgroundImage", backgroundObj, "menu_background");
		colours.SourceColor = new Color(0f, 0f, 0f, 0f);
		colours.DestColor = new Color(0f, 0f, 0f, 0.8f);
		colours.Speed = 0.5f;
		menu.SlicedSpriteBackground = colours;
		menu.MainMenu = Make("MenuBacking", menuObj);
		Sprite("MenuTitle", menu.MainMenu, "menu_title");
		List<UIButton> menuButtons = new List<UIButton>();
		// Each row pairs a button name with the message its relay sends. Row 2 (Save) and row 6
		// (Cancel) are picked out by index just below, so reordering the rows changes which
		// buttons those fields get.
		string[,] entries = {
			{ "NewGame", "ShowNewGame" }, { "Load", "ShowLoad" }, { "Save", "ShowSave" }, { "Rules", "ShowRules" },
			{ "Credits", "ShowCredits" }, { "Quit", "QuitGame" }, { "Cancel", "HideDialog" }
		};
		for (int i = 0; i < entries.GetLength(0); i++) {
			menuButtons.Add(Menu(entries[i, 0], menu.MainMenu, entries[i, 1], menu));
		}
		menu.SaveButton = menuButtons[2];
		menu.CancelButton = menuButtons[6];
		menu.DialogButtons = menuButtons.ToArray();
		menu.WarningWindow = Make("NewGameWarning", menuObj);
		Label("NewGameWarningText", menu.WarningWindow, "Abandon the game in progress and start a new one?");
		Menu("NewGameYes", menu.WarningWindow, "ConfirmCancelGame", menu);
		Menu("NewGameNo", menu.WarningWindow, "ExitCancelGame", menu);
		menu.WarningQuitGame = Make("QuitWarning", menuObj);
		Label("QuitWarningText", menu.WarningQuitGame, "Do you really want to quit?");
		Menu("QuitYes", menu.WarningQuitGame, "ConfirmQuitGame", menu);
		Menu("QuitNo", menu.WarningQuitGame, "ExitCancelGame", menu);
		// Hides the backing, both warnings and the background. menuObj itself stays active, so its
		// scr_cs_mainmenu stays enabled.
		menu.MainMenu.SetActiveRecursively(false);
		menu.WarningWindow.SetActiveRecursively(false);
		menu.WarningQuitGame.SetActiveRecursively(false);
		backgroundObj.SetActiveRecursively(false);
		manager.MainMenuDialog = menu;

		// Credits and rules
		menu.CreditsDialog = Make("CreditsDialog");
		// The credits label takes its text straight from credits.txt.
		Label("CreditsText", menu.CreditsDialog, Text("credits.txt").text);
		Menu("CreditsClose", menu.CreditsDialog, "CloseCredits", menu);
		menu.CreditsDialog.SetActiveRecursively(false);
		GameObject rulesObj = Make("RulesDialog");
		scr_cs_rules rules = rulesObj.AddComponent<scr_cs_rules>();
		// Three rule pages; each text and its page sprite share the same index.
		rules.TextElements = Texts("rules_1.txt", "rules_2.txt", "rules_3.txt");
		rules.Sprites = new UISprite[3];
		for (int i = 0; i < 3; i++) {
			rules.Sprites[i] = Sprite("RulesPage" + (i + 1), rulesObj, "rules_page_" + (i + 1));
		}
		rules.LabelComponent = Label("RulesText", rulesObj);
		// The previous and next scripts are reused in several dialogs: rules, forced sale, select
		// player and select card.
		Button<scr_cs_previousbutton>("RulesPrevious", rulesObj);
		Button<scr_cs_upgrade_nextbutton>("RulesNext", rulesObj);
		Menu("RulesClose", rulesObj, "CloseDialog", null);
		rulesObj.SetActiveRecursively(false);
		menu.RulesDialog = rules;

		// Load and save
		scr_cs_loadsavedialog loadDialog = LoadSaveDialog("LoadDialog", SaveLoadState.Load);
		scr_cs_loadsavedialog saveDialog = LoadSaveDialog("SaveDialog", SaveLoadState.Save);
		// Both dialogs share the manager's XML manager and start hidden.
		foreach (scr_cs_loadsavedialog dialog in new scr_cs_loadsavedialog[] { loadDialog, saveDialog }) {
			dialog.XMLManager = manager.XMLManager;
			dialog.GameManager = manager;
			dialog.gameObject.SetActiveRecursively(false);
		}
		// Chained assignment, so the menu and the manager point at the same dialog objects.
		menu.LoadDialog = manager.LoadDialog = loadDialog;
		menu.SaveDialog = manager.SaveDialog = saveDialog;

		// Board: the spinner in the middle, the spaces in a ring round it
		GameObject spinnerObj = Make("Spinner");
		scr_cs_spinner spinner = spinnerObj.AddComponent<scr_cs_spinner>();
		// A 4-unit cube collider centred on the spinner object.
		BoxCollider box = spinnerObj.AddComponent<BoxCollider>();
		box.size = new Vector3(4f, 4f, 4f);
		spinner.AudioSourceComp = Audio(spinnerObj, Clip("reels_spinning", 2f));
		spinner.Reel1 = Make("SpinnerReel1", spinnerObj);
		spinner.Reel2 = Make("SpinnerReel2", spinnerObj);
		spinner.Handle = Make("SpinnerHandle", spinnerObj);
		// Each reel and the handle get a 1-second track.
		Track(spinner.Reel1, 1f);
		Track(spinner.Reel2, 1f);
		Track(spinner.Handle, 1f);
		spinner.CameraAnchor = Make("SpinnerCameraAnchor", spinnerObj);
		spinner.AudioCashRegComp = Audio(Make("SpinnerCashRegister", spinnerObj), Clip("cash_register"));
		spinner.AudioLeverComp = Audio(Make("SpinnerLever", spinnerObj), Clip("lever"));
		spinner.AnnouncerAudio = Audio(Make("SpinnerAnnouncer", spinnerObj));
		spinner.RollClips = Clips("roll", 7);
		spinner.ReelSpeed = 2f;
		spinner.HandleSpeed = 1f;
		spinner.TimeReelStartSpin = 0.3f;
		spinner.TimeReel1End = 0.6f;
		spinner.TimeReel2End = 0.4f;
		spinner.PostDelayTime = 0.5f;
		// Outcome i sits at i / SPINNER_OUTCOME_TOTAL of each reel's track. The outcomes are
		// therefore evenly spaced and start at 0, and both reels use the same times. The spinner's
		// arrays must already hold at least that many slots.
		for (int i = 0; i < scr_cs_spinner.SPINNER_OUTCOME_TOTAL; i++) {
			spinner.NormalizedTimesReel1[i] = spinner.NormalizedTimesReel2[i] = i / (float)scr_cs_spinner.SPINNER_OUTCOME_TOTAL;
		}
		manager.SpinnerComp = spinner;

		GameObject spacesObj = Make("Spaces");
		manager.Spaces = spacesObj;
		GameObject[] spaces = new GameObject[NumSpaces];
		// Lays the spaces on a circle of radius 20. Space 0 sits at (0, 0, -20), nearest the
		// camera, and space 4 (a quarter turn) at (20, 0, 0). Names follow a two-digit format
		// after the start space, such as Space01 and Space15. NormalizedTime is the fraction of a
		// lap: space 4 gives 0.25.
		for (int i = 0; i < NumSpaces; i++) {
			spaces[i] = Make(i == 0 ? "StartSpace" : "Space" + i.ToString("00"), spacesObj);
			float angle = (float)(2.0 * Math.PI * i / NumSpaces);
			spaces[i].transform.position = new Vector3(20f * (float)Math.Sin(angle), 0f, -20f * (float)Math.Cos(angle));
			scr_cs_space space = spaces[i].AddComponent<scr_cs_space>();
			space.Name = spaces[i].name;
			space.GameManager = manager;
			space.NormalizedTime = i / (float)NumSpaces;
			// Every space starts with no entrances. Only auction spaces receive entrances later,
			// in the business loop.
			space.Entrances = new GameObject[0];
		}
		// Links the ring in both directions. Adding NumSpaces before the modulo keeps the index
		// from going negative, so space 0's previous space is 15 and space 15's next space is 0.
		for (int i = 0; i < NumSpaces; i++) {
			scr_cs_space space = spaces[i].GetComponent<scr_cs_space>();
			space.NextSpace = spaces[(i + 1) % NumSpaces];
			space.PreviousSpace = spaces[(i + NumSpaces - 1) % NumSpaces];
		}
		manager.StartSpace = spaces[0];

		// Dialogs
		GameObject upgradeObj = Make("UpgradeDialog");
		scr_cs_upgradehouse upgrade = upgradeObj.AddComponent<scr_cs_upgradehouse>();
		Audio(upgradeObj);
		upgrade.GameManager = manager;
		upgrade.StartSpace = spaces[0];
		upgrade.DialogTitle = Label("UpgradeTitle", upgradeObj);
		upgrade.DialogSubtitle = Label("UpgradeSubtitle", upgradeObj);
		upgrade.AuctionHouseProfile = HouseSheet(upgradeObj, "Upgrade");
		// Each of these buttons is kept as a GameObject, not as its script.
		upgrade.LeftButton = Button<scr_cs_upgrade_nextbutton>("UpgradeLeft", upgradeObj).gameObject;
		upgrade.RightButton = Button<scr_cs_upgrade_nextbutton>("UpgradeRight", upgradeObj).gameObject;
		upgrade.PurchaseButton = Button<scr_cs_upgradepurchase_button>("Purchase", upgradeObj).gameObject;
		upgrade.UpgradeButton = Button<scr_cs_upgradepurchase_button>("Upgrade", upgradeObj).gameObject;
		upgrade.EntranceButton = Button<scr_cs_upgradeentrance_button>("Entrance", upgradeObj).gameObject;
		Menu("UpgradeHelpButton", upgradeObj, "ShowHelp", null);
		// The four help texts are children of UpgradeHelp, so that node holds all of them
		// together.
		upgrade.UpgradeHelp = Make("UpgradeHelp", upgradeObj);
		upgrade.PurchaseButtonHelp = Label("PurchaseHelp", upgrade.UpgradeHelp, "Buy this business").gameObject;
		upgrade.UpgradeButtonHelp = Label("UpgradeButtonHelp", upgrade.UpgradeHelp, "Raise the business a level: it earns more rent").gameObject;
		upgrade.EntranceButtonHelp = Label("EntranceHelp", upgrade.UpgradeHelp, "Build an entrance on this space: rivals who land here pay you rent").gameObject;
		upgrade.HouseSheetHelp = Label("HouseSheetHelp", upgrade.UpgradeHelp, "What the business earns at each level").gameObject;
		// The continue button of this dialog, like those of the stay and card dialogs, uses
		// scr_cs_geteventcard_button.
		Button<scr_cs_geteventcard_button>("UpgradeContinue", upgradeObj).GameManager = manager;
		upgrade.PurchaseUpgrade = Clip("purchase");
		upgrade.UpgradeBusinessClip = Clip("business_announce");
		upgrade.UpgradeText = "Upgrade for $";
		upgrade.PurchaseText = "Purchase for $";
		upgrade.EntranceText = "Entrance for $";
		upgrade.PurchaseCompleteText = "Thank you for your custom!";
		upgrade.LackFundsUpgradeText = "An upgrade needs $";
		upgrade.LackFundsPurchaseText = "This business costs $";
		upgrade.LackFundsEntranceText = "You can't afford an entrance";
		upgrade.FullyUpgradedText = "Fully upgraded";
		upgrade.HaveEntranceText = "This space already has an entrance";
		// The whole upgrade dialog starts hidden.
		upgradeObj.SetActiveRecursively(false);

		GameObject stayObj = Make("StayDialog");
		scr_cs_stayhouse stay = stayObj.AddComponent<scr_cs_stayhouse>();
		Audio(stayObj);
		stay.GameManager = manager;
		stay.AuctionHouseTitle = Label("StayTitle", stayObj);
		stay.Subtitle = Label("StaySubtitle", stayObj);
		stay.AuctionHouseProfile = HouseSheet(stayObj, "Stay");
		// The stay dialog's amount prefix and name prefix are set as separate strings.
		stay.AmountPrefix = "You pay $";
		stay.NamePrefix = "to ";
		stay.StayAnnounceClip = Clip("stay_announce");
		Button<scr_cs_geteventcard_button>("StayContinue", stayObj).GameManager = manager;
		stayObj.SetActiveRecursively(false);

		GameObject saleObj = Make("ForcedSaleDialog");
		scr_cs_forcedsale sale = saleObj.AddComponent<scr_cs_forcedsale>();
		Audio(saleObj);
		sale.GameManager = manager;
		sale.DialogTitle = Label("SaleTitle", saleObj);
		sale.DialogSubtitle = Label("SaleSubtitle", saleObj);
		sale.AuctionProfile = HouseSheet(saleObj, "Sale");
		// SubtitlePrefix and PayPrefix are the text parts of the sale line ("Sell " and " for $").
		sale.SubtitlePrefix = "Sell ";
		sale.PayPrefix = " for $";
		sale.ForcedSaleAnnouce = Clip("forced_sale");
		sale.LeftButton = Button<scr_cs_previousbutton>("SalePrevious", saleObj).gameObject;
		sale.RightButton = Button<scr_cs_upgrade_nextbutton>("SaleNext", saleObj).gameObject;
		Button<scr_cs_bankrupt_sell_button>("Sell", saleObj);
		saleObj.SetActiveRecursively(false);

		GameObject bankruptObj = Make("BankruptDialog");
		scr_cs_bankrupt bankrupt = bankruptObj.AddComponent<scr_cs_bankrupt>();
		Audio(bankruptObj);
		bankrupt.GameManager = manager;
		// Two bankruptcy texts, read in file order.
		bankrupt.TextVars = Texts("bankrupt_1.txt", "bankrupt_2.txt");
		bankrupt.DialogTitle = Label("BankruptTitle", bankruptObj);
		bankrupt.BankruptDesc = Label("BankruptText", bankruptObj);
		bankrupt.PlayerProfile = Sprite("BankruptPortrait", bankruptObj);
		bankrupt.BankruptAnnounce = Clip("bankrupt_announce");
		Button<scr_cs_bankrupt_button>("BankruptOk", bankruptObj).GameManager = manager;
		bankruptObj.SetActiveRecursively(false);

		GameObject brigDialogObj = Make("BrigadierDialog");
		scr_cs_brigadier_message brigDialog = brigDialogObj.AddComponent<scr_cs_brigadier_message>();
		Audio(brigDialogObj);
		brigDialog.GameManager = manager;
		brigDialog.BrigText = Label("BrigadierText", brigDialogObj);
		Sprite("BrigadierPortrait", brigDialogObj, "brigadier");
		brigDialog.BrigTextSources = Texts("brigadier_1.txt", "brigadier_2.txt");
		brigDialog.LaughClips = Clips("laugh", 2);
		Button<scr_cs_brig_dialog_close_button>("BrigadierClose", brigDialogObj).GameManager = manager;
		brigDialogObj.SetActiveRecursively(false);

		GameObject cardShowObj = Make("CardShowDialog");
		scr_cs_cardshow cardShow = cardShowObj.AddComponent<scr_cs_cardshow>();
		Audio(cardShowObj);
		// Two card background sprite names: card_event first, card_action second.
		cardShow.CardBackgroundSprites = new string[] { "card_event", "card_action" };
		cardShow.CardBackGround = Sprite("CardShowBackground", cardShowObj);
		cardShow.CardCover = Sprite("CardShowPicture", cardShowObj);
		cardShow.CardTitle = Label("CardShowTitle", cardShowObj);
		// The title carries an anchor used as the card's offset. The event-card and action-card
		// title positions are set on either side of zero.
		cardShow.Offset = cardShow.CardTitle.gameObject.AddComponent<UIAnchor>();
		cardShow.CardSubtitle = Label("CardShowSubtitle", cardShowObj);
		cardShow.EventCardTitle_Pos = -0.1f;
		cardShow.ActionCardTitle_Pos = 0.1f;
		cardShow.CardShowClip = Clip("card_show");
		cardShowObj.SetActiveRecursively(false);

		GameObject getActionObj = Make("GetActionCardDialog");
		scr_cs_getactioncard getAction = getActionObj.AddComponent<scr_cs_getactioncard>();
		Audio(getActionObj);
		getAction.GameManager = manager;
		getAction.LabelTitle = Label("ActionCardTitle", getActionObj);
		getAction.LabelSubTitle = Label("ActionCardSubtitle", getActionObj);
		getAction.CardImage = Sprite("ActionCardPicture", getActionObj);
		getAction.HelpNode = Make("ActionCardHelp", getActionObj);
		getAction.HelpLabel = Label("ActionCardHelpText", getAction.HelpNode);
		getAction.GetActionCardClip = Clip("action_card");
		// The help button toggles the same node that holds the help label.
		Button<scr_cs_togglechildren>("ActionCardHelpButton", getActionObj).Node = getAction.HelpNode;
		Button<scr_cs_geteventcard_button>("ActionCardContinue", getActionObj).GameManager = manager;
		getActionObj.SetActiveRecursively(false);

		GameObject getEventObj = Make("GetEventCardDialog");
		scr_cs_geteventcard getEvent = getEventObj.AddComponent<scr_cs_geteventcard>();
		Audio(getEventObj);
		getEvent.GameManager = manager;
		getEvent.LabelTitle = Label("EventCardTitle", getEventObj);
		getEvent.LabelSubTitle = Label("EventCardSubtitle", getEventObj);
		getEvent.CardImage = Sprite("EventCardPicture", getEventObj);
		getEvent.HelpNode = Make("EventCardHelp", getEventObj);
		getEvent.HelpLabel = Label("EventCardHelpText", getEvent.HelpNode);
		getEvent.ChanceEventClip = Clip("chance_event");
		Button<scr_cs_togglechildren>("EventCardHelpButton", getEventObj).Node = getEvent.HelpNode;
		Button<scr_cs_geteventcard_button>("EventCardContinue", getEventObj).GameManager = manager;
		getEventObj.SetActiveRecursively(false);

		GameObject selectPlayerObj = Make("SelectPlayerDialog");
		scr_cs_selectplayer selectPlayer = selectPlayerObj.AddComponent<scr_cs_selectplayer>();
		Audio(selectPlayerObj);
		selectPlayer.GameManager = manager;
		selectPlayer.PlayerProfile = Sprite("SelectPlayerPortrait", selectPlayerObj);
		selectPlayer.PlayerName = Label("SelectPlayerName", selectPlayerObj);
		selectPlayer.SelectPlayerAnnoucement = Clip("select_player");
		selectPlayer.LeftArrow = Button<scr_cs_previousbutton>("SelectPlayerPrevious", selectPlayerObj).gameObject;
		selectPlayer.RightArrow = Button<scr_cs_upgrade_nextbutton>("SelectPlayerNext", selectPlayerObj).gameObject;
		Button<scr_cs_select_button>("SelectPlayer", selectPlayerObj);
		selectPlayerObj.SetActiveRecursively(false);

		GameObject selectCardObj = Make("SelectActionCardDialog");
		scr_cs_selectactioncard selectCard = selectCardObj.AddComponent<scr_cs_selectactioncard>();
		Audio(selectCardObj);
		selectCard.GameManager = manager;
		// The card-selection dialog holds the player-selection dialog's component.
		selectCard.SelectPlayerDialogComponent = selectPlayer;
		selectCard.CardTitle = Label("SelectCardTitle", selectCardObj);
		selectCard.CardSubtitle = Label("SelectCardSubtitle", selectCardObj);
		selectCard.CardProfile = Sprite("SelectCardPicture", selectCardObj);
		selectCard.SelectCardAnnoucement = Clip("select_card");
		selectCard.LeftArrow = Button<scr_cs_previousbutton>("SelectCardPrevious", selectCardObj).gameObject;
		selectCard.RightArrow = Button<scr_cs_upgrade_nextbutton>("SelectCardNext", selectCardObj).gameObject;
		Button<scr_cs_select_button>("SelectCard", selectCardObj);
		selectCard.HelpNode = Make("SelectCardHelp", selectCardObj);
		selectCard.HelpLabel = Label("SelectCardHelpText", selectCard.HelpNode);
		Button<scr_cs_togglechildren>("SelectCardHelpButton", selectCardObj).Node = selectCard.HelpNode;
		selectCardObj.SetActiveRecursively(false);
		// Of all the card dialogs, only this one is also stored on the manager.
		manager.SelectActionCardDialog = selectCardObj;

		GameObject sheetObj = Make("HouseSheetDialog");
		// A stand-alone house sheet. BuildDecks gives it to the Renovation, Fire and Sabotage
		// cards.
		scr_cs_housesheet cardSheet = HouseSheet(sheetObj, "Sheet");
		sheetObj.SetActiveRecursively(false);

		GameObject winnerObj = Make("WinnerDialog");
		scr_cs_showwinner winner = winnerObj.AddComponent<scr_cs_showwinner>();
		Audio(winnerObj);
		winner.GameManager = manager;
		winner.HUD = hud;
		winner.TextVars = Texts("winner_1.txt", "winner_2.txt");
		winner.DialogTitle = Label("WinnerTitle", winnerObj);
		winner.WinDesc = Label("WinnerText", winnerObj);
		winner.PlayerProfile = Sprite("WinnerPortrait", winnerObj);
		winner.WinnerAnnoucement = Clip("winner_announce");
		Menu("WinnerConfirm", winnerObj, "ConfirmWin", null);
		winnerObj.SetActiveRecursively(false);
		manager.ShowWinnerDialog = winner;

		// Bubble windows
		GameObject startBubble = Bubble("StartSpaceBubble", camera);
		GameObject purchaseBubble = Bubble("PurchaseBubble", camera);
		GameObject stayBubble = Bubble("StayBubble", camera);
		GameObject actionBubble = Bubble("ActionCardBubble", camera);
		GameObject eventBubble = Bubble("EventCardBubble", camera);
		GameObject saleBubble = Bubble("ForcedSaleBubble", camera);
		GameObject brigBubble = Bubble("BrigadierBubble", camera);
		GameObject useCardBubble = Bubble("UseCardBubble", camera);

		// The Brigadier
		GameObject brigObj = Make("Brigadier");
		// The Brigadier gets a full-lap track and moves at navigator speed 2; players get the same
		// track at speed 4.
		Track(brigObj, LapTime);
		scr_cs_brigadier brigadier = brigObj.AddComponent<scr_cs_brigadier>();
		brigadier.Navigator = brigObj.AddComponent<scr_cs_navigator>();
		brigadier.Navigator.Speed = 2f;
		brigadier.TimeOffset = -0.02f;
		brigadier.GameManager = manager;
		brigadier.Particles = Make("BrigadierParticles", brigObj);
		brigadier.Particles.AddComponent<ParticleSystem>();
		manager.Brigadier = brigObj;
		brigDialog.BrigadierComponent = brigadier;

		// Spaces' own scripts
		GameObject eventDeck = Make("EventCardDeck");
		GameObject actionDeck = Make("ActionCardDeck");
		GameObject stack = Make("BusinessStack");
		// Stays null if SpaceKinds holds no "start" entry. In that case BuildDecks passes null to
		// the Start Bonus card.
		scr_space_start startSpace = null;
		// Filled in ascending space order, so it holds spaces 1, 3, 5, 7, 9, 11 and 13. The
		// business loop below relies on this order.
		List<GameObject> auctionSpaces = new List<GameObject>();
		for (int i = 0; i < NumSpaces; i++) {
			GameObject spaceObj = spaces[i];
			switch (SpaceKinds[i]) {
			case "start":
				startSpace = spaceObj.AddComponent<scr_space_start>();
				Audio(spaceObj);
				startSpace.GameManager = manager;
				startSpace.BubbleWindowStartSpace = startBubble;
				startSpace.BrigadierAnnoucement = Clip("brigadier_announce");
				startSpace.StartSpaceWaitDialog = 2f;
				break;
			case "auction":
				scr_space_auction auction = spaceObj.AddComponent<scr_space_auction>();
				auction.GameManager = manager;
				auction.UpgradeHouseDialog = upgradeObj;
				auction.StayHouseDialog = stayObj;
				auction.PurchaseBubbleWindow = purchaseBubble;
				auction.StayBubbleWindow = stayBubble;
				auctionSpaces.Add(spaceObj);
				break;
			case "event":
				scr_space_geteventcard eventSpace = spaceObj.AddComponent<scr_space_geteventcard>();
				eventSpace.GameManager = manager;
				eventSpace.EventCardDeck = eventDeck;
				eventSpace.EventCardDialog = getEventObj;
				eventSpace.EventCardBubbleWindow = eventBubble;
				break;
			case "action":
				scr_space_getactioncard actionSpace = spaceObj.AddComponent<scr_space_getactioncard>();
				actionSpace.GameManager = manager;
				actionSpace.ActionCardDeck = actionDeck;
				actionSpace.ActionCardDialog = getActionObj;
				actionSpace.ActionCardBubbleWindow = actionBubble;
				break;
			// Covers the "empty" entries and any other kind.
			default:
				spaceObj.AddComponent<scr_space_empty>();
				break;
			}
		}

		// Businesses: each has an entrance on two neighbouring auction spaces, so each auction
		// space holds the entrances of two businesses.
		List<GameObject>[] spaceEntrances = new List<GameObject>[NumSpaces];
		for (int b = 0; b < BusinessNames.Length; b++) {
			GameObject houseObj = Make("Business" + (b + 1), stack);
			// The angle is b radians, not a share of a full turn. Business 1 (b = 0) sits at (0,
			// 0, 12) and business 2 at about (10.1, 0, 6.5). The seven businesses spread over
			// nearly one turn inside the ring of spaces.
			houseObj.transform.position = new Vector3(12f * (float)Math.Sin(b), 0f, 12f * (float)Math.Cos(b));
			scr_cs_auctionhouse house = houseObj.AddComponent<scr_cs_auctionhouse>();
			house.Name = BusinessNames[b];
			house.SpriteName = "business_" + (b + 1);
			house.AuctionHouseStack = stack;
			// Costs rise by 250 per business. For b = 0 the three costs are 1500, 1000 and 2000;
			// for b = 6 they are 3000, 2500 and 3500.
			house.LevelCosts = new int[] { 1500 + 250 * b, 1000 + 250 * b, 2000 + 250 * b };
			// Each level has a range of earnings. For b = 0 the ranges are (100, 300), (300, 600)
			// and (600, 1200); for b = 6 they are (250, 600), (450, 900) and (750, 1500).
			house.EarningRange = new Vector2[] {
				new Vector2(100f + 25f * b, 300f + 50f * b), new Vector2(300f + 25f * b, 600f + 50f * b), new Vector2(600f + 25f * b, 1200f + 50f * b)
			};
			house.AnchorMat = new Material[] { new Material("anchor_level_1"), new Material("anchor_level_2"), new Material("anchor_level_3") };
			house.Anchor = Make("Business" + (b + 1) + "Anchor", houseObj);
			house.Anchor.AddComponent<MeshRenderer>();
			scr_cs_meshexpander expander = house.Anchor.AddComponent<scr_cs_meshexpander>();
			expander.NormalScale = Vector3.one;
			expander.ExpandScale = new Vector3(1.5f, 1.5f, 1.5f);
			expander.ShrinkScale = new Vector3(0.8f, 0.8f, 0.8f);
			expander.ExpandTime = 0.3f;
			Make("Business" + (b + 1) + "Flag", house.Anchor).AddComponent<MeshRenderer>();
			// The anchor and its flag start hidden.
			house.Anchor.SetActiveRecursively(false);
			house.Entrances = new GameObject[2];
			for (int e = 0; e < 2; e++) {
				// Business b takes auction spaces b and b + 1, wrapping around. The last business
				// (b = 6, e = 1) wraps to index 0, which is space 1. So space 3, for example,
				// holds Business2Entrance1 and Business1Entrance2.
				GameObject spaceObj = auctionSpaces[(b + e) % auctionSpaces.Count];
				GameObject entranceObj = Make("Business" + (b + 1) + "Entrance" + (e + 1), spaceObj);
				entranceObj.transform.position = spaceObj.transform.position;
				entranceObj.AddComponent<MeshRenderer>();
				scr_cs_entrancecard entrance = entranceObj.AddComponent<scr_cs_entrancecard>();
				entrance.AuctionHouse = houseObj;
				entrance.BoardSpace = spaceObj;
				// Entrance price rises by 100 per business: 500 for the first business, 1100 for
				// the seventh.
				entrance.EntrancePrice = 500 + 100 * b;
				house.Entrances[e] = entranceObj;
				// Maps the auction space back to its ring index. Each list is created the first
				// time that space gets an entrance.
				int index = Array.IndexOf(spaces, spaceObj);
				if (spaceEntrances[index] == null) {
					spaceEntrances[index] = new List<GameObject>();
				}
				spaceEntrances[index].Add(entranceObj);
			}
		}
		// Overwrites Entrances only for spaces that got a list. Every other space keeps the empty
		// array set when the ring was built.
		for (int i = 0; i < NumSpaces; i++) {
			if (spaceEntrances[i] != null) {
				spaces[i].GetComponent<scr_cs_space>().Entrances = spaceEntrances[i].ToArray();
			}
		}

		// Players: four slots, asleep until a game starts
		manager.Players = Make("Players");
		// All four players are built under SleepingPlayers with their mesh and audio listener
		// turned off.
		manager.SleepingPlayers = Make("SleepingPlayers");
		manager.PlayerComponentList = new scr_cs_player[NumPlayers];
		for (int p = 0; p < NumPlayers; p++) {
			string name = "Player" + (p + 1);
			GameObject playerObj = Make(name, manager.SleepingPlayers);
			MeshRenderer mesh = playerObj.AddComponent<MeshRenderer>();
			mesh.material = new Material(name + "_material");
			mesh.enabled = false;
			Track(playerObj, LapTime);
			playerObj.AddComponent<scr_cs_navigator>().Speed = 4f;
			Audio(playerObj, Clip(name + "_footsteps"));
			scr_cs_player player = playerObj.AddComponent<scr_cs_player>();
			player.AudioListenerComp = playerObj.AddComponent<AudioListener>();
			player.AudioListenerComp.enabled = false;
			player.ActionCards = Make(name + "ActionCards", playerObj);
			player.ActiveCards = Make(name + "ActiveCards", playerObj);
			player.AuctionHouses = Make(name + "Businesses", playerObj);
			player.Name = PortraitNames[p];
			player.SpriteName = PortraitSprites[p];
			player.PlayerColor = PlayerColors[p];
			player.Controller = PlayerController.Human;
			// Each player starts with 10000; BankruptMinimum is 0. Every slot starts as a human
			// player.
			player.StartingCash = 10000f;
			player.BankruptMinimum = 0f;
			player.MaximumCardLevel = CardLevel.Level2;
			player.GameManager = manager;
			player.StartPhase = TurnState.Start;
			manager.PlayerComponentList[p] = player;

			// The player's behaviour is split across several modules on the same object. Each
			// module gets the player component and the shared objects it needs.
			scr_cs_mod_bankruptcy bankruptcy = playerObj.AddComponent<scr_cs_mod_bankruptcy>();
			bankruptcy.PlayerComponent = player;
			bankruptcy.ForcedSaleDialog = saleObj;
			bankruptcy.BankruptDialog = bankruptObj;
			bankruptcy.ForcedSaleBubbleWindow = saleBubble;
			bankruptcy.GameManager = manager;

			scr_cs_mod_mover mover = playerObj.AddComponent<scr_cs_mod_mover>();
			mover.PlayerComponent = player;
			mover.Spinner = spinnerObj;
			mover.PyramidPointer = Make(name + "Pointer");
			Make(name + "PointerCone", mover.PyramidPointer).AddComponent<MeshRenderer>();
			// Each player's pointer is a separate root object that starts hidden; it is not a
			// child of the player.
			mover.PyramidPointer.SetActiveRecursively(false);
			mover.PyramidElevation = 2f;
			mover.TimeOutTravel = 5f;
			mover.GameManager = manager;
			mover.FootStepSounds = Clips(name + "_step", 2);
			mover.HUD = hud;
			mover.MenuButton = menuButton;

			scr_cs_mod_cardmanager cards = playerObj.AddComponent<scr_cs_mod_cardmanager>();
			cards.PlayerComponent = player;
			cards.ActionCardSelectDialog = selectCardObj;
			cards.SelectOpponentDialog = selectPlayerObj;
			cards.UseCardBubbleWindow = useCardBubble;
			// Both fields point at the same bubble window.
			cards.CardApplyBubbleWindow = useCardBubble;
			cards.ActionCardList = player.ActionCards;
			cards.ActiveCardList = player.ActiveCards;
			cards.Spinner = spinnerObj;
			cards.GameManager = manager;
			cards.AIWaitBubbleDuration = 2f;
			cards.CameraTravelWaitTime = 0.5f;

			scr_cs_mod_brigadier brig = playerObj.AddComponent<scr_cs_mod_brigadier>();
			brig.PlayerComponent = player;
			brig.Brigadier = brigObj;
			brig.DeductMin = 100f;
			brig.DeductMax = 1000f;
			brig.BrigadierDialog = brigDialogObj;
			brig.BrigadierBubbleWindow = brigBubble;
			brig.AIWaitBubbleDuration = 2f;

			scr_cs_mod_spaceactivator activator = playerObj.AddComponent<scr_cs_mod_spaceactivator>();
			activator.PlayerComponent = player;
			activator.SpaceActivateDelay = 0.5f;

			scr_cs_mod_spinwheel wheel = playerObj.AddComponent<scr_cs_mod_spinwheel>();
			wheel.PlayerComponent = player;
			wheel.Spinner = spinnerObj;
			wheel.GameCamera = camera;
			wheel.ActionCardList = player.ActionCards;
			wheel.GameManager = manager;
			wheel.PullLeverClip = Clip("pull_lever");
			wheel.HUD = hud;
			wheel.AI_PreSpinDelay = 0.5f;
		}

		// The decks
		BuildDecks(manager, eventDeck, actionDeck, cardShow, sheetObj, cardSheet, startSpace, brigadier, spinner, spaces);

		// The new-game dialog, its intro and the welcome message
		GameObject newGameObj = Make("NewGameDialog");
		scr_cs_newgame newGame = newGameObj.AddComponent<scr_cs_newgame>();
		newGame.GameManager = manager;
		// Shares the same array object as manager.PlayerComponentList, not a copy. The portrait
		// arrays given below are likewise the static arrays themselves.
		newGame.Players = manager.PlayerComponentList;
		newGame.ProfileSpriteName = PortraitSprites;
		newGame.ProfileCharacterNames = PortraitNames;
		newGame.DialogSubtitle = Label("NewGameSubtitle", newGameObj);
		newGame.PlayerProfile = Sprite("Portrait", newGameObj);
		Button<scr_cs_newgame_profileprevious>("PortraitPrevious", newGameObj);
		Button<scr_cs_newgame_profilenext>("PortraitNext", newGameObj);
		newGame.NameField = Make("NameField", newGameObj).AddComponent<UIInput>();
		newGame.ColorField = Sprite("PlayerColour", newGameObj, "colour_swatch");
		GameObject kindObj = Make("PlayerKind", newGameObj);
		// Checkbox order is Human, Computer, NotPlaying.
		newGame.CheckBoxes = new UICheckbox[] {
			Make("Human", kindObj).AddComponent<UICheckbox>(),
			Make("Computer", kindObj).AddComponent<UICheckbox>(),
			Make("NotPlaying", kindObj).AddComponent<UICheckbox>()
		};
		// The back and next labels are children of their button objects.
		newGame.BackButtonText = Label("BackLabel", Button<scr_cs_newgame_playerprevious>("Back", newGameObj).gameObject);
		newGame.NextButtonText = Label("NextLabel", Button<scr_cs_newgame_playernext>("Next", newGameObj).gameObject);
		newGame.WarningBackground = Sprite<UISlicedSprite>("NewGameWarningBackground", newGameObj, "warning_background");
		newGame.WarningText = Label("NewGameWarningMessage", newGameObj);
		newGameObj.SetActiveRecursively(false);
		// The menu and the manager point at the same new-game dialog.
		menu.NewGameDialog = manager.NewGameDialog = newGame;

		GameObject welcomeObj = Make("WelcomeMessage");
		Label("WelcomeText", welcomeObj, Text("welcome.txt").text);
		scr_cs_welcome_message_button welcomeButton = Button<scr_cs_welcome_message_button>("WelcomeStart", welcomeObj);
		welcomeButton.HUD = hud;
		welcomeButton.GameManager = manager;
		welcomeObj.SetActiveRecursively(false);

		GameObject newIntroObj = Make("NewGameIntro");
		scr_cs_newgameintro newIntro = newIntroObj.AddComponent<scr_cs_newgameintro>();
		newIntro.Fader = Sprite<UIFilledSprite>("Fader", newIntroObj, "fader");
		newIntro.FadeInColor = new Color(0f, 0f, 0f, 1f);
		newIntro.FadeOutColor = new Color(0f, 0f, 0f, 0f);
		newIntro.GameLogo = Sprite("NewGameLogo", newIntroObj, "game_logo").gameObject;
		newIntro.GameManager = manager;
		newIntro.SpinnerComponent = spinner;
		newIntro.MainMenu = menuObj;
		newIntro.HUD = hud;
		newIntro.WelcomeMessage = welcomeObj;
		newIntroObj.SetActiveRecursively(false);
		manager.NewGameIntro = newIntro;
		// Both load and save dialogs share the one new-game intro.
		loadDialog.NewGameIntro = saveDialog.NewGameIntro = newIntro;

		return manager;
	}

	/// <summary>
	/// Builds one card under its deck. The help text comes from a file named after the card's type,
	/// so Card&lt;scr_ec_01&gt; reads Texts/help/scr_ec_01.txt and every card type used needs such
	/// a file. The sprite and sound names come from the card name, for example card_Windfall and
	/// Windfall_sound.
	/// </summary>
	static T Card<T>(GameObject deck, string name, CardType_enum type, string title, string subtitle, CardLevel level,
		scr_cs_gamemanager manager, scr_cs_cardshow cardShow) where T : scr_event_card, new() {
		GameObject obj = Make(name, deck);
		T card = obj.AddComponent<T>();
		Audio(obj, Clip(name + "_sound"));
		card.Name = title;
		card.SubTitle = subtitle;
		card.CardType = type;
		card.Level = level;
		card.SpriteName = "card_" + name;
		card.CardHelpText = Text("help/" + typeof(T).Name + ".txt");
		card.GameManager = manager;
		card.CardStack = deck;
		card.CardShowDialogComponent = cardShow;
		card.CardShowDuration = 2f;
		return card;
	}

	static void BuildDecks(scr_cs_gamemanager manager, GameObject eventDeck, GameObject actionDeck, scr_cs_cardshow cardShow,
		GameObject sheetObj, scr_cs_housesheet sheet, scr_space_start startSpace, scr_cs_brigadier brigadier,
		scr_cs_spinner spinner, GameObject[] spaces) {
		// Short names for the two card types used throughout the deck list.
		CardType_enum ev = CardType_enum.Event_Card;
		CardType_enum ac = CardType_enum.Action_Card;

		// Event cards are added to the event deck in the order listed.
		scr_ec_01 windfall = Card<scr_ec_01>(eventDeck, "Windfall", ev, "Windfall", "", CardLevel.Level0, manager, cardShow);
		windfall.Value = 500;
		windfall.SubTitlePrefix = "Collect $";
		scr_ec_02 jury = Card<scr_ec_02>(eventDeck, "JuryService", ev, "Jury Service", "", CardLevel.Level0, manager, cardShow);
		jury.NumMissTurns = 1;
		jury.SubTitlePrefix = "Miss ";
		jury.SubTitlePostfix = " turn";
		scr_ec_03 renovation = Card<scr_ec_03>(eventDeck, "Renovation", ev, "Renovation", "A free upgrade", CardLevel.Level1, manager, cardShow);
		renovation.AuctionHouseSheetDialog = sheetObj;
		renovation.HouseSheetComponent = sheet;
		renovation.UpgradeWaitDuration = 1f;
		scr_ec_05 fire = Card<scr_ec_05>(eventDeck, "Fire", ev, "Fire!", "Lose an upgrade", CardLevel.Level1, manager, cardShow);
		fire.AuctionHouseSheetDialog = sheetObj;
		fire.HouseSheetComponent = sheet;
		fire.UpgradeWaitDuration = 1f;
		scr_ec_06 festival = Card<scr_ec_06>(eventDeck, "Festival", ev, "Town Festival", "", CardLevel.Level0, manager, cardShow);
		festival.MinValue = 100f;
		festival.MaxValue = 500f;
		festival.SubTitlePrefix = "Everyone gets $";
		scr_ec_09 shortcut = Card<scr_ec_09>(eventDeck, "Shortcut", ev, "Shortcut", "", CardLevel.Level0, manager, cardShow);
		shortcut.FixedRoll = 6;
		shortcut.SubTitlePrefix = "Your next spin is ";
		scr_ec_10 dividend = Card<scr_ec_10>(eventDeck, "Dividend", ev, "Dividend", "A bonus for two turns", CardLevel.Level1, manager, cardShow);
		dividend.Bonus = 200f;
		dividend.NumTurns = 2;
		scr_ec_11 party = Card<scr_ec_11>(eventDeck, "Party", ev, "Throw a Party", "Pay every player $100", CardLevel.Level0, manager, cardShow);
		party.CashAmount = 100f;
		scr_ec_12 debt = Card<scr_ec_12>(eventDeck, "OldDebt", ev, "Old Debt Repaid", "", CardLevel.Level0, manager, cardShow);
		debt.TransferAmount = 200f;
		debt.SubTitlePrefix = "Collect $200 from ";
		// The subtitle names space 8 and the destination is spaces[8]. If the ring changes, both
		// must change together.
		scr_ec_20 train = Card<scr_ec_20>(eventDeck, "Train", ev, "Take the Train", "Go to space 8", CardLevel.Level0, manager, cardShow);
		train.Destination = spaces[8];

		// Action cards are built with one value set directly on the result where a card needs one.
		Card<scr_ac_01>(actionDeck, "Delay", ac, "Delay", "Miss a turn", CardLevel.Level0, manager, cardShow).NumMissTurns = 1;
		Card<scr_ac_02>(actionDeck, "Loaded", ac, "Loaded Reels", "Next spin is 1", CardLevel.Level0, manager, cardShow).FixedRoll = 1;
		scr_ac_04 bonus = Card<scr_ac_04>(actionDeck, "Bonus", ac, "Start Bonus", "A bigger start bonus", CardLevel.Level0, manager, cardShow);
		bonus.PercentBonus = 0.5f;
		// startSpace is null when the ring has no start space.
		bonus.StartSpaceComp = startSpace;
		Card<scr_ac_06>(actionDeck, "Escape", ac, "Escape", "Send the Brigadier away", CardLevel.Level1, manager, cardShow).BrigadierComponent = brigadier;
		scr_ac_07 sabotage = Card<scr_ac_07>(actionDeck, "Sabotage", ac, "Sabotage", "Take an upgrade", CardLevel.Level1, manager, cardShow);
		sabotage.AuctionHouseSheetDialog = sheetObj;
		sabotage.HouseSheetComponent = sheet;
		sabotage.UpgradeWaitDuration = 1f;
		Card<scr_ac_08>(actionDeck, "ExtraTurn", ac, "Extra Turn", "Play again", CardLevel.Level1, manager, cardShow);
		Card<scr_ac_09>(actionDeck, "Gamble", ac, "Gamble", "Choose Player", CardLevel.Level0, manager, cardShow);
		Card<scr_ac_10>(actionDeck, "Credit", ac, "Credit", "Choose Player", CardLevel.Level0, manager, cardShow).GameSpinner = spinner;
		Card<scr_ac_12>(actionDeck, "AllOrNothing", ac, "All or Nothing", "A 1 or a 6", CardLevel.Level0, manager, cardShow);
		Card<scr_ac_14>(actionDeck, "Teleport", ac, "Lost", "Go to a random space", CardLevel.Level0, manager, cardShow);
		// The subtitle names space 12 and the target is spaces[12]'s scr_cs_space, which
		// SpaceKinds marks as empty.
		Card<scr_ac_15>(actionDeck, "Detour", ac, "Detour", "Go to space 12", CardLevel.Level0, manager, cardShow).DestSpace = spaces[12].GetComponent<scr_cs_space>();
		Card<scr_ac_18>(actionDeck, "Taxes", ac, "Taxes", "Pay $1,000", CardLevel.Level1, manager, cardShow).AmountToTransfer = 1000f;
		Card<scr_ac_19>(actionDeck, "Robbery", ac, "Robbery", "Lose $1,000", CardLevel.Level1, manager, cardShow).AmountToReduce = 1000f;
		Card<scr_ac_20>(actionDeck, "Swap", ac, "Swap", "Swap places", CardLevel.Level0, manager, cardShow);
	}
}
