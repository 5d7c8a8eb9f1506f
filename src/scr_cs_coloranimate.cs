/*
 * Fades a sliced sprite's colour between two inspector colours over Speed seconds.
 * StartColorAnimate picks the direction and records the start time, then Update interpolates each
 * frame until the time is up.
 */
using UnityEngine;

public class scr_cs_coloranimate : MonoBehaviour {
    public UISlicedSprite SlicedSprite;
    public Color SourceColor;
    public Color DestColor;

    public float Speed;
    public bool PlayReversed;
    private bool IsAnimating = false;
    private float StartTime = 0f;
    
    private Color TmpSourceColor;
    private Color TmpDestColor;
    // Use this for initialization
	void Start () 
    {
    }
	
	// Update is called once per frame
	void Update () 
    {

        if (!IsAnimating)
        {
            return;
        }

        float ElapsedTime = Time.time - StartTime;
        // Color.Lerp clamps its fraction to 0..1, e.g. Speed 2 and 1 second elapsed gives the
        // midpoint colour.
        SlicedSprite.color = Color.Lerp(TmpSourceColor, TmpDestColor, ElapsedTime / Speed);

        // Once time is up, snap to the exact end colour and stop, so later frames return early.
        if (ElapsedTime >= Speed)
        {
            IsAnimating = false;
            SlicedSprite.color = TmpDestColor;
            StartTime = 0f;
        }
	}

    public void StartColorAnimate(bool PlayInReverse = false)
    {
        if (!PlayInReverse)
        {
            this.TmpSourceColor = SourceColor;
            this.TmpDestColor = DestColor;
        }
        else
        {
            // Reverse play swaps the endpoints, fading from DestColor back to SourceColor.
            this.TmpSourceColor = DestColor;
            this.TmpDestColor = SourceColor;
        }

        SlicedSprite.color = TmpSourceColor;
        IsAnimating = true;
        StartTime = Time.time;
    }
}
