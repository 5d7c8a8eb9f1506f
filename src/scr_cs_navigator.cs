/*
 * Moves this object along its "Take 001" animation, whose normalized time marks board spaces.
 * Travel records start and end times, plays the clip from the start and posts OnNavigateStart.
 * Each Update then slides the PreviousSpace/NextSpace pair along the space chain, sending
 * SpaceChange to each space passed while all four spaces are set. It freezes the clip at the end
 * time and posts OnNavigateEnd. Start must run before Travel, because Travel uses the AnimState
 * that Start caches.
 */
using UnityEngine;

public class scr_cs_navigator : MonoBehaviour
{
    public float Speed;
    public NavigatorState State;
    
    public scr_cs_space StartSpace;
    public scr_cs_space EndSpace;
    public scr_cs_space PreviousSpace;
    public scr_cs_space NextSpace;

    private AnimationState AnimState;
    private float NormalizedStartTime;
    private float NormalizedEndTime;
    private bool WaitFor1Pass;
   
    public void Travel(GameObject s1, GameObject s2)
    {
        StartSpace = s1.GetComponent<scr_cs_space>();
        EndSpace = s2.GetComponent<scr_cs_space>();
        // The start space's neighbours form the window that Update slides forward.
        NextSpace = StartSpace.NextSpace.GetComponent<scr_cs_space>();
        PreviousSpace = StartSpace.PreviousSpace.GetComponent<scr_cs_space>();
        Travel(StartSpace.NormalizedTime, EndSpace.NormalizedTime);
    }

    public void Travel(float t1, float t2)
    {
        // Equal times mean no move: State stays as it was and nothing is posted.
        if (t1 == t2)
            return;

        NormalizedStartTime = t1;
        NormalizedEndTime = t2;

        // Wait for 1 full-pass because we started before the 0% mark
        WaitFor1Pass = false;
        // With start 0.8 and end 0.2, the clip must wrap past 1.0 back to 0 first, so the end
        // check waits until the clip has been replayed.
        if (NormalizedStartTime > NormalizedEndTime)
            WaitFor1Pass = true;

        // Start up the animation
        animation.Play();
        AnimState.normalizedTime = NormalizedStartTime;
        AnimState.speed = Speed;
        State = NavigatorState.IsTravelling;
        NotificationCentre.PostNotification(this, "OnNavigateStart");
    }
        
    void Start()
    {
        AnimState = animation["Take 001"];
    }

    void Update()
    {
        switch (State)
        {
            case NavigatorState.IsStill:
                return;

            case NavigatorState.IsTravelling:
                // A clip that has finished its pass is disabled. Replaying it starts the next pass
                // and clears WaitFor1Pass.
                if (!AnimState.enabled)
                {
                    animation.Play();
                    WaitFor1Pass = false;
                }

                // Send notifications to spaces as we pass them
                // But not if we're waiting for a 1 full-pass
                if (StartSpace && EndSpace && PreviousSpace && NextSpace)
                {
                    // NextSpace below PreviousSpace means the pair straddles the wrap point. While
                    // the pass is pending, this return also skips the end check. After the replay,
                    // the branch below advances at once without looking at the clip time.
                    if (NextSpace.NormalizedTime < PreviousSpace.NormalizedTime && WaitFor1Pass)
                        return;

                    if (NextSpace.NormalizedTime < PreviousSpace.NormalizedTime)
                    {
                        PreviousSpace = NextSpace;
                        NextSpace = NextSpace.NextSpace.GetComponent<scr_cs_space>();
                        PreviousSpace.gameObject.SendMessage("SpaceChange");
                    }
                    else if (AnimState.normalizedTime >= NextSpace.NormalizedTime)
                    {
                        PreviousSpace = NextSpace;
                        NextSpace = NextSpace.NextSpace.GetComponent<scr_cs_space>();
                        PreviousSpace.gameObject.SendMessage("SpaceChange");
                    }
                }

                if (WaitFor1Pass)
                    return;
                
                // Setting speed to 0 and snapping to the end time undoes any overshoot: a frame
                // that lands on 0.53 for an end of 0.5 leaves the object at 0.5.
                if (AnimState.normalizedTime >= NormalizedEndTime)
                {
                    AnimState.speed = 0;
                    AnimState.normalizedTime = NormalizedEndTime;
                    State = NavigatorState.IsStill;
                    NotificationCentre.PostNotification(this, "OnNavigateEnd");
                }
                return;

            default:
                return;
        }
    }
}
