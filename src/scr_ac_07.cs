/*
 * Removes one upgrade from one of the owner's auction houses and helps the AI choose a target.
 * ActivateCard binds the card to the current player and puts it under that player's action-card
 * list. In the pre-roll phase, UpdateCard shows the card and downgrades the first of the owner's
 * houses above Level1, with the house sheet open. It then posts OnCardPhaseComplete.
 * CheckCardUsage and ScoreCard look only at other players' houses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class scr_ac_07 : scr_event_card
{
	public GameObject AuctionHouseSheetDialog;
	public scr_cs_housesheet HouseSheetComponent;
	public float UpgradeWaitDuration = 4.0f;
	public float WaitDialogShow = 1.0f;  
	public float WaitForUpgrade = 1.0f;
	
	// Use this for initialization
	void Start ()
	{
		// Save and load both write into this object, so they depend on Start having run.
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
		// This is the negation of CardDisconnect's early return, so the card releases only in the
		// state where it acts. A player at or past IsRemoved gets only the completion notice.
		if(PlayerComponent.TurnProgress == TurnState.PreRoll && PlayerComponent.State < PlayerState.IsRemoved)
		{
			GameManager.GameCamera.MoveToObject(PlayerComponent.transform, GameManager.GameCamera.PlayerDistance, GameManager.GameCamera.PlayerHeight);
			CardShowDialogComponent.ActiveCard = this;
			CardShowDialogComponent.ShowDialog();
			yield return new WaitForSeconds(CardShowDuration);
			CardShowDialogComponent.gameObject.SetActiveRecursively(false);
			for(int i = 0; i < PlayerComponent.AuctionHouses.transform.childCount; ++i)
			{
				scr_cs_auctionhouse tmpHouse = PlayerComponent.AuctionHouses.transform.GetChild(i).GetComponent<scr_cs_auctionhouse>();
				// Houses at Level1 or lower have no upgrade to remove. The break below limits the
				// card to one house.
				if(tmpHouse.Level <= AuctionHouseLevel.Level1)
					continue;
				GameManager.GameCamera.MoveToObject(tmpHouse.Anchor.gameObject.transform, GameManager.GameCamera.AuctionHouseDistance, GameManager.GameCamera.AuctionHouseHeight);
				yield return new WaitForSeconds(WaitDialogShow);
				AuctionHouseSheetDialog.SetActiveRecursively(true);
				HouseSheetComponent.AuctionHouse = tmpHouse;
				// The sheet is refreshed before and after RemoveUpgrade, so it shows the level
				// drop while it stays open.
				HouseSheetComponent.SendMessage("UpdateProfile");
				yield return new WaitForSeconds(WaitForUpgrade);
				tmpHouse.RemoveUpgrade();
				HouseSheetComponent.SendMessage("UpdateProfile");
				yield return new WaitForSeconds(UpgradeWaitDuration);
				AuctionHouseSheetDialog.SetActiveRecursively(false);
				break;
			}
		}
		NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
	}
	
	public void CardDisconnect()
	{
		if(PlayerComponent.TurnProgress != TurnState.PreRoll || PlayerComponent.State >= PlayerState.IsRemoved)
		    return;
		ShouldDisconnect = true;
	}
	
	/// <summary>
	/// The card is usable only if another player, matched by GameObject name, has a house above
	/// Level1. The first such house ends the search.
	/// </summary>
	public void CheckCardUsage()
	{
		CanUse = false;
		for(int i = 0; i < GameManager.Players.transform.childCount; ++i)
		{
			if(GameManager.Players.transform.GetChild(i).name == PlayerComponent.gameObject.name)
				continue;
			scr_cs_player tmpPlayer = GameManager.Players.transform.GetChild(i).GetComponent<scr_cs_player>();
			for(int j = 0; j < tmpPlayer.AuctionHouses.transform.childCount; ++j)
			{
				scr_cs_auctionhouse tmpHouse = tmpPlayer.AuctionHouses.transform.GetChild(j).GetComponent<scr_cs_auctionhouse>();
				if(tmpHouse.Level > AuctionHouseLevel.Level1)
				{
					CanUse = true;
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Picks the other player with the most houses above Level1, and a tie keeps the earlier child.
	/// Example: A has 2 such houses and B has 3. A raises the max to 2, and B passes it only at its
	/// third house, so B gets AIRemoveUpgrade. If nobody has one, the next player stays recommended
	/// with score 0.
	/// </summary>
	void ScoreCard()
	{
		int MaxNumberOfUpgradesOwned = 0;
		CardScore = 0;
		RecommendedPlayer = PlayerComponent.NextPlayer.gameObject.GetComponent<scr_cs_player>();
		for(int i = 0; i < GameManager.Players.transform.childCount; ++i)
		{
			int NumberOfUpgradesOwned = 0;
			if(GameManager.Players.transform.GetChild(i).name == PlayerComponent.gameObject.name)
				continue;
			scr_cs_player tmpPlayer = GameManager.Players.transform.GetChild(i).GetComponent<scr_cs_player>();
			for(int j = 0; j < tmpPlayer.AuctionHouses.transform.childCount; ++j)
			{
				scr_cs_auctionhouse tmpHouse = tmpPlayer.AuctionHouses.transform.GetChild(j).GetComponent<scr_cs_auctionhouse>();
				if(tmpHouse.Level <= AuctionHouseLevel.Level1)
					continue;
				NumberOfUpgradesOwned++;
				if(NumberOfUpgradesOwned > MaxNumberOfUpgradesOwned)
				{
					MaxNumberOfUpgradesOwned = NumberOfUpgradesOwned;
					RecommendedPlayer = tmpPlayer;
					CardScore = AIRemoveUpgrade;
				}
			}
		}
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
		// This needs an owner, so call it only between ActivateCard (or LoadSaveState) and Reset.
		CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;
		CardSaveState.ShouldDisconnect = ShouldDisconnect;
		CardSaveState.CanUse = CanUse;
	}
	
	public void LoadSaveState()
	{
		// The owner is found by GameObject name, so player names must be unique in the scene.
		PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();
		ShouldDisconnect = CardSaveState.ShouldDisconnect;
		CanUse = CardSaveState.CanUse;
	}
}
