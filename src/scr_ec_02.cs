/*
 * Event card that attaches to the current player's active card list and makes that player miss
 * turns. Each pre-roll update counts one missed turn, shows the card and sets ShouldEndTurn.
 * CardDisconnect keeps the card attached until the count reaches NumMissTurns. The count is saved
 * in NumTurns, so a reloaded game resumes partway through.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class scr_ec_02 : scr_event_card
{
	/// <summary>
	/// Number of turns the holder must miss before the card may detach. With 0, the first
	/// CardDisconnect call already marks it for removal.
	/// </summary>
	public int NumMissTurns = 0;
	private int TurnsMissed = 0;
	
	private void Start()
    {
		SubTitle = SubTitlePrefix + NumMissTurns + SubTitlePostfix;		  
		CardSaveState = new SaveState_Card();
	}
	
	private void Update ()
    {
	
	}
	
	private void ActivateCard()
    {
		ShouldDisconnect = false;
		PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
		scr_cs_mod_cardmanager CardManager = PlayerComponent.GetComponent<scr_cs_mod_cardmanager>();
		this.transform.parent = CardManager.ActiveCardList.transform;

		// Restarts the count, so a card used again by a new holder starts from zero.
		TurnsMissed = 0;
	}
	
	private IEnumerator UpdateCard()
    {
		// Outside pre-roll, the turn is neither ended nor counted, and completion is posted at
		// once.
		if (PlayerComponent.TurnProgress != TurnState.PreRoll)
		{
			NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
			yield break;
		}

		GameManager.GameCamera.MoveToObject(PlayerComponent.transform, 
											GameManager.GameCamera.PlayerDistance,
											GameManager.GameCamera.PlayerHeight);

		// The turn is counted before the dialog, so the count already includes this turn whenever
		// CardDisconnect next checks it.
		TurnsMissed++;

		CardShowDialogComponent.ActiveCard = this;
		CardShowDialogComponent.ShowDialog();

		yield return new WaitForSeconds(CardShowDuration);
		
		CardShowDialogComponent.gameObject.SetActiveRecursively(false);

		PlayerComponent.ShouldEndTurn = true;

		NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
	}
	
	private void CardDisconnect()
    {
		// Example with NumMissTurns 2: after the first skipped turn TurnsMissed is 1 and the card
		// stays. After the second it is 2, and ShouldDisconnect is set.
		if (TurnsMissed < NumMissTurns) return;
		ShouldDisconnect = true;
	}
	
	public void CheckCardUsage()
    {
		CanUse = true;
	}
	
	public void Reset()
    {
		PlayerComponent = null;
		TurnsMissed = 0;
		ShouldDisconnect = true;
	}
	
	public void BuildSaveState()
    {
		CardSaveState.ObjectName = this.gameObject.name;
		CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;
		CardSaveState.ShouldDisconnect = ShouldDisconnect;
		CardSaveState.CanUse = CanUse;
		CardSaveState.NumTurns = TurnsMissed;
	}
	
	public void LoadSaveState()
    {
		PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();
		ShouldDisconnect = CardSaveState.ShouldDisconnect;
		CanUse = CardSaveState.CanUse;
		TurnsMissed = CardSaveState.NumTurns;
	}
}
