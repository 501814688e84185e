/*
 * Draws a pause menu and its Controls, Settings and About panels with immediate-mode GUI, driven
 * by the mouse or by the arrow keys and Return. Update moves selectedIndex through menuOptions
 * with wraparound. OnGUI acts on Return for the selected entry and gives focus to the button whose
 * control name equals that entry. Each panel is a boolean flag; a subpanel clears MenuWindow on
 * every pass it draws, and its Back button sets MenuWindow again.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class InGameMenu : MonoBehaviour
{
	/// <summary>
	/// Main fills the five slots, and their text doubles as control names for GUI.FocusControl.
	/// </summary>
	public string[] menuOptions =  new String[5];
	public int selectedIndex = 0;
	public GUISkin Skin;
	public  GameObject[] musicSource;
	public float musicAudioValue = 0.1f;
	private bool toggleVignetting = false;
	public bool LockCursor = true;
	private bool MenuWindow = false;
	private bool ControlsWindow = false;
	private bool SettingsWindow = false;
	private bool MerchantWindow = false;
	private bool AboutWindow = false;
	private bool gameOverWindow = false;
	private bool menu = false;

	[DuckTyped]
	public virtual System.Object menuSelection(System.Object menuItems, System.Object selectedItem, System.Object direction)
	{
		// The length is read through the UnityScript runtime because menuItems is untyped.
		int lastItem = System.Convert.ToInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(menuItems, "length")) - 1;
		if (Equals(direction, "up")) {
			if (System.Convert.ToInt32(selectedItem) == 0)	{selectedItem = lastItem;}
			else							{selectedItem = System.Convert.ToInt32(selectedItem) - 1;}
		}
		if (Equals(direction, "down")) {
			if (System.Convert.ToInt32(selectedItem) == lastItem)	{selectedItem = 0;}
			else											{selectedItem = System.Convert.ToInt32(selectedItem) + 1;}
		}
		return selectedItem;
	}
	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.UpArrow))		{selectedIndex = System.Convert.ToInt32(menuSelection(menuOptions, selectedIndex, "up"));}
		if (Input.GetKeyDown(KeyCode.DownArrow))	{selectedIndex = System.Convert.ToInt32(menuSelection(menuOptions, selectedIndex, "down"));}
	}
	public virtual void OnGUI()
	{
		GUI.skin = Skin;
		// Acts on the selected entry whichever panel is showing. OnGUI can run several times a
		// frame while GetKeyDown stays true, but each branch only sets a flag or loads a scene.
		if (Input.GetKeyDown(KeyCode.Return)) {
			if (menuOptions[selectedIndex] == "Resume") 	{MenuWindow = false;}
			if (menuOptions[selectedIndex] == "Controls")	{ControlsWindow = true;}
			if (menuOptions[selectedIndex] == "Settings")	{SettingsWindow = true;}
			if (menuOptions[selectedIndex] == "About")		{AboutWindow = true;}
			if (menuOptions[selectedIndex] == "Quit")		{Application.LoadLevel("MainMenu");}
		}	
		if (MenuWindow) {
			// The box is 300 by 400 and centered on screen, and the buttons sit at fixed offsets
			// from its center.
			GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 200, 300, 400), "PAUSED");
			GUI.SetNextControlName("Resume");
			if (GUI.Button(new Rect(Screen.width / 2 - 146, Screen.height / 2 - 140, 291, 30), "Resume", "MenuButton")) {MenuWindow = false;}
			GUI.SetNextControlName("Controls");
			if (GUI.Button(new Rect(Screen.width / 2 - 146, Screen.height / 2 - 100, 291, 30), "Controls", "MenuButton")) {ControlsWindow = true;}
			GUI.SetNextControlName("Settings");
			if (GUI.Button(new Rect(Screen.width / 2 - 146, Screen.height / 2 - 60, 291, 30), "Settings", "MenuButton")) {SettingsWindow = true;}
			GUI.SetNextControlName("About");
			if (GUI.Button(new Rect(Screen.width / 2 - 146, Screen.height / 2 - 20, 291, 30), "About", "MenuButton")) {AboutWindow = true;}
			GUI.SetNextControlName("Quit");
			if (GUI.Button(new Rect(Screen.width / 2 - 146, Screen.height / 2 + 140, 291, 30), "Quit", "MenuButton")) {Application.LoadLevel("MainMenu");}
			// Focus lands on a button only because each SetNextControlName string above equals its
			// menuOptions entry.
			GUI.FocusControl(menuOptions[selectedIndex]);
		}
		if (ControlsWindow) {
			MenuWindow = false;
			// This flag stays true after Back, so every later pass through this panel passes true
			// again.
			menu = true;
			// Called on every GUI pass while the panel is open, and the Back button turns the
			// cInput menu off.
			cInput.ShowMenu(menu);
			GUI.SetNextControlName("Back");
			if (GUI.Button(new Rect(Screen.width / 2 - 146, Screen.height / 2 - 140, 291, 30), "Back", "MenuButton")) {
				ControlsWindow = false;
				MenuWindow = true;
				cInput.ShowMenu(false);
			}
			GUI.FocusControl("Back");
		}
		if (AboutWindow) {
			MenuWindow = false;
			GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 200, 300, 400), "Credits");
			GUI.SetNextControlName("Back");
			if (GUI.Button(new Rect(Screen.width / 2 - 146, Screen.height / 2 - 140, 291, 30), "Back", "MenuButton")) {
				AboutWindow = false;
				MenuWindow = true;
			}
			GUI.Label(new Rect(Screen.width / 2 - 130, Screen.height / 2 - 100, 270, 300),
									"Sam Carter (SamCGames) - Developer \n\n\nSpecial Thanks -\nUnity Community\nJordan Lee\nContent Subscribers", "LabelArial");
			GUI.FocusControl("Back");
		}
		if (SettingsWindow) {
			MenuWindow = false;
			GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 200, 300, 400), "Settings");
			GUI.SetNextControlName("Back");
			if (GUI.Button(new Rect(Screen.width / 2 - 146, Screen.height / 2 - 140, 291, 30), "Back", "MenuButton")) {
				SettingsWindow = false;
				MenuWindow = true;
			}
			GUI.Label(new Rect(Screen.width / 2 - 65, Screen.height / 2 + 60, 130, 30), "Music Volume");
			GUI.Label(new Rect(Screen.width / 2 - 75, Screen.height / 2 + 160, 150, 30), "(Updates on Resume)", "LabelArial");
			// The slider ranges from 0 to 0.5 with a 0.1 thumb, and its value is kept in
			// musicAudioValue between frames.
			musicAudioValue = GUI.HorizontalScrollbar(new Rect(Screen.width / 2 - 65, Screen.height / 2 + 80, 130, 30), musicAudioValue, 0.1f, 0, 0.5f);
			toggleVignetting = GUI.Toggle(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 100, 235, 30), toggleVignetting, "Vignetting (Image Effect)");
			GUI.FocusControl("Back");
		}
	}
	public virtual void Main()
	{
		// This order sets the arrow-key order, and the text must match both the control names and
		// the Return checks in OnGUI.
		menuOptions[0] = "Resume";
		menuOptions[1] = "Controls";
		menuOptions[2] = "Settings";
		menuOptions[3] = "About";
		menuOptions[4] = "Quit";
	}

}
