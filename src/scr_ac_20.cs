/*
 * Action card that remembers the player who activated it and, in UseCard, swaps board spaces
 * between that remembered player and PlayerComponent. For each of the two players it sets
 * CurrentSpace, sets the "Take 001" clip time from the space's NormalizedTime, and re-enables the
 * MeshRenderer. ActivateCard points both references at the same player, so the swap only changes
 * anything if PlayerComponent is later reassigned. UpdateCard only posts phase completion, and
 * CardDisconnect marks the card for removal on its first call.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class scr_ac_20 : scr_event_card
{
	/// <summary>
	/// The player who activated the card. It is saved under PlayerName and looked up again by that
	/// name on load.
	/// </summary>
	private scr_cs_player OrigPlayer; 
	
	private void Start() 
    {
		CardSaveState = new SaveState_Card();
	}
	
	private void Update() 
    {
	}
	
	public void ActivateCard()
    {
		ShouldDisconnect = false;
		PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
		scr_cs_mod_cardmanager CardManager = PlayerComponent.GetComponent<scr_cs_mod_cardmanager>();
		this.transform.parent = CardManager.ActionCardList.transform;
		OrigPlayer = PlayerComponent;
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

	private void ScoreCard()
	{
		// The AI weight for this card is the inherited AIMissTurnScore. The target pick below
		// redraws until it differs from the holder by object name.
		CardScore = AIMissTurnScore;
		RecommendedPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();

		while (RecommendedPlayer.gameObject.name == PlayerComponent.gameObject.name)
		{
			RecommendedPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();
		}
	}

	public void UseCard()
    {
		// Both spaces are read before either player is changed, so the second player's assignment
		// does not pick up the first player's new space.
		scr_cs_space NewSpace = OrigPlayer.CurrentSpace.GetComponent<scr_cs_space>();
		scr_cs_space OrigSpace = PlayerComponent.CurrentSpace.GetComponent<scr_cs_space>();
		
		// The clip time and CurrentSpace are set together so that each player's animation position
		// matches the space it now holds.
		OrigPlayer.animation["Take 001"].normalizedTime = OrigSpace.NormalizedTime;
		OrigPlayer.CurrentSpace = OrigSpace.gameObject;
		OrigPlayer.GetComponent<MeshRenderer>().enabled = true;
		
		PlayerComponent.animation["Take 001"].normalizedTime = NewSpace.NormalizedTime;
		PlayerComponent.CurrentSpace = NewSpace.gameObject;
		PlayerComponent.GetComponent<MeshRenderer>().enabled = true;
	}
	
	public void Reset()
    {
		PlayerComponent = null;
		OrigPlayer = null;
		ShouldDisconnect = true;
	}
	
	public void BuildSaveState()
    {
		CardSaveState.ObjectName = this.gameObject.name;
		CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;
		CardSaveState.ShouldDisconnect = this.ShouldDisconnect;
		CardSaveState.CanUse = this.CanUse;
		// A Unity object tests false when it is null or destroyed, so a missing remembered player
		// is saved as an empty name.
		CardSaveState.PlayerName = (OrigPlayer) ? OrigPlayer.name : string.Empty;
	}
	
	public void LoadSaveState()
    {
		PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();
		ShouldDisconnect = CardSaveState.ShouldDisconnect;
		CanUse = CardSaveState.CanUse;
		// Restores the remembered player separately from the owner, by the name saved in
		// PlayerName.
		OrigPlayer = GameObject.Find(CardSaveState.PlayerName).GetComponent<scr_cs_player>();
	}
}
