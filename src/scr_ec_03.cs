/*
 * Upgrades one of the holder's businesses in stages. CheckCardUsage scans the current player's
 * businesses, picks the first one below Level3 as HouseToUpgrade and sets CanUse. On a pre-roll
 * update the card rechecks that the pick is still the holder's, shows the card, moves the camera
 * to the business and opens the house sheet. It then calls UpgradeHouse, refreshes the sheet,
 * plays its sound and waits before closing. HouseToUpgrade also acts as the pending flag:
 * CardDisconnect keeps the card while it is set, and every finished or abandoned run clears it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Event card that upgrades the first business the holder owns that is below Level3.
/// </summary>
public class scr_ec_03 : scr_event_card
{
	/// <summary>
	/// Sheet dialog that is switched on recursively for the upgrade sequence and switched off when
	/// it ends.
	/// </summary>
	public GameObject AuctionHouseSheetDialog;
	public scr_cs_housesheet HouseSheetComponent;
	public scr_cs_auctionhouse HouseToUpgrade; 
	
	/// <summary>
	/// Seconds the sheet stays open after the upgrade, before it closes.
	/// </summary>
	public float UpgradeWaitDuration = 4.0f;
	/// <summary>
	/// Seconds between moving the camera to the business and opening the sheet.
	/// </summary>
	public float WaitDialogShow = 1.0f;
	/// <summary>
	/// Seconds the sheet shows the old level before the upgrade is applied.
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
		// Reads the current player rather than the stored holder, and overwrites PlayerComponent
		// with it.
		PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();

		CanUse = false;

		// Scans in child order and stops at the first match, so with businesses at Level3, Level1
		// and Level2 the Level1 one is picked. If none qualifies, CanUse stays false and
		// HouseToUpgrade keeps whatever it held before.
		for (int i = 0; i < PlayerComponent.AuctionHouses.transform.childCount; i++)
        {
			scr_cs_auctionhouse House = PlayerComponent.AuctionHouses.transform.GetChild(i).GetComponent<scr_cs_auctionhouse>();

			if (House.Level < AuctionHouseLevel.Level3)
            {
				CanUse = true;
				HouseToUpgrade = House;
				break;
			}
		}
	}

	private IEnumerator UpdateCard()
    {
		// When the skip is due only to the phase, the pick is kept, so a later pre-roll can still
		// carry out the upgrade.
		if (PlayerComponent.TurnProgress != TurnState.PreRoll || !HouseToUpgrade)
		{
			NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
			yield break;
		}

		// The pick was made earlier, so ownership is checked again by name. If the business
		// changed hands, the pick is dropped, which then lets CardDisconnect mark the card.
		if (HouseToUpgrade.PlayerOwner.name != PlayerComponent.gameObject.name)
        {
			HouseToUpgrade = null;
			NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
			yield break;
		}

		GameManager.GameCamera.MoveToObject(PlayerComponent.transform, GameManager.GameCamera.PlayerDistance,
											GameManager.GameCamera.PlayerHeight);

		CardShowDialogComponent.ActiveCard = this;
		CardShowDialogComponent.ShowDialog();

		yield return new WaitForSeconds(CardShowDuration);

		CardShowDialogComponent.gameObject.SetActiveRecursively(false);

		GameManager.GameCamera.MoveToObject(HouseToUpgrade.Anchor.gameObject.transform,
											GameManager.GameCamera.AuctionHouseDistance,
											GameManager.GameCamera.AuctionHouseHeight);

		yield return new WaitForSeconds(WaitDialogShow);

		AuctionHouseSheetDialog.SetActiveRecursively(true);

		HouseSheetComponent.AuctionHouse = HouseToUpgrade;
		// UpdateProfile is sent before and after UpgradeHouse, so the sheet shows the old level
		// first and then the new one.
		HouseSheetComponent.SendMessage("UpdateProfile");

		yield return new WaitForSeconds(WaitForUpgrade);

		HouseToUpgrade.UpgradeHouse();
		HouseSheetComponent.SendMessage("UpdateProfile");

		audio.Play();

		yield return new WaitForSeconds(UpgradeWaitDuration);

		// The pick is cleared only at the end, so CardDisconnect keeps the card attached for the
		// whole sequence.
		HouseToUpgrade = null;
		AuctionHouseSheetDialog.SetActiveRecursively(false);

		NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
	}
	
	private void CardDisconnect()
    {
		if (HouseToUpgrade) return;
		ShouldDisconnect = true;
	}
	
	public void Reset()
    {
		PlayerComponent = null;
		HouseToUpgrade = null;
		ShouldDisconnect = true;
	}
	
	public void BuildSaveState()
    {
		CardSaveState.ObjectName = this.gameObject.name;
		CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;
		CardSaveState.ShouldDisconnect = ShouldDisconnect;
		CardSaveState.CanUse = CanUse;
		// An empty string stands for "no pending upgrade" in the save.
		CardSaveState.Business = (HouseToUpgrade) ? HouseToUpgrade.name : string.Empty;
	}
	
	public void LoadSaveState()
    {
		PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();
		ShouldDisconnect = CardSaveState.ShouldDisconnect;
		CanUse = CardSaveState.CanUse;
		// An empty saved name skips the lookup and leaves no upgrade pending.
		HouseToUpgrade = string.IsNullOrEmpty(CardSaveState.Business) ? null : GameObject.Find(CardSaveState.Business).GetComponent<scr_cs_auctionhouse>();
	}
}
