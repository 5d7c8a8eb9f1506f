using UnityEngine;
using System.Collections;

//SpinWheel Mod
public class scr_cs_mod_spinwheel : MonoBehaviour 
{
	public scr_cs_player PlayerComponent;
	public GameObject Spinner;
	public Camera GameCamera;
	public GameObject ActionCardList;
    public scr_cs_gamemanager GameManager;
    public int LeverPulls;
    public AudioClip PullLeverClip;
    public scr_cs_hud HUD;
    
    public int AmountToSpin = -1;
    private bool Active;
	private scr_cs_spinner SpinnerComponent;
	private BoxCollider SpinnerCollider;
	private bool HasSpun;
	public float AI_PreSpinDelay = 1.0f;

	protected void Start()
	{
		SpinnerComponent = this.Spinner.GetComponent<scr_cs_spinner>();
		SpinnerCollider = this.Spinner.GetComponent<BoxCollider>();
		this.enabled = false;
        this.LeverPulls = 0;
		NotificationCentre.AddObserver(this, "OnRollComplete");
	}

	protected void Update()
	{
		//If we are not on our turn, get off
		if( this.PlayerComponent.State != PlayerState.IsActiveModifier ||
			this.PlayerComponent.TurnProgress != TurnState.OnRoll )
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

            //Initially MOVE CAMNERA
            GameManager.GameCamera.MoveToObject(SpinnerComponent.CameraAnchor.transform, GameManager.GameCamera.SpinnerDistance, GameManager.GameCamera.SpinnerHeight);

            if (this.PlayerComponent.Controller != PlayerController.AI)
            {
                this.GameManager.GameCamera.CameraFree();

                if (HUD.gameObject.active)
                    this.HUD.ShowMainMenuButton(true);

                //Play lever audio on the first pull
                if( LeverPulls <= 0 )
                {
                    this.audio.Stop();
                    this.audio.PlayOneShot(PullLeverClip);
                }
            }
		}

		if( HasSpun == false )
		{
			if( this.PlayerComponent.Controller != PlayerController.AI )
			{
				if( !GameManager.InputEnabled )
					return;

				//If the user presses a key
				if( Input.GetAxis("Jump") != 0 )
				{
					SpinWheel();
					return;
				}
				//If the user clicks on the spinner
				if( Input.GetAxis("Fire1") != 0 )
				{
					// Only clicks that hit the spinner's own collider within 1000 units count as a
					// spin.
					Ray CameraRay = GameCamera.ScreenPointToRay(Input.mousePosition);
					RaycastHit HitInfo;
					if( SpinnerCollider.Raycast(CameraRay, out HitInfo, 1000.0f) == true )
					{
						SpinWheel();
					}
				}
			}
			else
				StartCoroutine(AI_SpinWheel());
		}
	}

	private System.Collections.IEnumerator AI_SpinWheel()
	{
		this.HasSpun = true;
		yield return new WaitForSeconds(this.AI_PreSpinDelay);
		SpinWheel();
	}

	private void SpinWheel()
	{
		//MOve the camera
        GameManager.GameCamera.MoveToObject(SpinnerComponent.CameraAnchor.transform, GameManager.GameCamera.SpinnerDistance, GameManager.GameCamera.SpinnerHeight);
        HUD.ShowMainMenuButton(false);

        this.LeverPulls ++;

		//Only roll for the user to choose if they have no usable cards
		int Populate = this.ActionCardList.transform.childCount > 0 ? 0 : 1;
		
		//See if we can actually use the cards we have, if not empty card deck
		if( Populate <= 0 )
		{
			// Cards refresh CanUse first; if none is usable the 7 result is excluded as with an
			// empty hand.
			this.ActionCardList.BroadcastMessage("CheckCardUsage");
			Populate = 1;
			for( int i = 0; i < this.ActionCardList.transform.childCount; i ++ )
			{
				scr_event_card Card = this.ActionCardList.transform.GetChild(i).GetComponent<scr_event_card>();
				//If we  can use thsi card, we should allow it in the population... and don't keep going
				//Also give em the extra item regardless of actions
				if( Card.CanUse )
				{
					Populate = 0;
					break;
				}
			}
		}
		
		//Call for fixed roll... 0 = 1-7, 1 = 1,2,3,4,5,6 [7 is a action card], 2 =  1,2,3,4,5[6 and 7 are action cards]
		if( AmountToSpin < scr_cs_spinner.SPINNER_MIN_ROLL || AmountToSpin > scr_cs_spinner.SPINNER_MAX_ROLL )
			StartCoroutine(SpinnerComponent.FixedRoll(Random.Range(scr_cs_spinner.SPINNER_MIN_ROLL, scr_cs_spinner.SPINNER_OUTCOME_TOTAL - Populate)));
		else
			StartCoroutine(SpinnerComponent.FixedRoll(AmountToSpin));
		
		this.HasSpun = true;
	}

	private void DeactivateModifier()
	{
		//Turn us off
		this.enabled = false;
		//Tell User that an operation is completed
		this.PlayerComponent.NumActiveModifiers --;
		this.PlayerComponent.ActiveModifier = null;
		this.Active = false;

        // Keeps any zoom the user applied while at the spinner for the next spin.
        this.GameManager.GameCamera.SpinnerHeight = this.GameManager.GameCamera.height;
	}

	//Called when mod is activated
	private void ApplyModifier()
	{
        if( this.PlayerComponent.TurnProgress == TurnState.OnRoll )
        {
			this.PlayerComponent.NumActiveModifiers ++;
			this.enabled = true;
	        this.Active = false;
	        this.HasSpun = false;
        }
	}

	//Modifier is forced to turn off... reset all the things
	private void ResetModifier()
	{
		// A forced reset also clears a fixed spin amount.
		this.AmountToSpin = -1;
		this.Active = false;
		this.HasSpun = false;
	}

	//When the mod is done roling, the event is called here
	public void OnRollComplete()
	{
		// The spinner posts to every listener, so only the active modifier that has spun for this
		// roll finishes.
		if( this.PlayerComponent.State != PlayerState.IsActiveModifier ||
			this.PlayerComponent.TurnProgress != TurnState.OnRoll ||
			this.Active == false ||
			this.HasSpun == false )
			return;
		
		DeactivateModifier();
	}


	public void Reset()
	{
        this.LeverPulls = 0;

		//Tell mod to turn off
		if( Active != false )
		{
			//Reset parms
			DeactivateModifier();
		}
	}
}
