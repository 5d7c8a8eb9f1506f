/*
 * Event card that, at activation, draws one random amount between MinValue and MaxValue and adds
 * that same amount to every player's cash, the current player included. It then writes the amount
 * into the subtitle. There is no later phase.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class scr_ec_06 : scr_event_card
{
	public float MinValue = 10.0f;
	public float MaxValue = 200.0f;
	
	private void Start() 
    {
		CardSaveState = new SaveState_Card();
	}
	
	private void Update() 
    {
	}
	
	private void ActivateCard()
    {
		// The float overload of Random.Range can return either end of the range. A single draw is
		// shared, so a result of 57.3 gives 57.3 to each player.
		float Award = UnityEngine.Random.Range(MinValue, MaxValue);

		for (int i = 0; i < GameManager.Players.transform.childCount; i++)
        {
			scr_cs_player Player = GameManager.Players.transform.GetChild(i).GetComponent<scr_cs_player>();
			Player.SetCash(Player.cash + Award, "Unfortunate Events");
		}

		// This format has no decimal places, so 57.3 is shown as "57" while each player still
		// receives 57.3.
		string Value = string.Format("{0:#,###0}", Award);
		SubTitle = SubTitlePrefix + Value + SubTitlePostfix;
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
