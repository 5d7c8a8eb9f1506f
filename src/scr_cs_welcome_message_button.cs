using UnityEngine;

public class scr_cs_welcome_message_button : MonoBehaviour
{
    public scr_cs_hud HUD;
    public scr_cs_gamemanager GameManager; 

	// Use this for initialization
	void Start () 
    {		
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
	
	/// <summary>
	/// The notification is posted before the welcome window hides itself and input is handed back
	/// to the board.
	/// </summary>
	void OnClick()
	{
        NotificationCentre.PostNotification(this, "OnNewGameComplete");
        HUD.ShowHUD(true);
        (transform.parent).gameObject.SetActiveRecursively(false);
        GameManager.InputEnabled = true;
    }
}
