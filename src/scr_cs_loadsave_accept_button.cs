using UnityEngine;

public class scr_cs_loadsave_accept_button : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Calls Accept on the parent dialog through SendMessage.
	/// </summary>
	void OnClick() {
		this.transform.parent.gameObject.SendMessage("Accept");
	}
}
