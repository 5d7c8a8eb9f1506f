using UnityEngine;

public class scr_cs_zoombutton : MonoBehaviour {
	public scr_cs_gamemanager GameManager;
	public float CamHeightIncrement = 5.0f;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick() {
		if (!GameManager.InputEnabled) {
			return;
		}

		// Each click raises the camera by CamHeightIncrement; ignored while input is disabled.
		GameManager.GameCamera.SetCameraHeight(GameManager.GameCamera.height + CamHeightIncrement);
	}
}
