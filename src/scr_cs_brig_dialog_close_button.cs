/*
 * Closing the brig dialog hides the parent object, turns game input back on and then posts
 * OnBrigDialogClose.
 */
using UnityEngine;

public class scr_cs_brig_dialog_close_button : MonoBehaviour {
	public scr_cs_gamemanager GameManager;
	
	// Initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick() {
		transform.parent.gameObject.SetActiveRecursively(false);
		this.GameManager.InputEnabled = true;
		NotificationCentre.PostNotification(this, "OnBrigDialogClose");
	}
}
