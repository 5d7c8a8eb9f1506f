using UnityEngine;

/// <summary>
/// Grows the window from StartScale to DestScale over ExpandTime seconds, after which it disables
/// itself.
/// </summary>
public class scr_cswindowexpander : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.localScale = Vector3.Lerp(StartScale, DestScale, ((Time.time - ExpandStartTime) / ExpandTime));            
        // Lerp clamps at 1, so the scale reaches DestScale exactly and this equality check ends
        // the animation.
        if (transform.localScale == DestScale)
            enabled = false;  // End of animation
     }
	
	/// <summary>
	/// Re-enabling the component restarts Update and so restarts the animation.
	/// </summary>
	void ExpandWindow()
	{
         transform.localScale = StartScale; 
         ExpandStartTime = Time.time;
         enabled = true;//Back to the update function
     }	
    public Vector3 StartScale;
    public Vector3 DestScale;
    private float ExpandStartTime;
    public float ExpandTime = 1;
}
