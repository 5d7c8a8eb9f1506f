/*
 * Removes one upgrade from a business the holder owns, mirroring the upgrade card. CheckCardUsage
 * picks the current player's first business at Level2 or above as HouseToDowngrade. A pre-roll
 * update confirms the holder still owns it, shows the card, moves the camera and opens the house
 * sheet. It then calls RemoveUpgrade, refreshes the sheet, waits and closes. HouseToDowngrade
 * stays set until a run ends or is abandoned, and while it is set CardDisconnect keeps the card
 * attached. The pick is saved by name in Business.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Event card that removes an upgrade from the first business the holder owns at Level2 or
/// higher.
/// </summary>
public class scr_ec_05 : scr_event_card
{
	/// <summary>
	/// Sheet dialog shown for the downgrade sequence.
	/// </summary>
	public GameObject AuctionHouseSheetDialog;
	public scr_cs_housesheet HouseSheetComponent;
	public scr_cs_auctionhouse HouseToDowngrade;
	
	/// <summary>
	/// Seconds the sheet stays open after the downgrade.
	/// </summary>
	public float UpgradeWaitDuration = 4.0f;
	/// <summary>
	/// Seconds between the camera move and opening the sheet.
	/// </summary>
	public float WaitDialogShow = 1.0f;
	/// <summary>
	/// Seconds the sheet shows the current level before the downgrade.
	/// </summary>
	public float WaitForUpgrade = 1.0f;
	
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
	}
	
	public void CheckCardUsage()
    {
		// Uses the current player and stores it as the holder.
		PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
		
		CanUse = false;
		
		for (int i = 0; i < PlayerComponent.AuctionHouses.transform.childCount; i++)
        {
			scr_cs_auctionhouse House = PlayerComponent.AuctionHouses.transform.GetChild(i).GetComponent<scr_cs_auctionhouse>();
			
			// Level1 businesses are passed over. For businesses at Level1, Level3 and Level2 in
			// child order, the Level3 one is picked. If none qualifies, CanUse is false and any
			// earlier pick is left as it was.
			if (House.Level >= AuctionHouseLevel.Level2)
            {
				CanUse = true;
				HouseToDowngrade = House;
				break;
			}
		}
	}
	
	private IEnumerator UpdateCard()
    {
		// A skip due only to the phase keeps the pick for a later pre-roll.
		if (PlayerComponent.TurnProgress != TurnState.PreRoll || !HouseToDowngrade)
		{
			NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
			yield break;
		}

		// Ownership is checked again by name, because the business may have changed hands since it
		// was picked. Dropping the pick frees the card to detach.
		if (HouseToDowngrade.PlayerOwner.name != PlayerComponent.gameObject.name)
        {
			HouseToDowngrade = null;
			NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
			yield break;
		}

		GameManager.GameCamera.MoveToObject(PlayerComponent.transform, GameManager.GameCamera.PlayerDistance,
											GameManager.GameCamera.PlayerHeight);

		CardShowDialogComponent.ActiveCard = this;
		CardShowDialogComponent.ShowDialog();
		
		yield return new WaitForSeconds(CardShowDuration);
		
		CardShowDialogComponent.gameObject.SetActiveRecursively(false);

		GameManager.GameCamera.MoveToObject(HouseToDowngrade.Anchor.gameObject.transform,
											GameManager.GameCamera.AuctionHouseDistance,
											GameManager.GameCamera.AuctionHouseHeight);

		yield return new WaitForSeconds(WaitDialogShow);

		AuctionHouseSheetDialog.SetActiveRecursively(true);

		HouseSheetComponent.AuctionHouse = HouseToDowngrade;
		// Refreshing the sheet before and after RemoveUpgrade shows the level both before and
		// after the change.
		HouseSheetComponent.SendMessage("UpdateProfile");
		
		yield return new WaitForSeconds(WaitForUpgrade);
		
		HouseToDowngrade.RemoveUpgrade();
		HouseSheetComponent.SendMessage("UpdateProfile");
		
		yield return new WaitForSeconds(UpgradeWaitDuration);
		
		AuctionHouseSheetDialog.SetActiveRecursively(false);
		// Clearing the pick last keeps CardDisconnect from detaching the card before the sequence
		// is over.
		HouseToDowngrade = null;

		NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
	}
	
	private void CardDisconnect()
    {
		if (HouseToDowngrade) return;
		ShouldDisconnect = true;
	}
	
	public void Reset()
    {
		PlayerComponent = null;
		HouseToDowngrade = null;
		ShouldDisconnect = true;
	}
	
	public void BuildSaveState()
    {
		CardSaveState.ObjectName = this.gameObject.name;
		CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;
		CardSaveState.ShouldDisconnect = ShouldDisconnect;
		CardSaveState.CanUse = CanUse;
		CardSaveState.Business = (HouseToDowngrade) ? HouseToDowngrade.name : string.Empty;
	}
	
	public void LoadSaveState()
    {
		PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();
		ShouldDisconnect = CardSaveState.ShouldDisconnect;
		CanUse = CardSaveState.CanUse;
		// An empty saved name means no pending downgrade, and the lookup is skipped.
		HouseToDowngrade = string.IsNullOrEmpty(CardSaveState.Business) ? null : GameObject.Find(CardSaveState.Business).GetComponent<scr_cs_auctionhouse>();
	}
}
