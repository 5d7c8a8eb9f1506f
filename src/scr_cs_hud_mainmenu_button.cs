using UnityEngine;

public class scr_cs_hud_mainmenu_button : MonoBehaviour {
	public scr_cs_gamemanager GameManager;
	public bool IsHovered;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick() {
		this.GameManager.ShowMainMenu(MainMenuState.IsInGame);
	}
	
	void OnHover() {
		// Flips on every hover event, entering and leaving, so the HUD clears it when it shows or
		// hides the button.
		this.IsHovered = !this.IsHovered;
	}
}
