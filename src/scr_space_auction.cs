using UnityEngine;
using System.Collections.Generic;

public class scr_space_auction : MonoBehaviour
{
	public scr_cs_gamemanager GameManager;
	public GameObject UpgradeHouseDialog;
	public GameObject StayHouseDialog;
	public GameObject PurchaseBubbleWindow;
	public GameObject StayBubbleWindow;
	public AuctionSpaceCase SpaceState;

	scr_cs_bubblewindow PurchaseBubbleWindowComponent;
	scr_cs_bubblewindow StayBubbleWindowComponent;
	scr_cs_space SpaceComponent;
	GameObject ActiveEntrance;
	scr_cs_entrancecard ActiveEntranceComponent;
	scr_cs_auctionhouse ActiveAuctionHouse;
	scr_cs_player PlayerComponent;
	scr_cs_upgradehouse UpgradeHouseComponent;
	scr_cs_stayhouse StayHouseComponent;
	int AI_Exclude = -1000;

	// Use this for initialization
	void Start()
	{
		SpaceComponent = GetComponent<scr_cs_space>();
		UpgradeHouseComponent = UpgradeHouseDialog.GetComponent<scr_cs_upgradehouse>();
		StayHouseComponent = StayHouseDialog.GetComponent<scr_cs_stayhouse>();
		PurchaseBubbleWindowComponent = PurchaseBubbleWindow.GetComponent<scr_cs_bubblewindow>();
		StayBubbleWindowComponent = StayBubbleWindow.GetComponent<scr_cs_bubblewindow>();
	}
	
	// Update is called once per frame
	void Update() {}

	/// <summary>
	/// With several active entrances on this space, the last one found decides the owner.
	/// </summary>
	void ActivateSpace()
	{
		PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
		SpaceState = AuctionSpaceCase.IsAvailable;
		ActiveEntrance = null;
		ActiveEntranceComponent = null;

		/// Check for an active entrance
		for (int i = 0; i < SpaceComponent.Entrances.Length; i++)
		{
			if (SpaceComponent.Entrances[i].active)
			{
				ActiveEntrance = SpaceComponent.Entrances[i];
				ActiveEntranceComponent = ActiveEntrance.GetComponent<scr_cs_entrancecard>();
				ActiveAuctionHouse = ActiveEntranceComponent.AuctionHouse.GetComponent<scr_cs_auctionhouse>();
			}
		}

		if (ActiveEntrance)
		{
			// Ownership is compared by GameObject name, so players need distinct names.
			if (ActiveAuctionHouse.PlayerOwner.name == PlayerComponent.gameObject.name)
				SpaceState = AuctionSpaceCase.IsOwn;
			else
				SpaceState = AuctionSpaceCase.IsStay;
		}

		HandleSpaceState();
	}

	void HandleSpaceState()
	{
		/// This space is available or own
		if (SpaceState != AuctionSpaceCase.IsStay)
		{
			if (PlayerComponent.Controller == PlayerController.Human)
			{
				UpgradeHouseComponent.HouseComponent = this;
				UpgradeHouseComponent.SpaceComponent = SpaceComponent;
				UpgradeHouseComponent.ShowDialog();
			}
			else
			{
				// Only a failed computer move posts completion here. Dialogs and bubble windows
				// are left to finish the turn.
				if (!AI_HandleUpgrade())
					NotificationCentre.PostNotification(this, "OnSpaceComplete");
			}
		}
		/// Stay, pay in adherance with the Entrance rate
		else
		{
			// Rent is the upper end of the earning range at the current level.
			float Pay = ActiveAuctionHouse.EarningRange[(int)ActiveAuctionHouse.Level].y;
			scr_cs_player PlayerToCredit = ActiveAuctionHouse.PlayerOwner.GetComponent<scr_cs_player>();
			
			/// Update players
			PlayerComponent.SetCash(PlayerComponent.cash - Pay, PlayerToCredit.Name);
			PlayerToCredit.SetCash(PlayerToCredit.cash + Pay, PlayerToCredit.Name);

			// Display stay info
			if (PlayerComponent.Controller == PlayerController.Human)
			{
				StayHouseComponent.AuctionHouse = ActiveAuctionHouse;
				StayHouseComponent.AmountToPay = string.Format("{0:#,###0}", Pay);
				StayHouseComponent.PlayerToCredit = PlayerToCredit.Name;
				StayHouseComponent.ShowDialog();
			}
			else
			{
				StayBubbleWindowComponent.FollowObject = GameManager.CurrentPlayer;
				StayBubbleWindowComponent.ProfileSprite.spriteName = ActiveAuctionHouse.SpriteName;
				StayBubbleWindowComponent.BubbleLabel.text = PlayerComponent.Name + "[E5C74C]" + "\nStays & Pays" + "\n[FBD53B]$[FFFFFF]" + string.Format("{0:#,###0}", Pay) + " to" + "\n[FFFFFF]" + PlayerToCredit.Name;

				StartCoroutine(StayBubbleWindowComponent.ShowWindow());
			}
		}
	}

	/// Handles buying/upgrading. Returns false if no moves are available.
	bool AI_HandleUpgrade()
	{
		/// No Entrance upgrades possible, then entrances can't be purchased either.
		if (SpaceComponent.Entrances[0].GetComponent<scr_cs_entrancecard>().EntrancePrice > PlayerComponent.cash)
			return false;
		
		// The first entrance's price gates every option, so Entrances must hold at least one
		// element.
		AI_ScoreState ScoreState = AI_ScoreState.AI_Purchase;
		List<scr_cs_auctionhouse> Candidates = new List<scr_cs_auctionhouse>();
		
		/// Determine nature of upgrade
		for (int i = 0; i < SpaceComponent.Entrances.Length; i++)
		{
			scr_cs_entrancecard EntranceComponent = SpaceComponent.Entrances[i].GetComponent<scr_cs_entrancecard>();
			scr_cs_auctionhouse Auction = EntranceComponent.AuctionHouse.GetComponent<scr_cs_auctionhouse>();
			Auction.AI_Score = 0;
			
			// If this house is owned, do an upgrade
			if (Auction.PlayerOwner)
			{
				// Houses owned by other players are skipped. One owned by this player switches the
				// whole scoring to upgrades.
				if (Auction.PlayerOwner.name != PlayerComponent.gameObject.name)
					continue;

				ScoreState = AI_ScoreState.AI_Upgrade;
			}

			/// Valid case if there is not an Entrance currently, or the house is not too far advanced
			if (Auction.Level >= AuctionHouseLevel.Level3 && ActiveEntranceComponent)
				continue;

			/// Otherwise, consider this Entrance
			Candidates.Add(Auction);
		}

		/// No good purchases
		if (Candidates.Count <= 0)
			return false;

		/// There is not already an Entrance here, so we must buy one.
		if (ScoreState == AI_ScoreState.AI_Upgrade && !ActiveEntranceComponent)
			ScoreState = AI_ScoreState.AI_Entrance;
		
		// This may start on a candidate that later gets excluded. The check after the loop rejects
		// it then.
		scr_cs_auctionhouse BestHouse = Candidates[0];

		for (int i = 0; i < Candidates.Count; i++)
		{
			switch (ScoreState)
			{
			case AI_ScoreState.AI_Entrance:
				/// Case: can't purchase an Entrance at this house
				if (Candidates[i].Level <= AuctionHouseLevel.None)
				{
					Candidates[i].AI_Score = AI_Exclude;
					continue;
				}
				
				/// Score = Spaces Available, if other Spaces have an Entrance, then we can be payed
				Candidates[i].AI_Score = NumSpacesAvailable(Candidates[i]);
				
				// In entrance mode a lower score wins. The first test replaces an excluded
				// starting house.
				if (BestHouse.AI_Score <= AI_Exclude && Candidates[i].AI_Score != AI_Exclude)
					BestHouse = Candidates[i];
				if (BestHouse.AI_Score > Candidates[i].AI_Score && Candidates[i].AI_Score > AI_Exclude)
					BestHouse = Candidates[i];
				break;
			case AI_ScoreState.AI_Purchase:
				/// Case: insufficient funds
				if (Candidates[i].LevelCosts[0] > PlayerComponent.cash)
				{
					Candidates[i].AI_Score = AI_Exclude;
					continue;
				}
				
				/// Score = (Spaces Available * Max rate), if other Spaces have an Entrance, then we can make more than we can buy
				Candidates[i].AI_Score = NumSpacesAvailable(Candidates[i]) * Candidates[i].EarningRange[2].y;
				
				// A higher score wins and ties keep the earlier house. For example, 3 free spaces
				// times a top rate of 500 scores 1500.
				if (BestHouse.AI_Score < Candidates[i].AI_Score)
					BestHouse = Candidates[i];
				break;
			case AI_ScoreState.AI_Upgrade:
				/// Case: house has no level yet
				if (Candidates[i].Level <= AuctionHouseLevel.None)
				{
					Candidates[i].AI_Score = AI_Exclude;
					continue;
				}
				/// Case: insufficient funds
				else if (Candidates[i].LevelCosts[(int)Candidates[i].Level + 1] > PlayerComponent.cash)
				{
					Candidates[i].AI_Score = AI_Exclude;
					continue;
				}
				
				/// Score = (Number of Entrances * Max rate), if other Spaces have an Entrance, then we can make more than twice
				Candidates[i].AI_Score = NumEntrances(Candidates[i]) * Candidates[i].EarningRange[2].y;
				
				if (BestHouse.AI_Score < Candidates[i].AI_Score)
					BestHouse = Candidates[i];
				break;
			default:
				break;
			}
		}

		if (BestHouse.AI_Score > AI_Exclude)
		{
			AI_PurchaseUpgrade(BestHouse);
			return true;
		}

		return false;
	}

	/// <summary>
	/// This counts the house's entrances whose board space holds no other active entrance. For
	/// example, 4 entrances with 1 space already taken gives 3.
	/// </summary>
	int NumSpacesAvailable(scr_cs_auctionhouse House)
	{
		if (!House)
			return 0;

		int Count = 0;

		for (int e = 0; e < House.Entrances.Length; e++)
		{
			scr_cs_entrancecard EntranceComponent = House.Entrances[e].GetComponent<scr_cs_entrancecard>();
			scr_cs_space EntranceSpace = EntranceComponent.BoardSpace.GetComponent<scr_cs_space>();
			
			for (int i = 0; i < EntranceSpace.Entrances.Length; i++)
			{
				if (EntranceSpace.Entrances[i].active && EntranceSpace.Entrances[i].name != EntranceComponent.gameObject.name)
				{
					Count++;
					// The break counts each space once, however many other entrances it has.
					break;
				}
			}
		}

		return House.Entrances.Length - Count;
	}

	int NumEntrances(scr_cs_auctionhouse House)
	{
		if (!House)
			return 0;
		
		int Count = 0;
		
		for (int e = 0; e < House.Entrances.Length; e++)
		{
			if (House.Entrances[e].active)
				Count++;
		}
		
		return Count;
	}

	/// <summary>
	/// This buys an entrance on this space for an owned house with no entrance here. Otherwise it
	/// claims or levels the house.
	/// </summary>
	void AI_PurchaseUpgrade(scr_cs_auctionhouse House)
	{
		float Payment = 0f;
		string BubbleText = PlayerComponent.Name + "\n[E5C74C]" + "Purchases\n[FFFFFF]";

		/// Buy Entrance
		if (!ActiveEntranceComponent && House.PlayerOwner) /// House.PlayerOwner checks for the neutral state of an auction house
		{
			scr_cs_entrancecard EntranceComponent = null;
			
			/// Find this house's entrance on this space
			for (int i = 0; i < House.Entrances.Length; i++)
			{
				EntranceComponent = House.Entrances[i].GetComponent<scr_cs_entrancecard>();
				// The entrance is matched to this board space by name.
				if (EntranceComponent.BoardSpace.name == SpaceComponent.gameObject.name)
					break;
			}
			
			Payment = EntranceComponent.EntrancePrice;

			EntranceComponent.gameObject.SetActiveRecursively(true);
			EntranceComponent.gameObject.SendMessage("ShowEntrance");
			BubbleText += "Entrance" + "\n-[E5C74C]$[FFFFFF]" + string.Format("{0:#,###0}", EntranceComponent.EntrancePrice);
		}
		/// Buy Auction House
		else
		{
			// The owner is set before UpgradeHouse, and the cost is read after it, at the new
			// level.
			House.PlayerOwner = PlayerComponent.gameObject;
			House.UpgradeHouse();
			
			Payment = House.LevelCosts[(int)House.Level];
			// The shown level is 1-based.
			BubbleText += "Level " + (int)(House.Level + 1) + "\n-[E5C74C]$[FFFFFF]" + string.Format("{0:#,###0}", House.LevelCosts[(int)House.Level]);
		}
			
		PlayerComponent.SetCash(PlayerComponent.cash - Payment, "Purchasing an Upgrade");
		// The amount moves from cash into asset value unchanged.
		PlayerComponent.SetAssets(PlayerComponent.AssetValue + Payment);

		PurchaseBubbleWindowComponent.FollowObject = GameManager.CurrentPlayer;
		PurchaseBubbleWindowComponent.ProfileSprite.spriteName = House.SpriteName;
		PurchaseBubbleWindowComponent.BubbleLabel.text = BubbleText;

		StartCoroutine(PurchaseBubbleWindowComponent.ShowWindow());
	}
}
