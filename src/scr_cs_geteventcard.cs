/*
 * Fills the chance-event dialog from the scr_event_card on EventCard, opens it with the help panel
 * hidden, turns game input off and plays the event clip.
 */
using UnityEngine;

public class scr_cs_geteventcard : MonoBehaviour {
	public GameObject EventCard;
	public UILabel LabelTitle;
	public UILabel LabelSubTitle;
	public UISprite CardImage;
	public AudioClip ChanceEventClip;
	public scr_cs_gamemanager GameManager;
	public GameObject HelpNode;
	public UILabel HelpLabel;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ShowDialog() {
		// Event Card
		scr_event_card cCard = this.EventCard.GetComponent<scr_event_card>();
		LabelTitle.text = "[F6FC4E]" + cCard.Name;
		LabelSubTitle.text = cCard.SubTitle;
		CardImage.spriteName = cCard.SpriteName;
		// Unlike the action-card dialog, the help text here is shown without a colour tag.
		HelpLabel.text = cCard.CardHelpText.text;
		
		this.gameObject.SetActiveRecursively(true);
		// The help node is hidden after the recursive activation above, which had also switched it
		// on.
		this.HelpNode.SetActiveRecursively(false);
		this.GameManager.InputEnabled = false;
		
		// Play Sound
		this.audio.clip = this.ChanceEventClip;
		this.audio.Play();
	}
}
