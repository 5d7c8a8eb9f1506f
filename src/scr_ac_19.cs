/*
 * Action card that, once activated, sits in the holder's action card list and charges the holder a
 * fixed sum on a pre-roll update. After charging, it shows the card dialog for a set time and then
 * signals that its card phase is done. ActivateCard has to run first, because it binds
 * PlayerComponent, which UpdateCard, CardDisconnect, ScoreCard and BuildSaveState all read.
 * CardDisconnect uses the same pre-roll, still-in-play test that gates the charge. The save
 * methods store and restore the owner by object name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class scr_ac_19 : scr_event_card
{
	/// <summary>
	/// Sum subtracted from the holder's cash. The subtitle prints its absolute value, so the
	/// default of 1000 appears as "1,000".
	/// </summary>
	public float AmountToReduce = 1000.0f; 
	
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
	}
	
	public IEnumerator UpdateCard()
    {
		// Only charges while the holder is still in the pre-roll phase and has not been removed;
		// otherwise the phase just completes with no effect.
		if (PlayerComponent.TurnProgress == TurnState.PreRoll && PlayerComponent.State < PlayerState.IsRemoved)
		{
			GameManager.GameCamera.MoveToObject(PlayerComponent.transform, GameManager.GameCamera.PlayerDistance,
												GameManager.GameCamera.PlayerHeight);

			PlayerComponent.SetCash(PlayerComponent.cash - AmountToReduce, "Unfortunate Events");

			// The format "{0:#,###0}" groups thousands and always keeps at least one digit, so
			// 1000 becomes "1,000" and 0 becomes "0".
			SubTitle = "You lose: [FBD53B]$[FFFFFF]" + string.Format("{0:#,###0}", Mathf.Abs(AmountToReduce));

			CardShowDialogComponent.ActiveCard = this;
			CardShowDialogComponent.ShowDialog();

			// The dialog stays up for CardShowDuration seconds, and only then is the completion
			// notice posted below.
			yield return new WaitForSeconds(CardShowDuration);
			CardShowDialogComponent.gameObject.SetActiveRecursively(false);
		}

		// Both the charging path and the skipped path reach this notice, so whatever waits for the
		// card phase is told either way.
		NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
	}
	
	public void CardDisconnect()
    {
		// Stays attached once the holder has left pre-roll or been removed; only a pre-roll call
		// for a holder still in play marks it for removal.
		if (PlayerComponent.TurnProgress != TurnState.PreRoll || PlayerComponent.State >= PlayerState.IsRemoved) return;
		ShouldDisconnect = true;
	}
	
	public void CheckCardUsage()
    {
		// Usable in every game state.
		CanUse = true;
	}

	private void ScoreCard() 
    {
		// The AI weight for this card is the inherited AIRemoveUpgrade score.
		CardScore = AIRemoveUpgrade;
		// Picks a random recommended target. The integer overload of Random.Range excludes its
		// upper bound, so the index runs from 0 to childCount-1. The loop below redraws while the
		// pick has the holder's object name.
		RecommendedPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();

		while (RecommendedPlayer.gameObject.name == PlayerComponent.gameObject.name)
        {
			RecommendedPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();
		}
	}

	public void UseCard()
    {
	}
	
	public void Reset()
    {
		PlayerComponent = null;
		// Clearing the owner also marks the card for removal.
		ShouldDisconnect = true;
	}
	
	public void BuildSaveState()
    {
		CardSaveState.ObjectName = this.gameObject.name;
		CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;
		CardSaveState.ShouldDisconnect = ShouldDisconnect;
		CardSaveState.CanUse = CanUse;
	}
	
	public void LoadSaveState()
    {
		// Finds the owner by the saved object name, so BuildSaveState (or a loaded save) must
		// already have filled CardSaveState.
		PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();
		ShouldDisconnect = CardSaveState.ShouldDisconnect;
		CanUse = CardSaveState.CanUse;
	}
}
