/*
 * Moves a piece along the same animation clip as a chased object, copying that object's normalized
 * time plus TimeOffset each frame. To change targets, MoveToChaseObject drops the chase and has
 * Navigator travel to the target's offset time. The OnNavigateEnd notification then locks the
 * piece onto the new target.
 */
using UnityEngine;

public class scr_cs_brigadier : MonoBehaviour {
	public string Name = "The Brigadier";
	public string SpriteName = "brig";
	
	private AnimationState BrigAnimState;
	private AnimationState ChaseAnimState;
	private bool IsWaitingForEndNavigate = false;
	
	private GameObject DestObject;
	public GameObject ChaseObject;
	public scr_cs_navigator Navigator;
	public float TimeOffset;
	public GameObject Particles;
	public scr_cs_gamemanager GameManager;
	
	// Use this for initialization
	void Start () 
	{
		BrigAnimState = animation["Take 001"];
        // Speed 0 keeps the clip from playing on its own; its time is set by hand in Update.
        BrigAnimState.speed = 0f;
		NotificationCentre.AddObserver(this, "OnNavigateEnd");
		NotificationCentre.AddObserver(this, "OnPlayerRemove");
		// The piece starts hidden, and Update does nothing until something activates it.
		gameObject.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!ChaseObject)
			return;
		
		if(!ChaseObject.active)
			return;
		else
		{
			if(!ChaseAnimState)
				ChaseAnimState = ChaseObject.animation["Take 001"];
			
			// A negative sum wraps around the clip. For example, a chase time of 0.1 with an
			// offset of -0.3 gives -0.2, so the time becomes 1 + (-0.2) = 0.8.
			if( (ChaseAnimState.normalizedTime + TimeOffset) < 0f)
				BrigAnimState.normalizedTime = 1f + (TimeOffset + ChaseAnimState.normalizedTime);
			else
				BrigAnimState.normalizedTime = ChaseAnimState.normalizedTime + TimeOffset;
		}
	}
	
	public void SetChaseObject(GameObject ObjChase)
	{		
		ChaseObject = ObjChase;
		ChaseAnimState = ChaseObject.animation["Take 001"];
		NotificationCentre.PostNotification(this, "OnBrigadierChange");

	}
	
	public void MoveToChaseObject(GameObject ObjChase)
	{
		// OnNavigateEnd is a broadcast, so this flag makes it act only on journeys started here.
		// Clearing ChaseObject stops Update from snapping the piece back during travel.
		IsWaitingForEndNavigate = true;
		ChaseObject = null;
		DestObject = ObjChase;
		ChaseAnimState = DestObject.animation["Take 001"];
		float stop = ChaseAnimState.normalizedTime + TimeOffset;
		
		if( (ChaseAnimState.normalizedTime + TimeOffset) < 0f)
			stop = 1f + (TimeOffset + ChaseAnimState.normalizedTime);
			
		Navigator.Travel(BrigAnimState.normalizedTime, stop);
	}
	
	void OnNavigateEnd()
	{
		if(!gameObject.active)
			return;
		
		if(!IsWaitingForEndNavigate)
			return;	
		
		IsWaitingForEndNavigate = false;
		SetChaseObject(DestObject);
	}
	
	public void Reset()
	{
		gameObject.SetActiveRecursively(false);
		ChaseObject = null;
		DestObject = null;
		BrigAnimState.speed = 0f;
	}
	
	public void OnPlayerRemove()
	{
		if(!ChaseObject)
			return;
		
		scr_cs_player PlayerComp = ChaseObject.gameObject.GetComponent<scr_cs_player>();
		
		// Picks a random child of Players, which the removed player has already left.
		if(PlayerComp.State >= PlayerState.IsRemoved)
			SetChaseObject(GameManager.Players.transform.GetChild(Random.Range(0, GameManager.Players.transform.childCount)).gameObject);
	}
}
