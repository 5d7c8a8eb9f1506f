using UnityEngine;

public class scr_cs_newgame_playernext : MonoBehaviour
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
		// The parent must have a Next method; SendMessage without options reports an error if
		// nothing receives it.
		transform.parent.SendMessage("Next");
	}
}
