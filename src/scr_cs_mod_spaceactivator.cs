using UnityEngine;
using System.Collections;

//Main Controller for space activations.
public class scr_cs_mod_spaceactivator : MonoBehaviour
{
	public scr_cs_player PlayerComponent;
	public float SpaceActivateDelay = 1.0f;
	private bool Active;

	/// <summary>
	/// OnSpaceComplete is posted by the space when its activation finishes.
	/// </summary>
	void Start()
	{
		NotificationCentre.AddObserver(this, "OnSpaceComplete");
		this.enabled = false;
	}

	// Update is called once per frame
	void Update ()
	{
		//If we are not on our turn, get off
		if( this.PlayerComponent.State != PlayerState.IsActiveModifier ||
			this.PlayerComponent.TurnProgress != TurnState.OnSpace )
			return;

		//Check if the user has been modified, or is in the process of being modified.
		//If not active, kill our self
		if( this.PlayerComponent.ActiveModifier && Active == false )
			return;

		//If we have already been run... go back to just processing the the card task
		if( Active != false )
			return;

		//Player is Master modifier
		this.Active = true;
		this.PlayerComponent.ActiveModifier = this;

		//Start the Space Activation
		this.PlayerComponent.CurrentSpace.SendMessage("ActivateSpace");
	}
	

	protected void ApplyModifier()
	{
		if( this.PlayerComponent.TurnProgress == TurnState.OnSpace )
		{
			//Tell User we are being modified
			this.PlayerComponent.NumActiveModifiers ++;
			//Turn us on
			this.enabled = true;
			this.Active = false;
		}
	}

	protected void ResetModifier()
	{
		this.Active = false;
	}

	protected void DeactivateModifier()
	{
		//Turn us off
		this.enabled = false;
		//Tell User that an operation is completed
		this.PlayerComponent.NumActiveModifiers --;
		this.PlayerComponent.ActiveModifier = null;
		this.Active = false;
	}
	
	/// <summary>
	/// Ignored unless this modifier is the one running, since every activator receives the
	/// notification.
	/// </summary>
	private void OnSpaceComplete()
	{
		if( Active == false )
			return;

		StartCoroutine(EndSpaceModifier());
	}

	//Wait for a little while then go
	private System.Collections.IEnumerator EndSpaceModifier()
	{
		// Delays handing control back by SpaceActivateDelay so the space result stays visible. If a
		// Reset came during the delay, it has already ended the modifier.
		yield return new WaitForSeconds(SpaceActivateDelay);
		if( Active != false )
			DeactivateModifier();
	}


	/// <summary>
	/// Only a running modifier is deactivated, keeping NumActiveModifiers balanced.
	/// </summary>
	public void Reset()
	{
		if( Active != false )
		{
			DeactivateModifier();
		}
	}
}
