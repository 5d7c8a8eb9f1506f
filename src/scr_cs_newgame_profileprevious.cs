using UnityEngine;

public class scr_cs_newgame_profileprevious : MonoBehaviour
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
		// Needs a PreviousProfile receiver on the parent.
		transform.parent.SendMessage("PreviousProfile");
	}
}
