/*
 * Animates an auction house entrance dropping from height 200 to its placed position. Start
 * records the placed position, lifts the entrance and hides it. ShowEntrance then tints it with
 * the house owner's material and lerps it down over 1.5 seconds before posting
 * OnEntranceConstruction.
 */
using UnityEngine;
using System.Collections;

public class scr_cs_entrancecard : MonoBehaviour {
	
	public GameObject AuctionHouse;
	public GameObject BoardSpace;
	public int EntrancePrice;
	public string  CustomString = string.Empty;
	
	private Vector3 DestPosition;
	private Vector3 StartPosition;
	private MeshRenderer MeshRendererComponent;
	private scr_cs_auctionhouse AuctionHouseComponent;
	private float EntranceAnimTime = 1.5f;
	
	// Use this for initialization
	void Start () 
	{	
		MeshRendererComponent = GetComponent<MeshRenderer>();
		AuctionHouseComponent = AuctionHouse.GetComponent<scr_cs_auctionhouse>();
		DestPosition = transform.position;
		StartPosition = DestPosition;
		StartPosition.y = 200f;
		transform.position = StartPosition;
		gameObject.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {}
	
	public IEnumerator ShowEntrance()
	{
		transform.position = StartPosition;
		// The house must already have an owner; otherwise PlayerOwner is null here.
		MeshRenderer PlayerRenderer = AuctionHouseComponent.PlayerOwner.GetComponent<MeshRenderer>();
		MeshRendererComponent.material = PlayerRenderer.material;
			
		gameObject.SetActiveRecursively(true);
		
		float StartTime = Time.time;
		float ElapsedTime = 0;
	
		while(ElapsedTime < EntranceAnimTime)
		{
			// For example, at 0.75 s elapsed the fraction is 0.5, so the entrance is halfway down.
			transform.position = Vector3.Lerp(StartPosition, DestPosition, ElapsedTime/EntranceAnimTime);
			yield return null;
			ElapsedTime = (Time.time - StartTime);
		}
		
		// The last lerp frame runs with a fraction below 1, so this step snaps the entrance
		// exactly into place.
		transform.position = DestPosition;
		NotificationCentre.PostNotification(this, "OnEntranceConstruction");
	}
	
	public void HideEntrance()
	{
		transform.position = StartPosition;
		gameObject.SetActiveRecursively(false);
	}
	
	public void Reset()
	{
		HideEntrance();
	}
}
