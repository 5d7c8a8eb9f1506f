/*
 * Moves the owner to the fixed DestSpace when the card is used. It works like the random-move
 * card, but the target is set on the component. UpdateCard only posts OnCardPhaseComplete and
 * CardDisconnect releases at once, so the whole effect lives in UseCard.
 */
using UnityEngine;
using System;

public class scr_ac_15 : scr_event_card
{
	/// <summary>
	/// This must be assigned before UseCard runs, because this class reads it but never sets it.
	/// </summary>
	public scr_cs_space DestSpace;
	
	// Use this for initialization
	void Start ()
	{
		CardSaveState = new SaveState_Card();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void ActivateCard()
	{
		ShouldDisconnect = false;
		
		PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
		scr_cs_mod_cardmanager CardManager = PlayerComponent.GetComponent<scr_cs_mod_cardmanager>();
		transform.parent = CardManager.ActionCardList.transform;
	}
	
	public void UpdateCard()
	{
		NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
	}
	
	public void CardDisconnect()
	{
		ShouldDisconnect = true;
	}
	
	public void CheckCardUsage()
	{
		CanUse = true;
	}
	
	void ScoreCard()
	{
		CardScore = AIStartSpaceBonusScore;
		RecommendedPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();
		while(RecommendedPlayer.gameObject.name == PlayerComponent.gameObject.name)
				RecommendedPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();
	}
	
	public void UseCard()
	{
		// The owner is placed by sampling the animation at the space's normalized time, and
		// CurrentSpace is set to match that space.
		PlayerComponent.animation["Take 001"].normalizedTime = DestSpace.NormalizedTime;
		PlayerComponent.CurrentSpace = DestSpace.gameObject;
	
		PlayerComponent.GetComponent<MeshRenderer>().enabled = true;
		// Stop then Play restarts the sound even if it is mid-play.
		audio.Stop();
		audio.Play();	
	}
	
	public void Reset()
	{
		PlayerComponent = null;
		ShouldDisconnect = true;
	}
	
	public void BuildSaveState()
	{
		CardSaveState.ObjectName = gameObject.name;
		CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;
		CardSaveState.ShouldDisconnect = ShouldDisconnect;
		CardSaveState.CanUse = CanUse;
	}
	
	public void LoadSaveState()
	{
		PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();
		ShouldDisconnect = CardSaveState.ShouldDisconnect;
		CanUse = CardSaveState.CanUse;
	}
}
