using UnityEngine;
using System.Collections;

public class scr_cs_mainmenu : MonoBehaviour
{
    //The main HUD
    public scr_cs_hud HUD;
    //Reference to the Sliced background color animation
    public scr_cs_coloranimate SlicedSpriteBackground;
    //The backing for the main menu
    public GameObject MainMenu;
    //How long to wait before showing menu
    public float MenuShowDelay = 1.0f;
    //How long to wait before playing 'bye'
    public float DelayBye = .5f;
    //How long to wait before quitting
    public float DelayQuit = 2.0f;
    //State of the main menu
    public MainMenuState State;
    //Reference to the cancel button
    public UIButton CancelButton;
    //Reference to the save button
    public UIButton SaveButton;
    //Reference to the NewGame dialog
    public scr_cs_newgame NewGameDialog;
    //Reference to the load dialog
    public scr_cs_loadsavedialog LoadDialog;
    //Reference to the save dialog
    public scr_cs_loadsavedialog SaveDialog;
    //Reference to the credits dialog
    public GameObject CreditsDialog;
    //Reference to the rules dialog
    public scr_cs_rules RulesDialog;
    //Reference to the bye-bye clip
    public AudioClip ByeClip;
    //Reference to the welcome audio clip
    public AudioClip WelcomeClip;
    //Reference to the game manager
    public scr_cs_gamemanager GameManager;
    //Reference to the warning window
    public GameObject WarningWindow;
    //Reference to the Quit Warning Window
    public GameObject WarningQuitGame;
    //The buttons on the new game warning dialog
    public UIButton[] DialogButtons;

    // Use this for initialization
    void Start()
    {
        // The three handlers below are reached by notification name, so renaming any of them
        // silently stops it being called.
        NotificationCentre.AddObserver(this, "OnLoadSaveCancel");
        NotificationCentre.AddObserver(this, "OnLoadSaveComplete");
        NotificationCentre.AddObserver(this, "OnNewGameComplete");
    }

    // Update is called once per frame
    void Update()
    {
    }

    //Shows a dialog
    public IEnumerator ShowDialog(MainMenuState MenuState = MainMenuState.IsNew)
    {
        //Disable input for the game
        GameManager.InputEnabled = false;
        //Hide the HUD
        HUD.ShowHUD(false);
        //Update the menu state
        State = MenuState;
        //Enable the dialog
        gameObject.SetActiveRecursively(true);
        //Hide menus for now
        ShowMenu(false);
        //Show the background
        SlicedSpriteBackground.StartColorAnimate(false);
        //Wait a bit
        yield return new WaitForSeconds(MenuShowDelay);
        //Show the menu
        ShowMenu(true);
    }
    //Shows or hides the main menu
    public void ShowMenu(bool Show = true)
    {
        //Disable/enable the menu
        MainMenu.SetActiveRecursively(Show);
        
        //Disable the warning window
        ShowWarning(false);
        // Both warnings are closed here so that reopening or hiding the menu never leaves a modal
        // warning up with the dialog buttons still dimmed.
        ShowQuitWarning(false);

        // Hiding skips the save button setup, which is only refreshed when the menu is shown.
        if (!Show)
            return;

        //We're just starting, disable save
        if(State == MainMenuState.IsNew)
        {
            //Hide and disable the cancel button
            CancelButton.gameObject.SetActiveRecursively(false);

            //Disable and dim save
            SaveButton.enabled = false;
            // Every button component is switched off, not just the UIButton, because the scale,
            // offset, sound and click relay would otherwise still react to a dimmed save.
            SaveButton.UpdateColor(false, true);
            SaveButton.GetComponent<UIButtonScale>().enabled = false;
            SaveButton.GetComponent<scr_cs_menubutton>().enabled = false;
            SaveButton.GetComponent<UIButtonOffset>().enabled = false;
            SaveButton.GetComponent<UIButtonSound>().enabled = false;
        }
        else
        {
            //Enable and brighten save
            SaveButton.enabled = true;
            SaveButton.UpdateColor(true, true);
            SaveButton.GetComponent<UIButtonScale>().enabled = true;
            SaveButton.GetComponent<scr_cs_menubutton>().enabled = true;
            SaveButton.GetComponent<UIButtonOffset>().enabled = true;
            SaveButton.GetComponent<UIButtonSound>().enabled = true;
        }
    }

    //Shows or hides the new game warning window
    public void ShowWarning(bool Show)
    {
        WarningWindow.SetActiveRecursively(Show);

        //Disable menu items;
        for (int i = 0; i < DialogButtons.Length; i++)
        {
            DialogButtons[i].enabled = !Show;
            DialogButtons[i].UpdateColor(!Show, true);
            DialogButtons[i].GetComponent<UIButtonScale>().enabled = !Show;
            DialogButtons[i].GetComponent<scr_cs_menubutton>().enabled = !Show;
            DialogButtons[i].GetComponent<UIButtonOffset>().enabled = !Show;
            DialogButtons[i].GetComponent<UIButtonSound>().enabled = !Show;
        }
    }
    //Shows or hides the quit game window
    public void ShowQuitWarning(bool Show)
    {
        WarningQuitGame.SetActiveRecursively(Show);

        //Disable menu items;
        for (int i = 0; i < DialogButtons.Length; i++)
        {
            DialogButtons[i].enabled = !Show;
            DialogButtons[i].UpdateColor(!Show, true);
            DialogButtons[i].GetComponent<UIButtonScale>().enabled = !Show;
            DialogButtons[i].GetComponent<scr_cs_menubutton>().enabled = !Show;
            DialogButtons[i].GetComponent<UIButtonOffset>().enabled = !Show;
            DialogButtons[i].GetComponent<UIButtonSound>().enabled = !Show;
        }
    }

    //Hides the dialog and returns to the game
    public IEnumerator HideDialog()
    {
        //Hide the menu
        ShowMenu(false);
        //Hide the background
        SlicedSpriteBackground.StartColorAnimate(true);
        //Wait a bit before hiding the dialog
        yield return new WaitForSeconds(MenuShowDelay);
        //Hide the dialog
        gameObject.SetActiveRecursively(false);
        //Show the HUD
        HUD.ShowHUD(true);
        // The HUD main menu button is switched on on its own after ShowHUD.
        HUD.MainMenuButton.gameObject.SetActiveRecursively(true);
        //Enable input for the game
        GameManager.InputEnabled = true;
        //Set the gamestate to playing
        GameManager.State = GameState.IsOnPlaying;
    }

    #region Show Sub Dialogs
    //Shows the load dialog
    public void ShowLoad()
    {
        //Hide the dialog
        ShowMenu(false);
        //Show the load dialog
        LoadDialog.ShowDialog();
    }
    //Shows the save dialog
    public void ShowSave()
    {
        //Hide the dialog
        ShowMenu(false);
        //Show the save dialog
        SaveDialog.ShowDialog();
    }
    //Shows the new game dialog
    public void ShowNewGame()
    {
        //If we're in the game, ask first
        if (State == MainMenuState.IsInGame)
        {
            // Starting over mid game needs confirmation; ConfirmCancelGame sets the state to IsNew
            // and calls back here.
            ShowWarning(true);
            return;
        }

        //Hide the menu
        ShowMenu(false);

        //Reset the game to default
        GameManager.Reset();

        //Show the new game dialog
        NewGameDialog.ShowDialog();
    }
    //Shows the credits dialog
    public void ShowCredits()
    {
        ShowMenu(false);
        CreditsDialog.SetActiveRecursively(true);
    }
    //Shows the rules dionalog
    public void ShowRules()
    {
        ShowMenu(false);
        RulesDialog.ShowDialog();
    }
    #endregion

    //Cancels a game already in progress and shows new game
    public void ConfirmCancelGame()
    {
        // Must be set before ShowNewGame, or it would just show the warning again.
        State = MainMenuState.IsNew;

        //Reset the main camera
        GameManager.GameCamera.SetCamStartPos();

        //Stop the game audio
        GameManager.SetEnvironmentAudio(false);

        //Show the new game dialog
        ShowNewGame();
    }

    //Quits the game
    public void ConfirmQuitGame()
    {
        // Runs as a coroutine so the goodbye clip can play before the application quits.
        StartCoroutine(ExitGame());
    }

    //Hides the cancel warning dialog
    public void ExitCancelGame()
    {
        ShowMenu(true);
    }

    //Closes the credits dialog
    public void CloseCredits()
    {
        CreditsDialog.SetActiveRecursively(false);
        ShowMenu(true);
    }

    //Restores menu when load/save cancelled
    public void OnLoadSaveCancel()
    {
        ShowMenu(true);
    }

    //Hides the menu when saned or loaded
    public void OnLoadSaveComplete()
    {
        // Load, save and a finished new game all close the menu and return to play through the
        // same fade out.
        StartCoroutine(HideDialog());
    }

    //Begins the game
    public void OnNewGameComplete()
    {
        StartCoroutine(HideDialog());
    }

    //Asks user to confirm quiting the game
    public void QuitGame()
    {
        ShowQuitWarning(true);
    }

    //Quits the game
    public IEnumerator ExitGame()
    {
        //Hide the menu
        ShowMenu(false);
        //Wait a bit
        yield return new WaitForSeconds(DelayBye);
        //Play clip
        audio.clip = ByeClip;
        audio.Play();
        //Wait a bit
        yield return new WaitForSeconds(DelayQuit);
        //Quit
        Application.Quit();
    }
}
