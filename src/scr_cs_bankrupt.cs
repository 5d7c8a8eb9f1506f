/*
 * Fills and opens the bankruptcy dialog for the player whose turn it is. It picks one of several
 * text templates at random and fills in that player's name and the loss source recorded on their
 * bankruptcy component. Game input is switched off while the dialog is open.
 */
using UnityEngine;

public class scr_cs_bankrupt : MonoBehaviour {
	// Public
	public TextAsset[] TextVars;
	public UILabel BankruptDesc;
	public scr_cs_gamemanager GameManager;
	public UISprite PlayerProfile;
	public UILabel DialogTitle;
	public AudioClip BankruptAnnounce;
	
	// Private
	private scr_cs_player PlayerComponent;
	private scr_cs_mod_bankruptcy BankruptModComponent;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// OnDialogShow
	public void ShowDialog() {
		PlayerComponent = GameManager.CurrentPlayer.GetComponent<scr_cs_player>();
		// The bankruptcy component is read from the same GameObject as the player component, so
		// the current player object must carry both.
		BankruptModComponent = PlayerComponent.gameObject.GetComponent<scr_cs_mod_bankruptcy>();
		
		// Random.Range with int arguments leaves out the upper bound, so any index from 0 to
		// Length-1 can be picked. TextVars must hold at least one asset.
		BankruptDesc.text = TextVars[Random.Range(0, TextVars.Length)].text;
		BankruptDesc.text = BankruptDesc.text.Replace("<PlayerName>", PlayerComponent.Name);
		BankruptDesc.text = BankruptDesc.text.Replace("<Source>", BankruptModComponent.LossSource);
		
		PlayerProfile.spriteName = PlayerComponent.SpriteName;
		DialogTitle.text = PlayerComponent.Name + " is Bankrupt!";
		
		this.gameObject.SetActiveRecursively(true);
		GameManager.InputEnabled = false;
		
		// The announcement clip plays only for human-controlled players.
		if (PlayerComponent.Controller == PlayerController.Human) {
			this.audio.clip = this.BankruptAnnounce;
			this.audio.Play();
		}
	}
}
