/*
 * Moves the owner to a randomly chosen board space when the card is used. UpdateCard does nothing
 * but post OnCardPhaseComplete, and CardDisconnect always releases the card. The move happens in
 * UseCard, which places the owner by setting its animation to the chosen space's normalized time.
 */
using UnityEngine;
using System;

public class scr_ac_14 : scr_event_card
{
	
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
		// Any child of Spaces can be chosen, including the owner's current space.
		scr_cs_space NewSpace = GameManager.Spaces.transform.GetChild(UnityEngine.Random.Range(0,GameManager.Spaces.transform.GetChildCount())).GetComponent<scr_cs_space>();
		// Position comes from sampling the path animation at the space's point, not from a
		// transform.
		PlayerComponent.animation["Take 001"].normalizedTime = NewSpace.NormalizedTime;
		PlayerComponent.CurrentSpace = NewSpace.gameObject;
		
		PlayerComponent.GetComponent<MeshRenderer>().enabled = true;
		// Stop comes before Play so the sound restarts from the beginning if it is still playing.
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
