/*
 * Event card that moves the current player straight to Destination. It does this by setting the
 * player's clip time to that space's stored NormalizedTime and CurrentSpace to that space. It
 * always reports itself as usable.
 */
using UnityEngine;

public class scr_ec_20 : scr_event_card {
	
	public GameObject Destination;
	
	// Use this for initialization
	void Start () {
		CardSaveState = new SaveState_Card();
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}
	
	void ActivateCard()
	{
		PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
		scr_cs_space SpaceComp = Destination.GetComponent<scr_cs_space>();
		// A player's board position is the normalized time of its "Take 001" clip, so setting that
		// time teleports the player.
		PlayerComponent.animation["Take 001"].normalizedTime = SpaceComp.NormalizedTime;
		PlayerComponent.CurrentSpace = Destination;
		PlayerComponent.GetComponent<MeshRenderer>().enabled = true;
		audio.Play();
	}
	
	void UpdateCard()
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
		CardSaveState.ObjectName = gameObject.name;
		// PlayerComponent must be set, for example by ActivateCard. After Reset it is null and
		// this line would fail.
		CardSaveState.PlayerOwner = PlayerComponent.gameObject.name;
		CardSaveState.ShouldDisconnect = ShouldDisconnect;
		CardSaveState.CanUse = CanUse;
	}
	
	public void LoadSaveState()
	{
		// The owner is found again by object name from the record that BuildSaveState filled.
		PlayerComponent = GameObject.Find(CardSaveState.PlayerOwner).GetComponent<scr_cs_player>();
		ShouldDisconnect = CardSaveState.ShouldDisconnect;
		CanUse = CardSaveState.CanUse;
	}
}
