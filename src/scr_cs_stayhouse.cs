using UnityEngine;

/// <summary>
/// Notice of rent owed for staying at an auction house, showing the amount and who gets paid.
/// </summary>
public class scr_cs_stayhouse : MonoBehaviour
{
    //The auction house that owns this
    public scr_cs_auctionhouse AuctionHouse;
    //The ref to the sheet that shows the house image
    public scr_cs_housesheet AuctionHouseProfile;
    //The amount to pay
    public string AmountToPay = string.Empty;
    //The amount prefix
    public string AmountPrefix = string.Empty;
    //The player to credit
    public string PlayerToCredit = string.Empty;
    //The name prefix
    public string NamePrefix = string.Empty;
    //The subtitle
    public UILabel Subtitle;
    //Ref to the audio clip
    public AudioClip StayAnnounceClip;
    //Reference tot he game manager
    public scr_cs_gamemanager GameManager;
    //The auction house title
    public UILabel AuctionHouseTitle;

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
    }

    //Shows the dialog
    public void ShowDialog()
    {
        gameObject.SetActiveRecursively(true);
        GameManager.InputEnabled = false;
        // Amount and payee are strings filled in elsewhere before ShowDialog runs.
        Subtitle.text = AmountPrefix + AmountToPay + "\n" + NamePrefix + PlayerToCredit;

        //Set the profile and title
        AuctionHouseTitle.text = AuctionHouse.Name;
        AuctionHouseProfile.AuctionHouse = AuctionHouse;
        // UpdateProfile goes to components on this object, so the house sheet must be on the same
        // object to read the house set above.
        SendMessage("UpdateProfile");

        //Play the clip
        audio.clip = StayAnnounceClip;
        audio.Play();
    }
}
