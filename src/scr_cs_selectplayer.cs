using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lets the player pick which player an action card is played on, removed players excluded.
/// </summary>
public class scr_cs_selectplayer : MonoBehaviour
{
    //Ref to the game manager
    public scr_cs_gamemanager GameManager;
    //The arrows bounding the node
    public GameObject LeftArrow;
    public GameObject RightArrow;
    //The image of the player to use
    public UISprite PlayerProfile;
    //The name of the player
    public UILabel PlayerName;
    //Reference to the currently selected card
    public GameObject SelectedActionCard;
    //Reference to the AnnoucnerClip
    public AudioClip SelectPlayerAnnoucement;
    //List of player components
    List<scr_cs_player> PlayerList;
    //Index of the player dialog currently showing
    int PlayerIndex = 0;

    // Use this for initialization
    void Start ()
    {
    }
	// Update is called once per frame
	void Update ()
    {
    }

    //Shows the dialog
    public void ShowDialog()
    {
        //Get a list of players
        if (PlayerList == null)
            PlayerList = new List<scr_cs_player>();
        // Rebuilt each opening so players removed since last time drop out.
        PlayerList.Clear();
        //Loop through the components
        for (int ObjIndex = 0; ObjIndex < GameManager.Players.transform.childCount; ObjIndex++)
        {
            //Get the player Comp
            scr_cs_player PlayerComponent = GameManager.Players.transform.GetChild(ObjIndex).GetComponent<scr_cs_player>();

            //Make sure it's valid
            if (PlayerComponent.State >= PlayerState.IsRemoved)
                continue;

            //Add the player component to the list
            PlayerList.Add(PlayerComponent);
        }

        //Start from the top of the list
        PlayerIndex = 0;

        //Show the dialog
        gameObject.SetActiveRecursively(true);

        //Is there only one player left?
        if (PlayerList.Count <= 1)
        {
            // Arrows hide with one target or none; showing the dialog above turns them back on
            // otherwise.
            LeftArrow.SetActiveRecursively(false);
            RightArrow.SetActiveRecursively(false);
        }

        //Show the player
        ShowPlayer(PlayerIndex);
        
        //Hide the GameManager input
        GameManager.InputEnabled = false;

        //move the mian camera to the position of the current player
        GameManager.GameCamera.MoveToObject(GameManager.CurrentPlayer.transform, 
            GameManager.GameCamera.PlayerDistance, 
            GameManager.GameCamera.PlayerHeight);

        //Play the clip
        audio.clip = SelectPlayerAnnoucement;
        audio.Play();
    }
    //Shows a specific player
    public void ShowPlayer(int Index)
    {
        //Show the image
        PlayerProfile.spriteName = PlayerList[Index].SpriteName;
        //Show the name
        PlayerName.text = PlayerList[Index].Name;
    }

    //Shows the next player
    public void NextPage()
    {
        // Wraps at both ends: with 3 targets, next from 2 gives 0.
        PlayerIndex++;
        if (PlayerIndex >= PlayerList.Count)
            PlayerIndex = 0;

        ShowPlayer(PlayerIndex);
    }
    //Shows the previous player
    public void PreviousPage()
    {
        PlayerIndex--;
        if (PlayerIndex < 0)
            PlayerIndex = PlayerList.Count - 1;

        ShowPlayer(PlayerIndex);
    }

    //The player has been selected
    public void Select()
    {
        //Get the event card component
        scr_event_card EvCard = SelectedActionCard.GetComponent<scr_event_card>();

        //Get the mod manager
        scr_cs_mod_cardmanager ModManager = PlayerList[PlayerIndex].gameObject.GetComponent<scr_cs_mod_cardmanager>();

        //Parent the card to the active list
        SelectedActionCard.transform.parent = ModManager.ActiveCardList.transform;

        //Set the player
        EvCard.PlayerComponent = PlayerList[PlayerIndex];
       
        //Tell the card to do it's job
        SelectedActionCard.SendMessage("UseCard");

        //Update the active cards
        NotificationCentre.PostNotification(this, "OnActionCardChange");

        //Renable input
        GameManager.InputEnabled = true;

        //Hide this dialog
        gameObject.SetActiveRecursively(false);

        //Go on to the next phase
        NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
    }
}
