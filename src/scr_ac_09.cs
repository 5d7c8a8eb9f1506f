/*
 * In the pre-roll phase, applies a random cash gain or loss to the owner and shows the amount on
 * the card dialog. It then sets ShouldEndTurn. MinRange and MaxRange bound the amount. The
 * subtitle is rewritten for the dialog and set back once the dialog closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class scr_ac_09 : scr_event_card
{
	public int MinRange = -2000;
	public int MaxRange = 2000;
	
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
		if(PlayerComponent.TurnProgress == TurnState.PreRoll)
		{
			GameManager.GameCamera.MoveToObject(PlayerComponent.transform, GameManager.GameCamera.PlayerDistance, GameManager.GameCamera.PlayerHeight);
			
			// Integer Random.Range excludes the upper bound, so the defaults give -2000 to 1999.
			int GambleResult = UnityEngine.Random.Range(MinRange, MaxRange);
			PlayerComponent.SetCash(PlayerComponent.cash + GambleResult, "Unfortunate Events");
			
			// A negative result is shown as a loss without its sign. For example, -750 reads "You
			// lose" followed by 750, and 1500 reads "You win" followed by 1,500 in a culture that
			// groups by comma.
			if(GambleResult < 0)
			{
				this.SubTitle = "You lose: [FBD53B]$[FFFFFF]" + string.Format("{0:#,###0}", Mathf.Abs(GambleResult));
			}else
			{
				this.SubTitle = "You win: [FBD53B]$[FFFFFF]" + string.Format("{0:#,###0}", GambleResult);
			}
		
			CardShowDialogComponent.ActiveCard = this;
			CardShowDialogComponent.ShowDialog();
			yield return new WaitForSeconds(CardShowDuration);
			CardShowDialogComponent.gameObject.SetActiveRecursively(false);
			// Restored after the dialog closes, so the next showing of this card starts from the
			// same text.
			this.SubTitle = "Choose Player";
						
			PlayerComponent.ShouldEndTurn = true;
		}
		NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
	}
	
	public void CardDisconnect()
	{
		// Unlike the upgrade card, this keeps the card connected for any state past IsWaiting.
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
		CardScore = AIStartSpaceBonusScore;
		// Any player may be recommended, the owner included, through a uniformly random child
		// index.
		RecommendedPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();
	}
	
	public void UseCard()
	{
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
