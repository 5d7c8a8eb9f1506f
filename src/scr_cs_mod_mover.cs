using UnityEngine;

// Main Move Mod
public class scr_cs_mod_mover : MonoBehaviour 
{
	public scr_cs_player PlayerComponent;
	public GameObject Spinner;
	public GameObject PyramidPointer;
	public float PyramidElevation;
	public float TimeOutTravel;
    public scr_cs_gamemanager GameManager;
    public AudioClip[] FootStepSounds;
	private bool Active;
	private float TravelStartTime;
	private scr_cs_spinner SpinnerComponent;
	private scr_cs_navigator NavigatorComponent;
	private GameObject DestSpace;
	private MeshRenderer PyramidPointerMesh;
    private MeshRenderer PlayerMesh;
    public scr_cs_hud HUD;
    public scr_cs_hud_mainmenu_button MenuButton;

	/// <summary>
	/// OnNavigateEnd finishes the move; OnCameraTargetReached starts AI travel once the camera
	/// arrives.
	/// </summary>
	void Start()
	{
		//Listenr for events so that we can inform the user when we are done modifying ourself
		NotificationCentre.AddObserver(this, "OnNavigateEnd");
		
		//Get component references
		SpinnerComponent = this.Spinner.GetComponent<scr_cs_spinner>();
		NavigatorComponent = this.gameObject.GetComponent<scr_cs_navigator>();
		GameObject Cone = this.PyramidPointer.transform.GetChild(0).gameObject;
		PyramidPointerMesh = Cone.GetComponent<MeshRenderer>();
		PlayerMesh = this.PlayerComponent.gameObject.GetComponent<MeshRenderer>();
		//Thou shall not take effect until needed
		this.enabled = false;

        NotificationCentre.AddObserver(this, "OnCameraTargetReached");
	}

	// Update is called once per frame
	void Update()
	{
		//If we are not on our turn, get off
		if( this.PlayerComponent.State != PlayerState.IsActiveModifier ||
			this.PlayerComponent.TurnProgress != TurnState.OnMove )
			return;

		//Check if the user has been modified, or is in the process of being modified.
		//If not active, kill our self
		if( this.PlayerComponent.ActiveModifier && Active == false )
			return;

		//If we have already been run... go back to just processing the the card task
		if( Active == false )
		{
			//Player is Master modifier
			this.Active = true;
            this.PlayerComponent.ActiveModifier = this;

			StartMove();
			return;
		}

		//If the navigator is not moving
		if( this.NavigatorComponent.State != NavigatorState.IsTravelling &&
			this.DestSpace && this.PlayerComponent.Controller == PlayerController.Human )
		{
			//If the user presses a key
			if( Input.GetAxis("Fire1") != 0 || Input.GetAxis("Jump") != 0 )
			{
                // Input is ignored while disabled, while the menu button is hovered, or when the
                // pointer is in the screen-edge margins used for camera panning, so panning clicks
                // do not start a move.
                if (!GameManager.InputEnabled)
                    return;

                if (MenuButton.IsHovered)
                    return;

                //Make sure not in a window area
                float X = Input.mousePosition.x;
                float Y = Input.mousePosition.y;
                if (X <= (GameManager.GameCamera.XMargin.x * Screen.width) || X >= (GameManager.GameCamera.XMargin.y * Screen.width))
                    return;
                if (Y <= (GameManager.GameCamera.YMargin.x * Screen.height) || Y >= (GameManager.GameCamera.YMargin.y * Screen.height))
                    return;
            
                //Follow the player that is moving by default
                this.GameManager.GameCamera.SetFollowObject(PlayerComponent.transform, GameManager.GameCamera.distance, GameManager.GameCamera.height);

                this.HUD.ShowMainMenuButton(false);
                
				//Play Footstep sound
				this.audio.Play();
				//Tell the navigator to go to that space.
				this.NavigatorComponent.Travel(this.PlayerComponent.CurrentSpace, this.DestSpace);
                UpdateRenderer();
			}
			else if( this.TimeOutTravel > 0 && Time.time - this.TravelStartTime >= this.TimeOutTravel )
			{
                this.GameManager.GameCamera.SetFollowObject(PlayerComponent.transform, GameManager.GameCamera.distance, GameManager.GameCamera.height);
                
                this.HUD.ShowMainMenuButton(false);

				//Play Footstep sound
				this.audio.Play();
				//Tell the navigator to go to that space.
				this.NavigatorComponent.Travel(this.PlayerComponent.CurrentSpace, this.DestSpace);
                UpdateRenderer();
			}
			return;
		}
	}

	//Acutal form of the movement that the person will make.
	private void StartMove()
	{
        this.GameManager.GameCamera.MoveToObject(this.PlayerComponent.transform, GameManager.GameCamera.PlayerDistance, GameManager.GameCamera.PlayerHeight);
        // Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can be
        // chosen.
        this.audio.clip = FootStepSounds[Random.Range(0, FootStepSounds.Length)];
        
        if (this.PlayerComponent.Controller != PlayerController.AI)
        {
            this.GameManager.GameCamera.CameraFree();

            if (HUD.gameObject.active)
                this.HUD.ShowMainMenuButton(true);
        }

        //Get time we started ourselves
        this.TravelStartTime = Time.time;
        //Get the destination space
        this.DestSpace = this.PlayerComponent.CurrentSpace;
        // Follows NextSpace once per spin point; a roll of 3 from space A lands on
        // A.Next.Next.Next.
        for (int i = 0; i < this.SpinnerComponent.Result; i++)
        {
            scr_cs_space Space = this.DestSpace.GetComponent<scr_cs_space>();
            this.DestSpace = Space.NextSpace;
        }

        //Move the point to it
        this.PyramidPointerMesh.material = PlayerMesh.material;
        this.PyramidPointer.SetActiveRecursively(true);
        this.PyramidPointer.transform.position = this.DestSpace.transform.position;
        // Raises the pointer above the space by PyramidElevation in its local up axis.
        this.PyramidPointer.transform.Translate(0.0f, this.PyramidElevation, 0.0f);
	}

	//Call for AI to make move
	private void AIMove()
	{
		this.audio.Play();
        //Tell the navigator to go to that space.
        this.NavigatorComponent.Travel(this.PlayerComponent.CurrentSpace, this.DestSpace);
        UpdateRenderer();
	}

	//Deactives our mod
	private void DeactivateModifier()
	{
		//Turn us off
		this.enabled = false;
		//Tell User that an operation is completed
		this.PlayerComponent.NumActiveModifiers --;
		this.PlayerComponent.ActiveModifier = null;
		this.Active = false;

        // Restores the player camera height to the current height, keeping any zoom the user
        // applied during the move.
        this.GameManager.GameCamera.PlayerHeight = this.GameManager.GameCamera.height;
	}

	//Callback when we are done moving
	private void OnNavigateEnd()
	{
		//We are able to recieve the call but mod cannot process because we don't want it to
		//This is because of the Notification center... it calls notification centers in a row
		//So if there are some mods, they all get the callback
		if( Active == false )
			return;

		//Tell user that we are done moving them
		this.audio.Stop();
		this.PyramidPointer.SetActiveRecursively(false);
		this.PlayerComponent.CurrentSpace = this.DestSpace;
		this.DestSpace = null;
		this.PlayerComponent.UpdateRenderer();
		DeactivateModifier();
	}

	//Called when mod is activated
	private void ApplyModifier()
	{
        // Results outside 1 to 6 (for example the 7 action-card result) skip movement and end the
        // turn.
        if( this.PlayerComponent.TurnProgress == TurnState.OnMove )
        {
			//Make sure that the spinner done-did get a correct roll
			if( this.SpinnerComponent.Result <= 0 ||
				this.SpinnerComponent.Result >= scr_cs_spinner.SPINNER_MAX_ROLL )
			{
					this.PlayerComponent.ShouldEndTurn = true;
					return;
			}
			
			this.PlayerComponent.NumActiveModifiers ++;
			this.enabled = true;
	        this.Active = false;
            this.DestSpace = null;
        }
	}

	//Modifier is forced to turn off... reset all the things
	private void ResetModifier()
	{
		this.Active = false;
        this.DestSpace = null;
	}

	/// <summary>
	/// AI players start travelling only after the camera has reached them, then the camera switches
	/// to following.
	/// </summary>
	public void OnCameraTargetReached()
	{
		if( this.PlayerComponent.State != PlayerState.IsActiveModifier ||
			this.PlayerComponent.TurnProgress != TurnState.OnMove ||
			this.Active == false )
			return;
		
		if( this.NavigatorComponent.State != NavigatorState.IsTravelling &&
            this.PlayerComponent.Controller == PlayerController.AI)
        {
			AIMove();
            //Reset the distance back to normal
            this.GameManager.GameCamera.SetFollowObject(PlayerComponent.transform, GameManager.GameCamera.distance, GameManager.GameCamera.height);
        }
	}

    /// <summary>
    /// Shows the mesh of the first other player sharing this player's space, matched by object and
    /// space names.
    /// </summary>
    public void UpdateRenderer()
    {
        for (int i = 0; i < this.GameManager.Players.transform.childCount; i++)
        {
            scr_cs_player Player = this.GameManager.Players.transform.GetChild(i).GetComponent<scr_cs_player>();
            if (this.PlayerComponent.gameObject.name == Player.gameObject.name)
                continue;

            if( Player.CurrentSpace.name == this.PlayerComponent.CurrentSpace.name )
            {
                Player.gameObject.GetComponent<MeshRenderer>().enabled = true;
                return;
            }
        }
    }
    
    /// <summary>
    /// The pointer is hidden even if the modifier was not running.
    /// </summary>
    public void Reset()
	{
		//Reset pyramid point
		this.PyramidPointer.SetActiveRecursively(false);

		//Tell mod to turn off
		if( Active != false )
		{
			DeactivateModifier();
		}
	}
}
