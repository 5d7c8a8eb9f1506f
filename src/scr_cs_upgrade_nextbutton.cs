using UnityEngine;

public class scr_cs_upgrade_nextbutton : MonoBehaviour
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
        // The parent must have NextPage.
        transform.parent.SendMessage("NextPage");
    }
}
