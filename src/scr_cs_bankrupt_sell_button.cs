using UnityEngine;

public class scr_cs_bankrupt_sell_button : MonoBehaviour {
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Calls Sell on the parent dialog's components through SendMessage.
	/// </summary>
	void OnClick() {
		this.transform.parent.SendMessage("Sell");
	}
}
