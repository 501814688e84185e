/*
 * Registers the game's named controls with cInput at startup, each with a keyboard or mouse input
 * and a joystick alternative. Axes are then built from pairs of these names, and both keys of each
 * axis are registered before the SetAxis call that names them.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class InputSetup : MonoBehaviour
{
    public virtual void Start()
    {
        cInput.SetKey("Pause", "Escape", "Joystick1Button9");
        cInput.SetKey("Interact", "E", "Joystick1Button17");
        cInput.SetKey("Switch Weapon", "Tab", "Joystick1Button19");
        cInput.SetKey("Shoot", "Mouse0", "Joy1 Axis 6+");
        cInput.SetKey("Aim", "Mouse1", "Joy1 Axis 5+");
        cInput.SetKey("Reload", "R", "Joystick1Button18");
        cInput.SetKey("Grenade", "F", "Joystick1Button14");
        cInput.SetKey("Melee", "Q", "Joystick1Button13");
        cInput.SetKey("Forwards", "W", "Joy1 Axis 2-");
        cInput.SetKey("Backwards", "S", "Joy1 Axis 2+");
        cInput.SetKey("Left", "A", "Joy1 Axis 1-");
        cInput.SetKey("Right", "D", "Joy1 Axis 1+");
        cInput.SetKey("Jump", "Space", "Joystick1Button16");
        cInput.SetKey("Sprint", "LeftShift", "Joystick1Button11");
        // Each axis lists its decreasing direction first: Left before Right, Backwards before
        // Forwards, and Down before Up.
        cInput.SetAxis("Horizontal", "Left", "Right");
        cInput.SetAxis("Vertical", "Backwards", "Forwards");
        // The look directions use mouse motion on the keyboard side and stick axes on the joystick
        // side, with the sign picking the direction.
        cInput.SetKey("Look Up", "Mouse Up", "Joy1 Axis 4-");
        cInput.SetKey("Look Down", "Mouse Down", "Joy1 Axis 4+");
        cInput.SetKey("Look Left", "Mouse Left", "Joy1 Axis 3-");
        cInput.SetKey("Look Right", "Mouse Right", "Joy1 Axis 3+");
        cInput.SetAxis("Look Horizontal", "Look Left", "Look Right");
        cInput.SetAxis("Look Vertical", "Look Down", "Look Up");
    }

}
