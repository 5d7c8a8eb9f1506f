using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists the current player's usable action cards to pick one before choosing a target.
/// </summary>
public class scr_cs_selectactioncard : MonoBehaviour
{
    //Ref to the game manager
    public scr_cs_gamemanager GameManager;
    public GameObject LeftArrow;
    public GameObject RightArrow;
    //The card title
    public UILabel CardTitle;
    //The sub title
    public UILabel CardSubtitle;
    //The image to use
    public UISprite CardProfile;
    //Reference to the selectplayer dialog
    public scr_cs_selectplayer SelectPlayerDialogComponent;
    //Reference to the announcer audio clip
    public AudioClip SelectCardAnnoucement;
    //Reference to the help node
    public GameObject HelpNode;
    //Help label
    public UILabel HelpLabel;
    //Ref to the player's component
    scr_cs_player PlayerComponent;
    //List of action cards
    List<scr_event_card> ActionCards;
    //The curent card showing
    int CardIndex = 0;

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
        //Get the player component
        PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();

        //Get the list of action cards
        if (ActionCards == null)
            ActionCards = new List<scr_event_card>();

        // Cleared on every opening so cards from an earlier turn are not kept.
        ActionCards.Clear();

        //Enable this dialog
        gameObject.SetActiveRecursively(true);
        //Hide the help node
        HelpNode.SetActiveRecursively(false);

        //Free the camera
        GameManager.GameCamera.CameraFree();

        //Loop through the player's action cards and add to dialog
        for (int i = 0; i < PlayerComponent.ActionCards.transform.childCount; i++)
        {
            //Get the event card
            scr_event_card EvCard = PlayerComponent.ActionCards.transform.GetChild(i).GetComponent<scr_event_card>();
            
            //Add it to the list
            if (EvCard.CanUse)
                ActionCards.Add(EvCard);
        }

        // Arrows are hidden for zero or one card but never shown again here, so they stay off on
        // later openings.
        if (ActionCards.Count <= 1)
        {
            LeftArrow.SetActiveRecursively(false);
            RightArrow.SetActiveRecursively(false);
        }
        //Set the current card
        CardIndex = 0;

        //Show the card
        ShowCard(CardIndex);

        //Play the clip
        audio.clip = SelectCardAnnoucement;
        audio.Play();
    }
    //Shows a specific card
    void ShowCard(int Index)
    {
        //Show the text
        CardTitle.text = "[F6FC4E]" + ActionCards[Index].Name;
        CardSubtitle.text = ActionCards[Index].SubTitle;

        //Show the image
        CardProfile.spriteName = ActionCards[Index].SpriteName;

        //Set the help text
        HelpLabel.text = ActionCards[Index].CardHelpText.text;
    }

    //Shows the next card
    public void NextPage()
    {
        // Wraps both ways; with no usable cards the index would be out of range.
        CardIndex++;
        if (CardIndex >= ActionCards.Count)
            CardIndex = 0;

        ShowCard(CardIndex);
    }
    //Shows the prevoius card
    public void PreviousPage()
    {
        CardIndex--;
        if (CardIndex < 0)
            CardIndex = ActionCards.Count - 1;

        ShowCard(CardIndex);
    }

    //Passes off card to the player selection dialog
    public void Select()
    {
        //Pass the selected card
        SelectPlayerDialogComponent.SelectedActionCard = ActionCards[CardIndex].gameObject;
        
        //Hide this dialog
        gameObject.SetActiveRecursively(false);

        //Reenable the GameManager input
        GameManager.InputEnabled = true;

        //Show the select player dialog
        SelectPlayerDialogComponent.ShowDialog();
    }
}
