/*
 * Shows an intro message window in Survive mode, typing the text one letter at a time and growing
 * the window until the player presses Interact. Start finds the player and, in Survive mode,
 * starts the AddText coroutine. LateUpdate grows or resets the window size and handles dismissal.
 * OnGUI draws the window through InfoWindow while it is shown and not yet accepted.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class InfoGui : MonoBehaviour
{
    public gameModes gameMode;
    public GUISkin Skin;
    public AudioClip clickSound;
    private float windowXMax = 200;
    private float windowYMax = 300;
    private float windowX = 0;
    private float windowY = 0;
    private string Name;
    private string currentWord = string.Empty;
    private object AchievementStats;
    private bool displayInfoWindow = false;
    private GameObject player;
    private bool accepted = false;
    private float letterPause = 0.01f;

    public InfoGui()
    {
        this.gameMode = gameModes.Survive;
    }

    public virtual void Start()
    {
        this.player = GameObject.FindWithTag("Player");
        this.AchievementStats = this.player.GetComponent("AchievementStats");
        if (this.gameMode == gameModes.Survive)
        {
            this.Name = "The End";
            this.StartCoroutine_Auto(this.AddText("Survive..."));
        }

    }

    public virtual IEnumerator AddText(string newText)
    {
        // Once the message has been accepted, a new call only hides the window and does not type
        // again.
        if (!this.accepted)
        {
            this.displayInfoWindow = true;
            foreach (char letter in newText.ToCharArray())
            {
                // Nothing here clears currentWord, so each call adds to the earlier text. The
                // letterPause of 0.01 seconds sets the pace of the typing.
                this.currentWord += letter;
                yield return new WaitForSeconds(this.letterPause);
            }
        }
        else
        {
            this.displayInfoWindow = false;
        }

    }

    public virtual void OnGUI()
    {
        GUI.skin = this.Skin;
        if (this.displayInfoWindow && !this.accepted && UnityEngine.Time.timeScale > 0 && UnityEngine.Camera.main && this.gameMode != gameModes.None)
        {
            GUI.Window(6, new Rect(15, UnityEngine.Screen.height / 2 - 150, this.windowX, this.windowY), new GUI.WindowFunction(this.InfoWindow), this.Name, new GUIStyle("Window"));
        }

    }

    public virtual void LateUpdate()
    {
        if (this.displayInfoWindow)
        {
            if (this.windowX < this.windowXMax)
            {
                // The width grows by 450 pixels per second and the height by 600, so both reach
                // their limits in about half a second. The last step can go slightly past the
                // maximum, because the check happens before the addition.
                this.windowX += 300 * UnityEngine.Time.deltaTime * 1.5f;
            }

            if (this.windowY < this.windowYMax)
            {
                this.windowY += 400 * UnityEngine.Time.deltaTime * 1.5f;
            }

        }
        else
        {
            this.windowY = 0;
            this.windowX = 0;
        }

        // Interact closes the window for good, because accepted stays true and OnGUI stops drawing
        // the window.
        if (this.displayInfoWindow && cInput.GetKeyDown("Interact"))
        {
            this.audio.PlayOneShot(this.clickSound);
            this.displayInfoWindow = false;
            this.accepted = true;
        }

    }

    public virtual void InfoWindow(int windowID)
    {
        GUI.skin = this.Skin;
        GUI.Label(new Rect(5, 30, 190, 240), this.currentWord, new GUIStyle("LabelArial"));
        GUI.Label(new Rect(this.windowX / 2 - 60, this.windowY - 23, 120, 25), "[E] Continue", new GUIStyle("UpgradeCosts"));
    }
}
