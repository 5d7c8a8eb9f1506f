using UnityEngine;

/// <summary>
/// Relays a click to the main menu by message name, or to the parent when no main menu is set.
/// </summary>
public class scr_cs_menubutton : MonoBehaviour
{
    //Reference to the main menu
    public scr_cs_mainmenu MainMenu;
    //The messager to send
    public string MessageName = string.Empty;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Checked because ShowMenu and ShowWarning disable this component to block clicks on dimmed
    /// buttons.
    /// </summary>
    void OnClick()
    {
        //Is it enabled?
        if (!enabled)
            return;

        //Fire the message
        if (!MainMenu)
        {
            // Unknown message names are ignored rather than raising an error.
            transform.parent.SendMessage(MessageName, SendMessageOptions.DontRequireReceiver);
            return;
        }

        MainMenu.gameObject.SendMessage(MessageName, SendMessageOptions.DontRequireReceiver);
    }
}
