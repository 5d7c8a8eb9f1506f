/*
 * Plays the startup sequence as a coroutine started from Start. It begins the chosen jukebox
 * track, then waits, shows the logo for ShowLogoDuration, hides it and waits again. It then fades
 * the background toward FadeOutColor for FadeOutTime seconds, hides the background, plays this
 * object's audio and opens the main menu in its new-game state.
 */
using UnityEngine;
using System.Collections;

public class scr_cs_intro : MonoBehaviour {
	public scr_cs_gamemanager GameManager;
	public UISprite Logo;
	public UIFilledSprite Background;
	public scr_cs_jukebox JukeBox;
	public int TrackToPlay;
	public float DelayBeforeLogo = 1.0f;
	public float ShowLogoDuration = 3.0f;
	public float FadeOutTime = 2.0f;
	public Color FadeOutColor;
	       
	// Use this for initialization
	void Start () {
		// Start Intro Coroutine
		this.StartCoroutine(this.PlayIntroduction());
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public IEnumerator PlayIntroduction() {
		this.Logo.gameObject.SetActiveRecursively(false);
		this.JukeBox.StartJukeBox(this.TrackToPlay);
		
		yield return new WaitForSeconds(DelayBeforeLogo);
		this.Logo.gameObject.SetActiveRecursively(true);

		yield return new WaitForSeconds(ShowLogoDuration);
		this.Logo.gameObject.SetActiveRecursively(false);
		
		// DelayBeforeLogo is reused here as the pause after the logo.
		yield return new WaitForSeconds(DelayBeforeLogo);
		float StartTime = Time.time;
		while (Time.time - StartTime < FadeOutTime) {
			// Lerp with t=deltaTime closes about deltaTime of the remaining gap each frame. After
			// 2 s at 60 fps roughly 13% of the colour difference is left, and hiding the
			// background ends the fade.
			this.Background.color = Color.Lerp(this.Background.color, FadeOutColor, Time.deltaTime);
			yield return null;
		}
		
		this.Background.gameObject.SetActiveRecursively(false);
		this.audio.Play();

		this.GameManager.ShowMainMenu(MainMenuState.IsNew);
	}
}
