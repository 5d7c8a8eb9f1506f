/*
 * Plays one clip from Tracks at a time through the attached AudioSource. StartJukeBox picks a clip
 * and starts PlayTrack, which keeps State at IsPlaying for the clip length plus PostPlayDelay.
 * Once JukeBoxLoop is set, Update restarts it whenever State leaves IsPlaying.
 */
using UnityEngine;
using System.Collections;

public class scr_cs_jukebox : MonoBehaviour
{
    public AudioClip[] Tracks;
    public JukeBoxState State;
    public AudioClip PlayingClip;
    public bool JukeBoxLoop;
    public float PostPlayDelay = 1.0f;

    void Start()
    {

    }
	
    void Update ()
    {
        if (JukeBoxLoop && State != JukeBoxState.IsPlaying)
        {
            StartJukeBox();
        }
    }

    public IEnumerator PlayTrack(AudioClip Track)
    {
        if (State != JukeBoxState.IsPlaying && enabled)
        {
            PlayingClip = Track;
            audio.Stop();
            audio.clip = Track;
            audio.Play();
            State = JukeBoxState.IsPlaying;
            // A 3.5 s clip with PostPlayDelay 1.0 keeps State at IsPlaying for 4.5 s.
            yield return new WaitForSeconds(Track.length + PostPlayDelay);
            State = JukeBoxState.IsIdle;
            PlayingClip = null;
        }
    }

    public void StartJukeBox(int TrackIndex = -1)
    {
        if (!enabled)
            return;

        JukeBoxLoop = true;
        AudioClip Sound = Tracks[Random.Range(0, Tracks.Length)];
        if (TrackIndex > -1)
            Sound = Tracks[TrackIndex];
        StartCoroutine(PlayTrack(Sound));
    }
}
