/*
 * Holds the state shared by event cards and has no behaviour of its own. Subclasses such as
 * scr_ec_20 set PlayerComponent and CanUse and fill CardSaveState.
 */
using UnityEngine;

public class scr_event_card : MonoBehaviour
{
	public string Name = string.Empty;
	public scr_cs_player PlayerComponent;
	public float CardShowDuration = 3f;
	public CardType_enum CardType;
	public CardLevel Level;
		
	public string SpriteName = string.Empty;
	public string SubTitle = string.Empty;
	public string SubTitlePrefix = string.Empty;
	public string SubTitlePostfix = string.Empty;
	/// <summary>
	/// The phase defaults to PreRoll unless it is set on the component.
	/// </summary>
	public TurnState CardPhase = TurnState.PreRoll;
	public scr_cs_gamemanager GameManager;
	public GameObject CardStack;
	
	public bool CanUse;
	
	public scr_cs_cardshow CardShowDialogComponent;
	
	public bool ShouldDisconnect;
	
	public SaveState_Card CardSaveState;
	public TextAsset CardHelpText;
	
	public float CardScore;
	
	/// <summary>
	/// These are score weights exposed for tuning on the component.
	/// </summary>
	public float AIMissTurnScore = 10f;
	public float AIStartSpaceBonusScore = 30f;
	public float AIBrigadierEscape = 50f;
	public float AIRemoveUpgrade = 40f;
	public float AIDoubleTurn = 100f;
	
	public scr_cs_player RecommendedPlayer;
	
	// Use this for initialization
	void Start () 
	{   
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
