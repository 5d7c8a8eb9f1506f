using UnityEngine;

public class scr_cs_geteventcard_button : MonoBehaviour {
	public scr_cs_gamemanager GameManager;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Closes the card dialog, restores input and lets the turn continue through OnSpaceComplete.
	/// </summary>
	void OnClick() {
		transform.parent.gameObject.SetActiveRecursively(false);
		this.GameManager.InputEnabled = true;
		NotificationCentre.PostNotification(this, "OnSpaceComplete");
	}
}
