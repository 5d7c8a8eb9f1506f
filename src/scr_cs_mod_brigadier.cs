/*
 * Charges a player the brigadier's fine when the brigadier is chasing that player after a move.
 * ApplyModifier enables the component once the player has landed on a space. Update claims the
 * player's ActiveModifier slot once and deducts a random amount. The modifier ends when a human
 * closes the dialog or when a computer player's bubble times out.
 */
using UnityEngine;
using System.Collections;

public class scr_cs_mod_brigadier : MonoBehaviour {

	public scr_cs_player PlayerComponent;
	public GameObject Brigadier;
	public float DeductMin;
	public float DeductMax = 1000;
	public GameObject BrigadierDialog;
	public GameObject BrigadierBubbleWindow;
	public float AIWaitBubbleDuration = 4;
	
	bool Active = false;
	scr_cs_brigadier BrigadierComponent;
	scr_cs_brigadier_message BrigadierDialogComponent;
	scr_cs_bubblewindow BrigadierBubbleWindowComponent;
	// Use this for initialization
	void Start () {
		NotificationCentre.AddObserver(this, "OnBrigDialogClose");
		
		BrigadierComponent = Brigadier.GetComponent<scr_cs_brigadier>();
		BrigadierDialogComponent = BrigadierDialog.GetComponent<scr_cs_brigadier_message>();
		BrigadierBubbleWindowComponent = BrigadierBubbleWindow.GetComponent<scr_cs_bubblewindow>();
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Acts only after the player has landed and while it is in its modifier phase.
		if (PlayerComponent.State != PlayerState.IsActiveModifier || PlayerComponent.TurnProgress != TurnState.PostSpace)
		{
			return;
		}
		
		if (PlayerComponent.ActiveModifier && !Active)
		{
			return;
		}
		
		if (Active)
		{
			return;
		}
		
		
		Active = true;
		PlayerComponent.ActiveModifier = this;
		
		
		// Random.Range on floats is cast to int, so with DeductMin 0 and DeductMax 1000 a roll of
		// 734.8 deducts 734. Cash is taken here, before the dialog or bubble, which only display
		// the amount.
		BrigadierDialogComponent.AmountToDeduct = (int)Random.Range(DeductMin, DeductMax);
		PlayerComponent.SetCash(PlayerComponent.cash - BrigadierDialogComponent.AmountToDeduct, BrigadierComponent.Name);
		
		
		if (PlayerComponent.Controller == PlayerController.Human)
		{
			ShowBrigDialog();
		}
		else
		{
			StartCoroutine(ShowBrigBubble());
		}
	
	}
	
	void ApplyModifier ()
	{
		if (PlayerComponent.TurnProgress == TurnState.PostSpace)
		{
			if (!Brigadier.active)
			{
				return;
			}
			
			if (!BrigadierComponent.ChaseObject)
			{
				return;
			}
			
			// The chase target is matched by GameObject name, so players need distinct names.
			if (BrigadierComponent.ChaseObject.name != this.gameObject.name)
			{
				return;
			}
			
			PlayerComponent.NumActiveModifiers++;
			this.enabled = true;
			// Active is cleared so that Update claims the player afresh for this activation.
			Active = false;
		}
	}
	
	void DeactivateModifier ()
	{
		this.enabled = false;
		PlayerComponent.NumActiveModifiers--;
		PlayerComponent.ActiveModifier = null;
		Active = false;
	}
	
	void ResetModifier ()
	{
		Active = false;
	}
	
	void ShowBrigDialog ()
	{
		BrigadierDialogComponent.BrigadierComponent = BrigadierComponent;
		BrigadierDialogComponent.ShowDialog();
	}
	
	IEnumerator ShowBrigBubble ()
	{
		BrigadierBubbleWindowComponent.FollowObject = this.gameObject;
		BrigadierBubbleWindowComponent.BubbleLabel.text = "[E5C74C]Brigadier Strikes\n\n[FFFFFF]" + PlayerComponent.Name + "\n[E5C74C]Pays\n-[FBD53B]$[FFFFFF]" + string.Format("{0:#,###0}", BrigadierDialogComponent.AmountToDeduct);
		BrigadierBubbleWindowComponent.ShowWindowManual();
		
		yield return new WaitForSeconds(AIWaitBubbleDuration);
		
		BrigadierBubbleWindowComponent.gameObject.SetActiveRecursively(false);
		// Computer players end the modifier after the bubble, unless a Reset already has. Human
		// players end it through the dialog close notification.
		if (Active)
		{
			DeactivateModifier();
		}
		yield break;
		 
	}
	
	public void OnBrigDialogClose ()
	{
		if (!Active)
		{
			return;
		}
		
		DeactivateModifier();
	}
	
	public void Reset ()
	{
		if (Active)
		{
			DeactivateModifier();
		}
	}
}
