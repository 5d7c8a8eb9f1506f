/*
 * Event card that adds Value to the current player's cash once, at activation, so a negative Value
 * takes cash away. Start builds the subtitle from the magnitude only, with thousands separators,
 * between the inherited prefix and postfix.
 */
using System.Xml.Serialization;
using UnityEngine;

public class scr_ec_01 : scr_event_card
{
	public int Value = 0;
	private string ValueString = "0";
	
	private void Start() 
    {
		// Mathf.Abs drops the sign, so a Value of -1500 shows as "1,500" in the subtitle.
		ValueString = string.Format("{0:#,###0}", Mathf.Abs(Value));
		SubTitle = SubTitlePrefix + ValueString + SubTitlePostfix;
		
		CardSaveState = new SaveState_Card();
	}
	
	private void Update() 
    {
	}
	
	private void ActivateCard()
    {
		scr_cs_player Player = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
		// The change is made here, so UpdateCard has nothing left to do.
		Player.SetCash(Player.cash + Value, "Unfortunate Events");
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
