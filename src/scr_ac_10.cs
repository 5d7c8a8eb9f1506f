/*
 * After the roll, pays the owner AmountToCredit for each point of the spinner result, shows the
 * amount and sets ShouldEndTurn. HasSpun records that a payout happened. CardDisconnect waits for
 * HasSpun and clears it, so the card releases only after a payout. The flag is saved with the
 * card.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class scr_ac_10 : scr_event_card
{
	public scr_cs_spinner GameSpinner;
	private bool HasSpun;
	public int AmountToCredit = 300;
	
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
	
	public IEnumerator UpdateCard()
	{
		if(PlayerComponent.TurnProgress == TurnState.PostRoll)
		{
			// A result at or above SPINNER_MAX_ROLL pays nothing and leaves HasSpun false, so the
			// card stays attached.
			if(GameSpinner.Result < scr_cs_spinner.SPINNER_MAX_ROLL)
			{
				GameManager.GameCamera.MoveToObject(PlayerComponent.transform, GameManager.GameCamera.PlayerDistance, GameManager.GameCamera.PlayerHeight);
				HasSpun = true;
				// Example: a result of 4 with the default 300 credits 1200. A negative
				// AmountToCredit turns the same result into a loss of 1200.
				int TotalCredit = GameSpinner.Result * AmountToCredit;
				PlayerComponent.SetCash(PlayerComponent.cash + TotalCredit, "Unfortunate Events");
				
				if(TotalCredit < 0)
				{
					this.SubTitle = "You lose: [FBD53B]$[FFFFFF]" + string.Format("{0:#,###0}", Mathf.Abs(TotalCredit));
				}else
				{
					this.SubTitle = "You Win: [FBD53B]$[FFFFFF]" + string.Format("{0:#,###0}", TotalCredit);
				}
				
				CardShowDialogComponent.ActiveCard = this;
				CardShowDialogComponent.ShowDialog();
				yield return new WaitForSeconds(CardShowDuration);
				CardShowDialogComponent.gameObject.SetActiveRecursively(false);
				this.SubTitle = "Choose Player";
				
				PlayerComponent.ShouldEndTurn = true;
			}
		}
		NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
	}
	
	public void CardDisconnect()
	{
		// The card releases only in the post-roll phase, at IsWaiting or below, after a payout.
		// Clearing HasSpun first readies it for its next use.
		if(PlayerComponent.TurnProgress != TurnState.PostRoll || PlayerComponent.State > PlayerState.IsWaiting || !HasSpun)
		    return;
			
		HasSpun = false;
		ShouldDisconnect = true;
	}
	
	public void CheckCardUsage()
	{
		CanUse = true;
	}
	
	void ScoreCard()
	{
		CardScore = AIStartSpaceBonusScore;
		// A negative AmountToCredit makes the card a penalty, so a random other player is
		// recommended. Otherwise the owner is recommended.
		if(AmountToCredit < 0)
		{
			RecommendedPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();
			while(RecommendedPlayer.gameObject.name == PlayerComponent.gameObject.name)
				RecommendedPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();
		}
		else	
			RecommendedPlayer = PlayerComponent;
		
	}
	
	public void UseCard()
	{
		HasSpun = false;
	}
	
	public void Reset()
	{
		PlayerComponent = null;
		HasSpun = false;
		ShouldDisconnect = true;
	}
	
	public void BuildSaveState()
	{
		CardSaveState.ObjectName = gameObject.name;
		CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;
		CardSaveState.ShouldDisconnect = ShouldDisconnect;
		CardSaveState.CanUse = CanUse;
		CardSaveState.BoolValue = HasSpun;
	}
	
	public void LoadSaveState()
	{
		PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();
		ShouldDisconnect = CardSaveState.ShouldDisconnect;
		CanUse = CardSaveState.CanUse;
		HasSpun = CardSaveState.BoolValue;
	}
}
