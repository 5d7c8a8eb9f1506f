using UnityEngine;

public class scr_cs_newgame_profilenext : MonoBehaviour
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
		// Needs a NextProfile receiver on the parent.
		transform.parent.SendMessage("NextProfile");
	}
}
