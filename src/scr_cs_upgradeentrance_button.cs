using UnityEngine;

public class scr_cs_upgradeentrance_button : MonoBehaviour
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
        UIButton EntranceButton = GetComponent<UIButton>();

        // The button's enabled flag acts as the gate, so a disabled entrance button does nothing.
        if (!EntranceButton.enabled)
            return;

        transform.parent.SendMessage("BuyEntrance");
    }
}
