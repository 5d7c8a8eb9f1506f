using UnityEngine;

/// <summary>
/// Shows the current player as winner with a random text; the game manager must have them as
/// current player.
/// </summary>
public class scr_cs_showwinner : MonoBehaviour
{
    //The text items to show
    public TextAsset[] TextVars;
    //Reference to the game manager
    public scr_cs_gamemanager GameManager;
    //The text desc
    public UILabel WinDesc;
    //The player image
    public UISprite PlayerProfile;
    //Title of the dialog
    public UILabel DialogTitle;
    //Reference to the announcer clip
    public AudioClip WinnerAnnoucement;
    //Reference to the HUD
    public scr_cs_hud HUD;
    //Ref to the current player
    scr_cs_player PlayerComponent;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    //Show the dialog
    public void ShowDialog()
    {
        //Get the player component
        PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();

        //Show the text
        WinDesc.text = TextVars[Random.Range(0, TextVars.Length)].text;
        //Replace the keywords
        WinDesc.text = WinDesc.text.Replace("<PlayerName>", PlayerComponent.Name);

        //Show the player profile
        PlayerProfile.spriteName = PlayerComponent.SpriteName;

        //Show the dialog profile
        DialogTitle.text = PlayerComponent.Name + " is the Winner!";

        //Show the dialog
        gameObject.SetActiveRecursively(true);

        //Play the winner clip
        audio.clip = WinnerAnnoucement;
        audio.Play();

        //Hide the HUD
        HUD.ShowHUD(false);
        //Stop input
        GameManager.InputEnabled = false;
    }

    //End the game
    public void ConfirmWin()
    {
        //Hide this dialog
        gameObject.SetActiveRecursively(false);

        //Renable input
        GameManager.InputEnabled = true;

        //Show the main menu
        GameManager.ShowMainMenu(MainMenuState.IsNew);
    }
}
