/*
 * Action card that pays a percentage bonus when its holder reaches the start space. Using it arms
 * UsedOnStart. The OnStartSpace notification, observed from Start, then pays the bonus once to the
 * holder and returns the card to the stack. The armed flag is saved in BoolValue.
 */
using UnityEngine;

public class scr_ac_04 : scr_event_card {
    public float PercentBonus;
    public scr_space_start StartSpaceComp;

    public bool UsedOnStart;

    private void Start(){
        NotificationCentre.AddObserver(this, "OnStartSpace");
        CardSaveState = new SaveState_Card();
	}
	
	// Update is called once per frame
    private void Update()
    {
	}

    public void ActivateCard() {
        ShouldDisconnect = false;

        PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
        scr_cs_mod_cardmanager CardManager = PlayerComponent.GetComponent<scr_cs_mod_cardmanager>();

        transform.parent = CardManager.ActionCardList.transform;
    }

    /// <summary>
    /// Nothing happens in the card phase; the effect waits for the start space notification.
    /// </summary>
    public void UpdateCard() {
        NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
    }

    public void CardDisconnect() {
        ShouldDisconnect = true;
    }

    public void CheckCardUsage() {
        CanUse = true;
    }

    void ScoreCard()
    {
        CardScore = AIStartSpaceBonusScore;

        RecommendedPlayer = PlayerComponent;
    }

    public void UseCard() {
        UsedOnStart = true;
    }

    /// <summary>
    /// Acts only when the card is armed and the current player is the holder, compared by object
    /// name.
    /// </summary>
    public void OnStartSpace() {
        if (!UsedOnStart) 
            return;

        if (GameManager.CurrentPlayer.gameObject.name != PlayerComponent.gameObject.name)
            return;

        // The card is disarmed before paying, so each use pays the bonus once.
        UsedOnStart = false;

        // The bonus is StartSpaceCash times PercentBonus. For example, 200 with 0.5 adds 100 both
        // to StartAmmendedCash and to the holder's cash.
        StartSpaceComp.StartAmmendedCash += (StartSpaceComp.StartSpaceCash * PercentBonus);
        PlayerComponent.SetCash(PlayerComponent.cash + (StartSpaceComp.StartSpaceCash * PercentBonus), "Start Space");

        // Reparenting to CardStack takes the card out of the holder's action list.
        transform.parent = CardStack.transform;
    }

    public void Reset() {
        PlayerComponent = null;
        UsedOnStart = false;
        ShouldDisconnect = true;
    }

    public void BuildSaveState() {
        CardSaveState.ObjectName = gameObject.name;
        CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;

        CardSaveState.ShouldDisconnect = ShouldDisconnect;
        CardSaveState.CanUse = CanUse;

        CardSaveState.BoolValue = UsedOnStart;
    }

    public void LoadSaveState() {
        PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();

        ShouldDisconnect = CardSaveState.ShouldDisconnect;
        CanUse = CardSaveState.CanUse;

        UsedOnStart = CardSaveState.BoolValue;
    }
}
