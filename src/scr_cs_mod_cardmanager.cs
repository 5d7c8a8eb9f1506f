using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Main Card Player Controller
public class scr_cs_mod_cardmanager : MonoBehaviour 
{
	public scr_cs_player PlayerComponent;
	public GameObject ActionCardSelectDialog;
	public GameObject SelectOpponentDialog;
	public GameObject UseCardBubbleWindow;
	public GameObject CardApplyBubbleWindow;
	public GameObject ActionCardList;
	public GameObject ActiveCardList;
	public GameObject Spinner;
    public scr_cs_gamemanager GameManager;
	private bool Active;
	private int CardIndex;
	private scr_cs_selectactioncard SelectActionCardDialogComponent;
	private scr_cs_spinner SpinnerComponent;
	private CardProcessLevel CurrentCardProcess;
	public float AIWaitBubbleDuration = 4.0f;
	private scr_cs_bubblewindow UseCardBubbleWindowComponent;
	public float CameraTravelWaitTime = 1.0f;

	/// <summary>
	/// The modifier starts disabled and only runs once ApplyModifier turns it on;
	/// OnCardPhaseComplete is registered here so card scripts can hand control back.
	/// </summary>
	protected void Start()
	{
		SelectActionCardDialogComponent = this.ActionCardSelectDialog.GetComponent<scr_cs_selectactioncard>();
		SpinnerComponent = this.Spinner.GetComponent<scr_cs_spinner>();
		UseCardBubbleWindowComponent = this.UseCardBubbleWindow.GetComponent<scr_cs_bubblewindow>();

		this.enabled = false;
		NotificationCentre.AddObserver(this, "OnCardPhaseComplete");
	}

	// Update is called once per frame
	void Update ()
	{
		//If we are not on our turn, get off
		if( this.PlayerComponent.State != PlayerState.IsActiveModifier )
			return;

		//Check if the user has been modified, or is in the process of being modified.
		//If not active, kill our self
		if( this.PlayerComponent.ActiveModifier && Active == false )
			return;

		//If we have already been run... go back to just processing the the card task
		if( Active != false )
			return;

		//Player is Master modifier
		this.Active = true;
		// Claiming ActiveModifier makes every other modifier on this player return early from its
		// Update until DeactivateModifier clears it.
		this.PlayerComponent.ActiveModifier = this;

		ProcessNextCard();
	}	

	protected void ApplyModifier()
	{
		//Tell User we are being modified
		this.PlayerComponent.NumActiveModifiers ++;
		//Turn us on
		this.enabled = true;
		ResetModifier();
	}

	/// <summary>
	/// Called at the start of each turn and from ApplyModifier; restarts the card walk at index 0
	/// in the event-card phase.
	/// </summary>
	protected void ResetModifier()
	{
		this.Active = false;
		this.CardIndex = 0;
		this.CurrentCardProcess = CardProcessLevel.EventCards;
	}

	protected void DeactivateModifier()
	{
		//Turn us off
		this.enabled = false;
		//Tell User that an operation is completed
		this.PlayerComponent.NumActiveModifiers --;
		this.PlayerComponent.ActiveModifier = null;
		this.Active = false;

		//Deactivate all the cards we had affected
		if( this.ActiveCardList.transform.childCount > 0 )
		{
			// Cards are told to disconnect before being reparented, so each card sees its old
			// parent list during CardDisconnect.
			this.ActiveCardList.BroadcastMessage("CardDisconnect");

			// Children are copied to an array first because reparenting inside the loop would
			// shrink childCount and shift indices.
			scr_event_card[] AffectedCards = new scr_event_card[this.ActiveCardList.transform.childCount];
			//Move our cards into the deck list for next use

			//Get the cards
			for( int i = 0; i < this.ActiveCardList.transform.childCount; i ++ )
			{
				AffectedCards[i] = this.ActiveCardList.transform.GetChild(i).GetComponent<scr_event_card>();
			}

			//Move cards to thier stack.
			for( int j = 0; j < AffectedCards.Length; j ++ )
			{
				//Don't disconnect the card if we don't have to
				if( ! AffectedCards[j].ShouldDisconnect ) 
				{
					// Cards that should stay attached keep their place in ActiveCardList for the
					// next turn.
					continue;
				}
				AffectedCards[j].transform.parent = AffectedCards[j].CardStack.transform;
				AffectedCards[j].ShouldDisconnect = false;
			} 
		}

	}

	/// <summary>
	/// Walks ActiveCardList one card per call; each card's completion posts OnCardPhaseComplete,
	/// which calls back here until the list is exhausted, then the action-card phase starts.
	/// </summary>
	private void ProcessNextCard()
	{
		if( (this.CardIndex >= this.ActiveCardList.transform.childCount) || (this.ActiveCardList.transform.childCount <= 0) )
		{
			ProcessUseCard();
		}
		else
		{
			GameObject CurrentCard = this.ActiveCardList.transform.GetChild(this.CardIndex).gameObject;
			// Advanced before sending UpdateCard so a card that completes synchronously moves on
			// to the next index rather than repeating itself.
			this.CardIndex ++;
			CurrentCard.SendMessage("UpdateCard");
		}
	}

	//Card Modifier Managers will call this when they are done Processing cards.
	private void OnCardPhaseComplete()
	{
		// Every manager hears each card's completion, so only the running one takes it.
		if( this.Active == false )
			return;

		// Once in the action-card phase a completion ends the modifier; in the event-card phase it
		// continues to the next card.
		if( this.CurrentCardProcess == CardProcessLevel.ActionCards )
			DeactivateModifier();
		else
		{
			ProcessNextCard();
		}
	}

	private void ProcessUseCard()
	{
		// Switched before the dialog or AI runs so the next OnCardPhaseComplete ends the modifier
		// instead of reprocessing cards.
		this.CurrentCardProcess = CardProcessLevel.ActionCards;

		//Determine if we want to use a card, and if possible
		//If a human, allow them to pick a card to use.
		//A card can be used only when the spin lands on the action-card result.
		if( this.PlayerComponent.TurnProgress == TurnState.OnMove && this.SpinnerComponent.Result >= scr_cs_spinner.SPINNER_MAX_ROLL )
		{
			if( this.PlayerComponent.Controller == PlayerController.Human )
				this.SelectActionCardDialogComponent.ShowDialog();
			else
			{
				StartCoroutine(AI_UseCard());
			}
		}
		else
		{
			DeactivateModifier();
		}
	}

	/// <summary>
	/// Picks the usable card with the highest CardScore; ties keep the earlier card. With no usable
	/// card the modifier ends and no card is played.
	/// </summary>
	private IEnumerator AI_UseCard()
	{
		//Score the cards
		this.PlayerComponent.ActionCards.BroadcastMessage("ScoreCard");
		scr_event_card Card = null;

		//Loop through all the cards and determine which we should use.
		for(int i = 0; i < this.PlayerComponent.ActionCards.transform.childCount; i ++)
		{
			scr_event_card TmpCard = this.PlayerComponent.ActionCards.transform.GetChild(i).GetComponent<scr_event_card>();
			if( Card == null )
			{
				//Make sure can use card
				if( TmpCard.CanUse )
					Card = TmpCard;
			}
			else if( TmpCard.CardScore > Card.CardScore && TmpCard.CanUse )
				Card = TmpCard;
		}

		if( Card == null )
		{
			DeactivateModifier();
			yield break;
		}

		//Get the card mod component
		scr_cs_mod_cardmanager CardModComponent = Card.RecommendedPlayer.gameObject.GetComponent<scr_cs_mod_cardmanager>();

		//Move the card to the actionlist of the player we are applying it to
		Card.transform.parent = CardModComponent.ActiveCardList.transform;
		//Update the card information to indicate who is using it.
		Card.PlayerComponent = Card.RecommendedPlayer;

		//Set card in motion
		Card.SendMessage("UseCard");
		//Notify the system that the active card changed
		NotificationCentre.PostNotification(this, "OnActionCardChange");

		//Inform UI of card usage
		this.UseCardBubbleWindowComponent.FollowObject = this.PlayerComponent.gameObject;
		this.UseCardBubbleWindowComponent.ProfileSprite.spriteName = Card.SpriteName;
		this.UseCardBubbleWindowComponent.BubbleLabel.text = this.PlayerComponent.Name + "\n[E5C74C]Uses Card\n[FFFFFF]" + Card.Name + "\n[E5C74C]On\n[FFFFFF]" + Card.RecommendedPlayer.Name;

        //Move camera to the player
        this.GameManager.GameCamera.MoveToObject(PlayerComponent.transform, GameManager.GameCamera.PlayerDistance,GameManager.GameCamera.PlayerHeight);
        
        //Wait for camera to get to the player
        yield return new WaitForSeconds(this.CameraTravelWaitTime);
        
		this.UseCardBubbleWindowComponent.ShowWindowManual();

		//Wait for user to read it
		yield return new WaitForSeconds(this.AIWaitBubbleDuration);

		this.UseCardBubbleWindowComponent.gameObject.SetActiveRecursively(false);

		// Ends the modifier directly rather than waiting for OnCardPhaseComplete, unless a Reset
		// already has.
		if( Active != false )
			DeactivateModifier();
	}

	/// <summary>
	/// Forces the modifier off only if it is mid-run, so NumActiveModifiers is not decremented
	/// twice.
	/// </summary>
	public void Reset()
	{
		if( Active != false )
		{
			DeactivateModifier();
		}
	}
}
