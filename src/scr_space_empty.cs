using UnityEngine;

public class scr_space_empty : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	/// <summary>
	/// Nothing happens on this space, so the turn continues at once.
	/// </summary>
	void ActivateSpace()
	{
		NotificationCentre.PostNotification(this, "OnSpaceComplete");
	}
}
