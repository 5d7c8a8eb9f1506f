/*
 * Holds one player's money, position, cards and businesses, and runs their turn. StartTurn
 * activates the player and posts OnTurnProgress. Each Update, UpdateTurnProgress sends
 * ApplyModifier once per phase, waits while NumActiveModifiers is above zero, and then steps
 * TurnProgress through TurnState. The turn ends when ShouldEndTurn is set or the step passes
 * Final. Reset returns cards and auction houses to their stacks, and BuildSaveState and
 * LoadSaveState copy the same fields to and from a SaveState_Player.
 */
using UnityEngine;

public class scr_cs_player : MonoBehaviour
{
    // Object References
    public PlayerController Controller;
    public Color PlayerColor;
    public int Rank;
    public GameObject ActionCards;
    public GameObject ActiveCards;
    public GameObject AuctionHouses;
    public GameObject NextPlayer;
    public GameObject PreviousPlayer;
    public string Name = string.Empty;
    public string SpriteName = string.Empty;
    public float StartingCash;
    public float cash;
    public float BankruptMinimum;
    public float AssetValue;
    public CardLevel MaximumCardLevel;
    public GameObject CurrentSpace;
    [HideInInspector]
    public MonoBehaviour ActiveModifier;
    [HideInInspector]
    public int NumActiveModifiers;
    /// <summary>
    /// Checked only after modifiers settle. When set, it ends the turn instead of stepping to the
    /// next phase. StartTurn and Reset clear it.
    /// </summary>
    public bool ShouldEndTurn;
    public int StartSpacePasses;
    public scr_cs_gamemanager GameManager;
    public AudioListener AudioListenerComp;
    /// <summary>
    /// The turn code compares this with &gt; on the enum's order, so reordering PlayerState changes
    /// which players skip turns or get updates.
    /// </summary>
    public PlayerState State = PlayerState.IsDisabled;
    public TurnState TurnProgress = TurnState.PreRoll;
    /// <summary>
    /// The phase the next turn begins at. StartTurn uses it once and then sets it back to Start,
    /// while LoadSaveState sets it to the saved progress so a loaded game resumes mid-turn.
    /// </summary>
    public TurnState StartPhase;
    public int MaxActionCards = 3;

    // Script Reference Caching
    scr_cs_mod_bankruptcy BankruptComponent;
    scr_cs_mod_mover MoverComp;
    scr_cs_mod_cardmanager CardComp;
    scr_cs_mod_brigadier BrigComp;
    scr_cs_mod_spaceactivator SpaceComp;
    scr_cs_mod_spinwheel SpinWheelComp;

    // Game Loop
    private void StartTurn()
    {
        // OnTurnStart is posted before the state check, so it goes out even for a player who then
        // skips.
        NotificationCentre.PostNotification(this, "OnTurnStart");

        // A player whose state orders after IsWaiting skips the turn: OnTurnEnd is posted at once
        // and nothing else changes.
        if (State > PlayerState.IsWaiting)
        {
            NotificationCentre.PostNotification(this, "OnTurnEnd");
            return;
        }

        UpdateRenderer();
        // Only the active player's AudioListener is enabled. EndTurn and Reset turn it off again.
        AudioListenerComp.enabled = true;
        State = PlayerState.IsActive;
        // Applies the saved or default starting phase, then clears it so later turns start from
        // Start.
        TurnProgress = StartPhase;
        StartPhase = TurnState.Start;
        ShouldEndTurn = false;

        // This guarantees the modifier to change before UpdateTurnProgress
        SendMessage("ResetModifier");
        NotificationCentre.PostNotification(this, "OnTurnProgress");
    }

    private void EndTurn()
    {
        State = PlayerState.IsWaiting;
        // The next turn's starting phase comes from StartPhase, not from this value.
        TurnProgress = TurnState.Start;
        AudioListenerComp.enabled = false;
        NotificationCentre.PostNotification(this, "OnTurnEnd");
    }

    void Start()
    {
        NumActiveModifiers = 0;
        ActiveModifier = null;
        BankruptComponent = GetComponent<scr_cs_mod_bankruptcy>();
        MoverComp = GetComponent<scr_cs_mod_mover>();
        CardComp = GetComponent<scr_cs_mod_cardmanager>();
        BrigComp = GetComponent<scr_cs_mod_brigadier>();
        SpaceComp = GetComponent<scr_cs_mod_spaceactivator>();
        SpinWheelComp = GetComponent<scr_cs_mod_spinwheel>();
    }

    void Update()
    {
        UpdateTurnProgress();
    }

    // Turn Progression
    private void UpdateTurnProgress()
    {
        // No updates unless the player is active
        if (State > PlayerState.IsActiveModifier)
            return;

        // Handles Modifiers
        switch (State)
        {
            // First frame of a phase: the state moves to IsActiveModifier, the counter is zeroed,
            // and every component on this object gets ApplyModifier. Later frames fall through and
            // wait on the counter.
            case PlayerState.IsActive:
                State = PlayerState.IsActiveModifier;
                NumActiveModifiers = 0;
                SendMessage("ApplyModifier");            
                return;
            default:
                break;
        }
        
        // Continue to Next Phase
        if (NumActiveModifiers > 0) return;
        // Also clears a negative count left by modifiers.
        NumActiveModifiers = 0;

        if (ShouldEndTurn)
        {
            EndTurn();
            return;
        }

        // Going back to IsActive makes the next Update broadcast ApplyModifier for the new phase,
        // so each phase gets exactly one round of modifiers.
        State = PlayerState.IsActive;
        // Relies on TurnState values being consecutive. Stepping past Final ends the turn
        // instead of posting OnTurnProgress.
        TurnProgress += 1;

        if (TurnProgress > TurnState.Final)
        {
            EndTurn();
            return;
        }

        NotificationCentre.PostNotification(this, "OnTurnProgress");
    }

    // Player Assets and Resources
    public void SetCash(float Cash, string Source)
    {
        // The cast truncates toward zero, so 149.75 becomes 149 and -10.5 becomes -10. The source
        // is stored on the bankruptcy component before OnCashChange is posted.
        cash = (int)Cash;
        BankruptComponent.LossSource = Source;
        NotificationCentre.PostNotification(this, "OnCashChange");
    }

    public void SetAssets(float Assets)
    {
        // Truncated the same way as cash.
        AssetValue = (int)Assets;
        NotificationCentre.PostNotification(this, "OnAssetChange");
    }

    public void UpdateRenderer()
    {
        // Make my mesh visible
        GetComponent<MeshRenderer>().enabled = true;

        // Turn off every mesh of every player on the same space as me;
        for (int i = 0; i < GameManager.Players.transform.childCount; i++)
        {
            // Every child of GameManager.Players is expected to carry scr_cs_player.
            scr_cs_player PlayerObj = GameManager.Players.transform.GetChild(i).GetComponent<scr_cs_player>();

            // If this is me, go next
            if (PlayerObj.gameObject.name == gameObject.name)
                continue;

            // If the player is on the same space as me, make them vanish
            if (PlayerObj.CurrentSpace.name == CurrentSpace.name)
            {
                PlayerObj.gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
        }
    }

    public void Reset()
    {
        State = PlayerState.IsDisabled;
        StartSpacePasses = 0;
        ShouldEndTurn = false;
        Rank = 0;
        cash = StartingCash;
        AssetValue = 0f;
        NextPlayer = null;
        PreviousPlayer = null;
        // Moves the player under SleepingPlayers.
        transform.parent = GameManager.SleepingPlayers.transform;
        CurrentSpace = GameManager.StartSpace;
        // Puts the model at the start space's point on the path animation.
        animation["Take 001"].normalizedTime = GameManager.StartSpace.GetComponent<scr_cs_space>().NormalizedTime;
        AudioListenerComp.enabled = false;
        TurnProgress = TurnState.Start;

        // Collect Auction Houses
        AuctionHouses.BroadcastMessage("Reset", null, SendMessageOptions.DontRequireReceiver);
        // Always takes child 0, because reparenting removes it from this parent and lowers
        // childCount. Indexing upward would skip every other child.
        while (AuctionHouses.transform.childCount > 0)
        {
            scr_cs_auctionhouse Ah = AuctionHouses.transform.GetChild(0).GetComponent<scr_cs_auctionhouse>();
            Ah.transform.parent = Ah.AuctionHouseStack.transform;
        }
        // Collect Held Cards
        ActionCards.BroadcastMessage("Reset", null, SendMessageOptions.DontRequireReceiver);
        while (ActionCards.transform.childCount > 0)
        {
            // Each card goes back to its own stack.
            scr_event_card EvCard = ActionCards.transform.GetChild(0).GetComponent<scr_event_card>();
            EvCard.transform.parent = EvCard.CardStack.transform;
            // ShouldDisconnect is cleared for every returned card.
            EvCard.ShouldDisconnect = false;
        }
        // Collect Active Cards
        ActiveCards.BroadcastMessage("Reset", null, SendMessageOptions.DontRequireReceiver);
        while (ActiveCards.transform.childCount > 0)
        {
            scr_event_card EvCard = ActiveCards.transform.GetChild(0).GetComponent<scr_event_card>();
            EvCard.transform.parent = EvCard.CardStack.transform;
            EvCard.ShouldDisconnect = false;
        }
        MoverComp.Reset();
        CardComp.Reset();
        BrigComp.Reset();
        SpaceComp.Reset();
        SpinWheelComp.Reset();
        // Chained assignment disables all five modifier components after their Reset calls.
        MoverComp.enabled = SpinWheelComp.enabled = SpaceComp.enabled = BrigComp.enabled = CardComp.enabled = false;
        NumActiveModifiers = 0;
        ActiveModifier = null;
        GetComponent<MeshRenderer>().enabled = false;
    }

    // Save/Load State
    public void BuildSaveState(ref SaveState Obj)
    {
        scr_cs_mod_spinwheel WheelModComp = GetComponent<scr_cs_mod_spinwheel>();

        SaveState_Player PlrSaveState = new SaveState_Player();
        PlrSaveState.ObjectName = gameObject.name;
        PlrSaveState.Name = Name;
        PlrSaveState.Cash = cash;
        PlrSaveState.Assets = AssetValue;
        PlrSaveState.CardLevel = (int)MaximumCardLevel;
        PlrSaveState.Controller = (int)Controller;
        PlrSaveState.CurrentSpace = CurrentSpace.name;
        PlrSaveState.ProfileImage = SpriteName;
        PlrSaveState.Rank = Rank;
        PlrSaveState.StartSpacePasses = StartSpacePasses;
        PlrSaveState.PlayerState = (int)State;
        PlrSaveState.TurnProgress = (int)TurnProgress;
        PlrSaveState.Visibility = GetComponent<MeshRenderer>().enabled;
        // A missing neighbour is stored as an empty string, using the Unity object's bool test.
        PlrSaveState.NextPlayer = (NextPlayer) ? NextPlayer.name : string.Empty;
        PlrSaveState.PreviousPlayer = (PreviousPlayer) ? PreviousPlayer.name : string.Empty;
        PlrSaveState.WheelSpins = WheelModComp.LeverPulls;
        PlrSaveState.AmountToSpin = WheelModComp.AmountToSpin;

        // Collect Businesses
        for (int i = 0; i < AuctionHouses.transform.childCount; i++)
        {
            // Each owned auction house adds its own entry to PlrSaveState.
            AuctionHouses.transform.GetChild(i).GetComponent<scr_cs_auctionhouse>().BuildSaveState(ref PlrSaveState);
        }

        // Collect Held and Active Cards
        for (int i = 0; i < ActiveCards.transform.childCount; i++)
        {
            scr_event_card EvCard = ActiveCards.transform.GetChild(i).GetComponent<scr_event_card>();
            // Asks the card to refresh CardSaveState before it is read on the next line.
            EvCard.gameObject.SendMessage("BuildSaveState", SendMessageOptions.DontRequireReceiver);
            PlrSaveState.ActiveCards.Add(EvCard.CardSaveState);
        }
        for (int i = 0; i < ActionCards.transform.childCount; i++)
        {
            scr_event_card EvCard = ActionCards.transform.GetChild(i).GetComponent<scr_event_card>();
            EvCard.gameObject.SendMessage("BuildSaveState", SendMessageOptions.DontRequireReceiver);
            PlrSaveState.ActionCards.Add(EvCard.CardSaveState);
        }

        // The finished record is appended to the shared SaveState passed by ref.
        Obj.Players.Add(PlrSaveState);
    }

    public void LoadSaveState(SaveState_Player Obj)
    {
        scr_cs_mod_spinwheel WheelModComp = GetComponent<scr_cs_mod_spinwheel>();

        // Load General State
        Name = Obj.Name;
        cash = Obj.Cash;
        AssetValue = Obj.Assets;
        MaximumCardLevel = (CardLevel)Obj.CardLevel;
        Controller = (PlayerController)Obj.Controller;
        Rank = Obj.Rank;
        StartSpacePasses = Obj.StartSpacePasses;
        State = (PlayerState)Obj.PlayerState;
        TurnProgress = (TurnState)Obj.TurnProgress;
        SpriteName = Obj.ProfileImage;
        // The next StartTurn resumes at the saved phase rather than at Start.
        StartPhase = TurnProgress;
        GetComponent<MeshRenderer>().enabled = Obj.Visibility;
        // Links are restored with GameObject.Find on the saved names, so scene object names must
        // match those at save time.
        NextPlayer = GameObject.Find(Obj.NextPlayer);
        PreviousPlayer = GameObject.Find(Obj.PreviousPlayer);
        WheelModComp.LeverPulls = Obj.WheelSpins;
        WheelModComp.AmountToSpin = Obj.AmountToSpin;

        // Move the player to the correct space
        CurrentSpace = GameObject.Find(Obj.CurrentSpace);
        scr_cs_space Space = CurrentSpace.GetComponent<scr_cs_space>();
        // Playing with speed 0 and then setting the time parks the model at the saved space
        // without moving along the path.
        animation.Play();
        animation["Take 001"].speed = 0;
        animation["Take 001"].normalizedTime = Space.NormalizedTime;

        // Load Owned Businesses
        for (int i = 0; i < Obj.Businesses.Count; i++)
        {
            // Businesses are found by saved object name, and each restores itself from its own
            // record.
            GameObject Ahouse = GameObject.Find(Obj.Businesses[i].ObjectName);
            scr_cs_auctionhouse AhouseComp = Ahouse.GetComponent<scr_cs_auctionhouse>();
            AhouseComp.LoadSaveState(Obj.Businesses[i]);
        }

        // Load Cards
        for (int i = 0; i < Obj.ActiveCards.Count; i++)
        {
            GameObject CardObj = GameObject.Find(Obj.ActiveCards[i].ObjectName);
            scr_event_card EvCard = CardObj.GetComponent<scr_event_card>();
            // CardSaveState is set before the LoadSaveState message so the card reads the saved
            // data. The card is then reparented under the active cards.
            EvCard.CardSaveState = Obj.ActiveCards[i];
            EvCard.SendMessage("LoadSaveState", SendMessageOptions.DontRequireReceiver);
            EvCard.gameObject.transform.parent = ActiveCards.transform;
        }

        // Load Cards
        for (int i = 0; i < Obj.ActionCards.Count; i++)
        {
            GameObject CardObj = GameObject.Find(Obj.ActionCards[i].ObjectName);
            scr_event_card EvCard = CardObj.GetComponent<scr_event_card>();
            EvCard.CardSaveState = Obj.ActionCards[i];
            EvCard.SendMessage("LoadSaveState", SendMessageOptions.DontRequireReceiver);
            // Loaded action cards go under ActionCards, mirroring BuildSaveState.
            EvCard.gameObject.transform.parent = ActionCards.transform;
        }
    }
}
