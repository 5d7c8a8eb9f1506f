using UnityEngine;
using System.Collections;

/// <summary>
/// Start space: landing completes at once; passing pays cash, shows a bubble and may release the
/// Brigadier.
/// </summary>
public class scr_space_start : MonoBehaviour {
	
	/*** PACKAGES & COMPONENTS  *********************************/
	public scr_cs_gamemanager GameManager; // The GameManager
	private scr_cs_player PlayerComponent;

	/*** VARIABLES **********************************************/
	public float StartSpaceCash= 2000f;
	public float StartAmmendedCash= 2000f;
	public float StartSpaceWaitDialog= 4f;
	public GameObject BubbleWindowStartSpace;
	public AudioClip BrigadierAnnoucement;
	private scr_cs_bubblewindow BubbleWindowStartSpaceComponent;
	private scr_cs_brigadier BrigadierComponent;
	public int StartSpacePassesTotal = 2;


	// Use this for initialization
	void Start () {
		
		// Registers for OnNavigateSpaceChange from the notification centre.
		NotificationCentre.AddObserver(this,"OnNavigateSpaceChange");
		BubbleWindowStartSpaceComponent = BubbleWindowStartSpace.GetComponent<scr_cs_bubblewindow>();
		BrigadierComponent = GameManager.Brigadier.GetComponent<scr_cs_brigadier>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/*** 1. ACTIVATE SPACE */
	private void ActivateSpace(){
		// Start space complete
		NotificationCentre.PostNotification( this, "OnSpaceComplete" );
	}


	

	/*** 10. PLAYER PASSES START SPACE */
	public IEnumerator SpaceChange() {
		
		// Increase the Start Space Passes
		PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
		// Incremented before ShowBrigadier so the current pass counts toward the release
		// threshold.
		PlayerComponent.StartSpacePasses++;
		ShowBrigadier();
			
		//Increase the Players cash
		PlayerComponent.SetCash(PlayerComponent.cash + StartSpaceCash, "Start Space");
		// The bubble shows StartAmmendedCash, reset here to the base payout before the
		// OnStartSpace notification.
		StartAmmendedCash = StartSpaceCash;
		NotificationCentre.PostNotification( this, "OnStartSpace" );	

		// Bubble Window
			BubbleWindowStartSpaceComponent.FollowObject = PlayerComponent.gameObject;
			BubbleWindowStartSpaceComponent.ProfileSprite.spriteName = PlayerComponent.SpriteName;
			BubbleWindowStartSpaceComponent.BubbleLabel.text = 
				"[E5C74C]Pass Start Space\n\n[FFFFFF]"+PlayerComponent.Name+
					"\n[E5C74C]Receives\n"+"+[FBD53B]$[FFFFFF]"+string.Format("{0:#,###0}",StartAmmendedCash);
		// The window is closed manually below after the wait, not by itself.
		BubbleWindowStartSpaceComponent.ShowWindowManual();

		// Switch a Player State for the Timer
		PlayerState PreviousState = PlayerComponent.State;
		// The player sits in IsActiveIdle while the bubble is shown and gets the earlier state
		// back afterwards.
		PlayerComponent.State = PlayerState.IsActiveIdle;

		// Give the player a second to read
		yield return new WaitForSeconds(StartSpaceWaitDialog);

		// Deactive the dialog
		BubbleWindowStartSpaceComponent.gameObject.SetActiveRecursively(false);
		
		// Switch back to previous state
		PlayerComponent.State = PreviousState;

	}
	
	/********************************************/
	/*** 11. Pass Start Space >> Brigadier ***/
	/*******************************************/
	public void ShowBrigadier(){
		
		// See if they are all ready set
		if(GameManager.Brigadier.active) return;
		
		// Cycle through the players
		for(int p=0; p < GameManager.Players.transform.childCount; p++){
			// Every player, not only the current one, must have passed StartSpacePassesTotal
			// times; with the default 2, one player at 1 pass blocks release.
			scr_cs_player BriPlayer = GameManager.Players.transform.GetChild(p).GetComponent<scr_cs_player>();
			// All players needs to pass a few times
			if(BriPlayer.StartSpacePasses < StartSpacePassesTotal) return;
		}
			
		// Activate the Brigadier
		BrigadierComponent.gameObject.SetActiveRecursively(true);
		// The Brigadier starts chasing whoever triggered the release.
		BrigadierComponent.SetChaseObject(GameManager.CurrentPlayer);
		ParticleSystem particle = BrigadierComponent.Particles.GetComponent<ParticleSystem>();
		particle.Play();
		audio.clip = BrigadierAnnoucement;
		audio.Play();
	}
	
}
