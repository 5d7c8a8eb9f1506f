/*
 * Handles a player whose cash has fallen under BankruptMinimum. ApplyModifier enables the
 * component and counts it on the player. Update then claims the player's single ActiveModifier
 * slot once. It declares bankruptcy when cash plus assets cannot cover the minimum or no
 * businesses are owned. Otherwise it opens the forced sale dialog for a human or runs AI_PayDebt
 * for a computer player. OnDebtsPaid, received as a notification or called by the coroutine,
 * releases the claim.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class scr_cs_mod_bankruptcy : MonoBehaviour {
	public scr_cs_player PlayerComponent;


	
	/// <summary>
	/// Holds the owned auction houses in AuctionHouseComparer order, lowest earner first, and is
	/// rebuilt before each sale.
	/// </summary>
	public List<scr_cs_auctionhouse> AssetList;
	
	public GameObject ForcedSaleDialog;
	public GameObject BankruptDialog;
	public GameObject ForcedSaleBubbleWindow;
	public scr_cs_gamemanager GameManager;

	/// <summary>
	/// Set once this component has claimed the player, so Update acts only once per activation.
	/// </summary>
	bool Active = false;
	scr_cs_forcedsale ForcedSaleDialogComponent;
	scr_cs_bankrupt BankruptDialogComponent;
	AI_Sell_State SellState;
	int AIAssetIndex;
	scr_cs_bubblewindow ForcedSaleBubbleWindowComponent;
	public string LossSource = "";
	// Use this for initialization
	void Start () {
		AssetList = new List<scr_cs_auctionhouse>();
		ForcedSaleDialogComponent = ForcedSaleDialog.GetComponent<scr_cs_forcedsale>();
		BankruptDialogComponent = BankruptDialog.GetComponent<scr_cs_bankrupt>();
		ForcedSaleBubbleWindowComponent = ForcedSaleBubbleWindow.GetComponent<scr_cs_bubblewindow>();
		
		NotificationCentre.AddObserver(this, "OnDebtsPaid");
		
		// Starts disabled; ApplyModifier is what turns Update on.
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (PlayerComponent.State != PlayerState.IsActiveModifier)
		{
			return;
		}
		
		// Another modifier already holds the player, so this one waits until that modifier
		// releases it.
		if (PlayerComponent.ActiveModifier && !Active)
		{
			return;
		}
		
		if (Active)
		{
			return;
		}
		
		Active = true;
		PlayerComponent.ActiveModifier = this;
		
		// If selling everything still could not reach the minimum, the player is bankrupt at once.
		// The turn is flagged to end and the bankrupt dialog is shown, without deactivating this
		// modifier.
		if (PlayerComponent.cash + PlayerComponent.AssetValue < PlayerComponent.BankruptMinimum || PlayerComponent.AuctionHouses.transform.childCount <= 0)
		{
			PlayerComponent.ShouldEndTurn = true;
			GameManager.GameCamera.MoveToObject(PlayerComponent.transform, GameManager.GameCamera.PlayerDistance, GameManager.GameCamera.PlayerHeight);
			BankruptDialogComponent.ShowDialog();
			return;
		}
		
		if (PlayerComponent.Controller == PlayerController.Human)
		{
			GameManager.GameCamera.MoveToObject(PlayerComponent.transform, GameManager.GameCamera.PlayerDistance, GameManager.GameCamera.PlayerHeight);
			ShowBankruptDialog();
		}
		else
		{
			// AI
			
			GenerateSortedAssetList();
			StartCoroutine(AI_PayDebt());
		}
	
	}
	
	void ApplyModifier ()
	{
		// Cash already at the minimum needs no forced sale, so nothing is counted or enabled.
		if (PlayerComponent.cash >= PlayerComponent.BankruptMinimum)
		{
			return;
		}
		
		PlayerComponent.NumActiveModifiers++;
		this.enabled = true;
		ResetModifier();
	}
	
	void DeactivateModifier ()
	{
		this.enabled = false;
		PlayerComponent.NumActiveModifiers--;
		PlayerComponent.ActiveModifier = null;
		Active = false;
	}
	void ResetModifier ()
	{
		Active = false;
		AIAssetIndex = 0;
		SellState = AI_Sell_State.AI_SellUpgrades;
	}
	
	void GenerateSortedAssetList()
	{
		AssetList.Clear();
		for (int i = 0; i < PlayerComponent.AuctionHouses.transform.childCount; i++)
		{
			AssetList.Add(PlayerComponent.AuctionHouses.transform.GetChild(i).GetComponent<scr_cs_auctionhouse>());
		}
		AuctionHouseComparer SortAH = new AuctionHouseComparer();
		AssetList.Sort(SortAH);
	}
	
	public void ShowBankruptDialog ()
	{
		GenerateSortedAssetList();
		ForcedSaleDialogComponent.BankruptComponent = this;
		ForcedSaleDialogComponent.ShowDialog();
	}
	
	public void OnDebtsPaid ()
	{
		// Every instance observes this notification, so only the instance currently holding the
		// player responds.
		if (!Active)
		{
			return;
		}
		
		AssetList.Clear();
		this.DeactivateModifier();
		
	}
	
	public IEnumerator AI_PayDebt ()
	{
		// Sells in three passes over AssetList: upgrades first, then entrances, then the
		// businesses, checking cash after each sale. Reaching the end of the list moves SellState
		// to its next enum value and restarts at index 0. Passing AI_SellHouses ends the coroutine
		// even if cash is still short.
		while (PlayerComponent.cash < PlayerComponent.BankruptMinimum)
		{
			if (AIAssetIndex >= AssetList.Count)
			{
				SellState++;
				AIAssetIndex = 0;
			}
			
			if (SellState > AI_Sell_State.AI_SellHouses)
			{
				OnDebtsPaid();
				yield break;
			}
			
			// AssetList cannot be empty here, because Update declares bankruptcy when no
			// businesses are owned.
			scr_cs_auctionhouse AuctionHouse = AssetList[AIAssetIndex];
			float TotalSale = 0;
			string SaleType = "Upgrades";
			switch (SellState)
			{
				case AI_Sell_State.AI_SellUpgrades:
				// Each level above Level1 is sold for its own LevelCost before it is removed. A
				// house two levels up returns the cost of its current level, then of the level
				// below, unless cash reaches the minimum first.
				while (AuctionHouse.Level > AuctionHouseLevel.Level1 && PlayerComponent.cash < PlayerComponent.BankruptMinimum)
				{
					
					PlayerComponent.SetAssets(PlayerComponent.AssetValue - AuctionHouse.LevelCosts[(int)AuctionHouse.Level]);
					PlayerComponent.SetCash(PlayerComponent.cash + AuctionHouse.LevelCosts[(int)AuctionHouse.Level], "Selling Asset");
					TotalSale += AuctionHouse.LevelCosts[(int)AuctionHouse.Level];
					AuctionHouse.RemoveUpgrade();
				}
				break;
			case AI_Sell_State.AI_SellEntrances:
				{
					SaleType = "Entrances";
					int i = 0;
				while (i < AuctionHouse.Entrances.Length)
				{
					if (AuctionHouse.Entrances[i].active)
					{
						scr_cs_entrancecard Entrance = AuctionHouse.Entrances[i].GetComponent<scr_cs_entrancecard>();
						Entrance.HideEntrance();
						PlayerComponent.SetAssets(PlayerComponent.AssetValue - Entrance.EntrancePrice);
						PlayerComponent.SetCash(PlayerComponent.cash + Entrance.EntrancePrice, "Selling Asset");
						TotalSale += Entrance.EntrancePrice;
						if (PlayerComponent.cash >= PlayerComponent.BankruptMinimum)
						{
							// This break leaves only the entrance loop, so the step still records
							// the sale and advances the index.
							break;
						}
					}
					i++;
				}
				}
				break;
			case AI_Sell_State.AI_SellHouses:
				SaleType = "The Business";
				// Reaching this pass means every house was stripped to Level1 without covering the
				// debt, so the Level1 cost is credited here.
				PlayerComponent.SetAssets(PlayerComponent.AssetValue - AuctionHouse.LevelCosts[(int)AuctionHouse.Level]);
				PlayerComponent.SetCash(PlayerComponent.cash + AuctionHouse.LevelCosts[(int)AuctionHouse.Level], "Selling Asset");
				TotalSale += AuctionHouse.LevelCosts[(int)AuctionHouse.Level];
				AuctionHouse.RemoveUpgrade();
				break;
			}
			
			AIAssetIndex++;

			// Only steps that sold something pause for the bubble window; empty steps continue in
			// the same frame. The amount format shows 12500 as 12,500.
			if (TotalSale > 0)
			{
				ForcedSaleBubbleWindowComponent.FollowObject = PlayerComponent.gameObject;
				ForcedSaleBubbleWindowComponent.BubbleLabel.text = PlayerComponent.Name + "\n [E5C74C]Sells\n[FFFFFF]" + SaleType + "\n[E5C74C]For: [FBD53B]$[FFFFFF]" + string.Format("{0:#,###0}", TotalSale) ;
				ForcedSaleBubbleWindowComponent.ProfileSprite.spriteName = AuctionHouse.SpriteName;
				ForcedSaleBubbleWindowComponent.gameObject.SetActiveRecursively(true);
				ForcedSaleBubbleWindowComponent.gameObject.SendMessage("ExpandWindow");
				ForcedSaleBubbleWindowComponent.audio.clip = ForcedSaleBubbleWindowComponent.BubbleSound;
				ForcedSaleBubbleWindowComponent.audio.Play();
				yield return new WaitForSeconds(ForcedSaleBubbleWindowComponent.WindowDuration);
				ForcedSaleBubbleWindowComponent.gameObject.SetActiveRecursively(false);
			}
			
		}

		// Reached once cash covers the minimum.
		OnDebtsPaid();
	}
	
	public void Reset ()
	{
		if (Active)
		{
			DeactivateModifier();
		}
	}
}
