/*
 * In the pre-roll phase, shows the card dialog and then fixes the owner's next spin at 1 or 6,
 * each with equal chance. The value goes to the owner's spin-wheel component through AmountToSpin.
 * The card releases under the same pre-roll condition unless the owner is at or past IsRemoved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class scr_ac_12 : scr_event_card
{
	/// <summary>
	/// Overwritten on every run, so UpdateCard never uses the inspector value.
	/// </summary>
	public int FixedRoll = 1;
	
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
			
			CardShowDialogComponent.ActiveCard = this;
			CardShowDialogComponent.ShowDialog();
			yield return new WaitForSeconds(CardShowDuration);
			CardShowDialogComponent.gameObject.SetActiveRecursively(false);
			
			scr_cs_mod_spinwheel Spinner = PlayerComponent.GetComponent<scr_cs_mod_spinwheel>();
			// Range(0, 6) yields 0 to 5. Values 0, 1 and 2 map to 1, and 3, 4 and 5 map to 6, a
			// three-in-six split each way.
			FixedRoll = UnityEngine.Random.Range(0, 6);
			if(FixedRoll <= 2)
				FixedRoll = 1;
			else
				FixedRoll = 6;
			Spinner.AmountToSpin = FixedRoll;
		}
		NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
	}
	
	public void CardDisconnect()
	{
		// Players at or past IsRemoved keep the card attached.
		if(PlayerComponent.TurnProgress != TurnState.PreRoll || PlayerComponent.State >= PlayerState.IsRemoved)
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
		// Draws child indexes until one belongs to a player other than the owner, compared by
		// GameObject name.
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
