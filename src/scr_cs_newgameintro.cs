using UnityEngine;
using System.Collections;

/// <summary>
/// Fades to the logo, moves the camera behind it, then fades back and either welcomes new players
/// or loads a save.
/// </summary>
public class scr_cs_newgameintro : MonoBehaviour
{
    //The fader
    public UIFilledSprite Fader;
    //The fader color at fade in
    public Color FadeInColor;
    //The fader color at fade out
    public Color FadeOutColor;
    //The total time to fade in/out
    public float TotalFadeTime = 1.0f;
    //The game logo
    public GameObject GameLogo;
    //Reference to the game manager
    public scr_cs_gamemanager GameManager;
    //Reference to the spinner component
    public scr_cs_spinner SpinnerComponent;
    //The main menu
    public GameObject MainMenu;
    //Ref to the HUD
    public scr_cs_hud HUD;
    //The welcome message
    public GameObject WelcomeMessage;
    //How long to leave logo on before moving on
    public float LogoTime = 2.0f;
    //Reference to the file to load
    public string FileToLoad = string.Empty;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    //Plays the new game intro
    public IEnumerator PlayNewGameIntro(IntroMode Mode = IntroMode.NewGame)
    {
        //Activate the dialog and unplug input
        gameObject.SetActiveRecursively(true);
        // The logo stays hidden until the first fade ends.
        GameLogo.gameObject.SetActiveRecursively(false);
        GameManager.InputEnabled = false;

        //Set the fader to the opaque state
        Fader.color = FadeOutColor;

        //Record the start and cur times
        float StartTime = Time.time;
        // Starting at 0 makes the loop run at least once; the last frame may pass a ratio slightly
        // above 1, which Lerp clamps.
        float CurTime = 0.0f;

        //Loop until we're done
        while (CurTime <= TotalFadeTime)
        {
            //Update the time
            CurTime = Time.time - StartTime;

            //Lerp the fader
            Fader.color = Color.Lerp(FadeOutColor, FadeInColor, CurTime / TotalFadeTime);

            //Wait a frame
            yield return null;
        }

        //Show the logo
        GameLogo.gameObject.SetActiveRecursively(true);
        
        //Reset the game cam
        GameManager.GameCamera.ResetCamera();
        //Move the camera to the corner
        GameManager.GameCamera.MoveToObject(SpinnerComponent.CameraAnchor.transform,
            GameManager.GameCamera.SpinnerDistance,
            GameManager.GameCamera.SpinnerHeight);

        //Wait a bit to show the logo
        yield return new WaitForSeconds(LogoTime);

        //Hide the logo and the main menu
        GameLogo.gameObject.SetActiveRecursively(false);
        // The main menu is hidden while the screen is covered, so its removal is not seen.
        MainMenu.gameObject.SetActiveRecursively(false);

        //Loop until we're done
        StartTime = Time.time;
        CurTime = 0.0f;
        while (CurTime <= TotalFadeTime)
        {
            //Update the time
            CurTime = Time.time - StartTime;

            //Lerp the fader
            Fader.color = Color.Lerp(FadeInColor, FadeOutColor, CurTime / TotalFadeTime);

            //Wait a frame
            yield return null;
        }

        // For a new game, input stays off here and the welcome message takes over.
        if (Mode == IntroMode.NewGame)
        {
            //Show the welcome message
            WelcomeMessage.gameObject.SetActiveRecursively(true);
        }
        else if (Mode == IntroMode.RestoreGame)
        {
            //Load the file file
            GameManager.LoadGame(FileToLoad);
            //Show the HUD
            HUD.ShowHUD(true);
            // Loading happens after the fade, with input back on only once the save is applied.
            HUD.MainMenuButton.gameObject.SetActiveRecursively(true);
            //Let input happen
            GameManager.InputEnabled = true;
        }
    }
}
