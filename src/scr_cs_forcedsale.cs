/*
 * Runs a forced-sale dialog that pages through a bankrupt player's assets so they can be sold one
 * step at a time. ShowDialog builds a flat list in which each auction house follows its active
 * entrances. ShowPage works out whether a page is an entrance or a house, then fills in the text
 * and the house sheet. NextPage and PreviousPage wrap around. Sell credits the player and removes
 * whatever was sold, then either closes with OnDebtsPaid or shows a valid page. All these methods
 * share CurrentPage and AssetsForSale.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class scr_cs_forcedsale : MonoBehaviour {
	public scr_cs_mod_bankruptcy BankruptComponent;
	public string SubtitlePrefix = string.Empty;
	public string PayPrefix = string.Empty;
	public GameObject LeftButton;
	public GameObject RightButton;
	public scr_cs_housesheet AuctionProfile;
	public UILabel DialogTitle;
	public UILabel DialogSubtitle;
	public int CurrentPage = 0;
	public scr_cs_gamemanager GameManager;

	// Private
	private List<GameObject> AssetsForSale;
	private scr_cs_auctionhouse ActiveAuctionHouse;
	private scr_cs_entrancecard ActiveEntrance;
	public AudioClip ForcedSaleAnnouce;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// OnDialogShow
	public void ShowDialog() {
		if (this.AssetsForSale == null) {
			this.AssetsForSale = new List<GameObject>();
		}
		
		this.AssetsForSale.Clear();
		this.CurrentPage = 0;
		
		// j numbers active entrances across all houses starting from 1. Two houses with one and
		// two active entrances give "Entrance 1", "Entrance 2" and "Entrance 3".
		int j = 1;
		for (int i = 0; i < this.BankruptComponent.AssetList.Count; i += 1) {
			for (int e = 0; e < this.BankruptComponent.AssetList[i].Entrances.Length; e += 1) {
				if (this.BankruptComponent.AssetList[i].Entrances[e].active) {
					scr_cs_entrancecard cEntrance = this.BankruptComponent.AssetList[i].Entrances[e].GetComponent<scr_cs_entrancecard>();
					cEntrance.CustomString = "Entrance " + j;
					j++;
					
					this.AssetsForSale.Add(this.BankruptComponent.AssetList[i].Entrances[e]);
				}
			}
			// The house itself is always added after its entrances, even when it has none, so
			// every asset adds at least one page.
			this.AssetsForSale.Add(this.BankruptComponent.AssetList[i].gameObject);
		}
		
		this.gameObject.SetActiveRecursively(true);
		this.GameManager.InputEnabled = false;
		// AssetList must hold at least one house, or index 0 is out of range here.
		ShowPage(this.AssetsForSale[this.CurrentPage]);
		
		// Play Sound
		this.audio.clip = this.ForcedSaleAnnouce;
		this.audio.Play();
	}
	
	public void ShowPage(GameObject Obj) {
		if (!Obj) {
			return;
		}
		
		// Enable / Disable Buttons
		if (this.AssetsForSale.Count <= 1) {
			LeftButton.SetActiveRecursively(false);
			RightButton.SetActiveRecursively(false);
		} else {
			LeftButton.SetActiveRecursively(true);
			RightButton.SetActiveRecursively(true);
		}
		
		// Step 0
		this.ActiveAuctionHouse = null;
		this.ActiveEntrance = null;

		// Step 1 - Resolve AuctionHouse
		this.ActiveAuctionHouse = Obj.GetComponent<scr_cs_auctionhouse>();
		string subtitlevalue = SubtitlePrefix;
		// A page object with no auction house component is treated as an entrance, and its owning
		// house is found through AuctionHouse.
		if (!this.ActiveAuctionHouse) {
			this.ActiveEntrance = Obj.GetComponent<scr_cs_entrancecard>();
			this.ActiveAuctionHouse = this.ActiveEntrance.AuctionHouse.GetComponent<scr_cs_auctionhouse>();
			subtitlevalue += this.ActiveEntrance.CustomString + PayPrefix + string.Format("{0:#,###0}", this.ActiveEntrance.EntrancePrice);
		} else {
			// The level is shown counting from one, so internal level 0 reads "Level 1". The price
			// shown is LevelCosts at the current level, which is the same amount Sell refunds.
			subtitlevalue += "Level " + ((int)this.ActiveAuctionHouse.Level + 1) + PayPrefix + string.Format("{0:#,###0}", this.ActiveAuctionHouse.LevelCosts[(int)this.ActiveAuctionHouse.Level]);
		}
		
		// Step 2 - Update Text
		this.DialogTitle.text = this.ActiveAuctionHouse.Name;
		this.DialogSubtitle.text = subtitlevalue;
		
		// Step 3 - Update HouseSheet
		this.AuctionProfile.AuctionHouse = this.ActiveAuctionHouse;
		// SendMessage reaches only components on this GameObject, so UpdateProfile refreshes the
		// house sheet only if it is attached here.
		this.SendMessage("UpdateProfile");
	}

	public void NextPage() {
		// Wraps forward: with 4 pages, moving on from page 3 goes to page 0.
		this.CurrentPage = this.CurrentPage + 1 >= this.AssetsForSale.Count ? 0 : this.CurrentPage + 1;
		this.ShowPage(this.AssetsForSale[this.CurrentPage]);
	}
	
	public void PreviousPage() {
		// Wraps backward: with 4 pages, moving back from page 0 goes to page 3.
		this.CurrentPage = this.CurrentPage - 1 < 0 ? this.AssetsForSale.Count - 1 : this.CurrentPage - 1;
		this.ShowPage(this.AssetsForSale[this.CurrentPage]);
	}
	
	public void Sell() {
		scr_cs_player cPlayer = this.GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
		
		// Step 1 - Remove Assets.
		if (this.ActiveEntrance) {
			this.ActiveEntrance.HideEntrance();
			cPlayer.SetAssets(cPlayer.AssetValue - this.ActiveEntrance.EntrancePrice);
			cPlayer.SetCash(cPlayer.cash + this.ActiveEntrance.EntrancePrice, "Selling Asset");
			this.AssetsForSale.RemoveAt(this.CurrentPage);
		} else {
			// A house is sold one upgrade level at a time. The cost of the current level is
			// refunded before RemoveUpgrade lowers the level.
			cPlayer.SetAssets(cPlayer.AssetValue - this.ActiveAuctionHouse.LevelCosts[(int)this.ActiveAuctionHouse.Level]);
			cPlayer.SetCash(cPlayer.cash + this.ActiveAuctionHouse.LevelCosts[(int)this.ActiveAuctionHouse.Level], "Selling Asset");
			this.ActiveAuctionHouse.RemoveUpgrade();

			// Once the house drops to None, its page is removed, and each entrance that is still
			// active is hidden and refunded as well.
			if (this.ActiveAuctionHouse.Level <= AuctionHouseLevel.None) {
				this.AssetsForSale.RemoveAt(this.CurrentPage);
				for (int i = 0; i < this.ActiveAuctionHouse.Entrances.Length; i += 1) {
					if (this.ActiveAuctionHouse.Entrances[i].active) {
						scr_cs_entrancecard cEntrance = this.ActiveAuctionHouse.Entrances[i].GetComponent<scr_cs_entrancecard>();
						cEntrance.HideEntrance();
						cPlayer.SetAssets(cPlayer.AssetValue - cEntrance.EntrancePrice);
						cPlayer.SetCash(cPlayer.cash + cEntrance.EntrancePrice, "Selling Asset");
					}
				}
			}
		}

		// Entrances hidden above keep their pages until this sweep removes every page whose
		// entrance object is now inactive.
		this.AssetsForSale.RemoveAll(ShouldRemoveEntrance);

		// Finisher
		if (cPlayer.cash >= cPlayer.BankruptMinimum || this.AssetsForSale.Count <= 0) {
			NotificationCentre.PostNotification(this, "OnDebtsPaid");

			this.AssetsForSale.Clear();
			this.CurrentPage = 0;
			this.gameObject.SetActiveRecursively(false);
			this.GameManager.InputEnabled = true;
		} else {
			// Removing the last page can leave CurrentPage past the end, so it is reset to the
			// first page.
			if (this.CurrentPage < 0 || this.CurrentPage > this.AssetsForSale.Count - 1) {
				this.CurrentPage = 0;
			}

			this.ShowPage(this.AssetsForSale[this.CurrentPage]);
		}
	}
	
	/// <summary>
	/// Predicate for RemoveAll: it returns true only for entrance objects that are inactive, so
	/// house pages are never removed by it.
	/// </summary>
	private static bool ShouldRemoveEntrance(GameObject Obj) {
		scr_cs_entrancecard Entrance = Obj.GetComponent<scr_cs_entrancecard>();
		if (Entrance) {
			return !Entrance.gameObject.active;
		}
		
		return false;
	}
}
