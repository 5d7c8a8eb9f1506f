/*
 * A single slot dialog handles both saving and loading, and DialogMode picks the text and the
 * behaviour. ShowDialog labels each slot with the date and time from its save file, or as empty,
 * and in load mode disables Accept when no save exists. Accept acts on the first checked slot.
 * Saving writes the file and posts OnLoadSaveComplete. Loading passes the path to NewGameIntro and
 * posts OnLoadGamePrepare. Cancel hides the dialog and posts OnLoadSaveCancel.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class scr_cs_loadsavedialog : MonoBehaviour {
	public SaveLoadState DialogMode;
	public string[] DialogTitle;
	public string[] DialogHeader;
	public string[] FilePaths;
	public UICheckbox[] CheckBoxes;
	public UILabel[] CheckBoxLabels;
	public UILabel Title;
	public UILabel Header;
	public UIButton AcceptButton;
	public scr_cs_xmlmanager XMLManager;
	public scr_cs_gamemanager GameManager;
	public scr_cs_newgameintro NewGameIntro;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ShowDialog() {
		// Show Dialog and Prepare Game
		this.gameObject.SetActiveRecursively(true);
		this.GameManager.InputEnabled = false;
		
		// DialogTitle and DialogHeader are indexed by the integer value of SaveLoadState, one
		// entry per mode.
		this.Title.text = this.DialogTitle[(int)this.DialogMode];
		this.Header.text = this.DialogHeader[(int)this.DialogMode];
		
		// Update Checkboxes
		int savecount = 0;
		// FilePaths, CheckBoxLabels and CheckBoxes are paired by index, so slot i uses entry i in
		// each array.
		for (int i = 0; i < FilePaths.Length; i += 1) {
			if (File.Exists(Application.persistentDataPath + "/" + FilePaths[i])) {
				// Load XML, get time and apply to labels.
				XmlSerializer serializer = new XmlSerializer(typeof(SaveState));
				FileStream stream = new FileStream(Application.persistentDataPath + "/" + FilePaths[i], FileMode.Open);
				try {
					XmlReaderSettings xmlsettings = new XmlReaderSettings();
					// A null XmlResolver stops the reader from fetching external resources such as
					// DTDs or external entities.
					xmlsettings.XmlResolver = null;
					XmlReader xmlreader = XmlReader.Create(stream, xmlsettings);
					SaveState state = (SaveState)serializer.Deserialize(xmlreader);
					this.CheckBoxLabels[i].text = "Save: " + state.StateDate + " " + state.StateTime;
				} finally {
					stream.Close();
				}
				
				savecount += 1;
			} else {
				this.CheckBoxLabels[i].text = "Empty Save Slot";
			}
		}
		
		// LoadOnly
		if (this.DialogMode == SaveLoadState.Save) {
			return;
		}
		
		// Disable Accept Button if no save exists.
		if (savecount <= 0) {
			this.AcceptButton.enabled = false;
			this.AcceptButton.UpdateColor(false, true);
		} else {
			this.AcceptButton.enabled = true;
			this.AcceptButton.UpdateColor(true, true);
		}
	}
	
	public void Accept() {
		// Only the first checked slot is used; the break stops the loop there. If no slot is
		// checked, nothing happens.
		for (int i = 0; i < this.CheckBoxes.Length; i += 1) {
			if (this.CheckBoxes[i].isChecked) {
				if (this.DialogMode == SaveLoadState.Save) {
					// Save
					this.XMLManager.SaveGameState(Application.persistentDataPath + "/" + this.FilePaths[i], "save_01");
					this.gameObject.SetActiveRecursively(false);
					this.GameManager.InputEnabled = true;
					
					// Notify
					NotificationCentre.PostNotification(this, "OnLoadSaveComplete");
				} else {
					// Load
					if (File.Exists(Application.persistentDataPath + "/" + this.FilePaths[i])) {
						this.NewGameIntro.FileToLoad = Application.persistentDataPath + "/" + this.FilePaths[i];
						this.gameObject.SetActiveRecursively(false);
						this.GameManager.InputEnabled = true;
						
						// Notify
						NotificationCentre.PostNotification(this, "OnLoadGamePrepare");
					}
				}
				
				break;
			}
		}
	}
	
	public void Cancel() {
		this.gameObject.SetActiveRecursively(false);
		
		// Notify
		NotificationCentre.PostNotification(this, "OnLoadSaveCancel");
	}
}
