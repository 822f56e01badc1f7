/*
 * Exercises the primary rifle, the sniper rifle with its scope, the weapon swap and a projectile
 * gun, driving each by the message names their components answer to and advancing time with
 * Engine.Run and Engine.Frame. Most tests start from Mission() and read the scene objects it
 * exposes, while the projectile tests build their own bare gun. Ammo counts and reload flags sit
 * in static fields on RaycastGun, RaycastGunSecondary and Gun, so tests read and set them
 * directly. The waits bracket each gun's fire rate and reload time: a round is spent within 0.1 s
 * of a shot, and a reload still runs at 1.9 s but has refilled by 2.1 s.
 */
using UnityEngine;
using Xunit;

/// <summary>The rifles, the scope, the swap and the projectile gun.</summary>
public class WeaponTests : EngineTest
{
    /// <summary>
    /// Reads the ammo label, whose text has the form " rounds/∞ " with the current magazine count.
    /// </summary>
    static string Label(MissionScene s) => s.ammo.GetComponent<GUIText>().text;
    static Camera MainCamera(MissionScene s) => s.mainCamera.GetComponent<Camera>();
    static Camera WeaponCamera(MissionScene s) => s.weaponCamera.GetComponent<Camera>();
    static EasyJoystick Joystick(GameObject o) => o.GetComponent<EasyJoystick>();

    [Fact]
    public void PrimaryShotHitsTheNearestColliderAndSpendsARoundAfterFireRate()
    {
        var s = Mission();
        var rifle = s.gun.GetComponent<RaycastGun>();
        s.Face(s.rock);
        // The label drops to 29 at once, while AmmoLeft only falls once 0.1 s has passed, as the
        // sniper test shows by reading 30 right after its shot.
        s.gun.SendMessage("GunFire");
        Assert.True(s.gunMesh.GetComponent<Animation>().IsPlaying("Fire"));
        Assert.Equal(" 29/∞ ", Label(s));
        Assert.False(rifle.audio1.isPlaying);
        Engine.Run(0.1f);
        Assert.True(rifle.audio1.isPlaying);
        Assert.Equal(29, RaycastGun.AmmoLeft);
        // The dirt impact is placed at the hit point, so its x of 19 shows the ray stopped at the
        // nearest collider, the rock.
        Assert.Equal(19, GameObject.Find("DirtImpact(Clone)").transform.position.x, 3);
    }

    [Fact]
    public void PrimaryShotImpactAndDamageFollowTheTag()
    {
        var s = Mission();
        s.Face(s.wall);
        s.gun.SendMessage("GunFire");
        Engine.Run(0.1f);
        // A wall hit spawns the concrete impact instead of dirt, and its z of -19.5 is the wall's
        // hit point.
        Assert.Equal(-19.5f, GameObject.Find("ConcreteImpact(Clone)").transform.position.z, 3);
        s.Face(s.soldier);
        s.gun.SendMessage("GunFire");
        Engine.Run(0.1f);
        // A single hit leaves the soldier's EnemyAI health at 90.
        Assert.Equal(90, s.soldier.GetComponent<EnemyAI>().Health);
    }

    [Fact]
    public void PrimaryGunFiresNoShotWhileReloadingOrInsideFireRateAndClicksWhenEmpty()
    {
        var s = Mission();
        var rifle = s.gun.GetComponent<RaycastGun>();
        // The second call lands inside the fire rate, so the 0.2 s wait that follows still ends
        // with only one round spent.
        s.gun.SendMessage("GunFire");
        s.gun.SendMessage("GunFire");
        Engine.Run(0.2f);
        Assert.Equal(29, RaycastGun.AmmoLeft);
        s.gun.SendMessage("Reload");
        // Fire is ignored during the reload: at 1.9 s the count is still 29, and by 2.1 s the
        // reload has refilled it to 30.
        s.gun.SendMessage("GunFire");
        Engine.Run(1.9f);
        Assert.Equal(29, RaycastGun.AmmoLeft);
        Engine.Run(0.2f);
        Assert.Equal(30, RaycastGun.AmmoLeft);
        RaycastGun.AmmoLeft = 0;
        // An empty magazine plays the click clip (audio3) and starts no reload: the label and the
        // count both stay at 0.
        s.gun.SendMessage("GunFire");
        Assert.True(rifle.audio3.isPlaying);
        Engine.Run(0.55f);
        Assert.Equal(" 0/∞ ", Label(s));
        Assert.Equal(0, RaycastGun.AmmoLeft);
    }

    [Fact]
    public void PrimaryReloadPlaysItsClipOverReloadTimeThenRefills()
    {
        var s = Mission();
        s.gun.SendMessage("GunFire");
        Engine.Run(0.1f);
        s.gun.SendMessage("PrimaryWeaponReload");
        Assert.True(s.gun.GetComponent<RaycastGun>().audio2.isPlaying);
        var clip = s.gunMesh.GetComponent<Animation>()["Reload"];
        Assert.True(clip.enabled);
        // The reload clip runs at half speed while it plays over the reload time.
        Assert.Equal(0.5f, clip.speed);
        Engine.Run(1.9f);
        Assert.True(RaycastGun.isReloading);
        Engine.Run(0.2f);
        Assert.False(RaycastGun.isReloading);
        Assert.Equal(30, RaycastGun.AmmoLeft);
        Assert.Equal(" 30/∞ ", Label(s));
    }

    [Fact]
    public void PrimaryAimTogglesPoseFieldOfViewAndTurnSpeed()
    {
        var s = Mission();
        var aim = s.gun.GetComponent<Aim>();
        Assert.NotNull(Drawn(aim.crosshairTexture));
        s.gun.SendMessage("AimPrimaryWeapon");
        Engine.Frame(0.05f);
        Assert.Equal(aim.AimPose, s.gun.transform.localPosition);
        Assert.Equal(50, MainCamera(s).fieldOfView);
        Assert.Equal(50, WeaponCamera(s).fieldOfView);
        // Aiming sets both cameras to 50 and halves the turn speed from 40 to 20, and the
        // crosshair is no longer drawn.
        Assert.Equal(20, Joystick(s.rotate).speed.x);
        Assert.Null(Drawn(aim.crosshairTexture));
        s.gun.SendMessage("AimPrimaryWeapon");
        Assert.Equal(aim.HipPose, s.gun.transform.localPosition);
        Assert.Equal(60, WeaponCamera(s).fieldOfView);
        Assert.Equal(40, Joystick(s.rotate).speed.x);
        // Aim is turned on again here so the next message can be shown to undo it:
        // AdjustPrimaryWeapon returns the gun to the hip pose with a field of view of 60.
        s.gun.SendMessage("AimPrimaryWeapon");
        s.gun.SendMessage("AdjustPrimaryWeapon");
        Assert.False(aim.isZoomed);
        Assert.Equal(aim.HipPose, s.gun.transform.localPosition);
        Assert.Equal(60, MainCamera(s).fieldOfView);
    }

    [Fact]
    public void AimAndScopeAreIgnoredWhileTheirGunReloads()
    {
        var s = Mission();
        s.gun.SendMessage("PrimaryWeaponReload");
        s.gun.SendMessage("AimPrimaryWeapon");
        Assert.False(s.gun.GetComponent<Aim>().isZoomed);
        // Waits out the rifle reload first, because a swap is refused while exactly one gun
        // reloads.
        Engine.Run(2.1f);
        s.player.SendMessage("ChangeWeapons");
        Engine.Frame(0.05f);
        s.sniper.SendMessage("SecondaryWeaponReload");
        s.sniper.SendMessage("AimSecondaryWeapon");
        Assert.False(s.sniper.GetComponent<AimSecondary>().isZoomed);
        Assert.Equal(60, MainCamera(s).fieldOfView);
    }

    [Fact]
    public void SniperShotCountsTheSniperAndSpendsARoundAfterFireRate()
    {
        var s = Mission();
        s.player.SendMessage("ChangeWeapons");
        Engine.Frame(0.05f);
        s.Face(s.snipers[0]);
        s.sniper.SendMessage("GunFire");
        Assert.True(s.sniper.GetComponent<RaycastGunSecondary>().audio1.isPlaying);
        Assert.True(s.sniperMesh.GetComponent<Animation>().IsPlaying("FireMag"));
        Assert.Equal(" 29/∞ ", Label(s));
        // A sniper hit raises the SnipersKilled pref at the moment of the shot.
        Assert.Equal(1, PlayerPrefs.GetInt("SnipersKilled"));
        Assert.NotNull(GameObject.Find("ConcreteImpact(Clone)"));
        Assert.Equal(30, RaycastGunSecondary.AmmoLeft);
        Engine.Run(0.1f);
        Assert.Equal(29, RaycastGunSecondary.AmmoLeft);
    }

    [Fact]
    public void OnlyTheFifthSniperAndTheSecondTruckCompleteAMission()
    {
        var s = Mission();
        s.player.SendMessage("ChangeWeapons");
        Engine.Frame(0.05f);
        // Each pass waits 0.15 s, longer than the 0.1 s fire rate, so that each shot in the pass
        // is really fired.
        for (int i = 0; i < 5; i++)
        {
            s.Face(s.snipers[i]);
            s.sniper.SendMessage("GunFire");
            // Only the fifth kill, at i == 4, sets LevelCompleted.
            Assert.Equal(i == 4, s.health.LevelCompleted);
            Engine.Run(0.15f);
            s.sniper.SendMessage("GunFire"); // a second bullet in the same sniper is no second kill
            Engine.Run(0.15f);
        }
        // Clears the flag so the truck checks below start from false.
        s.health.LevelCompleted = false;
        s.Face(s.truck1);
        s.sniper.SendMessage("GunFire");
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Engine.Run(0.15f);
        s.sniper.SendMessage("GunFire"); // the same tank again while its truck burns
        // Measured from the first truck shot, the truck still exists at 1.9 s and is gone at 2.05
        // s.
        Engine.Run(1.75f);
        Assert.True(s.truck1);
        Engine.Run(0.15f);
        Assert.False(s.truck1);
        // Destroying the first truck does not complete the level, but the first shot at the second
        // truck does.
        Assert.False(s.health.LevelCompleted);
        s.Face(s.truck2);
        s.sniper.SendMessage("GunFire");
        Assert.True(s.health.LevelCompleted);
    }

    [Fact]
    public void SniperReloadPlaysTheMagazineClipThenRefills()
    {
        var s = Mission();
        s.player.SendMessage("ChangeWeapons");
        Engine.Frame(0.05f);
        s.sniper.SendMessage("GunFire");
        Engine.Run(0.1f);
        s.sniper.SendMessage("SecondaryWeaponReload");
        Assert.True(s.sniper.GetComponent<RaycastGunSecondary>().audio2.isPlaying);
        var clip = s.sniperMesh.GetComponent<Animation>()["ReloadMag"];
        Assert.True(clip.enabled);
        // The magazine clip plays at 0.75 speed and refills on the same timing as the rifle.
        Assert.Equal(0.75f, clip.speed);
        Engine.Run(1.9f);
        Assert.Equal(29, RaycastGunSecondary.AmmoLeft);
        Engine.Run(0.2f);
        Assert.Equal(30, RaycastGunSecondary.AmmoLeft);
        Assert.Equal(" 30/∞ ", Label(s));
    }

    [Fact]
    public void ScopeZoomsSlowsTurningAndItsSliderSetsTheFieldOfView()
    {
        var s = Mission();
        var scope = s.sniper.GetComponent<AimSecondary>();
        s.player.SendMessage("ChangeWeapons");
        Engine.Frame(0.05f);
        s.sniper.SendMessage("AimSecondaryWeapon");
        Assert.Equal(scope.AimPose, s.sniper.transform.localPosition);
        Assert.Equal(25, WeaponCamera(s).fieldOfView);
        // Scoping sets the weapon camera to 25, cuts turn speed to 2 and disables the move
        // joystick.
        Assert.Equal(2, Joystick(s.rotate).speed.x);
        Assert.False(Joystick(s.move).enable);
        Engine.Frame(0.05f);
        // One frame later the scope texture is drawn over a 1024 by 768 rect.
        Assert.Equal(new Rect(0, 0, 1024, 768), Drawn(scope.TXTScope).rect);
        // A touch at this point on the zoom slider brings both cameras to 14.
        Touch(40, 89.6f + 150);
        Assert.Equal(14, MainCamera(s).fieldOfView, 3);
        Assert.Equal(14, WeaponCamera(s).fieldOfView, 3);
        s.sniper.SendMessage("AimSecondaryWeapon");
        Engine.Frame(0.05f);
        // Unscoping stops the overlay and restores the hip pose, 60, turn speed 40 and movement.
        Assert.Null(Drawn(scope.TXTScope));
        Assert.Equal(scope.HipPose, s.sniper.transform.localPosition);
        Assert.Equal(60, MainCamera(s).fieldOfView);
        Assert.Equal(40, Joystick(s.rotate).speed.x);
        Assert.True(Joystick(s.move).enable);
    }

    [Fact]
    public void ScopeIsNotDrawnWhilePaused()
    {
        var s = Mission();
        s.player.SendMessage("ChangeWeapons");
        Engine.Frame(0.05f);
        s.sniper.SendMessage("AimSecondaryWeapon");
        // The scope stays zoomed, but the pause keeps its texture from being drawn.
        s.player.SendMessage("OnPauseMission");
        Engine.Frame(0.05f);
        Assert.Null(Drawn(s.sniper.GetComponent<AimSecondary>().TXTScope));
    }

    [Fact]
    public void WeaponSwapExchangesGunsButtonsAndAmmoLabel()
    {
        var s = Mission();
        GameObject[] primary = { s.gun, s.primaryFire, s.primaryReload, s.primaryZoom };
        GameObject[] secondary = { s.sniper, s.secondaryFire, s.secondaryReload, s.secondaryZoom };
        Assert.All(primary, o => Assert.True(o.active));
        Assert.All(secondary, o => Assert.False(o.active));
        s.gun.SendMessage("GunFire");
        s.gun.SendMessage("AimPrimaryWeapon");
        Engine.Run(0.1f);
        // Movement is switched off by hand so the test can show that the swap turns it back on.
        Joystick(s.move).enable = false;
        s.player.SendMessage("ChangeWeapons");
        Engine.Frame(0.05f);
        Assert.All(primary, o => Assert.False(o.active));
        Assert.All(secondary, o => Assert.True(o.active));
        Assert.False(s.scope.active);
        Assert.False(s.gun.GetComponent<Aim>().isZoomed);
        Assert.Equal(60, MainCamera(s).fieldOfView);
        Assert.True(Joystick(s.move).enable);
        Assert.Equal(40, Joystick(s.rotate).speed.x);
        // Each gun keeps its own count, so the label shows the sniper's 30 and then the rifle's 29
        // again after swapping back.
        Assert.Equal(" 30/∞ ", Label(s));
        s.player.SendMessage("ChangeWeapons");
        Assert.All(primary, o => Assert.True(o.active));
        Assert.All(secondary, o => Assert.False(o.active));
        Assert.Equal(" 29/∞ ", Label(s));
    }

    [Fact]
    public void WeaponSwapIsRefusedWhileExactlyOneGunReloads()
    {
        var s = Mission();
        // With only the rifle reloading, the swap is refused. With both guns reloading it goes
        // through, and with only the sniper reloading it is refused again, so the sniper stays
        // out.
        RaycastGun.isReloading = true;
        s.player.SendMessage("ChangeWeapons");
        Assert.True(s.gun.active);
        RaycastGunSecondary.isReloading = true;
        s.player.SendMessage("ChangeWeapons");
        Assert.True(s.sniper.active);
        RaycastGun.isReloading = false;
        s.player.SendMessage("ChangeWeapons");
        Assert.True(s.sniper.active);
    }

    /// <summary>
    /// Builds a standalone Gun with a mesh carrying named Fire and Reload clips, a Rigidbody
    /// bullet, a spawn point one unit forward and an audio source, then runs one frame before
    /// returning.
    /// </summary>
    static (GameObject gun, AudioSource audio) ProjectileGun()
    {
        var o = new GameObject("Gun");
        var mesh = MissionScene.Make("GunMesh", Vector3.zero, o);
        MissionScene.Clips(mesh, ("Fire", 0.1f), ("Reload", 1f));
        var animations = mesh.AddComponent<GunAnimations>();
        animations.Fire = "Fire";
        animations.Reload = "Reload";
        var gun = o.AddComponent<Gun>();
        gun.Bullet = new GameObject("Bullet").AddComponent<Rigidbody>();
        gun.Spawn = MissionScene.Make("Spawn", new Vector3(0, 0, 1), o).transform;
        var audio = o.AddComponent<AudioSource>();
        Engine.Frame(0.05f);
        return (o, audio);
    }

    [Fact]
    public void ProjectileGunPushesABulletFromSpawnAndSpendsARoundAfterFireRate()
    {
        var (gun, audio) = ProjectileGun();
        gun.SendMessage("GunFire");
        var bullet = GameObject.Find("Bullet(Clone)");
        // The bullet appears at the spawn point and is pushed forward at 20 units per second along
        // z.
        Assert.Equal(new Vector3(0, 0, 1), bullet.transform.position);
        Assert.Equal(20, bullet.GetComponent<Rigidbody>().velocity.z, 3);
        Engine.Run(0.1f);
        Assert.Equal(29, Gun.AmmoLeft);
        Assert.True(audio.isPlaying);
    }

    [Fact]
    public void ProjectileGunReloadsWhenCalledWithAnEmptyMagazine()
    {
        var (gun, _) = ProjectileGun();
        Gun.AmmoLeft = 0;
        // With an empty magazine, a call to fire starts a reload and spawns no bullet.
        gun.SendMessage("GunFire");
        Assert.True(Gun.isReloading);
        Assert.Null(GameObject.Find("Bullet(Clone)"));
        Engine.Run(0.5f);
        // This call comes mid-reload, and the count stays unchanged until the reload ends between
        // 0.5 s and 2.05 s.
        gun.SendMessage("GunFire"); // the trigger is still held
        Engine.Run(1.55f);
        Assert.False(Gun.isReloading);
        Assert.Equal(30, Gun.AmmoLeft);
        gun.SendMessage("GunFire");
        // After the refill the gun fires normally again, spending one round.
        Engine.Run(0.6f);
        Assert.Equal(29, Gun.AmmoLeft);
    }
}
