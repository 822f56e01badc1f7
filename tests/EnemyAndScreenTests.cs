/*
 * Tests of the enemy soldier and the player's screens, driven through the engine frame by frame.
 * Each test builds the mission, sends the messages that the game's scripts answer (damage, Fire,
 * pause, quit, mission over) and steps frames with Engine.Frame, Engine.Run or Touch. It then
 * checks what the scene shows: animation clips, positions, what the last OnGUI pass drew,
 * Time.timeScale, the level name handed to Application.LoadLevel, and PlayerPrefs. Touch
 * coordinates are pixels on the 1024 by 768 screen that Engine.Reset sets up. Mission() has
 * already run one frame, so every Start has run before a test acts.
 */
using UnityEngine;
using Xunit;

/// <summary>The enemy soldier and the player's health, pause, quit and completed screens.</summary>
public class EnemyAndScreenTests : EngineTest
{
    /// <summary>
    /// The soldier's clips live on the Animation of its mesh object, not on the soldier itself.
    /// </summary>
    static Animation SoldierClips(MissionScene s) => s.soldierMesh.GetComponent<Animation>();

    /// <summary>
    /// True if any one of the two joysticks, the Aim script or the seven buttons is enabled, so
    /// Assert.False on it proves that every one of them is off.
    /// </summary>
    static bool ControlsEnabled(MissionScene s) =>
        s.rotate.GetComponent<EasyJoystick>().enable || s.move.GetComponent<EasyJoystick>().enable || s.gun.GetComponent<Aim>().enabled ||
        System.Array.Exists(new[] { s.primaryFire, s.primaryReload, s.primaryZoom, s.secondaryFire, s.secondaryReload, s.secondaryZoom, s.swap },
            b => b.GetComponent<EasyButton>().enable);

    [Fact]
    public void SoldierRunsInAndIsReplacedByACorpseThatGoesAfterTenSeconds()
    {
        var s = Mission();
        Assert.True(SoldierClips(s).IsPlaying("Run"));
        Assert.Equal(34.75f, s.soldier.transform.position.z, 3);
        // A hundred points of damage in one message is enough to kill the soldier.
        s.soldier.SendMessage("AdjustHealth", 100f);
        Engine.Frame(0.05f);
        // Uses the object's bool conversion, which turns false once the object has been removed.
        Assert.False(s.soldier);
        var corpse = GameObject.Find("DeadSoldier(Clone)");
        Assert.Equal(34.5f, corpse.transform.position.z, 3);
        // Run(9.9) leaves the corpse just short of its ten seconds. The three 0.05 s frames of
        // Run(0.15) then take it past, so it is removed.
        Engine.Run(9.9f);
        Assert.True(corpse);
        Engine.Run(0.15f);
        Assert.False(corpse);
    }

    [Fact]
    public void SoldierActsByDistanceAndStopsBeforeAnObstacle()
    {
        // This uses Build without the Start frame, so the first frame of the loop also starts
        // every script.
        var scene = MissionScene.Build();
        var soldier = scene.soldier.transform;
        (float distance, string clip, bool moves)[] bands = { (50, "Idle", false), (35, "Run", true), (20, "RunFire", true), (8, "StandingFire", false), (50, "Run", false) };
        // Each band puts the soldier at that z and runs one frame, then checks the clip and
        // whether z went down. The bands depend on their order. The last one returns to 50 after
        // the soldier has come within range, and it expects Run without movement, where the first
        // band at 50 expected Idle.
        foreach (var (distance, clip, moves) in bands)
        {
            soldier.position = new Vector3(0, 0, distance);
            Engine.Frame(0.05f);
            Assert.True(SoldierClips(scene).IsPlaying(clip), clip);
            Assert.Equal(moves, soldier.position.z < distance);
        }
        // After the bands, the soldier faces down the z axis, towards the origin.
        Assert.Equal(-1, soldier.forward.z, 3);
        soldier.position = new Vector3(0, 0, 20);
        // At 20 the soldier moved in its band. A crate two units ahead must now hold it in place
        // for the frame.
        MissionScene.Solid("Crate", new Vector3(0, 0, 18), Vector3.one, "Untagged");
        Engine.Frame(0.05f);
        Assert.Equal(20, soldier.position.z);
    }

    [Fact]
    public void EnemyRifleShootsOnceAfterItsRandomWaitForHalfAPoint()
    {
        var s = Mission();
        // With EnemyAI off, only the Fire messages sent here drive the rifle.
        s.soldier.GetComponent<EnemyAI>().enabled = false;
        s.soldier.transform.position = new Vector3(0, 0, 8);
        var sound = s.soldier.GetComponent<AudioSource>();
        // A fixed seed makes the random wait before the shot the same on every run.
        UnityEngine.Random.seed = 3;
        // Two Fire messages in a row still give only one shot, as the half-point loss below shows.
        s.soldier.SendMessage("Fire");
        s.soldier.SendMessage("Fire");
        Engine.Frame(0.05f);
        Assert.False(sound.isPlaying);
        Engine.Run(0.4f);
        Assert.True(sound.isPlaying);
        // 99.5 here is a bar of 396.01 px, since HealthBar divides the width by 3.98.
        Assert.Equal(99.5f, HealthBar(s), 3);
        // Euler(0, 90, 0) turns forward (0, 0, 1) onto (1, 0, 0), so the soldier faces +x from x
        // 10. The test expects the dirt impact nine units along that facing.
        s.soldier.transform.rotation = Quaternion.Euler(0, 90, 0);
        s.soldier.transform.position = new Vector3(10, 0, 0);
        s.soldier.SendMessage("Fire");
        Engine.Run(0.45f);
        Assert.Equal(19, GameObject.Find("DirtImpact(Clone)").transform.position.x, 3);
    }

    [Fact]
    public void SpottedSoldierHeadsForTheGoal()
    {
        var s = MissionScene.Build();
        // At 50 the soldier has not spotted anything, so the agent keeps its zero destination. At
        // 35 it takes the goal's position.
        s.soldier.transform.position = new Vector3(0, 0, 50);
        Engine.Frame(0.05f);
        var agent = s.soldier.GetComponent<NavMeshAgent>();
        Assert.Equal(Vector3.zero, agent.destination);
        s.soldier.transform.position = new Vector3(0, 0, 35);
        Engine.Frame(0.05f);
        Assert.Equal(s.goal.transform.position, agent.destination);
    }

    [Fact]
    public void HitsLowerTheHealthBarAndSometimesFlashAndCryOut()
    {
        var s = Mission();
        s.soldier.GetComponent<EnemyAI>().enabled = false;
        // With seed 5, the count of flashes over the 40 hits must fall between 2 and 16.
        UnityEngine.Random.seed = 5;
        int flashes = 0;
        for (int i = 0; i < 40; i++)
        {
            s.player.SendMessage("AdjustPlayerHealth", 1f);
            Engine.Frame(0.05f);
            // A flash is counted when the hit texture is drawn with an alpha above 0.92 in that
            // frame.
            if (Drawn(s.health.HitTexture).alpha > 0.92f) flashes++;
        }
        Assert.InRange(flashes, 2, 16);
        Assert.True(s.health.SoldierHit1.isPlaying || s.health.SoldierHit2.isPlaying || s.health.SoldierHit3.isPlaying);
        // Forty hits of one point take the health from 100 to 60.
        Assert.Equal(60, HealthBar(s), 3);
        var controller = s.player.GetComponent<CharacterController>();
        // A speed of 2 plays no footstep and a speed of 3 does, so the walking threshold lies
        // between them.
        controller.velocity = new Vector3(2, 0, 0);
        Engine.Frame(0.05f);
        Assert.False(s.health.WalkFootStep.isPlaying);
        controller.velocity = new Vector3(3, 0, 0);
        Engine.Frame(0.05f);
        Assert.True(s.health.WalkFootStep.isPlaying);
    }

    [Fact]
    public void DeathFreezesTimeLocksTheControlsAndOffersStartAgainOrMainMenu()
    {
        var s = Mission();
        // Two frames pass before time stops and the failure screen is up.
        s.player.SendMessage("AdjustPlayerHealth", 100f);
        Engine.Frame(0.05f);
        Engine.Frame(0.05f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(s.health.LevelFailed);
        Assert.False(ControlsEnabled(s));
        Assert.False(s.pause.GetComponent<EasyButton>().enabled);
        // Restart is expected to load Mission2. The level load at the end of the touch frame
        // removes the player, since it is not kept, and time runs again.
        Touch(512, 369);
        Assert.Equal("Mission2", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        Assert.False(s.player);
        // Reset empties the scene, so the second mission starts fresh.
        Engine.Reset();
        s = Mission();
        PlayerPrefs.SetInt("skipMainScreen", 1);
        s.player.SendMessage("AdjustPlayerHealth", 150f);
        Engine.Frame(0.05f);
        Touch(512, 419);
        Assert.Equal("GUI C#", Application.loadedLevelName);
        // The default of 1 makes this assert prove that the key was written as 0, not just left
        // unset.
        Assert.Equal(0, PlayerPrefs.GetInt("skipMainScreen", 1));
    }

    [Fact]
    public void PauseLocksEverythingAndResumeUnlocksIt()
    {
        var s = Mission();
        // Pausing takes effect inside the message, before any frame: time stops and the controls
        // lock.
        s.player.SendMessage("OnPauseMission");
        Assert.Equal(0, Time.timeScale);
        Assert.False(ControlsEnabled(s));
        Engine.Frame(0.05f);
        // Just after pausing, the panel is drawn at x 344. After a second it has slid 195 px
        // further left, to 149.
        Assert.True(GUI.drawn.Exists(d => d.rect.x == 512 - 150 - 18 && d.rect.y == 324));
        Engine.Run(1);
        Assert.True(GUI.drawn.Exists(d => d.rect.x == 512 - 345 - 18 && d.rect.y == 324));
        // The touch points are written as the panel's offsets plus 150. This touch slides the
        // panel back to 344 within a frame.
        Touch(612 + 150, 409);
        Engine.Frame(0.05f);
        Assert.True(GUI.drawn.Exists(d => d.rect.x == 512 - 150 - 18 && d.rect.y == 324));
        Engine.Run(1);
        // Touches resume, which restores time and re-enables the joysticks, the Aim script and the
        // buttons.
        Touch(149 + 150, 349);
        Assert.Equal(1, Time.timeScale);
        Assert.False(s.health.PauseMission);
        Assert.True(s.rotate.GetComponent<EasyJoystick>().enable && s.move.GetComponent<EasyJoystick>().enable);
        Assert.True(s.gun.GetComponent<Aim>().enabled && s.swap.GetComponent<EasyButton>().enable && s.secondaryZoom.GetComponent<EasyButton>().enable);
    }

    [Fact]
    public void PauseMenuRestartsOrQuitsToTheMenu()
    {
        var s = Mission();
        s.player.SendMessage("OnPauseMission");
        Engine.Run(1);
        // Restart from the pause menu is expected to load Mission1, with time running again.
        Touch(123 + 150, 409);
        Assert.Equal("Mission1", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        Engine.Reset();
        s = Mission();
        PlayerPrefs.SetInt("skipMainScreen", 1);
        s.player.SendMessage("OnPauseMission");
        Engine.Run(1);
        Touch(596 + 150, 349);
        Assert.Equal("GUI C#", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("skipMainScreen", 1));
    }

    [Fact]
    public void QuitDialogQuitsToLevel1ContinuesOrGoesToTheMenu()
    {
        var s = Mission();
        s.player.SendMessage("OnQuitMission");
        Assert.Equal(0, Time.timeScale);
        Engine.Frame(0.05f);
        // This touch continues: the quit dialog closes and time runs again.
        Touch(572, 369);
        Assert.False(s.health.QuitMission);
        Assert.Equal(1, Time.timeScale);
        PlayerPrefs.SetInt("skipMainScreen", 1);
        s.player.SendMessage("OnQuitMission");
        Engine.Frame(0.05f);
        Touch(512, 419);
        Assert.Equal("GUI C#", Application.loadedLevelName);
        Assert.Equal(0, PlayerPrefs.GetInt("skipMainScreen", 1));
        Engine.Reset();
        s = Mission();
        s.player.SendMessage("OnQuitMission");
        Engine.Frame(0.05f);
        // This touch quits to Level1, and the load removes the player.
        Touch(432, 369);
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.False(s.player);
    }

    [Fact]
    public void CompletedMissionReplacesTheHudAndNextMissionGoesToTheMenu()
    {
        var s = Mission();
        s.player.SendMessage("FirstMissionOver");
        Engine.Frame(0.05f);
        // The completed screen replaces the HUD: its text is drawn, the progress bar is not, and
        // all controls are off.
        Assert.NotNull(Drawn("Well Done Marshal"));
        Assert.Null(Drawn(s.health.progressBarFull));
        Assert.False(ControlsEnabled(s));
        Assert.False(s.pause.GetComponent<EasyButton>().enabled);
        // This touch goes to the menu, asking it to skip its main screen and recording one
        // completed mission.
        Touch(909, 742);
        Assert.Equal("GUI C#", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("skipMainScreen"));
        Assert.Equal(1, PlayerPrefs.GetInt("CompletedMissions"));
    }

    [Fact]
    public void CompletedMissionsIsNeverLowered()
    {
        var s = Mission();
        // A higher stored count must survive finishing the second mission.
        PlayerPrefs.SetInt("CompletedMissions", 3);
        s.player.SendMessage("SecondMissionOver");
        Engine.Frame(0.05f);
        Touch(909, 742);
        Assert.Equal(3, PlayerPrefs.GetInt("CompletedMissions"));
    }
}
