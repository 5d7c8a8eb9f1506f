using UnityEngine;
using System.Collections;

//General script to scale a object by a desired scale and then back to normal - be default there is a bounce in between the two that looks cool
public class scr_cs_meshexpander : MonoBehaviour
{
	public Vector3 ShrinkScale;
    public Vector3 ExpandScale;
    public Vector3 NormalScale;    
    private float ExpandStartTime;
    public float ExpandTime = 1.0f;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    //Scales it up
    public IEnumerator MeshExpand()
    {
        this.ExpandStartTime = Time.time;
        // Vector equality ends each loop only once Lerp's factor clamps to 1 after
        // ExpandTime seconds; ExpandTime of 0 divides by zero.
        while( this.transform.localScale != this.ExpandScale )
        {
            this.transform.localScale = Vector3.Lerp(this.NormalScale, this.ExpandScale, (Time.time - this.ExpandStartTime) / this.ExpandTime);
            yield return null;
        }

        //Scales back down to normal
        this.ExpandStartTime = Time.time;
        // Shrinking below NormalScale before returning gives the bounce; each of the three stages
        // takes ExpandTime.
        while( this.transform.localScale != this.ShrinkScale )
        {
            this.transform.localScale = Vector3.Lerp(this.ExpandScale, this.ShrinkScale, (Time.time - this.ExpandStartTime) / this.ExpandTime);
            yield return null;
        }
        
        //Final Bounce
        this.ExpandStartTime = Time.time;
        while( this.transform.localScale != this.NormalScale )
        {
            this.transform.localScale = Vector3.Lerp(this.ShrinkScale, this.NormalScale, (Time.time - this.ExpandStartTime) / this.ExpandTime);
            yield return null;
        }
    }
}
