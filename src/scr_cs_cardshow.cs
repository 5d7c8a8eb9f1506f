/*
 * Shows the card dialog for ActiveCard. It sets the background sprite by card type, then the
 * cover, title and subtitle, and plays a sound.
 */
using UnityEngine;

public class scr_cs_cardshow : MonoBehaviour {
	public scr_event_card ActiveCard;
	public string[] CardBackgroundSprites;
	public UISprite CardBackGround;
	public UISprite CardCover;
	public UILabel CardTitle;
	public UILabel CardSubtitle;
	public UIAnchor Offset;
	public float EventCardTitle_Pos;
	public float ActionCardTitle_Pos;
	public AudioClip CardShowClip;
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	public void ShowDialog() {
		this.gameObject.SetActiveRecursively(true);
		
		// CardBackgroundSprites is indexed by the integer value of the CardType enum, so it needs
		// one entry for each enum value, in declaration order.
		this.CardBackGround.spriteName = this.CardBackgroundSprites[(int)ActiveCard.CardType];
		// The title offset starts at the action-card position and is overwritten just below for
		// event cards.
		this.Offset.relativeOffset.x = this.ActionCardTitle_Pos;
		
		this.CardCover.spriteName = this.ActiveCard.SpriteName;
		this.CardTitle.text = "[F6FC4E]" + this.ActiveCard.Name;
		this.CardSubtitle.text = this.ActiveCard.SubTitle;
		
		if (this.ActiveCard.CardType == CardType_enum.Event_Card) {
			this.Offset.relativeOffset.x = this.EventCardTitle_Pos;
			this.CardSubtitle.text = this.ActiveCard.SubTitle;
		}
		
		// Play Sound
		this.audio.clip = this.CardShowClip;
		this.audio.Play();
	}
}
