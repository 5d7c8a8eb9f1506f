/*
 * Fills the action-card dialog from the scr_event_card on ActionCard, opens it with the help panel
 * hidden, turns game input off and plays a sound.
 */
using UnityEngine;

public class scr_cs_getactioncard : MonoBehaviour {
	public GameObject ActionCard;
	public UILabel LabelTitle;
	public UILabel LabelSubTitle;
	public UISprite CardImage;
	public AudioClip GetActionCardClip;
	public GameObject HelpNode;
	public UILabel HelpLabel;
	public scr_cs_gamemanager GameManager;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ShowDialog() {
		// Action Card
		scr_event_card cCard = this.ActionCard.GetComponent<scr_event_card>();
		LabelTitle.text = "[F6FC4E]" + cCard.Name;
		LabelSubTitle.text = cCard.SubTitle;
		CardImage.spriteName = cCard.SpriteName;
		
		// The help text gets a colour tag prefix. The card must have a CardHelpText asset
		// assigned.
		HelpLabel.text = "[E6D38A]" + cCard.CardHelpText.text;
		
		this.gameObject.SetActiveRecursively(true);
		// The help node is hidden after the recursive activation above, which had also switched it
		// on.
		this.HelpNode.SetActiveRecursively(false);
		this.GameManager.InputEnabled = false;
		
		// Play Sound
		this.audio.clip = this.GetActionCardClip;
		this.audio.Play();
	}
}
