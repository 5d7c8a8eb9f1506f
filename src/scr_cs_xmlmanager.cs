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
		StateObj.StateName = Name;
		// Date and time are plain text for display. The "hh" format is a 12-hour clock with no
		// AM/PM marker.
		StateObj.StateDate = DateTime.Now.ToString("MM/dd/yyyy");
		StateObj.StateTime = DateTime.Now.ToString("hh:mm:ss");
		GameManager.BuildSaveState(ref StateObj);
		// The file is opened only once the state is built, so a failure there leaves the old save.
		FileStream stream = new FileStream(DestFile, FileMode.Create);
		try
		{
			serializer.Serialize(stream, StateObj);
		}
		finally
		{
			stream.Close();
		}
	}
	
	public void LoadGameState(string SourceFile)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(SaveState));
		FileStream stream = new FileStream(SourceFile, FileMode.Open);
		try
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			// DTD processing is refused and external resolution disabled, so a save file cannot
			// pull in external entities.
			settings.ProhibitDtd = true;
			settings.XmlResolver = null;
			XmlReader reader = XmlReader.Create(stream, settings);
			SaveState Obj = serializer.Deserialize(reader) as SaveState;
			// The stream is closed only after the state is applied, and also when deserialising or
			// applying fails.
			GameManager.LoadSaveState(Obj);
		}
		finally
		{
			stream.Close();
		}
	}

}
