/*
 * In the pre-roll phase, moves AmountToTransfer from the owner's cash to PlayerToReceive, then
 * shows the card dialog. ActivateCard sets the receiver to the owner. The receiver is a public
 * field, and its name is saved with the card and looked up again on load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class scr_ac_18 : scr_event_card
{
	public scr_cs_player PlayerToReceive;
	public float AmountToTransfer = 1000;
	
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
		// The receiver starts as the owner. With no other receiver, the debit and credit below
		// cancel out: 1000 goes out and 1000 comes back.
		PlayerToReceive = PlayerComponent;
	}
	
	public IEnumerator UpdateCard()
	{
		if(PlayerComponent.TurnProgress == TurnState.PreRoll && PlayerComponent.State <= PlayerState.IsWaiting)
		{
			GameManager.GameCamera.MoveToObject(PlayerComponent.transform, GameManager.GameCamera.PlayerDistance, GameManager.GameCamera.PlayerHeight);
			// The debit comes before the credit, and both calls use the same reason text.
			PlayerComponent.SetCash(PlayerComponent.cash - AmountToTransfer, "Unfortunate Events");
			PlayerToReceive.SetCash(PlayerToReceive.cash + AmountToTransfer, "Unfortunate Events");
		
			CardShowDialogComponent.ActiveCard = this;
			CardShowDialogComponent.ShowDialog();
			yield return new WaitForSeconds(CardShowDuration);
			CardShowDialogComponent.gameObject.SetActiveRecursively(false);
		}
		NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
	}
	
	public void CardDisconnect()
	{
		if(PlayerComponent.TurnProgress != TurnState.PreRoll || PlayerComponent.State > PlayerState.IsWaiting)
		    return;
		ShouldDisconnect = true;
	}
	
	public void CheckCardUsage()
	{
		CanUse = true;
	}
	
	void ScoreCard()
	{
		CardScore = AIRemoveUpgrade;
		// Recommends a random player other than the owner, drawing again until the GameObject
		// names differ.
		RecommendedPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();
		while(RecommendedPlayer.gameObject.name == PlayerComponent.gameObject.name)
				RecommendedPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();
	}
	
	public void UseCard()
	{
	}
	
	public void Reset()
	{
		PlayerComponent = null;
		PlayerToReceive = null;
		ShouldDisconnect = true;
	}
	
	public void BuildSaveState()
	{
		CardSaveState.ObjectName = gameObject.name;
		CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;
		CardSaveState.ShouldDisconnect = ShouldDisconnect;
		CardSaveState.CanUse = CanUse;
		// An unset receiver is saved as an empty name.
		CardSaveState.PlayerName = PlayerToReceive ? PlayerToReceive.name : string.Empty;
	}
	
	public void LoadSaveState()
	{
		PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();
		ShouldDisconnect = CardSaveState.ShouldDisconnect;
		CanUse = CardSaveState.CanUse;
		// The receiver is found by GameObject name, and its player component is read from that
		// object.
		PlayerToReceive = GameObject.Find(CardSaveState.PlayerName).GetComponent<scr_cs_player>();
	}
}
