using UnityEngine;

/// <summary>
/// Rule pages pair Sprites and TextElements by index; TextElements must be at least as long as
/// Sprites.
/// </summary>
public class scr_cs_rules : MonoBehaviour
{
    //The default text to show
    public TextAsset[] TextElements;
    //The sprites to display
    public UISprite[] Sprites;
    //The text label to show instructions
    public UILabel LabelComponent;
    //The current page index
    int PageIndex = 0;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ShowDialog()
    {
        gameObject.SetActiveRecursively(true);
        ShowPage();
    }

    /// <summary>
    /// Every sprite is hidden first so exactly one page shows.
    /// </summary>
    public void ShowPage(int Index = 0)
    {
        PageIndex = Index;

        //Hide all the sprites, the show the one at index
        for (int i = 0; i < Sprites.Length; i++)
            Sprites[i].gameObject.SetActiveRecursively(false);
        Sprites[PageIndex].gameObject.SetActiveRecursively(true);
        //Update the text
        LabelComponent.text = TextElements[PageIndex].text;
    }

    public void NextPage()
    {
        PageIndex++;

        // Page count follows Sprites, wrapping past the end back to 0.
        if (PageIndex >= Sprites.Length)
        {
            PageIndex = 0;
        }

        ShowPage(PageIndex);
    }

    public void PreviousPage()
    {
        PageIndex--;

        if (PageIndex < 0)
        {
            PageIndex = Sprites.Length - 1;
        }

        ShowPage(PageIndex);
    }

    //Close this dialog
    public void CloseDialog()
    {
        //Close the rules
        gameObject.SetActiveRecursively(false);
        // Uses the load/save cancel notification to bring the main menu back.
        NotificationCentre.PostNotification(this, "OnLoadSaveCancel");
    }
}
