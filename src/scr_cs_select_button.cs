using UnityEngine;

/// <summary>
/// Sends Select to the parent; the card and player dialogs both answer it.
/// </summary>
public class scr_cs_select_button : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    //Called when this is clicked
    void OnClick()
    {
        transform.parent.gameObject.SendMessage("Select");
    }
}
