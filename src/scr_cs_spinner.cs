/*
 * Runs a two-reel spinner as a coroutine. FixedRoll pulls the handle, spins both reels, and stops
 * each reel at a stored frame for the given outcome. It then plays the announcer clip for that
 * outcome, posts "OnRollComplete" and can reset after a delay. Start caches the three animation
 * states that FixedRoll and ResetSpinner use, so no roll can begin before Start runs.
 */
using System.Collections;
using UnityEngine;

public class scr_cs_spinner : MonoBehaviour
{
	public const int SPINNER_OUTCOME_TOTAL = 8;
	public const int SPINNER_MIN_ROLL = 1;
	public const int SPINNER_MAX_ROLL = 7;

	public int Result;
	public float ReelSpeed;
	public float HandleSpeed;
	public GameObject Reel1;
	public GameObject Reel2;
	public GameObject Handle;
	public float TimeReelStartSpin;
	public float TimeReel1End;
	public float TimeReel2End;
	public SpinnerState State;
	/// <summary>
	/// Both reel tables are indexed directly by outcome, so an outcome must be below
	/// SPINNER_OUTCOME_TOTAL (8).
	/// </summary>
	public float[] NormalizedTimesReel1 = new float[SPINNER_OUTCOME_TOTAL];
	public float[] NormalizedTimesReel2 = new float[SPINNER_OUTCOME_TOTAL];
	public GameObject CameraAnchor;
	public AudioSource AudioSourceComp;
	public AudioSource AudioCashRegComp;
	public AudioSource AudioLeverComp;
	public AudioSource AnnouncerAudio;
	public AudioClip[] RollClips;
	/// <summary>
	/// A negative value turns off the automatic reset after a roll.
	/// </summary>
	public float ResetTime = -1.0f;
	public float PostDelayTime = 1.0f;
	public float VoiceAnnounceDelay = 0.2f;

	AnimationState AnimState_Reel1;
	AnimationState AnimState_Reel2;
	AnimationState AnimState_Handle;

	public IEnumerator FixedRoll(int Outcome)
	{
		Result = Outcome;

		ResetSpinner();

		/// Spin
		Handle.animation.Play();
		AudioLeverComp.Play();
		AnimState_Handle.speed = this.HandleSpeed;
		State = SpinnerState.IsSpinning;
		yield return new WaitForSeconds(TimeReelStartSpin);

		AnimState_Reel1.speed = AnimState_Reel2.speed = ReelSpeed;

		AudioSourceComp.Play();
		yield return new WaitForSeconds(TimeReel1End);

		/// Set Reel 1 outcome
		AnimState_Reel1.speed = 0;
		// Zeroing the speed before setting normalizedTime freezes the reel on the frame stored for
		// this outcome.
		AnimState_Reel1.normalizedTime = NormalizedTimesReel1[Outcome];
		AudioCashRegComp.Play();

		yield return new WaitForSeconds(TimeReel2End);

		/// Set Reel 2 outcome
		AnimState_Reel2.speed = 0;
		AnimState_Reel2.normalizedTime = NormalizedTimesReel2[Outcome];
		AudioSourceComp.Stop();
		AudioCashRegComp.Play();
		
		/// Let the spring finish off
		yield return new WaitForSeconds(VoiceAnnounceDelay);
		/// Say outcome
		if (Outcome - 1 >= 0 && Outcome - 1 < RollClips.Length)
		{
			// The clips are offset by one: outcome 1 plays RollClips[0], while outcome 0 or one
			// past the array plays nothing.
			AnnouncerAudio.clip = RollClips[Outcome - 1];
			AnnouncerAudio.Play();
		}

		yield return new WaitForSeconds(PostDelayTime);

		/// Spinning done.
		State = SpinnerState.IsStill;
		NotificationCentre.PostNotification(this, "OnRollComplete");

		if (ResetTime >= 0.0f)
		{
			yield return new WaitForSeconds(ResetTime);
			
			// Skips the reset if another roll started during the wait.
			if (State == SpinnerState.IsStill)
				ResetSpinner();
		}
	}

	private void ResetSpinner()
	{
		// Zero speed and zero time leave all three animations frozen on their first frame.
		AnimState_Handle.speed = AnimState_Reel1.speed = AnimState_Reel2.speed = 0;
		AnimState_Handle.normalizedTime = AnimState_Reel1.normalizedTime = AnimState_Reel2.normalizedTime = 0;
	}

	// Use this for initialization
	void Start()
	{
		AnimState_Reel1  = Reel1.animation[@"Take 001"];
		AnimState_Reel2  = Reel2.animation[@"Take 001"];
		AnimState_Handle = Handle.animation[@"Take 001"];

		ResetSpinner();
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
