/*
 * Spawns one weapon model picked at random at the spawn point, puts it on layer 9, scales it to a
 * fifth and parents it to the spawn transform.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadingPage : MonoBehaviour
{
    public GameObject[] weaponArray;
    public Transform weaponSpawn;

    public virtual void Start()
    {
        GameObject weapon = (GameObject) UnityEngine.Object.Instantiate(this.weaponArray[UnityEngine.Random.Range(0, this.weaponArray.Length)], this.weaponSpawn.position, this.weaponSpawn.rotation);
        weapon.layer = 9;
        weapon.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        weapon.transform.parent = this.weaponSpawn;
    }

}
