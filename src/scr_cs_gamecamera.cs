/*
 * Drives the game camera by steering a hidden CameraDummy transform toward a followed object and
 * then either snapping the real camera onto that dummy or easing it there with SmoothDamp. The
 * State field picks the mode: FollowingTarget copies the dummy each frame, MovingToTarget and Free
 * ease toward it and post OnCameraTargetReached once within DistanceEpsilon, and None leaves the
 * camera where it is. In Free mode, Update moves FreeDummy with keys or screen-edge mouse input,
 * and LateUpdate follows it. Start snapshots the scene-set pose and tuning values so that
 * ResetCamera can restore them later.
 */
using UnityEngine;

// Behaviour of game camera
public class scr_cs_gamecamera : MonoBehaviour
{
    /// <summary>
    /// Only FollowingTarget, MovingToTarget and Free move the camera in LateUpdate; None leaves it
    /// in place apart from zoom input, which changes height without moving anything.
    /// </summary>
    public CameraState State;
    public scr_cs_gamemanager GameManager;
    public Transform FollowObject;
    public Transform CameraDummy;
    public Transform FreeDummy;
    /// <summary>
    /// Each limit holds the minimum in x and the maximum in y and is used to clamp FreeDummy's
    /// world x and z.
    /// </summary>
    public Vector2 XLimit;
    public Vector2 ZLimit;
    /// <summary>
    /// Margins are fractions of the screen size: a mouse x at or below XMargin.x, or at or above
    /// XMargin.y, counts as pushing against that edge.
    /// </summary>
    public Vector2 XMargin;
    public Vector2 YMargin;
    public float SpinnerHeight;
    public float SpinnerDistance;
    public float PlayerHeight;
    public float PlayerDistance;
    public float AuctionHouseHeight;
    public float AuctionHouseDistance;
    /// <summary>
    /// SmoothDamp smooth time in seconds for the eased modes, so a larger value gives a slower
    /// approach.
    /// </summary>
    public float MoveTime = 3.0f;
    public scr_cs_hud_mainmenu_button MainMenuButton;
    public Transform CamFirstPosition;
    
    // distance from the target
    public float distance = 10.0f; 
    // the height we want the camera to be above the target
    public float height = 5.0f; 

    public float MaxHeight = 36.0f;
    public float MinHeight = 12.0f;
    public float ZoomSpeed = 2.0f;

    public float FreeSpeed = 20.0f;
    
    // the amount of damping applied to the height
    public float heightDamping = 2.0f; 
    // the amount of damping applied to the rotation
    public float rotationDamping = 3.0f; 

    /// <summary>
    /// Carries SmoothDamp's running velocity between frames; MoveToObject zeroes it so an earlier
    /// move's speed does not carry over.
    /// </summary>
    private Vector3 Velocity = Vector3.zero;
    /// <summary>
    /// Once the camera is within this distance of the dummy, the eased modes post
    /// OnCameraTargetReached, and they do so on every such frame.
    /// </summary>
    private float DistanceEpsilon = 0.09f;
    /// <summary>
    /// Target for distance, which UpdateFollow eases toward at heightDamping per second.
    /// </summary>
    private float WantedDistance;

    private Vector3 StartPosition;
    private Quaternion StartRotation;
    private Vector3 StartScale;
    private float Start_SpinnerHeight;
    private float Start_SpinnerDistance;
    private float Start_PlayerHeight;
    private float Start_PlayerDistance;
    private float Start_AuctionHouseHeight;
    private float Start_AuctionHouseDistance;
    
    void Start()
    {
        // The snapshot must come before ResetCamera, which restores these fields, or the reset
        // would write back default values.
        this.StartPosition = this.transform.position;
        this.StartRotation = this.transform.rotation;
        this.StartScale = this.transform.localScale;
        this.Start_SpinnerHeight = this.SpinnerHeight;
        this.Start_SpinnerDistance = this.SpinnerDistance;
        this.Start_PlayerHeight = this.PlayerHeight;
        this.Start_PlayerDistance = this.PlayerDistance;
        this.Start_AuctionHouseHeight = this.AuctionHouseHeight;
        this.Start_AuctionHouseDistance = this.AuctionHouseDistance;
        ResetCamera();
        this.SetCamStartPos();

        NotificationCentre.AddObserver(this, "OnCameraTargetReached");
    }

    public void SetCamStartPos()
    {
        // ResetCamera also aligns CameraDummy, so the follow damping later starts from the reset
        // pose instead of a stale one.
        ResetCamera();
        this.transform.position = CamFirstPosition.position;
        this.transform.rotation = CamFirstPosition.rotation;
        this.transform.localScale = CamFirstPosition.localScale;
        this.State = CameraState.None;
    }

    void Update()
    {
        UpdateFree();
    }
    
    // Late Update Is Called Late
    void LateUpdate()
    {
        // Early out if we don't have a target
        if (!FollowObject || !CameraDummy)
            return;

        UpdateZoom();
    
        // The switch has no case for None, so in that state the camera holds still.
        switch (State)
        {
            case CameraState.FollowingTarget:
                UpdateFollow();

                // Snapping position, rotation and scale onto the dummy means all smoothing in this
                // mode comes from UpdateFollow's damping.
                this.transform.position = CameraDummy.position;
                this.transform.rotation = CameraDummy.rotation;
                this.transform.localScale = CameraDummy.localScale;
                break;

            case CameraState.MovingToTarget:
            case CameraState.Free:
                UpdateFollow();

                //First Get to destination
                this.transform.position = Vector3.SmoothDamp(this.transform.position, 
                                    CameraDummy.position, ref Velocity, MoveTime);

                // Only position is eased; rotation snaps to the dummy each frame.
                this.transform.rotation = CameraDummy.rotation;
            
                //Check for completion
                Vector3 Diff = CameraDummy.position - this.transform.position;
                if( Diff.magnitude <= this.DistanceEpsilon )
                    NotificationCentre.PostNotification(this, "OnCameraTargetReached");
                break;
        }   
    }


    public void SetFollowObject(Transform Obj, float Dist=3.0f, float Height=18.0f)
    {
        //Follow the given object directly
        this.State = CameraState.FollowingTarget;
        this.height = Height;
        // Distance is set at once as well as its target, so there is no ease-in; MoveToObject sets
        // only WantedDistance, so the distance eases there.
        this.WantedDistance = this.distance = Dist;
        this.FollowObject = Obj;
    }

    //Sets a specific target to orbit around
    public void MoveToObject(Transform Obj, float Dist=3.0f, float Height=18.0f)
    {
        this.State = CameraState.MovingToTarget;
        this.height = Height;
        this.WantedDistance = Dist;
        this.FollowObject = Obj;
        //Clear out any velocity left over from previous
        this.Velocity = Vector3.zero;
    }
    
    //Sets the next target to ourselves so we can move freely
    public void CameraFree()
    {
        // The dummy is reset first, so with no FollowObject the free camera starts over the world
        // origin.
        FreeDummy.position = Vector3.zero;
        FreeDummy.rotation = Quaternion.identity;
        FreeDummy.localScale = Vector3.one;
        if (FollowObject)
            FreeDummy.position = FollowObject.position;
        // SetFollowObject sets State to FollowingTarget, so State has to be changed to Free after
        // this call, not before.
        SetFollowObject(FreeDummy, this.WantedDistance, height);
        State = CameraState.Free;
    }

    private void UpdateFollow()
    {
        // Calculate the current rotation angles
        float wantedRotationAngle = FollowObject.eulerAngles.y;
        // The height is relative to the target's own y, so a raised target lifts the camera with
        // it.
        float wantedHeight = FollowObject.position.y + height;
    
        float currentRotationAngle = CameraDummy.eulerAngles.y;
        float currentHeight = CameraDummy.position.y;

        // Damp the rotation around the y-axis
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

        // Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
        // Distance reuses heightDamping rather than rotationDamping; at a damping of 2 and 0.02 s
        // per frame, each frame closes 4% of the remaining gap.
        distance = Mathf.Lerp(distance, WantedDistance, heightDamping * Time.deltaTime);

        // Convert the angle into a rotation
        Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
    
        CameraDummy.position = FollowObject.position;
        // Steps back from the target along its damped yaw, so the camera sits behind the way the
        // target faces.
        CameraDummy.position -= currentRotation * Vector3.forward * distance;

        // Set the height of the camera
        Vector3 NewPos = CameraDummy.position;
        // The height is applied after the offset so that the LookAt below tilts the dummy down
        // toward the target.
        NewPos.y = currentHeight;
        CameraDummy.position = NewPos;
    
        // Always look at the target
        CameraDummy.LookAt (FollowObject); 
    }

    //Event is triggered when the camera moving to a object has reached its target
    public void OnCameraTargetReached()
    {
    }

    public void UpdateZoom()
    {
        if (!GameManager.InputEnabled)
            return;

        int Zoom = 0;
        
        if (Input.GetAxis("Mouse ScrollWheel") < 0 || Input.GetKey(KeyCode.Minus))
        {
            Zoom = 1;
        }

        // This check runs second, so when up and down input arrive together, Zoom ends as -1.
        if (Input.GetAxis("Mouse ScrollWheel") > 0 || Input.GetKey(KeyCode.Equals))
        {
            Zoom = -1;
        }

        // Lerp moves height toward height plus Zoom times ZoomSpeed by ZoomSpeed times deltaTime;
        // for example, height 20, Zoom 1, ZoomSpeed 2 and dt 0.02 give 20 + 2 × 0.04 = 20.08,
        // which is then clamped to MinHeight and MaxHeight.
        height = Mathf.Clamp(Mathf.Lerp(height, (height + (Zoom * ZoomSpeed)), ZoomSpeed * Time.deltaTime), MinHeight, MaxHeight);
    }

    public void SetCameraHeight(float CamHeight)
    {
        height = Mathf.Clamp(CamHeight, MinHeight, MaxHeight);
    }

    public void UpdateFree()
    {
        if (!GameManager.InputEnabled)
            return;

        // Free movement runs only while in Free mode; it moves FreeDummy, which LateUpdate then
        // follows.
        if (State != CameraState.Free)
            return;

        if (MainMenuButton.IsHovered)
            return;

        //Get position
        Vector3 Position = FreeDummy.position;
    
        int Factor_Horiz = 0;
        int Factor_Verti = 0;
        
        // Dividing by the screen size puts the mouse position in the same 0 to 1 range as XMargin
        // and YMargin.
        float PosX = Input.mousePosition.x / Screen.width;
        float PosY = Input.mousePosition.y / Screen.height;

        // Left and right each add or subtract one, so pressing both at once cancels out to no
        // sideways motion.
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) || PosX <= XMargin.x)
        {
            Factor_Horiz++;
        }
        
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) || PosX >= XMargin.y)
        {
            Factor_Horiz += -1;
        }
        
        if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W) || PosY >= YMargin.y)
        {
            Factor_Verti += -1;
        }
        
        if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S) || PosY <= YMargin.x)
        {
            Factor_Verti++;
        }
            
        // Motion scales with frame time; at FreeSpeed 20 and dt 0.05, the dummy moves 1 unit per
        // frame along each active axis.
        Position.x += (Factor_Horiz * FreeSpeed) * Time.deltaTime;
        Position.z += (Factor_Verti * FreeSpeed) * Time.deltaTime;

        Position.x = Mathf.Clamp(Position.x, XLimit.x, XLimit.y);
        Position.z = Mathf.Clamp(Position.z, ZLimit.x, ZLimit.y);

        this.FreeDummy.position = Position;
    }

    //Resets the camera back to the position as it starts min loading
    public void ResetCamera()
    {
        this.transform.position = this.StartPosition;
        this.transform.rotation = this.StartRotation;
        this.transform.localScale = this.StartScale;
        // The dummy is aligned with the restored camera so the next follow or move starts from the
        // same pose.
        this.CameraDummy.position = this.transform.position;
        this.CameraDummy.rotation = this.transform.rotation;
        this.CameraDummy.localScale = this.transform.localScale;

        // Puts back the Start snapshot of the tuning values, undoing the height overwrites that
        // other components make when they finish.
        this.SpinnerHeight = this.Start_SpinnerHeight;
        this.SpinnerDistance = this.Start_SpinnerDistance;
        this.PlayerHeight = this.Start_PlayerHeight;
        this.PlayerDistance = this.Start_PlayerDistance;
        this.AuctionHouseHeight = this.Start_AuctionHouseHeight;
        this.AuctionHouseDistance = this.Start_AuctionHouseDistance;
    }
}
