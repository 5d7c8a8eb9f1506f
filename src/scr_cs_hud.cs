/*
 * Defines a notification record and the in-game HUD panel. The HUD registers for turn-start,
 * action-card and brigadier notifications, then hides itself. On each turn start it binds to the
 * current player, fills in their profile, name, colour, rank rosette and cash, and then refreshes
 * the card slots and the brigadier marker. Each frame the cash readout eases toward the player's
 * real cash.
 */
using UnityEngine;
using System.Collections;

class Notification {
    public Component sender;
    public string name;
    public Hashtable data;

    /// <summary>
    /// This constructor leaves data null; use the three-argument form to attach a Hashtable.
    /// </summary>
    public Notification(Component aSender, string aName) {
        sender = aSender;
        name = aName;
    }

    public Notification(Component aSender, string aName, Hashtable aData) {
        sender = aSender;
        name = aName;
        data = aData;
    }
}

public class scr_cs_hud : MonoBehaviour {
	public UISprite PlayerProfile;
	public UISprite PlayerRosette;
	public UISlicedSprite PlayerColorStripe;
	public UILabel PlayerName;
	public UILabel PlayerCash;
	/// <summary>
	/// Holds NGUI-style [RRGGBB] colour tags placed ahead of the currency sign and the digits.
	/// </summary>
	public string CashFieldPrefix = "[FBD53B]$  [FFFFFF]";
	public float CashChaseSpeed = 1.0f;
	public scr_cs_gamemanager GameManager;
	
	public string[] Rosettes;
	public string StandardCashColor;
	public string NegativeCashColor;
	public string CashColor = string.Empty;
	
	// Action Cards
	public UISprite[] ActionCardCovers;
	public UILabel[] ActionCardTitles;
	public UILabel[] ActionCardSubtitiles;
	
	// Brigadier
	public UISprite BrigadierProfile;
	
	// MainMenu Button
	public UIButton MainMenuButton;
	public scr_cs_hud_mainmenu_button MainMenuButtonComp;
	
	// Private
	private scr_cs_player PlayerComponent;
	/// <summary>
	/// The displayed cash value, which lags behind PlayerComponent.cash while it animates.
	/// </summary>
	private float CashField;
	
	void Start() {
		NotificationCentre.AddObserver(this, "OnTurnStart");
		NotificationCentre.AddObserver(this, "OnActionCardChange");
		NotificationCentre.AddObserver(this, "OnBrigadierChange");
		// Observers are registered before the panel hides itself; ShowHUD switches it back on
		// later.
		this.gameObject.SetActiveRecursively(false);
	}
	
	void Update() {
		if (!PlayerComponent) {
			return;
		}
		
		if (CashField != PlayerComponent.cash) {
			// SmoothStep clamps t and moves by 3t²-2t³ of the gap. At 60 fps with speed 1,
			// t≈0.0167 gives about 0.08%, so a gap of 1000 closes by about 0.8 per frame.
			CashField = Mathf.SmoothStep(CashField, PlayerComponent.cash, Time.deltaTime * CashChaseSpeed);
			// The colour is chosen from the real cash, not from the value being animated.
			CashColor = PlayerComponent.cash < PlayerComponent.BankruptMinimum ? NegativeCashColor : StandardCashColor;
			PlayerCash.text = CashFieldPrefix + CashColor + string.Format("{0:#,###0}", CashField);
		}
	}
	
	void OnTurnStart() {
		if (!GameManager.CurrentPlayer) {
			return;
		}
		
		scr_cs_player cPlayer = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
		// A player in IsRemoved or any later state leaves the panel on the previous player.
		if (cPlayer.State >= PlayerState.IsRemoved) {
			return;
		}
		
		PlayerComponent = cPlayer;
		PlayerProfile.spriteName = PlayerComponent.SpriteName;
		PlayerName.text = PlayerComponent.Name;
		PlayerColorStripe.color = PlayerComponent.PlayerColor;
		// CashField snaps to the new player's cash so the readout does not animate up or down from
		// the previous player's amount.
		CashField = PlayerComponent.cash;
		CashColor = PlayerComponent.cash < PlayerComponent.BankruptMinimum ? NegativeCashColor : StandardCashColor;
		PlayerCash.text = CashFieldPrefix + CashColor + string.Format("{0:#,###0}", CashField);
		// Rank indexes Rosettes directly, so there must be an entry for every rank value.
		PlayerRosette.spriteName = Rosettes[PlayerComponent.Rank];

		this.OnActionCardChange();
		this.OnBrigadierChange();
		this.ShowMainMenuButton(false);
	}

	public void OnActionCardChange() {
		// Clear Up
		for (int i = 0; i < PlayerComponent.MaxActionCards; i += 1) {
			ActionCardCovers[i].gameObject.active = false;
			ActionCardTitles[i].gameObject.active = false;
			ActionCardSubtitiles[i].gameObject.active = false;
		}
		
		// Update Cards
		for (int a = 0; a < PlayerComponent.ActionCards.transform.childCount; a += 1) {
			scr_event_card cCard = PlayerComponent.ActionCards.transform.GetChild(a).GetComponent<scr_event_card>();
			ActionCardCovers[a].gameObject.SetActiveRecursively(true);
			ActionCardTitles[a].gameObject.SetActiveRecursively(true);
			ActionCardSubtitiles[a].gameObject.SetActiveRecursively(true);
			ActionCardCovers[a].spriteName = cCard.SpriteName;
			ActionCardTitles[a].text = "[F6FC4E]" + cCard.Name;
			ActionCardSubtitiles[a].text = cCard.SubTitle;
		}
	}

	public void OnBrigadierChange() {
		this.BrigadierProfile.gameObject.SetActiveRecursively(false);
		// The marker shows only when the brigadier is active and is chasing this player, matched
		// by GameObject name.
		if (!this.GameManager.Brigadier.active) {
			return;
		}
		
		scr_cs_brigadier cBrigadier = this.GameManager.Brigadier.GetComponent<scr_cs_brigadier>();
		if (cBrigadier.ChaseObject.name != PlayerComponent.gameObject.name) {
			return;
		}
		
		this.BrigadierProfile.gameObject.SetActiveRecursively(true);
	}
	
	public void ShowHUD(bool Show = true) {
		this.gameObject.SetActiveRecursively(Show);
		if (!Show) {
			return;
		}
		
		// Showing the HUD runs OnTurnStart again, so the panel reflects the current player; hiding
		// it returns early.
		this.OnTurnStart();
	}
	
	public void ShowMainMenuButton(bool Show) {
		// IsHovered is reset so it starts as false whenever the button's visibility changes.
		this.MainMenuButtonComp.IsHovered = false;
		this.MainMenuButtonComp.gameObject.SetActiveRecursively(Show);
	}
}
