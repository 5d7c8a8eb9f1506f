/*
 * A speech-bubble window whose arrow keeps pointing at a world object: each frame the object's
 * screen position is turned into offsets measured from the screen centre. ShowWindow is a
 * coroutine that shows the bubble for WindowDuration seconds, hides it and then posts
 * OnSpaceComplete. ShowWindowManual shows the bubble the same way but sets no timer and posts
 * nothing, so the caller must close it.
 */
using UnityEngine;
using System.Collections;

public class scr_cs_bubblewindow : MonoBehaviour {
	public GameObject FollowObject;
	public Vector3 FollowOffset;
	public Camera GameCamera;
	public UISprite WindowArrow;
	public UISprite ProfileSprite;
	public UILabel BubbleLabel;
	public AudioClip BubbleSound;
	public float WindowDuration = 4.0f;
	
	// Private
	private float HalfScreenWidth;
	private float HalfScreenHeight;
	private UIAnchor ArrowAnchor;
	
	// Use this for initialization
	void Start () {
		// Screen.width / 2 is integer division done before the float is stored, so a screen 1025
		// pixels wide gives 512.
		this.HalfScreenWidth = Screen.width / 2;
		this.HalfScreenHeight = Screen.height / 2;
		this.ArrowAnchor = this.WindowArrow.GetComponent<UIAnchor>();
	}
	
	// Update is called once per frame
	void Update () {
		// ArrowAnchor is filled in Start; until then, or if the arrow has no UIAnchor, tracking is
		// skipped.
		if (!this.ArrowAnchor) {
			return;
		}
		
		Vector3 ScreenPosition = GameCamera.WorldToScreenPoint(this.FollowObject.transform.position + this.FollowOffset);
		// Offsets are fractions of the screen size measured from the centre. On a 1024x768 screen,
		// a point at x=768 gives (768-512)/1024 = 0.25.
		this.ArrowAnchor.relativeOffset.x = (ScreenPosition.x - this.HalfScreenWidth) / Screen.width;
		this.ArrowAnchor.relativeOffset.y = (ScreenPosition.y - this.HalfScreenHeight) / Screen.height;
	}
	
	public IEnumerator ShowWindow() {
		this.gameObject.SetActiveRecursively(true);
		
		if (this.BubbleSound) {
			this.audio.clip = this.BubbleSound;
			this.audio.Play();
		}
		
		// With the default SendMessage options, some component on this object must define
		// ExpandWindow.
		this.SendMessage("ExpandWindow");
		yield return new WaitForSeconds(WindowDuration);
		this.gameObject.SetActiveRecursively(false);
		NotificationCentre.PostNotification(this, "OnSpaceComplete");
	}
	
	public void ShowWindowManual() {
		this.gameObject.SetActiveRecursively(true);
		
		if (this.BubbleSound) {
			this.audio.clip = this.BubbleSound;
			this.audio.Play();
		}
		
		this.SendMessage("ExpandWindow");
	}
}
