using UnityEngine;

public class scr_cs_housesheet : MonoBehaviour {
	public scr_cs_auctionhouse AuctionHouse;
	public UISprite AuctionHouseProfile;
	public UISprite[] LevelCheckMarks = new UISprite[3];
	public UILabel[] EarnLabelLevel = new UILabel[3];
	public string EarnLevelsPrefix = string.Empty;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Reached through SendMessage. Each label shows the y value of that level's earning range.
	/// </summary>
	void UpdateProfile() {
		// Check if there is an auctionhouse value.
		if (!this.AuctionHouse) {
			return;
		}
		
		this.AuctionHouseProfile.spriteName = this.AuctionHouse.SpriteName;

		for (int i = 0; i < this.AuctionHouse.EarningRange.Length; i += 1) {
			// Update Labels
			this.EarnLabelLevel[i].text = this.EarnLevelsPrefix + string.Format("{0:#,###0}", this.AuctionHouse.EarningRange[i].y);
			
			// Update CheckMarks
			if (i <= (int)this.AuctionHouse.Level) {
				this.LevelCheckMarks[i].gameObject.SetActiveRecursively(true);
			} else {
				this.LevelCheckMarks[i].gameObject.SetActiveRecursively(false);
			}
		}
	}
}
