using UnityEngine;

/// <summary>
/// Toggles Node on click, and closes it on any key or while the right mouse button is held.
/// </summary>
public class scr_cs_togglechildren : MonoBehaviour
{
	
	// Use this for initialization
	private void Start ()
    {

	}
	
	// Update is called once per frame
	private void Update ()
    {
        // Nothing is checked while Node is hidden, so the close keys have no effect then.
        if (!Node.active)
        {
            return;
        }
		
		if (Input.anyKeyDown || Input.GetMouseButton(1))
		{
			Node.SetActiveRecursively(false);
		}
	}
	
	private void OnClick()
	{
		Node.SetActiveRecursively(!Node.active);
	}
	
	public GameObject Node;
}
