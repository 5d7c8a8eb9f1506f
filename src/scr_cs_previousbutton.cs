using UnityEngine;

/// <summary>
/// Sends PreviousPage to the parent, which must have such a method.
/// </summary>
public class scr_cs_previousbutton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnClick()
    {
        // The rules, card and player dialogs all provide PreviousPage.
        transform.parent.SendMessage("PreviousPage");
    }
}
