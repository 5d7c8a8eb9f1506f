/*
 * Plain data classes that XmlSerializer writes and reads as the save file, rooted at Save_Root in
 * the bounders_and_cads namespace. Object references are held as GameObject names, and states such
 * as Controller, PlayerState and Level are held as plain ints. The loader turns the names back
 * into objects with GameObject.Find.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("Save_Root", Namespace = "bounders_and_cads", IsNullable = false)]
public class SaveState {
	
	public string StateName = "save_01";
	public string StateDate = "";
	public string StateTime = "";
	public string CurrentPlayer = "";
	public string FirstPlayer = "";
	public int TurnNumber = 0;
	public int RoundNumber = 0;
	public bool BrigVisible = false;
	/// <summary>
	/// BuildSaveState overwrites this default with a name or an empty string, and LoadSaveState
	/// looks it up only when it is non-empty.
	/// </summary>
	public string BrigChase = "None";
	public int SpinnerResult = 0;
	
	/// <summary>
	/// XmlArray names the wrapping element that holds one entry per saved player.
	/// </summary>
	[XmlArray("Players")]
	public List<SaveState_Player> Players = new List<SaveState_Player>();
}

public class SaveState_Player {
	
	public string ObjectName = "";
	public string Name = "";
	public string ProfileImage = "";
	public int Controller = 0;
	public int PlayerState = 0;
	public int TurnProgress = 0;
	public int Rank = 0;
	public float Cash = 0;
	public float Assets = 0;
	public bool Visibility = true;
	public int CardLevel = 0;
	public int StartSpacePasses = 0;
	public int WheelSpins = 0;
	public int AmountToSpin = 0;
	public string CurrentSpace = "";
	public string NextPlayer = "";
	public string PreviousPlayer = "";
	[XmlArray("Businesses")]
	public List<SaveState_Business> Businesses = new List<SaveState_Business>();
	[XmlArray("ActiveCards")]
	public List<SaveState_Card> ActiveCards = new List<SaveState_Card>();
	[XmlArray("ActionCards")]
	public List<SaveState_Card> ActionCards = new List<SaveState_Card>();
}

public class SaveState_Business {
	
	public string ObjectName = "";
	public string PlayerOwner = "";
	public int Level = 0;
	[XmlArray("Entrances")]
	public List<string> Entrances = new List<string>();
}

public class SaveState_Card {
	public string ObjectName = "";
	public string PlayerOwner = "";
	public string Business = "";
	public string PlayerName = "";
	public string SpaceName = "";
	public bool CanUse = false;
	public bool ShouldDisconnect = false;
	public int NumTurns = 0;
	public int FixedRoll = 0;
	public float Cash = 0;
	public bool BoolValue = false;
}
