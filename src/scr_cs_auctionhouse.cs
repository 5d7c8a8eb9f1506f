/*
 * Models one ownable business that moves from None up to Level3 and back down. While it is owned,
 * it sits under the owner's AuctionHouses object; when it is released, it goes back under
 * AuctionHouseStack. Each level change swaps the anchor material indexed by the level, sends
 * MeshExpand and posts a notification. Saving records the owner, the level and the active
 * entrances. Loading looks the owner up by name, reattaches the house and replays ShowEntrance for
 * each saved entrance.
 */
using UnityEngine;

public class scr_cs_auctionhouse : MonoBehaviour {
	
	public GameObject[] Entrances;
	public int[] LevelCosts = new int[3];
	public Material[] AnchorMat = new Material[3];
	public GameObject Anchor;
	public Vector2[] EarningRange = new Vector2[3];
	public string Name;
	public string SpriteName = string.Empty;
	
	public GameObject PlayerOwner;
	public AuctionHouseLevel Level = AuctionHouseLevel.None;
	public GameObject AuctionHouseStack;
	public float AI_Score;
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
	
	/// <summary>
	/// PlayerOwner must already be set by the caller. Each call raises the level one step and moves
	/// the house under that player's AuctionHouses object.
	/// </summary>
	public void UpgradeHouse()
	{
		// Level3 is the cap; upgrading past it is ignored.
		if(Level >= AuctionHouseLevel.Level3)
			return;
				
		Level += 1;
	
		scr_cs_player PlayerComponent = PlayerOwner.GetComponent<scr_cs_player>();
		gameObject.transform.parent = PlayerComponent.AuctionHouses.transform;
		
		Anchor.SetActiveRecursively(true);
		MeshRenderer Anchor_Render = Anchor.GetComponent<MeshRenderer>();
		Anchor_Render.material = AnchorMat[(int)Level];
		// Child 0 of the anchor takes the owner's own material, so the marker shows whose house it
		// is.
		Anchor.transform.GetChild(0).GetComponent<MeshRenderer>().material = PlayerOwner.GetComponent<MeshRenderer>().material;
		Anchor.SendMessage("MeshExpand");
		NotificationCentre.PostNotification(this, "OnAuctionHouseUpgrade");
	}
	
	/// <summary>
	/// Lowers the level one step. At None the call does nothing.
	/// </summary>
	public void RemoveUpgrade()
	{
		if(Level <= AuctionHouseLevel.None)
			return;

		Level -= 1;
	
		// A house that is still above None only changes its material. Dropping from Level1 to None
		// instead clears the owner, returns the house to the stack and hides the anchor.
		if(Level > AuctionHouseLevel.None)
		{
			MeshRenderer Anchor_Render = Anchor.GetComponent<MeshRenderer>();
			Anchor_Render.material = AnchorMat[(int)Level];
			Anchor.SendMessage("MeshExpand");
		}
		else
		{
			PlayerOwner = null;
			gameObject.transform.parent = AuctionHouseStack.transform;
			Anchor.SetActiveRecursively(false);
		}
		NotificationCentre.PostNotification(this, "OnAuctionHouseDowngrade");
	}
	
	public void Reset()
	{
		PlayerOwner = null;
		Anchor.SetActiveRecursively(false);
		Level = AuctionHouseLevel.None;
		
		// DontRequireReceiver lets entrances that have no Reset handler pass without an error.
		for(int i=0; i<Entrances.Length; i++)
			Entrances[i].SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
	}
	
	public void BuildSaveState(ref SaveState_Player Obj)
	{
		SaveState_Business Business = new SaveState_Business();
		
		Business.ObjectName = gameObject.name;
		// PlayerOwner must be non-null here, so only owned houses can be saved.
		Business.PlayerOwner = PlayerOwner.name;
		Business.Level = (int)Level;
		
		for(int i=0; i< Entrances.Length; i++)
		{
			// Only entrances that are active at save time are written. These are the ones that
			// LoadSaveState animates back in.
			if(Entrances[i].active)
				Business.Entrances.Add(Entrances[i].name);
		}
		Obj.Businesses.Add(Business);
	}
	
	public void LoadSaveState(SaveState_Business Obj)
	{
		// The owner is found by object name, so names must be unique in the scene. Loading sets
		// the material directly and posts no upgrade notification.
		PlayerOwner = GameObject.Find(Obj.PlayerOwner);
		Level = (AuctionHouseLevel)Obj.Level;
		scr_cs_player PlayerComponent = PlayerOwner.GetComponent<scr_cs_player>();
		gameObject.transform.parent = PlayerComponent.AuctionHouses.transform;
		
		Anchor.SetActiveRecursively(true);
		MeshRenderer Anchor_Render = Anchor.GetComponent<MeshRenderer>();
		Anchor_Render.material = AnchorMat[(int)Level];
		Anchor.transform.GetChild(0).GetComponent<MeshRenderer>().material = PlayerOwner.GetComponent<MeshRenderer>().material;
		
		for(int i=0; i<Entrances.Length; i++)
		{
			for(int j=0; j < Obj.Entrances.Count; j++)
			{
				// Every saved name that matches starts its own coroutine. A name saved twice would
				// start the animation twice.
				if(Obj.Entrances[j] == Entrances[i].name)
				{
					scr_cs_entrancecard EntComp = Entrances[i].GetComponent<scr_cs_entrancecard>();
					StartCoroutine(EntComp.ShowEntrance());
				}
			}
		}	
	}
}
