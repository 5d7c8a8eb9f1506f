using UnityEngine;

public class scr_cs_upgradepurchase_button : MonoBehaviour
{

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }

    /// <summary>
    /// NGUI calls OnClick even on a disabled UIButton, so the enabled check is what blocks
    /// purchases the player cannot afford.
    /// </summary>
    private void OnClick()
    {
        UIButton UpButton = GetComponent<UIButton>();

        if (UpButton.enabled == false)
        {
            return;
        }

        (transform.parent).SendMessage("BuyUpgrade");
    }
}
