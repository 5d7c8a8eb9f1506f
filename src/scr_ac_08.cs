/*
 * Gives the owner two turns in a row by pointing the owner's NextPlayer back at itself, and undoes
 * this on a later run. The displaced successor is held in NextPlayer, which drives the toggle in
 * UpdateCard. While a successor is held, CardDisconnect does not release the card until the
 * restore run clears it. The held name is saved and reloaded with the other flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class scr_ac_08 : scr_event_card
{
	public GameObject NextPlayer;
	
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
		if(PlayerComponent.TurnProgress == TurnState.PreRoll && PlayerComponent.State <= PlayerState.IsWaiting)
		{
			GameManager.GameCamera.MoveToObject(PlayerComponent.transform, GameManager.GameCamera.PlayerDistance, GameManager.GameCamera.PlayerHeight);
			CardShowDialogComponent.ActiveCard = this;
			CardShowDialogComponent.ShowDialog();
			yield return new WaitForSeconds(CardShowDuration);
			CardShowDialogComponent.gameObject.SetActiveRecursively(false);
			// On the first run, store the real successor and make the owner follow itself. On the
			// next run, put the stored successor back and clear the field.
			if(!NextPlayer)
			{
				NextPlayer = PlayerComponent.NextPlayer;
				PlayerComponent.NextPlayer = PlayerComponent.gameObject;
			}else
			{
				PlayerComponent.NextPlayer = NextPlayer;
				NextPlayer = null;
			}
		}
		NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
	}
	
	public void CardDisconnect()
	{
		// A held NextPlayer blocks release, so the card stays attached until the turn order is
		// restored.
		if(PlayerComponent.TurnProgress != TurnState.PreRoll || PlayerComponent.State > PlayerState.IsWaiting || NextPlayer)
		    return;
		ShouldDisconnect = true;
	}
	
	public void CheckCardUsage()
	{
		CanUse = true;
	}
	
	public void UseCard()
	{
		// Clears the held successor without restoring the owner's NextPlayer.
		NextPlayer = null;
	}
	
	void ScoreCard()
	{
		CardScore = AIDoubleTurn;
		RecommendedPlayer = PlayerComponent;
	}
	
	public void Reset()
	{
		PlayerComponent = null;
		NextPlayer = null;
		ShouldDisconnect = true;
	}
	
	public void BuildSaveState()
	{
		CardSaveState.ObjectName = gameObject.name;
		CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;
		CardSaveState.ShouldDisconnect = ShouldDisconnect;
		CardSaveState.CanUse = CanUse;
		// Stored by name and looked up again with GameObject.Find on load.
		CardSaveState.PlayerName = NextPlayer ? NextPlayer.name : string.Empty;
	}
	
	public void LoadSaveState()
	{
		PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();
		ShouldDisconnect = CardSaveState.ShouldDisconnect;
		CanUse = CardSaveState.CanUse;
		NextPlayer = GameObject.Find(CardSaveState.PlayerName);
	}
}
