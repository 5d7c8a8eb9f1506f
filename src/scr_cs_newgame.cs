using UnityEngine;

/// <summary>
/// Walks through each player slot in turn to set name, portrait, controller and whether the slot is
/// used.
/// </summary>
public class scr_cs_newgame : MonoBehaviour
{
	//The name of the sprite to use
	public string[] ProfileSpriteName;
    //The name of the corresponding character
    public string[] ProfileCharacterNames;
	//Reference to the game manager
	public scr_cs_gamemanager GameManager;
	//Players
	public scr_cs_player[] Players;
	//The sprite that shows the player's profile photo
	public UISprite PlayerProfile;
	//The typed in name of the player
	public UIInput NameField;
	//The color of the player
	public UISprite ColorField;
	//Checkboxes
	public UICheckbox[] CheckBoxes;
    //The dialog subtitle
    public UILabel DialogSubtitle;
    //The back button text
    public UILabel BackButtonText;
    //The next button text
    public UILabel NextButtonText;
    //The warning window background
    public UISlicedSprite WarningBackground;
    //The warning window text
    public UILabel WarningText;
    //The human warning
    public string HumanWarning = "Must have at least 1 human player";
    //The lack of players warning
    public string LackPlayerWarning = "Must have at least 2 players";
    //Who's being set up
    private int PlayerIndex = 0;
    //Points to the sprite index
    int ProfileSpriteIndex = 0;
 
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
        //Hide warning labels
        if (Input.anyKeyDown || Input.GetMouseButtonDown(0))
        {
            // Any key or left click dismisses a validation warning.
            WarningBackground.gameObject.SetActiveRecursively(false);
            WarningText.gameObject.SetActiveRecursively(false);
        }
	}

	//Show the dialog
	public void ShowDialog()
	{
        //Show the dialog
        gameObject.SetActiveRecursively(true);

		//Disable input for the game
		GameManager.InputEnabled = false;

        //Hide warning labels
        WarningBackground.gameObject.SetActiveRecursively(false);
        WarningText.gameObject.SetActiveRecursively(false);


		//Start with the first player
		PlayerIndex = 0;

        //The current sprite to show
        ProfileSpriteIndex = 0;

		//Show the first player
		ShowPlayer(PlayerIndex);
	}

	//Show a player to the player, based on index
	public void ShowPlayer(int Index)
	{
		PlayerIndex = Index;
		ShowPlayer(Players[PlayerIndex]);
	}
	//Setup the dialog to show a specific player
	public void ShowPlayer(scr_cs_player Player)
	{
		//Make sure we're valid
		if (!Player)
			return;

		//Show the player's sprite profile
		PlayerProfile.spriteName = Player.SpriteName;
		// A sprite not in the profile list maps to index 0, so cycling then starts from the first
		// portrait.
		ProfileSpriteIndex = GetSpriteIndexFromName(PlayerProfile.spriteName);
		//Show the player's color
		ColorField.color = Player.PlayerColor;
		//Show the player's name
		NameField.text = Player.Name;
        //Update the dialog title
        DialogSubtitle.text = "Player " + (PlayerIndex + 1) + ", tell us about yourself";

        //Update button names
        BackButtonText.text = "Back";
        NextButtonText.text = "Next";
        // The first page turns Back into Cancel and the last turns Next into Play; with one player
        // both apply.
        if (PlayerIndex <= 0)
            BackButtonText.text = "Cancel";
        if (PlayerIndex >= Players.Length - 1)
            NextButtonText.text = "Play";


        //Reset the checkboxes
        for (int i = 0; i < CheckBoxes.Length; i++)
            CheckBoxes[i].isChecked = false;

        // Removed players show only the third checkbox; the controller checkboxes stay clear.
        if (Player.State >= PlayerState.IsRemoved)
        {
            // Checkbox order is fixed: 0 human, 1 computer, 2 removed.
            CheckBoxes[2].isChecked = true;
            return;
        }


		//Set the player's controller
		if (Player.Controller == PlayerController.Human)
			CheckBoxes[0].isChecked = true;
		else
			CheckBoxes[1].isChecked = true;
	}
	//Sets the player's controller properties
	public void SetPlayerProperties(scr_cs_player Player)
	{
		//Set the player's name
		Player.Name = NameField.text;
		//Set the player's image
		Player.SpriteName = PlayerProfile.spriteName;
		//Set the player's controller
		Player.Controller = PlayerController.Human;
		//set the player state
		Player.State = PlayerState.IsWaiting;

		// Human and IsWaiting are the defaults, so with no box checked the slot becomes an active
		// human.
		if(CheckBoxes[1].isChecked)
			Player.Controller = PlayerController.AI;
		if (CheckBoxes[2].isChecked)
			Player.State = PlayerState.IsRemoved;
	}

	//Shows the next page
	public void Next()
	{
		// The current page is saved before moving on, so edits survive going back and forward.
		SetPlayerProperties(Players[PlayerIndex]);

		PlayerIndex++;

		//Is this the last player?
		if (PlayerIndex >= Players.Length)
		{
			//Stay on the last player
			PlayerIndex = Players.Length - 1;			

			//Count the active players
			int ActivePlayers = 0,HumanPlayers = 0;
			for (int i = 0; i < Players.Length; i++)
			{
				if (Players[i].State != PlayerState.IsRemoved)
				{
					ActivePlayers++;
					if(Players[i].Controller == PlayerController.Human)
						HumanPlayers++;
				}
			}

			// Humans are checked before the total, so e.g. two computer players and no human shows
			// the human warning.
			if (HumanPlayers < 1)
			{
                WarningBackground.gameObject.SetActiveRecursively(true);
                WarningText.gameObject.SetActiveRecursively(true);
                WarningText.text = HumanWarning; 
				return;
			}

			if (ActivePlayers < 2)
			{
                WarningBackground.gameObject.SetActiveRecursively(true);
                WarningText.gameObject.SetActiveRecursively(true);
                WarningText.text = LackPlayerWarning; 
				return; 
			}

			//Hide the dialog
			gameObject.SetActiveRecursively(false);
			//Show the game
			GameManager.InputEnabled = true;
			//Start the new game
            NotificationCentre.PostNotification(this, "OnNewGamePrepare");
            // The game is started by notification; this dialog does not start it itself.
            return;
		}


		ShowPlayer(Players[PlayerIndex]);
	}
	//Shows the previous page
	public void Previous()
	{
		PlayerIndex--;
		//Are we at the beginning or cancel
		if (PlayerIndex < 0)
		{
			//Cancel the dialog and return to main menu
			gameObject.SetActiveRecursively(false);
            // Reuses the load/save cancel notification so the main menu shows itself again.
            NotificationCentre.PostNotification(this, "OnLoadSaveCancel");
			return;
		}


		ShowPlayer(Players[PlayerIndex]);
	}

    #region Profile functions
    //Cycles through profile images
    public void NextProfile()
    {
        ProfileSpriteIndex++;
        //See if we're at the end
        if (ProfileSpriteIndex >= ProfileSpriteName.Length)
        {
            //Start at the beginning
            ProfileSpriteIndex = 0;
        }

        //Get the sprite name and set the name field
        PlayerProfile.spriteName = ProfileSpriteName[ProfileSpriteIndex];
        // Picking a portrait overwrites the typed name with that character's name; both arrays
        // must be the same length.
        NameField.text = ProfileCharacterNames[ProfileSpriteIndex];
    }
    //Cycles through profile images
    public void PreviousProfile()
    {
        ProfileSpriteIndex--;
        //See if we're at the beginning
        if (ProfileSpriteIndex < 0)
        {
            // Wraps around: with 5 portraits, stepping back from 0 gives 4.
            ProfileSpriteIndex = ProfileSpriteName.Length - 1;
        }

        //Get the sprite name and set the name field
        PlayerProfile.spriteName = ProfileSpriteName[ProfileSpriteIndex];
        NameField.text = ProfileCharacterNames[ProfileSpriteIndex];
    }
    //Returns the index of the sprite
    int GetSpriteIndexFromName(string SpriteName)
    {
        //Loop through the sprite names
        for (int SpriteIndex = 0; SpriteIndex < ProfileSpriteName.Length; SpriteIndex++)
        {
            //Is it a match?
            if (SpriteName == ProfileSpriteName[SpriteIndex])
                return SpriteIndex;//Break the loop
        }
        // 0 on no match keeps the index valid for the cycling functions.
        return 0;
    }
    #endregion
}
