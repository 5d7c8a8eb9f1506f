/*
 * Opens a taunt dialog that names the brigadier and the amount deducted, and plays a random laugh
 * clip. Game input stays off until something else turns it back on.
 */
using UnityEngine;

public class scr_cs_brigadier_message : MonoBehaviour {
	public UILabel BrigText;
	public TextAsset[] BrigTextSources;
	public float AmountToDeduct;
	public scr_cs_brigadier BrigadierComponent;
	public AudioClip[] LaughClips;
	public scr_cs_gamemanager GameManager;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// OnDialogShow
	public void ShowDialog() {
		this.gameObject.SetActiveRecursively(true);
		this.GameManager.InputEnabled = false;
		
		// Set Text;
		this.BrigText.text = "[FFFFFF]" + BrigTextSources[Random.Range(0, BrigTextSources.Length)].text;
		this.BrigText.text = this.BrigText.text.Replace("<BrigName>", this.BrigadierComponent.Name);
		// The "{0:#,###0}" format rounds to a whole number with group separators, so 12345.6
		// becomes "12,346" under a comma-grouping culture.
		this.BrigText.text = this.BrigText.text.Replace("<BrigDeduct>", "[FBD53B]$[FFFFFF]" + string.Format("{0:#,###0}", this.AmountToDeduct));
		
		// Play Laughing
		this.audio.clip = this.LaughClips[Random.Range(0, this.LaughClips.Length)];
		// The laugh clip is picked with the same exclusive-upper-bound Random.Range as the text,
		// so LaughClips needs at least one entry.
		this.audio.Play();
	}
}
