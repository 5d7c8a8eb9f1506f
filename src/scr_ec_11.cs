/*
 * Event card that, at activation, makes the current player pay CashAmount to each other player.
 * The holder is charged in one step, and then each other player is credited. There is no later
 * phase.
 */
using System.Xml.Serialization;
using UnityEngine;

public class scr_ec_11 : scr_event_card
{
	public float CashAmount = 100.0f;
	
	private void Start() 
    {
		CardSaveState = new SaveState_Card();
	}
	
	private void Update() 
    {
	}
	
	private void ActivateCard()
    {
		scr_cs_player Player = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
		// The payout counts every player except one. With 4 players and CashAmount 100, the holder
		// pays 300.
		float Payout = CashAmount * (GameManager.Players.transform.childCount - 1);
		
		Player.SetCash(Player.cash - Payout, "Unfortunate Events");

		for (int i = 0; i < GameManager.Players.transform.childCount; i++)
        {
			scr_cs_player OtherPlayer = GameManager.Players.transform.GetChild(i).GetComponent<scr_cs_player>();
			// The holder is told apart from the others by object name, and each of the others
			// gains CashAmount, 100 in the example above.
			if (OtherPlayer.gameObject.name == Player.gameObject.name) continue;
			OtherPlayer.SetCash(OtherPlayer.cash + CashAmount, "Unfortunate Events");
		}
	}
	
	private void UpdateCard()
    {
	}
	
	public void CheckCardUsage()
    {
		CanUse = true;
	}
	
	public void Reset()
    {
		PlayerComponent = null;
	}
	
	public void BuildSaveState()
    {
		CardSaveState.ObjectName = this.gameObject.name;
		CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;
		CardSaveState.ShouldDisconnect = ShouldDisconnect;
		CardSaveState.CanUse = CanUse;
	}
	
	public void LoadSaveState()
    {
		PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();
		ShouldDisconnect = CardSaveState.ShouldDisconnect;
		CanUse = CardSaveState.CanUse;
	}
}
