/*
 * Action card tied to a brigadier. It is usable only while that brigadier is active and chasing
 * the holder. Using it passes the holder's object to SetChaseObject and plays the brigadier's
 * particles. ScoreCard recommends a random player other than the holder.
 */
using UnityEngine;
using System;

public class scr_ac_06 : scr_event_card {
    public scr_cs_brigadier BrigadierComponent;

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

    public void UpdateCard() {
        NotificationCentre.PostNotification(this, "OnCardPhaseComplete");
    }

    public void CardDisconnect() {
        ShouldDisconnect = true;
    }

    public void CheckCardUsage() {
        // Starts unusable and becomes usable only after all three checks pass: the brigadier is
        // active, it has a chase target, and that target's name matches the holder's.
        CanUse = false;

        if (!BrigadierComponent.gameObject.active)
            return;

        if (!BrigadierComponent.ChaseObject)
            return;

        if (BrigadierComponent.ChaseObject.name != PlayerComponent.gameObject.name)
            return;

        CanUse = true;
    }

    void ScoreCard()
    {
        CardScore = AIBrigadierEscape;

        // Random players are redrawn while the pick has the holder's object name.
        RecommendedPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();

        while (RecommendedPlayer.gameObject.name == PlayerComponent.gameObject.name)
            RecommendedPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();
    }

    public void UseCard() {
        // Passes the object of whichever player PlayerComponent holds at the time UseCard runs.
        BrigadierComponent.SetChaseObject(PlayerComponent.gameObject);

        ParticleSystem Particles = BrigadierComponent.Particles.GetComponent<ParticleSystem>();

        Particles.Play();
    }

    public void Reset() {
        PlayerComponent = null;
        ShouldDisconnect = true;
    }

    public void BuildSaveState() {
        CardSaveState.ObjectName = gameObject.name;
        // The owner is saved by object name and restored with GameObject.Find in LoadSaveState.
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
