/*
 * Event card that pays the holder Bonus on each pre-roll update until NumTurns payments have been
 * made, and only then lets CardDisconnect mark it for removal. BonusApplied counts the payments,
 * is reset on activation and on Reset, and is saved in NumTurns so a reload continues the count.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class scr_ec_10 : scr_event_card
{
	/// <summary>
	/// Cash added on each qualifying pre-roll.
	/// </summary>
	public float Bonus = 100.0f;
	/// <summary>
	/// Number of payments before the card may detach.
	/// </summary>
	public int NumTurns = 2;
	private int BonusApplied = 0;
	
	private void Start() 
    {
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
		BonusApplied = 0;
	}
	
	private IEnumerator UpdateCard()
    {
		// Outside pre-roll nothing is paid or counted.
		if (PlayerComponent.TurnProgress != TurnState.PreRoll)
		{
			NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
			yield break;
		}

		GameManager.GameCamera.MoveToObject(PlayerComponent.transform, GameManager.GameCamera.PlayerDistance,
											GameManager.GameCamera.PlayerHeight);

		// Payment comes before the dialog, and the count rises after it.
		PlayerComponent.SetCash(PlayerComponent.cash + Bonus, "Unfortunate Events");

		CardShowDialogComponent.ActiveCard = this;
		CardShowDialogComponent.ShowDialog();

		yield return new WaitForSeconds(CardShowDuration);

		CardShowDialogComponent.gameObject.SetActiveRecursively(false);

		// With the defaults, two pre-rolls pay 100 each, 200 in total. After the second payment
		// BonusApplied is 2, and the card can detach.
		BonusApplied++;

		NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
	}
	
	private void CardDisconnect()
    {
		// With NumTurns 0 the card detaches on the first check.
		if (BonusApplied < NumTurns) return;
		ShouldDisconnect = true;
	}
	
	public void CheckCardUsage()
    {
		CanUse = true; 
	}
	
	public void Reset()
    {
		PlayerComponent = null;
		BonusApplied = 0;
		ShouldDisconnect = true;
	}
	
	public void BuildSaveState()
    {
		CardSaveState.ObjectName = this.gameObject.name;
		CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;
		CardSaveState.ShouldDisconnect = ShouldDisconnect;
		CardSaveState.CanUse = CanUse;
		CardSaveState.NumTurns = BonusApplied;
	}
	
	public void LoadSaveState()
    {
		PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();
		ShouldDisconnect = CardSaveState.ShouldDisconnect;
		CanUse = CardSaveState.CanUse;
		BonusApplied = CardSaveState.NumTurns;
	}
}
