/*
 * Turns the object from look input on one axis for each component. The MouseY kind tilts the local
 * rotation up and down, and the MouseX kind turns the world rotation left and right; both ease
 * toward a target angle. Sensitivity drops while the player weapons report aiming, and more for
 * intense aiming. With aim assist on, it drops further while a ray from the view hits an enemy
 * part. Start keeps the inspector sensitivities as the full values, finds the weapons component
 * and reads the aim-assist setting from PlayerPrefs.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MouseLook : MonoBehaviour
{
    public Axes Axis;
    private float rotationX;
    private float rotationY;
    public float sensitivityX;
    public float sensitivityY;
    public float sensitivityXMax;
    public float sensitivityYMax;
    private float smoothing;
    public float minimumX;
    public float maximumX;
    public float minimumY;
    public float maximumY;
    private object playerWeapons;
    public bool aimAssist;
    public bool toggleMouseInvert;

    public MouseLook()
    {
        this.Axis = Axes.MouseXandY;
        this.rotationX = 10;
        this.rotationY = 10;
        this.sensitivityX = 10;
        this.sensitivityY = 10;
        this.sensitivityXMax = 10f;
        this.sensitivityYMax = 4f;
        this.smoothing = 0.2f;
        this.minimumX = -360f;
        this.maximumX = 360f;
        this.minimumY = -60f;
        this.maximumY = 60f;
        this.aimAssist = true;
    }

    public virtual void Start()
    {
        // From here on the Max fields hold the full sensitivities, replacing the values set in the
        // constructor. Every reduction below divides these values.
        this.sensitivityXMax = this.sensitivityX;
        this.sensitivityYMax = this.sensitivityY;
        if (this.rigidbody)
        {
            this.rigidbody.freezeRotation = true;
        }

        if (GameObject.FindWithTag("playerWeapons"))
        {
            this.playerWeapons = GameObject.FindWithTag("playerWeapons").GetComponent("PlayerWeapons");
        }

        this.LoadData();
    }

    public virtual void Update()
    {
        if (this.Axis == Axes.MouseY)
        {
            float lookVertical = cInput.GetAxis("Look Vertical") * this.sensitivityY;
            if (this.toggleMouseInvert)
            {
                this.rotationY += lookVertical;
            }
            else
            {
                this.rotationY += -lookVertical;
            }

            // The modulo keeps the sign, so -370 becomes -10. The clamp then limits the vertical
            // angle to the range from minimumY to maximumY, which is -60 to 60 by default.
            this.rotationY = this.rotationY % 360;
            this.rotationY = Mathf.Clamp(this.rotationY, this.minimumY, this.maximumY);
        }

        if (this.Axis == Axes.MouseX)
        {
            float lookHorizontal = cInput.GetAxis("Look Horizontal") * this.sensitivityX;
            this.rotationX += lookHorizontal;
            // The horizontal angle is wrapped but not clamped, so turning left and right has no
            // limit.
            this.rotationX = this.rotationX % 360;
        }

        // The aiming flags are read by property name at run time. Each frame the active axis's
        // sensitivity is set again from its Max value, so the reductions never build on each
        // other.
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.playerWeapons, "aiming")))
        {
            if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.playerWeapons, "aimingIntense")))
            {
                if (this.Axis == Axes.MouseX)
                {
                    // With a full sensitivity of 10, intense aiming gives about 1.67 and normal
                    // aiming gives 4.
                    this.sensitivityX = this.sensitivityXMax / 6;
                }

                if (this.Axis == Axes.MouseY)
                {
                    this.sensitivityY = this.sensitivityYMax / 6;
                }

            }
            else
            {
                if (this.Axis == Axes.MouseX)
                {
                    this.sensitivityX = this.sensitivityXMax / 2.5f;
                }

                if (this.Axis == Axes.MouseY)
                {
                    this.sensitivityY = this.sensitivityYMax / 2.5f;
                }

            }

        }
        else
        {
            if (this.Axis == Axes.MouseX)
            {
                this.sensitivityX = this.sensitivityXMax;
            }

            if (this.Axis == Axes.MouseY)
            {
                this.sensitivityY = this.sensitivityYMax;
            }

        }

        if (this.aimAssist)
        {
            Vector3 direction = this.transform.TransformDirection(Vector3.forward);
            RaycastHit hit = default(RaycastHit);
            // The ray only tests the layers in this mask and reaches 100 units along the object's
            // forward direction.
            int layerMask = 4096;

            if (Physics.Raycast(this.transform.position, direction, out hit, 100, layerMask))
            {
                if (hit.collider.transform.CompareTag("Enemy") || hit.collider.transform.CompareTag("HeadShot") || hit.collider.transform.CompareTag("EnemyBodypart"))
                {
                    if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.playerWeapons, "aimingIntense")))
                    {
                        // Over an enemy, both axes slow further and override the aiming values: a
                        // full sensitivity of 10 becomes about 1.43 when aiming intensely and
                        // about 3.33 otherwise. This branch does not check plain aiming, so it
                        // also slows normal looking.
                        this.sensitivityY = this.sensitivityYMax / 7;
                        this.sensitivityX = this.sensitivityXMax / 7;
                    }
                    else
                    {
                        this.sensitivityY = this.sensitivityYMax / 3;
                        this.sensitivityX = this.sensitivityXMax / 3;
                    }

                }

            }

        }

        if (this.Axis == Axes.MouseY)
        {
            // The rotation eases toward its target by deltaTime times 10 divided by smoothing,
            // which is 50 times deltaTime at a smoothing of 0.2. At 60 frames per second, that
            // covers about 0.83 of the remaining angle each frame.
            this.transform.localRotation = Quaternion.Lerp(this.transform.localRotation, Quaternion.Euler(this.rotationY, 0, 0), Time.deltaTime * 10 / this.smoothing);
        }

        if (this.Axis == Axes.MouseX)
        {
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.Euler(0, this.rotationX, 0), Time.deltaTime * 10 / this.smoothing);
        }

    }

    public virtual void LoadData()
    {
        if (PlayerPrefs.HasKey("aimAssist"))
        {
            // The setting is stored as a float in which 1 means on, and any other value turns aim
            // assist off. If the key is missing, the inspector value stays.
            if (PlayerPrefs.GetFloat("aimAssist") == 1)
            {
                this.aimAssist = true;
            }
            else
            {
                this.aimAssist = false;
            }

        }

    }

}
