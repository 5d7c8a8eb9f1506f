/*
 * Action card that fixes the holder's next spin. On a pre-roll update it shows its dialog, then
 * sets the spinner's AmountToSpin to FixedRoll. For AI scoring, ScoreCard walks each other player
 * FixedRoll spaces ahead with GetSpaceAt and rates the landing space with ScoreSpace. It
 * recommends the first player without active cards whose landing space has an active entrance
 * owned by someone else.
 */
using UnityEngine;
using System.Collections;

public class scr_ac_02 : scr_event_card {
    public int FixedRoll = 1;

    private void Start(){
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

    public IEnumerator UpdateCard() {
        if (PlayerComponent.TurnProgress == TurnState.PreRoll) {
            GameManager.GameCamera.MoveToObject(PlayerComponent.transform, GameManager.GameCamera.PlayerDistance, GameManager.GameCamera.PlayerHeight);
            CardShowDialogComponent.ActiveCard = this;
            CardShowDialogComponent.ShowDialog();

            yield return new WaitForSeconds(CardShowDuration);
            CardShowDialogComponent.gameObject.SetActiveRecursively(false);

            scr_cs_mod_spinwheel Spinner = PlayerComponent.GetComponent<scr_cs_mod_spinwheel>();
            // Overrides the spinner's amount with FixedRoll once the dialog has closed.
            Spinner.AmountToSpin = FixedRoll;
        }

        NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
    }

    public void CardDisconnect() {
        // The card detaches only while the owner is in PreRoll and its State is still below
        // IsRemoved.
        if (PlayerComponent.TurnProgress != TurnState.PreRoll || PlayerComponent.State >= PlayerState.IsRemoved)
            return;

        ShouldDisconnect = true;
    }

    public void CheckCardUsage() {
        CanUse = true;
    }

    void ScoreCard() {
        // Starts at zero with the next player as the default recommendation, which stands unless a
        // scoring opponent or the fallback below replaces it.
        CardScore = 0;

        RecommendedPlayer = PlayerComponent.NextPlayer.gameObject.GetComponent<scr_cs_player>();

        for (int i = 0; i < GameManager.Players.transform.childCount; i++) {
            scr_cs_player Player = GameManager.Players.transform.GetChild(i).GetComponent<scr_cs_player>();

            if (Player.gameObject.name == PlayerComponent.gameObject.name)
                continue;

            // Looks FixedRoll spaces ahead of the candidate; for example, a FixedRoll of 1 scores
            // the very next space.
            scr_cs_space PlayerSpace = GetSpaceAt(Player, FixedRoll);

            scr_cs_mod_cardmanager PlayerCardManager = Player.GetComponent<scr_cs_mod_cardmanager>();

            float SpaceScore = ScoreSpace(Player, PlayerSpace);


            // Players already holding active cards are skipped, even if their space would score.
            if (PlayerCardManager.ActiveCardList.transform.childCount > 0)
                continue;

            // The first scoring player ends the search, so child order decides between equal
            // candidates.
            if (SpaceScore > 0) {
                CardScore += SpaceScore;

                RecommendedPlayer = Player;

                return;
            }
        }
        
        // If no opponent scored, the holder's own landing space is checked. If it scores zero, the
        // holder is recommended.
        scr_cs_space PlayerNextSpace = GetSpaceAt(PlayerComponent, FixedRoll);

        float PlayerSpaceScore = ScoreSpace(PlayerComponent, PlayerNextSpace);

        if (PlayerSpaceScore <= 0)
            RecommendedPlayer = PlayerComponent;
    }

    public scr_cs_space GetSpaceAt(scr_cs_player PlayerComp, int StepsAway) {
        // Follows NextSpace links StepsAway times; a StepsAway of zero returns the current space.
        scr_cs_space CurrentSpace = PlayerComp.CurrentSpace.GetComponent<scr_cs_space>();

        for (int i = 0; i < StepsAway; i++)
            CurrentSpace = CurrentSpace.NextSpace.GetComponent<scr_cs_space>();

        return CurrentSpace;
    }

    public float ScoreSpace(scr_cs_player PlayerComp, scr_cs_space SpaceComp) {

        // Skips inactive entrances and those whose auction house the player owns. The first
        // remaining entrance returns AIMissTurnScore, so one match scores the same as several.
        for (int i = 0; i < SpaceComp.Entrances.Length; i++) {
            if (!SpaceComp.Entrances[i].active)
                continue;

            scr_cs_entrancecard EntranceCard = SpaceComp.Entrances[i].GetComponent<scr_cs_entrancecard>();

            scr_cs_auctionhouse HouseComponent = EntranceCard.AuctionHouse.GetComponent<scr_cs_auctionhouse>();

            if (HouseComponent.PlayerOwner.name == PlayerComp.gameObject.name)
                continue;

            return AIMissTurnScore;
        }

        // A space with no active entrance owned by someone else scores zero.
        return 0;
    }

    public void UseCard() {
    }

    public void Reset() {
        PlayerComponent = null;
        ShouldDisconnect = true;
    }

    public void BuildSaveState() {
        CardSaveState.ObjectName = gameObject.name;
        CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;

        CardSaveState.ShouldDisconnect = ShouldDisconnect;
        CardSaveState.CanUse = CanUse;

    }

    public void LoadSaveState() {
        PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();

        ShouldDisconnect = CardSaveState.ShouldDisconnect;
        CanUse = CardSaveState.CanUse;
    }
}
