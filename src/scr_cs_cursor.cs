using UnityEngine;

public class scr_cs_cursor : MonoBehaviour {

    private UIAnchor AnchorComp;
    private float HalfScreenWidth;
    private float HalfScreenHeight;
    public Vector2 CursorHotspotOffset;
    public bool ShowSystemCursor;
    // Use this for initialization
    private void Start()
    {
        AnchorComp = GetComponent<UIAnchor>();
        // Integer division drops the half pixel on odd sizes. The value is read only once, so a
        // later resize is not tracked.
        HalfScreenWidth  = Screen.width  / 2;
        HalfScreenHeight = Screen.height / 2;
        Screen.showCursor = ShowSystemCursor;
    }
	
	// Update is called once per frame
	private void Update ()
    {
        AnchorComp.relativeOffset = Input.mousePosition;
        // The mouse pixel position becomes a screen fraction centred on zero, e.g. x 960 on a
        // 1280-wide screen gives 0.25 plus the hotspot offset.
        AnchorComp.relativeOffset.x = CursorHotspotOffset.x + 1*(AnchorComp.relativeOffset.x - HalfScreenWidth)/ Screen.width;
        AnchorComp.relativeOffset.y = CursorHotspotOffset.y + 1*(AnchorComp.relativeOffset.y - HalfScreenHeight)/ Screen.height;
	}
}
