using UnityEngine;

/// <summary>
/// Space that draws a random chance event card the current player's level allows and applies it.
/// </summary>
public class scr_space_geteventcard : MonoBehaviour {

	/*** PACKAGES ***********************************************/
	private scr_cs_geteventcard EventCardDialogComponent;
	private scr_cs_bubblewindow EventCardBubbleWindowComponent;
	

	/**** VARIABLES*/
	/*public variables*/
	public GameObject EventCardDeck;
	public scr_cs_player PlayerComponent;
	public GameObject SelectedCard;

	public GameObject EventCardDialog;
	public GameObject EventCardBubbleWindow;
	public scr_cs_gamemanager GameManager;


	// Use this for initialization
	void Start () {
		EventCardDialogComponent = EventCardDialog.GetComponent<scr_cs_geteventcard>();
		EventCardBubbleWindowComponent = EventCardBubbleWindow.GetComponent<scr_cs_bubblewindow>();
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/*** 1. ACTIVATE SPACE */
	private void ActivateSpace(){
		
		// Unlike the action space, there is no empty-deck check, so the deck must hold at least
		// one card.
		PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
		// Get Event Card
		SelectCardFromDeck();
		// Activate the Card
		SelectedCard.SendMessage("ActivateCard");
		// Who is activating it?
		if(PlayerComponent.Controller == PlayerController.Human){
			ShowEventCardDialog();
		}
		else{
			ShowEventBubbleWindow();
		}
	}
	
	/*** 2. SELECT CARD */
	private void SelectCardFromDeck() {
		SelectedCard = null; // Reset the Space vars
		//Get the number of Cards in the deck
		int l = EventCardDeck.transform.childCount;
		
		//Cycle through all the EventCards untill one is selected
		bool match = false;
		// A card is accepted only if its level fits and, after CheckCardUsage runs, it reports
		// CanUse; if no card passes both, the loop never exits.
		while( match == false ) {
			//Grab the next card
			SelectedCard = EventCardDeck.transform.GetChild( Random.Range(0,l) ).gameObject;
			scr_event_card EventCard = SelectedCard.GetComponent<scr_event_card>();
			
			//Check Card Level : If it is under the Player's level, we can use the card
			if(EventCard.Level <= PlayerComponent.MaximumCardLevel){
				// SendMessage runs synchronously, so CanUse is updated before the next line reads
				// it.
				SelectedCard.SendMessage("CheckCardUsage");
				if(EventCard.CanUse) match = true;
			}
		}
	}
	
	/*** 3. SHOW DIALOGS */
	private void ShowEventCardDialog(){
		// Give the Event Card Dialog the data it needs
		EventCardDialogComponent.EventCard = SelectedCard.gameObject;
		// Show the Dialog Window
		EventCardDialogComponent.ShowDialog();
	}
	
	private void ShowEventBubbleWindow(){
		scr_event_card EventCard = SelectedCard.GetComponent<scr_event_card>();
		EventCardBubbleWindowComponent.FollowObject = GameManager.CurrentPlayer;
		EventCardBubbleWindowComponent.ProfileSprite.spriteName = EventCard.SpriteName;
		// The bubble shows the card's SubTitle, not its Name as action cards do.
		EventCardBubbleWindowComponent.BubbleLabel.text = PlayerComponent.Name+"\n[E5C74C]Gets\n[FFFFFF]Chance Event\n[E5C74C]"+EventCard.SubTitle;

		StartCoroutine(EventCardBubbleWindowComponent.ShowWindow());
	}

	
}
