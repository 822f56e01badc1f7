/*
 * Builds, in code, the objects, tags and links that the mission scripts expect, and returns them
 * in one MissionScene whose fields let a driver send messages, aim and read state. Build makes the
 * joysticks and buttons first, then the impact objects, the ammo readout, the cameras and both
 * guns, and only then the player, moving the cameras and guns under it. The soldier, its goal, the
 * snipers, the trucks and the scenery follow. Every object goes through Make; Solid adds a box
 * collider and Clips adds named clips. Face turns the player on the ground plane.
 */
using UnityEngine;

/// <summary>
/// The first mission's scene, built from the project's classes with the names, tags and links that
/// the scripts look for, as the scene in the editor holds them. The player stands at the origin
/// facing +z; the soldier comes from 35 units ahead, the snipers wait 60 units away. Missing art is
/// a blank texture, and the impact prefabs are plain objects.
/// </summary>
public class MissionScene
{
    /// <summary>
    /// Handles into the built scene. Build fills every one of them, so a driver can message the
    /// guns and the player and read their components directly.
    /// </summary>
    public GameObject player, gun, gunMesh, sniper, sniperMesh, scope, ammo, mainCamera, weaponCamera;
    public GameObject soldier, soldierMesh, goal, wall, rock, truck1, truck2;
    /// <summary>
    /// Joystick and button objects. The same object is handed to several scripts as their
    /// reference, so all of them share its state.
    /// </summary>
    public GameObject rotate, move, primaryFire, primaryReload, primaryZoom, secondaryFire, secondaryReload, secondaryZoom, swap, pause;
    /// <summary>
    /// Filled by Build in bearing order, Sniper1 to Sniper5.
    /// </summary>
    public GameObject[] snipers = new GameObject[5];
    /// <summary>
    /// The player's PlayerHealth, kept so a driver can read its flags and HUD textures without
    /// GetComponent.
    /// </summary>
    public PlayerHealth health;

    /// <summary>
    /// A texture of the given size, 64 x 64 when none is given, for every script field that only
    /// needs some texture to draw.
    /// </summary>
    public static Texture2D Blank(int width = 64, int height = 64) => new Texture2D(width, height);

    /// <summary>
    /// The tag is set in the initializer, before any component is added. With a parent,
    /// localPosition is relative to it; without one, it is the world position.
    /// </summary>
    public static GameObject Make(string name, Vector3 localPosition, GameObject parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        if (parent) o.transform.parent = parent.transform;
        o.transform.localPosition = localPosition;
        return o;
    }

    /// <summary>
    /// Make plus a box collider of the given full size, centred on the object. The shown
    /// Physics.Raycast tests only box colliders, so this is what makes an object hittable.
    /// </summary>
    public static GameObject Solid(string name, Vector3 localPosition, Vector3 size, string tag, GameObject parent = null)
    {
        var o = Make(name, localPosition, parent, tag);
        o.AddComponent<BoxCollider>().size = size;
        return o;
    }

    /// <summary>
    /// One empty clip per (name, length) pair, so scripts can play these names. A repeated name
    /// replaces the earlier clip in the Animation's table.
    /// </summary>
    public static Animation Clips(GameObject o, params (string name, float length)[] clips)
    {
        var animation = o.AddComponent<Animation>();
        foreach (var clip in clips) animation.AddClip(new AnimationClip { length = clip.length }, clip.name);
        return animation;
    }

    static GameObject Joystick(string name)
    {
        var o = Make(name, Vector3.zero);
        // Both joysticks start with a speed of 40 on each axis.
        o.AddComponent<EasyJoystick>().speed = new Vector2(40, 40);
        return o;
    }

    static GameObject Button(string name)
    {
        var o = Make(name, Vector3.zero);
        o.AddComponent<EasyButton>().NormalTexture = Blank(128, 128);
        return o;
    }

    /// <summary>Turns the player toward the target, as the rotate joystick would.</summary>
    public void Face(GameObject target)
    {
        // y is zeroed so the player turns only about the vertical axis. For example, Sniper1 at
        // (20.5, 0.5, 56.4) gives the direction (20.5, 0, 56.4), a yaw of 20 degrees.
        var direction = target.transform.position - player.transform.position;
        direction.y = 0;
        player.transform.rotation = Quaternion.LookRotation(direction);
    }

    /// <summary>
    /// AddComponent wakes a script as soon as it is added, before Build assigns its fields. Links
    /// are therefore only in place for what runs after Build returns.
    /// </summary>
    public static MissionScene Build()
    {
        var s = new MissionScene();
        s.rotate = Joystick("Rotate");
        s.move = Joystick("Move");
        s.primaryFire = Button("PrimaryFire");
        s.primaryReload = Button("PrimaryReload");
        s.primaryZoom = Button("PrimaryZoom");
        s.secondaryFire = Button("SecondaryFire");
        s.secondaryReload = Button("SecondaryReload");
        s.secondaryZoom = Button("SecondaryZoom");
        s.secondaryZoom.active = false; // saved hidden, as ChooseEquipment.Start leaves the zoom buttons alone
        s.swap = Button("SwapWeapon");
        s.pause = Button("Pause");

        // The impact and corpse objects sit 50 units below the ground slab and have no collider.
        // The same dirt and concrete objects are shared by both player guns and the soldier's gun.
        var dirt = Make("DirtImpact", new Vector3(0, -50, 0)).transform;
        var concrete = Make("ConcreteImpact", new Vector3(0, -50, 0)).transform;
        var explosion = Make("Explosion", new Vector3(0, -50, 0)).transform;
        var corpse = Make("DeadSoldier", new Vector3(0, -50, 0));

        // One GUIText and one GUITexture on a single object serve as the ammo readout for both
        // guns.
        s.ammo = Make("AmmoLeft", Vector3.zero);
        var ammoText = s.ammo.AddComponent<GUIText>();
        var ammoTexture = s.ammo.AddComponent<GUITexture>();

        // The player's children are made before the player, so that their Start runs before
        // ChooseEquipment's hides the secondary gun; the player stands at the origin, so their
        // positions are the same in the world and under the player.
        s.mainCamera = Make("Main Camera", new Vector3(0, 0.8f, 0), null, "MainCamera");
        s.mainCamera.AddComponent<Camera>();
        // Later moved under the main camera. Both stand at (0, 0.8, 0), so the weapon camera's
        // local position there becomes zero.
        s.weaponCamera = Make("Weapon Camera", new Vector3(0, 0.8f, 0), null, "WeaponCamera");
        s.weaponCamera.AddComponent<Camera>();

        // Local offsets under the player. Both guns start at the hip pose, and both aim scripts
        // get the same two poses.
        var hip = new Vector3(0.3f, 0.6f, 0.5f);
        var aimPose = new Vector3(0, 0.7f, 0.4f);
        s.gun = Make("Gun", hip);
        s.gunMesh = Make("GunMesh", Vector3.zero, s.gun);
        Clips(s.gunMesh, ("Fire", 0.1f), ("Reload", 1f));
        var gunAnimations = s.gunMesh.AddComponent<GunAnimations>();
        gunAnimations.Fire = "Fire";
        gunAnimations.Reload = "Reload";
        var rifle = s.gun.AddComponent<RaycastGun>();
        // The muzzle point, 0.6 ahead of the gun. With the player unturned at the origin it is at
        // (0.3, 0.6, 1.1) in the world.
        rifle.Spawn = Make("Spawn", new Vector3(0, 0, 0.6f), s.gun).transform;
        rifle.DirtImpact = dirt;
        rifle.ConcreteImpact = concrete;
        rifle.GUITextAmmoLeft = ammoText;
        rifle.GUITextureAmmoLeft = ammoTexture;
        rifle.audio1 = s.gun.AddComponent<AudioSource>();
        rifle.audio2 = s.gun.AddComponent<AudioSource>();
        rifle.audio3 = s.gun.AddComponent<AudioSource>();
        var aim = s.gun.AddComponent<Aim>();
        aim.HipPose = hip;
        aim.AimPose = aimPose;
        aim.crosshairTexture = Blank(50, 50);
        aim.BTNRotate = s.rotate;

        // The sniper rifle starts at the same hip pose as the rifle.
        s.sniper = Make("Gun-secondary", hip);
        s.sniperMesh = Make("GunMeshSniper", Vector3.zero, s.sniper);
        Clips(s.sniperMesh, ("FireMag", 0.2f), ("ReloadMag", 1.5f));
        var sniperAnimations = s.sniperMesh.AddComponent<GunAnimations>();
        sniperAnimations.FireMag = "FireMag";
        sniperAnimations.ReloadMag = "ReloadMag";
        // Reload also names the ReloadMag clip, because this mesh has no clip called Reload.
        sniperAnimations.Reload = "ReloadMag";
        s.scope = Make("Scope", Vector3.zero, s.sniper);
        var sniperRifle = s.sniper.AddComponent<RaycastGunSecondary>();
        // 0.8 ahead of the gun, so at (0.3, 0.6, 1.3) in the world with the player unturned.
        sniperRifle.Spawn = Make("Spawn", new Vector3(0, 0, 0.8f), s.sniper).transform;
        sniperRifle.DirtImpact = dirt;
        sniperRifle.ConcreteImpact = concrete;
        // Only the sniper rifle gets the explosion object.
        sniperRifle.ExploisonImpact = explosion;
        sniperRifle.GUITextAmmoLeft = ammoText;
        sniperRifle.GUITextureAmmoLeft = ammoTexture;
        sniperRifle.audio1 = s.sniper.AddComponent<AudioSource>();
        sniperRifle.audio2 = s.sniper.AddComponent<AudioSource>();
        sniperRifle.audio3 = s.sniper.AddComponent<AudioSource>();
        var scopeAim = s.sniper.AddComponent<AimSecondary>();
        scopeAim.HipPose = hip;
        scopeAim.AimPose = aimPose;
        // Sized to the 1024 x 768 virtual screen.
        scopeAim.TXTScope = Blank(1024, 768);
        scopeAim.BTNRotate = s.rotate;
        scopeAim.BTNMove = s.move;
        scopeAim.BTNPause = s.pause;
        scopeAim.SliderSkin = new GUISkin();

        // A 1 x 2 x 1 box tagged Player, spanning y from -1 to 1, so rays from the soldier's gun
        // can strike it.
        s.player = Solid("First Person Controller", Vector3.zero, new Vector3(1, 2, 1), "Player");
        s.mainCamera.transform.parent = s.player.transform;
        // The parent setter keeps the world pose, so these objects stay where they were made.
        s.weaponCamera.transform.parent = s.mainCamera.transform;
        s.gun.transform.parent = s.player.transform;
        s.sniper.transform.parent = s.player.transform;
        s.player.AddComponent<CharacterController>();
        var health = s.health = s.player.AddComponent<PlayerHealth>();
        health.WalkFootStep = s.player.AddComponent<AudioSource>();
        health.SoldierHit1 = s.player.AddComponent<AudioSource>();
        health.SoldierHit2 = s.player.AddComponent<AudioSource>();
        health.SoldierHit3 = s.player.AddComponent<AudioSource>();
        health.HitTexture = Blank();
        health.progressBarFull = Blank();
        health.caption = Blank(1024, 200);
        health.guiSkin = new GUISkin();
        health.BTNRotate = s.rotate;
        health.BTNMove = s.move;
        health.BTNPrimaryFire = s.primaryFire;
        health.BTNPrimaryReload = s.primaryReload;
        health.BTNPrimaryZoom = s.primaryZoom;
        health.BTNSecondaryFire = s.secondaryFire;
        health.BTNSecondaryReload = s.secondaryReload;
        health.BTNSecondaryZoom = s.secondaryZoom;
        health.BTNSwapWeapon = s.swap;
        health.BTNPause = s.pause;
        health.DisableAimGUI = s.gun;
        // Added after PlayerHealth, on the same object. Primary and Secondary are the two gun
        // objects it switches between.
        var equipment = s.player.AddComponent<ChooseEquipment>();
        equipment.Primary = s.gun;
        equipment.Secondary = s.sniper;
        equipment.PrimaryFire = s.primaryFire;
        equipment.PrimaryReload = s.primaryReload;
        equipment.PrimaryZoom = s.primaryZoom;
        equipment.SecondaryFire = s.secondaryFire;
        equipment.SecondaryReload = s.secondaryReload;
        equipment.SecondaryZoom = s.secondaryZoom;
        equipment.BTNRotate = s.rotate;
        equipment.BTNMove = s.move;

        // Also tagged Player, 35 units ahead and turned 180 degrees so its forward points at the
        // origin. Its box spans z from 34.5 to 35.5.
        s.soldier = Solid("Soldier", new Vector3(0, 0, 35), new Vector3(1, 2, 1), "Player");
        s.soldier.transform.rotation = Quaternion.Euler(0, 180, 0);
        s.soldierMesh = Make("SoldierMesh", Vector3.zero, s.soldier);
        Clips(s.soldierMesh, ("Idle", 1), ("Run", 0.8f), ("RunFire", 0.8f), ("StandingFire", 0.5f));
        var enemy = s.soldier.AddComponent<EnemyAI>();
        // The soldier chases and aims at the player's transform, and swaps itself for the corpse
        // object when it dies.
        enemy.Player = s.player.transform;
        enemy.DeadReplacement = corpse;
        enemy.AnimObject = s.soldierMesh;
        var enemyGun = s.soldier.AddComponent<AIGun>();
        // The soldier's rotation is set first, so this local (0, 0.6, 0.8) lands at (0, 0.6,
        // 34.2), on the side facing the player.
        enemyGun.Spawn = Make("Spawn", new Vector3(0, 0.6f, 0.8f), s.soldier).transform;
        enemyGun.DirtImpact = dirt;
        enemyGun.ConcreteImpact = concrete;
        s.soldier.AddComponent<AudioSource>();
        s.soldier.AddComponent<NavMeshAgent>();
        // A point 30 units behind the player, past the wall at z -20.
        s.goal = Make("Goal", new Vector3(0, 0, -30));
        s.soldier.AddComponent<EnemyGoal>().Goal = s.goal.transform;

        // A yaw rotates +z toward +x, so 20, 40 and 60 lie to the right and 320 and 340 (-40 and
        // -20) to the left. Each sniper is 60 units from the origin on the ground plane; Sniper1
        // is at (20.5, 0.5, 56.4).
        float[] bearings = { 20, 40, 60, 320, 340 };
        for (int i = 0; i < 5; i++)
            s.snipers[i] = Solid("Sniper" + (i + 1), Quaternion.Euler(0, bearings[i], 0) * new Vector3(0, 0.5f, 60), new Vector3(2, 2, 2), "Snipers");
        s.truck1 = Make("LoadedTruck1", new Vector3(-20, 0, 0));
        // Each tank is a 3 x 2 x 3 box tagged FuelTank, 0.5 above its truck. The first tank is at
        // (-20, 0.5, 0); the second is about 19.8 units from the origin.
        Solid("FuelTank", new Vector3(0, 0.5f, 0), new Vector3(3, 2, 3), "FuelTank", s.truck1);
        s.truck2 = Make("LoadedTruck2", new Vector3(-14, 0, -14));
        Solid("FuelTank", new Vector3(0, 0.5f, 0), new Vector3(3, 2, 3), "FuelTank", s.truck2);
        // A 200 x 1 x 200 slab whose top at y -1 meets the bottom of the player's box.
        Solid("Ground", new Vector3(0, -1.5f, 0), new Vector3(200, 1, 200), "Untagged");
        // Tagged Concrete, 10 wide and 4 tall, 20 units behind the player.
        s.wall = Solid("Wall", new Vector3(0, 0, -20), new Vector3(10, 4, 1), "Concrete");
        s.rock = Solid("Rock", new Vector3(20, 0, 0), new Vector3(2, 4, 2), "Untagged");
        return s;
    }
}
