/*
 * Tests of small scene and menu scripts, each set up with only the few objects it looks for. A
 * test adds the script to a bare GameObject, sets its public fields, and then steps frames with
 * Engine.Frame, Engine.Run or Touch. It checks positions, drawings from the last OnGUI pass,
 * animation clips, PlayerPrefs, and console output captured by Printed. Scripts whose Start has to
 * see other objects get those objects before the first frame runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The scene and menu helpers, each on the few objects it looks for.</summary>
public class HelperTests : EngineTest
{
    [Fact]
    public void MainGateAnswersOnlyThePlayer()
    {
        var gate = new GameObject("GateTrigger");
        var clips = MissionScene.Clips(gate, ("OpenMainGate", 2), ("CloseMainGate", 2));
        gate.AddComponent<GateTrigger>();
        // Both colliders carry the Player tag. Only the one named First Person Controller is
        // expected to open the gate, so the gate goes by name rather than by tag.
        var player = MissionScene.Solid("First Person Controller", Vector3.zero, Vector3.one, "Player").GetComponent<BoxCollider>();
        var soldier = MissionScene.Solid("Soldier", Vector3.zero, Vector3.one, "Player").GetComponent<BoxCollider>();
        Engine.Frame(0.05f);
        gate.SendMessage("OnTriggerEnter", soldier);
        Assert.False(clips.IsPlaying("OpenMainGate"));
        gate.SendMessage("OnTriggerEnter", player);
        Assert.True(clips.IsPlaying("OpenMainGate"));
        // Printed captures the console: the soldier leaving prints nothing, while the player
        // leaving prints gateClosed and closes the gate.
        Assert.Equal("", Printed(() => gate.SendMessage("OnTriggerExit", soldier)));
        Assert.Contains("gateClosed", Printed(() => gate.SendMessage("OnTriggerExit", player)));
        Assert.True(clips.IsPlaying("CloseMainGate"));

        var wings = MissionScene.Clips(new GameObject("MainGate"), ("OpenMainGate1", 3), ("OpenMainGate2", 3));
        // The second wing clip goes on layer 1, and one OpenMainGate1 message is expected to play
        // both wing clips at once.
        wings["OpenMainGate2"].layer = 1;
        wings.gameObject.AddComponent<GunAnimations>();
        wings.gameObject.SendMessage("OpenMainGate1");
        Assert.True(wings.IsPlaying("OpenMainGate1") && wings.IsPlaying("OpenMainGate2"));
    }

    [Fact]
    public void FadeOverlayFadesInHoldsFadesOutAndRemovesItself()
    {
        var fade = new GameObject("Fade").AddComponent<FadeFromBlackAndDestroyGameObject>();
        // These settings mean: fade in, hold for one second, then fade out over one second to zero
        // opacity, in red.
        fade.lengthWait = 1;
        fade.lengthOutSec = 1;
        fade.endOpacity = 0;
        fade.fadeColor = new Color(1, 0, 0);
        Engine.Run(0.5f);
        // Half a second in, the overlay covers the whole 1024 by 768 screen at half opacity, with
        // a red texture and the Loading text.
        Assert.Equal(0.5f, fade.currentOpacity, 3);
        var overlay = Drawn(fade.mytexture);
        Assert.Equal(new Rect(0, 0, 1024, 768), overlay.rect);
        Assert.Equal(0.5f, overlay.alpha, 3);
        Assert.Equal(1, fade.mytexture.GetPixels()[0].r);
        Assert.NotNull(Drawn("Loading..."));
        Engine.Run(1);
        Assert.Equal(1, fade.currentOpacity);
        Engine.Run(1);
        // A second into the fade-out, the opacity is only checked to lie between 0.3 and 0.7.
        Assert.InRange(fade.currentOpacity, 0.3f, 0.7f);
        Engine.Run(1);
        // After the fade ends, the component is gone but its object stays, since destroyGameObject
        // is false here.
        Assert.False(fade);
        Assert.True(fade.gameObject);
    }

    [Fact]
    public void FadeOverlayRemakesItsTextureAfterALevelLoadAndCanRemoveItsObject()
    {
        var fade = new GameObject("Fade").AddComponent<FadeFromBlackAndDestroyGameObject>();
        fade.destroyGameObject = true;
        // The object is kept through the level load below, and its destroyed texture must be
        // replaced by a new one.
        Object.DontDestroyOnLoad(fade.gameObject);
        Engine.Frame(0.05f);
        var texture = fade.mytexture;
        Object.Destroy(texture);
        Application.LoadLevel("Level2");
        Engine.Frame(0.05f);
        Assert.True(fade.mytexture);
        Assert.NotSame(texture, fade.mytexture);
        // With destroyGameObject set, the whole object is gone by 1.2 s after the load.
        Engine.Run(1.2f);
        Assert.False(fade.gameObject);
    }

    [Fact]
    public void TimedRemovalGoesAfterTimeOutAndCanKeepTheChildren()
    {
        GameObject Debris(bool detachChildren)
        {
            // The debris is built inactive and is activated only once the timer and its child are
            // in place.
            var o = new GameObject("Debris") { active = false };
            var timer = o.AddComponent<timeobjectdestruction>();
            timer.timeOut = 1;
            timer.detachChildren = detachChildren;
            MissionScene.Make("Piece", Vector3.zero, o);
            o.active = true;
            return o;
        }
        var kept = Debris(true);
        var keptChild = kept.transform.Find("Piece").gameObject;
        var lostChild = Debris(false).transform.Find("Piece").gameObject;
        // With a timeOut of 1, the debris is still there at 0.95 s and gone after a further 0.1 s.
        Engine.Run(0.95f);
        Assert.True(kept);
        Engine.Run(0.1f);
        Assert.False(kept);
        // A detached child survives as a root object, while a child that is not detached goes with
        // its parent.
        Assert.True(keptChild);
        Assert.Null(keptChild.transform.parent);
        Assert.False(lostChild);
    }

    [Fact]
    public void MenuBackgroundIsACentredSquareOfTheLargerSide()
    {
        var background = new GameObject("Background").AddComponent<DisplayBackgroundImg>();
        background.img = MissionScene.Blank();
        Engine.Frame(0.05f);
        // On 1024 by 768 the square is 1024 on a side, centred by y = (768 - 1024) / 2 = -128. On
        // 600 by 800 it is 800, with x = (600 - 800) / 2 = -100.
        Assert.Equal(new Rect(0, -128, 1024, 1024), Drawn(background.img).rect);
        Assert.Equal(100, Drawn(background.img).depth);
        Screen.width = 600;
        Screen.height = 800;
        Engine.Frame(0.05f);
        Assert.Equal(new Rect(-100, 0, 800, 800), Drawn(background.img).rect);
    }

    [Fact]
    public void MenuCameraSwingsItsParentsYawWhileAnimated()
    {
        var rig = new GameObject("Rig");
        var swing = MissionScene.Make("Camera", Vector3.zero, rig).AddComponent<CameraController>();
        foreach (var seconds in new[] { 2f, 18f })
        {
            Engine.Run(seconds);
            // The parent's yaw must follow 15 sin(0.2 t), wrapped into 0 to 360, at 2 s and again
            // at 20 s.
            Assert.Equal((15 * Mathf.Sin(0.2f * Time.time) + 360) % 360, rig.transform.eulerAngles.y, 2);
        }
        // With animate off, the yaw stays exactly where it was.
        swing.animate = false;
        var yaw = rig.transform.eulerAngles.y;
        Engine.Run(5);
        Assert.Equal(yaw, rig.transform.eulerAngles.y);
    }

    [Fact]
    public void CamerasAreHandedToTheMenuKitOrAWarningIsPrinted()
    {
        var kit = new GameObject("StandardGUI").AddComponent<StandardGUI>();
        var cameras = new[] { new GameObject("Main Camera").AddComponent<Camera>() };
        new GameObject("Level").AddComponent<AssignCameras>().cams = cameras;
        Engine.Frame(0.05f);
        Assert.Same(cameras, kit.cameras);
        Engine.Reset();
        new GameObject("Level").AddComponent<AssignCameras>();
        // Without cameras assigned, the script prints a warning instead of handing them over.
        Assert.Contains("Assigning new Cameras FAILED!", Printed(() => Engine.Frame(0.05f)));
    }

    [Fact]
    public void CornerMarkersGoToTheBottomCornersEightUnitsAhead()
    {
        MissionScene.Make("Main Camera", Vector3.zero, null, "MainCamera").AddComponent<Camera>();
        var markers = Enumerable.Range(0, 3).Select(type => MissionScene.Make("Marker", new Vector3(5, 5, 5)).AddComponent<bord>()).ToList();
        markers.ForEach(m => m.type = markers.IndexOf(m));
        Engine.Frame(0.05f);
        // Eight units ahead with a half angle of 30 degrees, the half height is 8 tan 30, about
        // 4.62. The half width is that times 1024 / 768, about 6.16.
        float halfHeight = 8 * Mathf.Sin(30 * Mathf.Deg2Rad) / 0.8660254f, halfWidth = halfHeight * 1024 / 768;
        // A type 0 marker is left where it was placed.
        Assert.Equal(new Vector3(5, 5, 5), markers[0].transform.position);
        foreach (var (marker, x) in new[] { (markers[1], -halfWidth), (markers[2], halfWidth) })
        {
            Assert.Equal(x, marker.transform.position.x, 3);
            Assert.Equal(-halfHeight, marker.transform.position.y, 3);
            Assert.Equal(8, marker.transform.position.z, 3);
        }
    }

    [Fact]
    public void NextLevelButtonFadesWithTheMenuAndLoadsLevel2Once()
    {
        var kit = new GameObject("StandardGUI").AddComponent<StandardGUI>();
        var step = new GameObject("Step").AddComponent<ThirdMissionSecondStep>();
        Engine.Frame(0.05f);
        // The button is 200 by 42 and sits 10 px from the right and bottom edges. Its alpha is 1
        // minus the menu's background opacity, so 0.25 gives 0.75.
        Assert.Equal(new Rect(814, 716, 200, 42), Drawn("Next Level").rect);
        kit.currentBGOpacity = 0.25f;
        Engine.Frame(0.05f);
        Assert.Equal(0.75f, Drawn("Next Level").alpha);
        kit.currentBGOpacity = 0;
        // 914, 737 is the button's centre: 814 + 100 and 716 + 21.
        Touch(914, 737);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelStatus0"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelStatus1"));
        Engine.Frame(0.05f);
        // The button disappears the frame after the press. Level2 loads within 0.6 s, the step
        // object outlives that load, and it is gone after a further 0.6 s.
        Assert.Null(Drawn("Next Level"));
        Engine.Run(0.6f);
        Assert.Equal("Level2", Application.loadedLevelName);
        Assert.True(step.gameObject);
        Engine.Run(0.6f);
        Assert.False(step.gameObject);
        Assert.Equal(0, kit.currentBGOpacity);
    }

    [Fact]
    public void NextLevelStepRemovesItselfWithoutTheMenuKit()
    {
        var step = new GameObject("Step").AddComponent<ThirdMissionSecondStep>();
        Engine.Frame(0.05f);
        // Without a StandardGUI in the scene, the step removes itself in its first frame and draws
        // nothing.
        Assert.False(step);
        Assert.Empty(GUI.drawn);
    }
}
