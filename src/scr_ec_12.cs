/*
 * Event card that, at activation, picks a random player other than the current one, moves
 * TransferAmount from that player to the current player, and names the chosen player in the
 * subtitle. There is no later phase.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class scr_ec_12 : scr_event_card
{
	public float TransferAmount = 200.0f;
	
	private void Start() 
    {
		CardSaveState = new SaveState_Card();
	}
	
	private void Update() 
    {
	}
	
	private void ActivateCard()
    {
		scr_cs_player CurrentPlayer = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();

		scr_cs_player TargetPlayer = null;

		// The loop runs until a pick survives. A pick with the current player's object name is set
		// back to null, which forces another draw.
		while (!TargetPlayer)
        {
			TargetPlayer = GameManager.Players.transform.GetChild(UnityEngine.Random.Range(0, GameManager.Players.transform.childCount)).GetComponent<scr_cs_player>();
			if (TargetPlayer.gameObject.name == CurrentPlayer.gameObject.name) TargetPlayer = null;
		}

		// With the default of 200, the holder gains 200 and the target loses 200, so the total
		// cash across players stays the same.
		CurrentPlayer.SetCash(CurrentPlayer.cash + TransferAmount, "Unfortunate Events");
		TargetPlayer.SetCash(TargetPlayer.cash - TransferAmount, "Unfortunate Events");
		
		// The subtitle uses the target's Name field, not its object name.
		SubTitle = SubTitlePrefix + TargetPlayer.Name +  SubTitlePostfix;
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
