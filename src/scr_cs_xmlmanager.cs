using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System;

public class scr_cs_xmlmanager : MonoBehaviour {
	
	public scr_cs_gamemanager GameManager;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	// Save the Game
	public void SaveGameState(string DestFile, string Name = "save_01")
	{
		SaveState StateObj = new SaveState();
		XmlSerializer serializer = new XmlSerializer(typeof(SaveState));
		FileStream stream = new FileStream(DestFile, FileMode.Create);
		StateObj.StateName = Name;
		// Date and time are plain text for display. The "hh" format is a 12-hour clock with no
		// AM/PM marker.
		StateObj.StateDate = DateTime.Now.ToString("MM/dd/yyyy");
		StateObj.StateTime = DateTime.Now.ToString("hh:mm:ss");
		GameManager.BuildSaveState(ref StateObj);
		serializer.Serialize(stream, StateObj);
		stream.Close();
	}
	
	public void LoadGameState(string DestFile)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(SaveState));
		FileStream stream = new FileStream(DestFile, FileMode.Open);
		XmlReaderSettings settings = new XmlReaderSettings();
		// DTD processing is refused and external resolution disabled, so a save file cannot pull
		// in external entities.
		settings.ProhibitDtd = true;
		settings.XmlResolver = null;
		XmlReader reader = XmlReader.Create(stream, settings);
		SaveState Obj = serializer.Deserialize(reader) as SaveState;
		// The stream is closed only after the state is applied. An exception in deserialising or
		// applying leaves it open.
		GameManager.LoadSaveState(Obj);
		
		stream.Close();
	}

}
