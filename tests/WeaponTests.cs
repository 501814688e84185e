/*
 * Tests firing, reloading, melee, aiming, pickups, weapon switching, grenades and headshots on a
 * test map, starting with the rifle. Most tests wait a second after Map before acting, and place
 * enemies with Slicer at a given distance ahead. Clip and reserve are read through Gun.ammo and
 * the private bulletsLeft. The asserted numbers pin the rifle: a 30-round clip, 150 rounds in clip
 * and reserve together, and about ten shots a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests : GameTest
{
    [Fact]
    public void HoldingShootEmptiesTheClipAtTheFireRateAndHurtsTheEnemyAhead()
    {
        Map();
        Host.Seconds(1);
        GameObject slicer = Slicer(6);
        // attackRange 0 keeps the slicer from attacking, and 1000 hit points keep it alive through
        // the burst.
        Set(slicer.GetComponent<AiSlicer>(), "attackRange", 0f);
        slicer.GetComponent<AiSlicer>().hitPoints = 1000;
        float before = slicer.GetComponent<AiSlicer>().hitPoints;
        Input.Hold(KeyCode.Mouse0);
        Host.Seconds(1);
        Input.Release(KeyCode.Mouse0);
        // Clip and reserve start at 150 together, so one second of fire must spend 9 to 11 rounds.
        Assert.InRange(Gun.ammo + (int)Field(Gun, "bulletsLeft"), 139, 141);
        Assert.True(slicer.GetComponent<AiSlicer>().hitPoints < before);
        Assert.True(Played("RifleShot"));
        Assert.True(Played("BulletFlesh"));
        Host.Frame();
        // A non-empty TextMesh appears after the hits, and the ammo readout begins with the clip
        // count and a slash.
        Assert.Contains(Host.Live<TextMesh>(), t => t.text != "");
        Assert.NotNull(Drawn(Field(Gun, "bulletsLeft") + "/"));

        // Another 2.5 seconds empties the clip, and the gun reloads by itself. With 30 rounds
        // spent in all, that leaves 30 in the clip and 90 in reserve.
        Input.Hold(KeyCode.Mouse0);
        Host.Seconds(2.5f);
        Input.Release(KeyCode.Mouse0);
        Host.Seconds(2);
        Assert.Equal(30, (int)Field(Gun, "bulletsLeft"));
        Assert.Equal(90, Gun.ammo);
    }

    [Fact]
    public void ShotsLeavePooledBulletsLaserLinesAndAMuzzleFlash()
    {
        Map();
        Host.Seconds(1);
        Press(KeyCode.Mouse0);
        // The muzzle flash is on only for the frame of the shot. Each shot leaves one SimpleBullet
        // and one LineRenderer, both gone by 5.1 seconds. A later bullet has a z scale between 0.5
        // and 0.7.
        Assert.True(Gun.muzzleFlash.enabled);
        Host.Frame();
        Assert.False(Gun.muzzleFlash.enabled);
        Assert.Single(Host.Live<SimpleBullet>());
        Assert.Single(Host.Live<LineRenderer>());
        Host.Seconds(5.1f);
        Assert.Empty(Host.Live<SimpleBullet>());
        Assert.Empty(Host.Live<LineRenderer>());
        Press(KeyCode.Mouse0);
        Assert.Single(Host.Live<SimpleBullet>());
        Assert.InRange(Host.Live<SimpleBullet>().Single().transform.localScale.z, 0.5f, 0.7f);
    }

    [Fact]
    public void AmmoWarningsShowLowClipAndEmptyGun()
    {
        Map();
        // Five rounds left in the clip already draws the reload hint. An empty clip with an empty
        // reserve draws Ammo Empty.
        Set(Gun, "bulletsLeft", 5);
        Host.Frame();
        Assert.NotNull(Drawn("   Reload"));
        Gun.ammo = 0;
        Set(Gun, "bulletsLeft", 0);
        Host.Frame();
        Assert.NotNull(Drawn("Ammo Empty"));
    }

    [Fact]
    public void ReloadMovesAmmoFromTheReserveAndCountsEmptyClips()
    {
        Map();
        Host.Seconds(1);
        // A clip of 10 is refilled to 30 from the reserve, leaving 100. Only a reload from an
        // empty clip raises reloadCount, and with 5 in reserve the clip gets 5 and the reserve
        // ends at 0.
        Set(Gun, "bulletsLeft", 10);
        Press(KeyCode.R);
        Host.Seconds(2);
        Assert.Equal(30, (int)Field(Gun, "bulletsLeft"));
        Assert.Equal(100, Gun.ammo);
        Assert.Equal(0, Achievements.reloadCount);
        Set(Gun, "bulletsLeft", 0);
        Press(KeyCode.R);
        Host.Seconds(2);
        Assert.Equal(70, Gun.ammo);
        Assert.Equal(1, Achievements.reloadCount);
        Gun.ammo = 5;
        Set(Gun, "bulletsLeft", 0);
        Press(KeyCode.R);
        Host.Seconds(2);
        Assert.Equal(5, (int)Field(Gun, "bulletsLeft"));
        Assert.Equal(0, Gun.ammo);
    }

    [Fact]
    public void MeleeHitsTheClosestEnemyInReachAndMissesOtherwise()
    {
        Map();
        Host.Seconds(1);
        // Q with nothing in reach plays MeleeMiss. A slicer 1.2 units away loses exactly 400 to
        // one blow, plays MeleeHit and adds one to MeleeCount.
        Press(KeyCode.Q);
        Assert.True(Played("MeleeMiss"));
        GameObject slicer = Slicer(1.2f);
        slicer.GetComponent<AiSlicer>().hitPoints = 1000;
        float before = slicer.GetComponent<AiSlicer>().hitPoints;
        Host.Seconds(1);
        Press(KeyCode.Q);
        Assert.Equal(before - 400, slicer.GetComponent<AiSlicer>().hitPoints);
        Assert.True(Played("MeleeHit"));
        Assert.Equal(1, Achievements.MeleeCount);
    }

    [Fact]
    public void AimingZoomsNarrowsTheCrosshairAndTurnsItRedOnEnemies()
    {
        Map();
        Host.Seconds(1);
        WeaponSettings ws = Gun.GetComponent<WeaponSettings>();
        // Holding aim for a second narrows the view to 40, switches to GunInnacuracyAim and
        // shrinks the crosshair below 64. Releasing it restores 70.
        Input.Hold(KeyCode.Mouse1);
        Host.Seconds(1);
        Assert.Equal(40, Camera.main.fieldOfView, 0);
        Assert.True(ws.aiming);
        Assert.True(Weapons.aiming);
        Assert.Equal(ws.GunInnacuracyAim, (float)Field(ws, "GunInnacuracy"));
        Assert.True(Weapons.crossHairGUI.pixelInset.width < 64);
        Input.Release(KeyCode.Mouse1);
        Host.Seconds(1);
        Assert.Equal(70, Camera.main.fieldOfView, 0);
        Assert.False(Weapons.aiming);

        // An enemy 8 units ahead turns the crosshair red within half a second.
        Slicer(8);
        Host.Seconds(0.5f);
        Assert.Equal(Color.red, Weapons.crossHairGUI.color);

        // a weapon without Guns aims too
        Object.Destroy(Gun);
        Input.Hold(KeyCode.Mouse1);
        Host.Seconds(1);
        Assert.Equal(40, Camera.main.fieldOfView, 0);
    }

    [Fact]
    public void PickupsAddWeaponsTwoAtMostAndSwitchWeaponChangesTheEquippedOne()
    {
        Map();
        Host.Seconds(1);
        Transform first = Weapons.gunEquipped;
        // This spot lets the player reach the sniper pickup, which draws [E] Sniper. Picking it up
        // removes SniperPickup, equips Sniper(Clone) and deactivates the first weapon.
        Player.transform.position = new Vector3(-6, 1, -4);
        Host.Frame();
        Assert.NotNull(Drawn("[E] Sniper"));
        PickUp("Sniper");
        Assert.Null(GameObject.Find("SniperPickup"));
        Assert.Equal("Sniper(Clone)", Weapons.gunEquipped.name);
        Assert.False(first.gameObject.activeSelf);
        // Aiming the sniper raises Fisheye strengthX from 0.05 to 0.2 and sets aimingIntense.
        Input.Hold(KeyCode.Mouse1);
        Host.Seconds(1);
        Assert.Equal(0.2f, Camera.main.GetComponent<Fisheye>().strengthX);
        Assert.True(Weapons.aimingIntense);
        Input.Release(KeyCode.Mouse1);
        Host.Seconds(1);
        Assert.Equal(0.05f, Camera.main.GetComponent<Fisheye>().strengthX);

        // After Tab, the first weapon's equip animation plays at half speed, and holding fire
        // still gives RifleShot within 0.6 seconds. A second later slot 0 and the first weapon are
        // current.
        Press(KeyCode.Tab);
        Input.Hold(KeyCode.Mouse0);
        Host.Seconds(0.4f);
        Assert.Equal(0.5f, first.GetComponent<Guns>().weaponChild.animation["Rifle_Equip"].speed);
        Host.Seconds(0.2f);
        Assert.True(Played("RifleShot"), "the first shot comes before the switch unlocks");
        Input.Release(KeyCode.Mouse0);
        Host.Seconds(1);
        Assert.Equal(0, Weapons.currentWeaponSelected);
        Assert.Same(first, Weapons.gunEquipped);
        // Picking up a rifle while two weapons are held keeps the count at two and destroys the
        // first weapon.
        PickUp("Rifle");
        Assert.Equal(2, Weapons.weapons.length);
        Assert.False(first);
    }

    [Fact]
    public void AnEmptyGunSwitchesToTheOtherWeapon()
    {
        Map();
        Host.Seconds(1);
        PickUp("Rifle");
        // With clip and reserve empty, holding fire switches from slot 1 to slot 0 within a
        // second.
        Gun.ammo = 0;
        Set(Gun, "bulletsLeft", 0);
        Input.Hold(KeyCode.Mouse0);
        Host.Seconds(1);
        Assert.Equal(0, Weapons.currentWeaponSelected);
    }

    [Fact]
    public void GrenadesAreThrownCountedAndRunOut()
    {
        Map();
        Host.Seconds(1);
        PlayerSpecials specials = Weapons.GetComponent<PlayerSpecials>();
        // Each F throws one of two grenades, and within 0.3 seconds a Grenade(Clone) is moving
        // faster than 5. After both are gone, holding F draws Grenades Empty and 0/2.
        Press(KeyCode.F);
        Host.Seconds(0.3f);
        Assert.Equal(1, specials.grenades);
        Rigidbody grenade = Host.Live<Rigidbody>().Single(r => r.name == "Grenade(Clone)");
        Assert.True(grenade.velocity.magnitude > 5);
        Host.Seconds(1);
        Press(KeyCode.F);
        Host.Seconds(1.1f);
        Assert.Equal(0, specials.grenades);
        Input.Hold(KeyCode.F);
        Host.Frame();
        Assert.NotNull(Drawn("Grenades Empty"));
        Assert.NotNull(Drawn("0/2"));
    }

    [Fact]
    public void AThrownGrenadeExplodesAndHurtsAndPushesWithinTheRadiusAndShakesTheCamera()
    {
        Map();
        Host.Seconds(1);
        // The slicer 5 units ahead has its NavMeshAgent off so it stays in the blast, and the one
        // at 30 is out of reach. The gravity-free crate at x 2 must be pushed toward positive x.
        GameObject near = Slicer(5), far = Slicer(30);
        near.GetComponent<NavMeshAgent>().enabled = false;
        GameObject crate = new GameObject("Crate");
        crate.AddComponent<BoxCollider>();
        Rigidbody body = crate.AddComponent<Rigidbody>();
        body.useGravity = false;
        crate.transform.position = new Vector3(2, 1, 5);
        Press(KeyCode.F);
        // At 3.1 seconds the grenade rests at y 0.1, and by 3.25 it has exploded and killed the
        // near slicer. The far slicer keeps 150 and the camera shakes. Three seconds later the
        // camera is back at 0 and the explosion object is gone.
        Host.Seconds(3.1f);
        Rigidbody grenade = Host.Live<Rigidbody>().Single(r => r.name == "Grenade(Clone)");
        Assert.Equal(0.1f, grenade.transform.position.y, 2);
        Assert.True(near);
        Host.Seconds(0.15f);
        Assert.False(grenade);
        Assert.False(near, "the blast kills the slicer beside it");
        Assert.Equal(150, far.GetComponent<AiSlicer>().hitPoints);
        Assert.True(body.velocity.x > 0);
        Assert.NotEqual(0, Camera.main.transform.localPosition.x);
        Host.Seconds(3);
        Assert.Equal(0, Camera.main.transform.localPosition.x);
        Assert.Null(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void HeadshotsMultiplyTheDamageThatReachesTheEnemyAndAreCounted()
    {
        Map();
        GameObject slicer = Slicer(6);
        Transform head = slicer.transform.Find("Head");
        // A 40-damage SendDamage sent upward from the head takes the slicer from 150 to 110 and
        // counts one headshot.
        head.SendMessageUpwards("SendDamage", 40f, SendMessageOptions.DontRequireReceiver);
        Assert.Equal(110, slicer.GetComponent<AiSlicer>().hitPoints);
        Assert.Equal(1, Achievements.HeadshotCount);
        // headShotForce is called by name through the UnityScript runtime. The slicer must then
        // have headshotted set and a headShotForce of 400.
        UnityScript.Lang.UnityRuntimeServices.Invoke(head.GetComponent("Headshot"), "headShotForce", new object[] { 400f }, typeof(MonoBehaviour));
        Assert.True((bool)Field(slicer.GetComponent<AiSlicer>(), "headshotted"));
        Assert.Equal(400f, Field(slicer.GetComponent<AiSlicer>(), "headShotForce"));

        Host.Seconds(1);
        // Pitch, inaccuracy, attack range, speed, scale and position are fixed so that one shot
        // from 6 units hits the head. The loss must be between 40 and 48, and it counts as the
        // second headshot.
        Set(Camera.main.GetComponent<MouseLook>(), "rotationY", -3.8f);
        Set(Gun.GetComponent<WeaponSettings>(), "GunInnacuracy", 0f);
        Set(slicer.GetComponent<AiSlicer>(), "attackRange", 0f);
        slicer.GetComponent<NavMeshAgent>().speed = 0;
        slicer.GetComponent<AiSlicer>().Speed = 0;
        slicer.transform.localScale = Vector3.one;
        slicer.transform.position = new Vector3(0, 0, 6);
        Host.Seconds(0.5f);
        float hp = slicer.GetComponent<AiSlicer>().hitPoints;
        Press(KeyCode.Mouse0);
        Host.Seconds(0.5f);
        Assert.Equal(2, Achievements.HeadshotCount);
        Assert.InRange(hp - slicer.GetComponent<AiSlicer>().hitPoints, 40, 48);
    }
}
