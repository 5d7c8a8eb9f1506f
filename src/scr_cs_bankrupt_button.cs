using UnityEngine;

public class scr_cs_bankrupt_button : MonoBehaviour {
	public scr_cs_gamemanager GameManager;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Closes the parent dialog, reports debts paid and gives input back.
	/// </summary>
	public void OnClick() {
		NotificationCentre.PostNotification(this, "OnDebtsPaid");
		transform.parent.gameObject.SetActiveRecursively(false);
		this.GameManager.InputEnabled = true;
	}
}
