/*
 * Event card that fixes the holder's next spin. On a pre-roll update it shows the card and then
 * sets AmountToSpin on the holder's spin wheel to FixedRoll. ActivateCard attaches it to the
 * active card list. The first CardDisconnect call made during pre-roll marks it for removal.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class scr_ec_09 : scr_event_card
{
	/// <summary>
	/// Spin value forced on the holder. Start also writes it into the subtitle.
	/// </summary>
	public int FixedRoll = 1;
	
	private void Start() 
    {
		SubTitle = SubTitlePrefix + FixedRoll + SubTitlePostfix;	
		CardSaveState = new SaveState_Card();
	}
	
	private void Update() 
    {
	
	}
	
	private void ActivateCard()
    {
		ShouldDisconnect = false;
		PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
		scr_cs_mod_cardmanager CardManager = PlayerComponent.GetComponent<scr_cs_mod_cardmanager>();
		this.transform.parent = CardManager.ActiveCardList.transform;
	}
	
	private IEnumerator UpdateCard()
    {
		// Outside pre-roll the spin is left untouched, and completion is posted at once.
		if (PlayerComponent.TurnProgress != TurnState.PreRoll)
		{
			NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
			yield break;
		}

		GameManager.GameCamera.MoveToObject(PlayerComponent.transform, GameManager.GameCamera.PlayerDistance,
											GameManager.GameCamera.PlayerHeight);

		CardShowDialogComponent.ActiveCard = this;
		CardShowDialogComponent.ShowDialog();
		
		yield return new WaitForSeconds(CardShowDuration);
		
		CardShowDialogComponent.gameObject.SetActiveRecursively(false);

		scr_cs_mod_spinwheel Spinner = PlayerComponent.GetComponent<scr_cs_mod_spinwheel>();
		// The spin value is set after the dialog closes and before completion is posted, so it is
		// already in place when the phase is reported done.
		Spinner.AmountToSpin = FixedRoll;

		NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
	}
	
	private void CardDisconnect()
    {
		// Outside pre-roll the card stays attached and waits for a pre-roll call.
		if (PlayerComponent.TurnProgress != TurnState.PreRoll) return;
		ShouldDisconnect = true;
	}
	
	public void CheckCardUsage()
    {
		CanUse = true; 
	}
	
	public void Reset()
    {
		PlayerComponent = null;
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
		PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();
		ShouldDisconnect = CardSaveState.ShouldDisconnect;
		CanUse = CardSaveState.CanUse;
	}
}
