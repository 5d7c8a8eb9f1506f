/*
 * Runs the dialog where the current player buys or upgrades an auction house reached through one
 * of a space's entrances, or buys that entrance. ShowDialog counts entrances whose house is
 * unowned or owned by the current player; it posts OnSpaceComplete and stops if there are none,
 * otherwise it opens the dialog and shows one page. ShowPage picks the entrance and its house and
 * chooses which buttons are visible; UpdatePageStatus decides, from cash and house level, which
 * button is enabled and what the subtitle says. BuyUpgrade and BuyEntrance charge the player, mark
 * the dialog complete and refresh, which leaves every buy button disabled.
 */
using UnityEngine;

public class scr_cs_upgradehouse : MonoBehaviour
{
    /// <summary>
    /// Its SpaceState decides in UpdatePageStatus whether an entrance can still be bought; it is
    /// hidden in the inspector, so it must be assigned some other way.
    /// </summary>
    [HideInInspector]
    public scr_space_auction HouseComponent;

    public scr_cs_space SpaceComponent;
    public GameObject LeftButton;
    public GameObject RightButton;
    public GameObject EntranceButton;
    public GameObject UpgradeButton;
    public GameObject PurchaseButton;
    public string UpgradeText = string.Empty;
    public string PurchaseText = string.Empty;
    public string EntranceText = string.Empty;
    public UpgradeDialogState DialogState;
    public UILabel DialogTitle;
    public UILabel DialogSubtitle;
    public scr_cs_gamemanager GameManager;
    public scr_cs_housesheet AuctionHouseProfile;
    public AudioClip PurchaseUpgrade;
    public AudioClip UpgradeBusinessClip;

    public string PurchaseCompleteText = string.Empty;
    public string LackFundsUpgradeText = string.Empty;
    public string LackFundsPurchaseText = string.Empty;
    public string LackFundsEntranceText = string.Empty;
    public string FullyUpgradedText = string.Empty;
    public string HaveEntranceText = string.Empty;
    public string FinalDialogText = string.Empty;
    public GameObject UpgradeHelp;
    public GameObject PurchaseButtonHelp;
    public GameObject UpgradeButtonHelp;
    public GameObject EntranceButtonHelp;
    public GameObject HouseSheetHelp;

    private UIButton PurchaseButtonComponent;
    private UIButton UpgradeButtonComponent;
    private UIButton EntranceButtonComponent;

    private scr_cs_player PlayerComponent;
    private scr_cs_auctionhouse ActiveAuctionHouse;
    private scr_cs_entrancecard ActiveEntranceComponent;
    public GameObject StartSpace;

    /// <summary>
    /// Count of entrances that qualify for this player, and the index of the entrance whose page is
    /// shown.
    /// </summary>
    private int NumAuctionHousesAvailable;
    private int IndexCurrentHouse;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // Only while the help overlay is open: any key press or held right mouse button closes it.
        if (!UpgradeHelp.active)
        {
            return;
        }

        if (Input.anyKeyDown || Input.GetMouseButton(1))
        {
            UpgradeHelp.gameObject.SetActiveRecursively(false);
        }
    }

    public void ShowDialog()
    {
        // Per-opening state is reset because the same dialog object is reused for each visit.
        NumAuctionHousesAvailable = 0;
        IndexCurrentHouse = 0;
        ActiveEntranceComponent = null;
        ActiveAuctionHouse = null;
        DialogState = (UpgradeDialogState.UpgradeMultiple);

        PurchaseButtonComponent = PurchaseButton.GetComponent<UIButton>();
        UpgradeButtonComponent = UpgradeButton.GetComponent<UIButton>();
        EntranceButtonComponent = EntranceButton.GetComponent<UIButton>();

        // Every cash check and charge below uses the current player at the moment the dialog
        // opens.
        PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();

        // Find the number of entrances that we are eligible for
        for (int i = 0; i < SpaceComponent.Entrances.Length; ++i)
        {
            scr_cs_entrancecard Entrance = SpaceComponent.Entrances[i].GetComponent<scr_cs_entrancecard>();
            scr_cs_auctionhouse AH = Entrance.AuctionHouse.GetComponent<scr_cs_auctionhouse>();
            // Entrances whose house belongs to a different player are skipped; ownership is
            // compared by GameObject name, not by reference.
            if (AH.PlayerOwner != null && (AH.PlayerOwner).name != (PlayerComponent.gameObject).name)
            {
                continue;
            }

            NumAuctionHousesAvailable++;
            // This leaves the index at the last qualifying entrance, e.g. if entrances 0 and 2
            // qualify, page 2 is shown first.
            IndexCurrentHouse = i;
        }

        if (NumAuctionHousesAvailable <= 0)
        {
            // With nothing to offer, the dialog never opens and the turn continues through the
            // notification.
            NotificationCentre.PostNotification(this, "OnSpaceComplete");
            return;
        }

        gameObject.SetActiveRecursively(true);
        // The help overlay is hidden again right after the recursive activation, so the dialog
        // opens without it.
        UpgradeHelp.gameObject.SetActiveRecursively(false);
        GameManager.InputEnabled = false;

        if (NumAuctionHousesAvailable <= 1)
        {
            // With a single choice there is nothing to page through, so both arrow buttons are
            // hidden.
            DialogState = (UpgradeDialogState.UpgradeSingle);
            LeftButton.SetActiveRecursively(false);
            RightButton.SetActiveRecursively(false);
        }

        ShowPage(IndexCurrentHouse);

        // The start space's sound is cut before the dialog's own clip plays.
        StartSpace.audio.Stop();
        audio.clip = UpgradeBusinessClip;
        audio.Play();
    }

    private void ShowPage(int PageIndex)
    {
        IndexCurrentHouse = PageIndex;
        // No ownership check is made here; callers pass only qualifying indices.
        ActiveEntranceComponent = (SpaceComponent.Entrances[IndexCurrentHouse].GetComponent<scr_cs_entrancecard>());
        ActiveAuctionHouse = ActiveEntranceComponent.AuctionHouse.GetComponent<scr_cs_auctionhouse>();
        DialogTitle.text = (ActiveAuctionHouse.Name);

        // A purchased house (Level1 or higher) offers upgrade and entrance; an unpurchased one
        // offers only purchase.
        if (ActiveAuctionHouse.Level > AuctionHouseLevel.None)
        {
            EntranceButton.SetActiveRecursively(true);
            UpgradeButton.SetActiveRecursively(true);
            PurchaseButton.SetActiveRecursively(false);
        }
        else
        {
            EntranceButton.SetActiveRecursively(false);
            UpgradeButton.SetActiveRecursively(false);
            PurchaseButton.SetActiveRecursively(true);
        }

        UpdatePageStatus();
    }

    public void UpdatePageStatus()
    {
        AuctionHouseProfile.AuctionHouse = (ActiveAuctionHouse);
        // The profile sheet is pointed at the shown house, then refreshed by a message to
        // components on this GameObject.
        SendMessage("UpdateProfile");

        // All three buttons start disabled and greyed. The branches below re-enable at most one
        // house button plus the entrance button.
        EntranceButtonComponent.enabled = (false);
        EntranceButtonComponent.UpdateColor(false, true);

        UpgradeButtonComponent.enabled = (false);
        UpgradeButtonComponent.UpdateColor(false, true);

        PurchaseButtonComponent.enabled = (false);
        PurchaseButtonComponent.UpdateColor(false, true);

        if (DialogState == (UpgradeDialogState.UpgradeComplete))
        {
            // After a purchase the buttons stay disabled, so only one purchase is possible per
            // opening. The arrows hide, and the completion text goes both to the label and to
            // FinalDialogText.
            LeftButton.SetActiveRecursively(false);
            RightButton.SetActiveRecursively(false);
            DialogSubtitle.text = (FinalDialogText = PurchaseCompleteText);
            return;
        }

        // House Upgrade Text:
        string HouseCostText = string.Empty;

        // Level3 is the top level, so no next cost is looked up.
        if (ActiveAuctionHouse.Level >= AuctionHouseLevel.Level3)  // House is fully upgraded
        {
            HouseCostText = FullyUpgradedText;
        }
        else if (PlayerComponent.cash < ActiveAuctionHouse.LevelCosts[(int)ActiveAuctionHouse.Level + 1])  // Player can not afford next upgrade
        {
            // The next cost is LevelCosts[(int)Level + 1], e.g. an unowned house (-1) uses index 0
            // and a Level1 house (0) uses index 1. The format groups thousands, e.g. 12500 becomes
            // "12,500" with the current culture's separator.
            if (ActiveAuctionHouse.Level <= AuctionHouseLevel.None)
            {
                HouseCostText = LackFundsPurchaseText + string.Format("{0:#,###0}", (ActiveAuctionHouse.LevelCosts[(int)ActiveAuctionHouse.Level + 1]));
            }
            else
            {
                HouseCostText = LackFundsUpgradeText + string.Format("{0:#,###0}", (ActiveAuctionHouse.LevelCosts[(int)ActiveAuctionHouse.Level + 1]));
            }
        }
        else if (ActiveAuctionHouse.Level <= AuctionHouseLevel.None)  // Player can afford but has not purchased the building.
        {
            PurchaseButtonComponent.enabled = (true);
            PurchaseButtonComponent.UpdateColor(true, true);
            HouseCostText = PurchaseText + string.Format("{0:#,###0}", (ActiveAuctionHouse.LevelCosts[(int)ActiveAuctionHouse.Level + 1]));
        }
        else   // Player can afford to upgrade.
        {
            UpgradeButtonComponent.enabled = (true);
            UpgradeButtonComponent.UpdateColor(true, true);
            HouseCostText = UpgradeText + string.Format("{0:#,###0}", (ActiveAuctionHouse.LevelCosts[(int)ActiveAuctionHouse.Level + 1]));
        }

        // Entrance Text:
        string EntranceCostText = string.Empty;

        // If the space is not available, the entrance text only reports that. An entrance can be
        // bought only once the house is owned; for an unowned house the entrance line stays empty.
        if (HouseComponent.SpaceState != AuctionSpaceCase.IsAvailable)
        {
            EntranceCostText = HaveEntranceText;
        }
        else if (ActiveAuctionHouse.Level > AuctionHouseLevel.None)
        {
            if (PlayerComponent.cash < ActiveEntranceComponent.EntrancePrice)
            {
                EntranceCostText = LackFundsEntranceText;
            }
            else
            {
                EntranceButtonComponent.enabled = (true);
                EntranceButtonComponent.UpdateColor(true, true);
                // Unlike the house cost, the entrance price is appended without thousands
                // grouping.
                EntranceCostText = EntranceText + ActiveEntranceComponent.EntrancePrice;
            }
        }

        // Set label
        DialogSubtitle.text = (HouseCostText + "\n" + EntranceCostText);
    }

    /// <summary>
    /// Pages on to the next entrance whose house is unowned or the current player's, wrapping at
    /// the end.
    /// </summary>
    public void NextPage()
    {
        scr_cs_auctionhouse AH;
        do
        {
            // Advances with wrap-around, e.g. 3 entrances and index 2 moves to 0. The loop skips
            // houses owned by others; if no other entrance qualifies, it comes back to the current
            // one.
            IndexCurrentHouse = (IndexCurrentHouse + 1) % SpaceComponent.Entrances.Length;
            AH = SpaceComponent.Entrances[IndexCurrentHouse].GetComponent<scr_cs_entrancecard>().AuctionHouse.GetComponent<scr_cs_auctionhouse>();
        }
        while (AH.PlayerOwner != null && (AH.PlayerOwner).name != (PlayerComponent.gameObject).name);
        ShowPage(IndexCurrentHouse);
    }

    public void BuyUpgrade()
    {
        // Ownership goes to the current player before the upgrade, so a first purchase also claims
        // the house.
        ActiveAuctionHouse.PlayerOwner = (PlayerComponent.gameObject);
        audio.clip = PurchaseUpgrade;
        audio.Play();

        ActiveAuctionHouse.UpgradeHouse();
        // The charge is read at the house's new Level after UpgradeHouse, while the page showed
        // LevelCosts[Level + 1] for the old level. Assets rise by the same amount as cash falls.
        PlayerComponent.SetCash(PlayerComponent.cash - ActiveAuctionHouse.LevelCosts[(int)ActiveAuctionHouse.Level], "Purchasing an Upgrade");
        PlayerComponent.SetAssets(PlayerComponent.AssetValue + ActiveAuctionHouse.LevelCosts[(int)ActiveAuctionHouse.Level]);

        DialogState = (UpgradeDialogState.UpgradeComplete);
        UpdatePageStatus();
    }

    public void BuyEntrance()
    {
        audio.clip = (PurchaseUpgrade);
        audio.Play();

        // The entrance object is switched on and told to show itself. Its price moves from cash
        // into assets, and the house's owner is left unchanged.
        ActiveEntranceComponent.gameObject.SetActiveRecursively(true);
        ActiveEntranceComponent.SendMessage("ShowEntrance");
        PlayerComponent.SetCash(PlayerComponent.cash - ActiveEntranceComponent.EntrancePrice, "Purchasing an Entrance");
        PlayerComponent.SetAssets(PlayerComponent.AssetValue + ActiveEntranceComponent.EntrancePrice);

        DialogState = (UpgradeDialogState.UpgradeComplete);
        UpdatePageStatus();
    }

    /// <summary>
    /// The help overlay opens, and help for any button whose own GameObject is inactive on this
    /// page is hidden.
    /// </summary>
    public void ShowHelp()
    {
        UpgradeHelp.gameObject.SetActiveRecursively(true);
        if (!EntranceButton.active)
        {
            EntranceButtonHelp.gameObject.SetActiveRecursively(false);
        }
        if (!PurchaseButton.active)
        {
            PurchaseButtonHelp.gameObject.SetActiveRecursively(false);
        }
        if (!UpgradeButton.active)
        {
            UpgradeButtonHelp.gameObject.SetActiveRecursively(false);
        }
    }
}
