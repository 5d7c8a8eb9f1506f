/*
 * Action card that makes its holder lose turns. Once activated, it moves under the current
 * player's action-card list. On each pre-roll update it shows its dialog, counts a missed turn and
 * flags that player's turn to end. Disconnection is allowed only after the missed count reaches
 * NumMissTurns. The count, owner and flags are carried through SaveState_Card.
 */
using UnityEngine;
using System.Collections;
using System;

public class scr_ac_01 : scr_event_card {
    public int NumMissTurns;

    private int TurnsMissed;

    private void Start(){
        CardType = CardType_enum.Action_Card;
        CardSaveState = new SaveState_Card();
	}
	
	// Update is called once per frame
    private void Update()
    {
	}

    /// <summary>
    /// Sets PlayerComponent, which UpdateCard, ScoreCard and BuildSaveState all read afterwards.
    /// </summary>
    public void ActivateCard() {
        ShouldDisconnect = false;

        PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
        scr_cs_mod_cardmanager CardManager = PlayerComponent.GetComponent<scr_cs_mod_cardmanager>();

        transform.parent = CardManager.ActionCardList.transform;
    }

    public IEnumerator UpdateCard() {
        if (PlayerComponent.TurnProgress == TurnState.PreRoll) {
            GameManager.GameCamera.MoveToObject(PlayerComponent.transform, GameManager.GameCamera.PlayerDistance, GameManager.GameCamera.PlayerHeight);

            TurnsMissed++;

            CardShowDialogComponent.ActiveCard = this;
            CardShowDialogComponent.ShowDialog();

            // The dialog stays up for CardShowDuration seconds before it is hidden and the turn is
            // flagged to end.
            yield return new WaitForSeconds(CardShowDuration);

            CardShowDialogComponent.gameObject.SetActiveRecursively(false);
            PlayerComponent.ShouldEndTurn = true;
        }

        // Posted whether or not the player was in PreRoll, so the card phase completes either way.
        NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
    }

    public void CardDisconnect() {
        // With NumMissTurns of 2, a call after one missed turn returns early, and a call after the
        // second sets ShouldDisconnect.
        if (TurnsMissed < NumMissTurns)
            return;

        ShouldDisconnect = true;
    }

    public void CheckCardUsage() {
    CanUse = true;
    }

    public void UseCard() {
        //Virtually Impossible this will ever happen, but we should reset it if it does
        TurnsMissed = 0;
    }

    void ScoreCard()
    {
        // The score grows linearly with the turns to miss; for example, 3 turns gives three times
        // AIMissTurnScore.
        CardScore = AIMissTurnScore * NumMissTurns;

        // With a single player, that player is recommended. Otherwise random players are redrawn
        // until one has a Name that differs from the holder's.
        if (GameManager.Players.transform.childCount <= 1)
            RecommendedPlayer = GameManager.Players.transform.GetChild(0).GetComponent<scr_cs_player>();
        else {
            RecommendedPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();

            while (RecommendedPlayer.Name == PlayerComponent.Name)
                RecommendedPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();
        }
    }

    public void Reset() {
        // Clears the count and owner and flags the card to disconnect, ready for reuse.
        TurnsMissed = 0;
        PlayerComponent = null;
        ShouldDisconnect = true;
    }

    public void BuildSaveState() {
        CardSaveState.ObjectName = gameObject.name;
        CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;

        CardSaveState.ShouldDisconnect = ShouldDisconnect;
        CardSaveState.CanUse = CanUse;
        // TurnsMissed is stored in NumTurns so that a reload resumes the count.
        CardSaveState.NumTurns = TurnsMissed;
    }

    public void LoadSaveState() {
        // The owner is found by object name, so each player object name has to identify one
        // player.
        PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();

        ShouldDisconnect = CardSaveState.ShouldDisconnect;
        CanUse = CardSaveState.CanUse;
        TurnsMissed = CardSaveState.NumTurns;
    }
}
