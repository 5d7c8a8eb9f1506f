using UnityEngine;

/// <summary>
/// Space that hands the current player a random action card when landed on; reached by message,
/// since ActivateSpace is private.
/// </summary>
public class scr_space_getactioncard : MonoBehaviour {

	/*** PACKAGES & COMPONENTS  *********************************/
	private scr_cs_getactioncard ActionCardDialogComponent;
	private scr_cs_bubblewindow ActionCardBubbleWindowComponent;
	/**** VARIABLES*/

	/*public variables*/
	public GameObject ActionCardDeck;
	public scr_cs_player PlayerComponent;
	public GameObject SelectedCard;
	public scr_cs_gamemanager GameManager;
	public GameObject ActionCardDialog;
	
	public GameObject ActionCardBubbleWindow;


	// Use this for initialization
	void Start () {
		// Import the components
		ActionCardDialogComponent = ActionCardDialog.GetComponent<scr_cs_getactioncard>();
		ActionCardBubbleWindowComponent = ActionCardBubbleWindow.GetComponent<scr_cs_bubblewindow>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	
	/*** 1. ACTIVATE SPACE */
	private void ActivateSpace(){
		PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
		// A card is drawn only while the hand is below MaxActionCards; the second test also lets
		// an empty hand draw when MaxActionCards is zero or less.
		if(PlayerComponent.ActionCards.transform.childCount< PlayerComponent.MaxActionCards ||
		   PlayerComponent.ActionCards.transform.childCount <= 0){
			SelectCardFromDeck();
			// An empty deck leaves SelectedCard null, so the space completes at once instead of
			// activating a card.
			if(!SelectedCard){
				NotificationCentre.PostNotification( this, "OnSpaceComplete" );
				return;
			}
			
			// The space itself does not post OnSpaceComplete on this path.
			SelectedCard.SendMessage("ActivateCard");
			NotificationCentre.PostNotification( this, "OnActionCardChange" );
					
			if(PlayerComponent.Controller == PlayerController.Human){
				ShowActionCardDialog();
			}
			else {
				ShowActionBubbleWindow();
			}
		}
		else{
			NotificationCentre.PostNotification( this, "OnSpaceComplete" );
		}
	}
	
	
	
	
	/***** 2. SELECT CARD */
	private void SelectCardFromDeck() {
		SelectedCard = null;
		// Number of cards to pick from; Random.Range with ints excludes the upper bound, so
		// indices run 0 to l-1.
		int l = ActionCardDeck.transform.childCount;
		
		//Exit function if there are no cards in the deck
		if(l <= 0) return;
		
		//Cycle through all the EventCards untill one is selected
		bool match = false;
		// Loops until a card with Level at or below the player's MaximumCardLevel turns up; with
		// no such card in the deck this never ends.
		while( match == false ) {
			//Grab the next card
			SelectedCard = ActionCardDeck.transform.GetChild( Random.Range(0,l) ).gameObject;
			scr_event_card ActionCard = SelectedCard.GetComponent<scr_event_card>();
			
			//Check Card Level : If it is under the Player's level, we can use the card
			if(ActionCard.Level <= PlayerComponent.MaximumCardLevel){
				match = true;
			}
		}
	}
	
	/*** 3. SHOW DIALOGS */
	private void ShowActionCardDialog(){
		// Give the Action Card Dialog the data it needs
		ActionCardDialogComponent.ActionCard = SelectedCard.gameObject;
		// Show the Dialog Window
		ActionCardDialogComponent.ShowDialog();
	}

	private void ShowActionBubbleWindow(){
		scr_event_card ActionCard = SelectedCard.GetComponent<scr_event_card>();
		ActionCardBubbleWindowComponent.FollowObject = GameManager.CurrentPlayer;
		ActionCardBubbleWindowComponent.ProfileSprite.spriteName = ActionCard.SpriteName;
		// The bracketed hex codes are NGUI colour tags that recolour the text after them.
		ActionCardBubbleWindowComponent.BubbleLabel.text = PlayerComponent.Name+"\n[E5C74C]Gets\n[FFFFFF]Action Card\n[E5C74C]"+ActionCard.Name;
		
		// ShowWindow is a coroutine, so it only runs when passed to StartCoroutine.
		StartCoroutine(ActionCardBubbleWindowComponent.ShowWindow());
	}
}
