using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine with the scripts' static gun state as a fresh start of the
/// game leaves it.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        Engine.Reset();
        RaycastGun.isReloading = RaycastGunSecondary.isReloading = Gun.isReloading = false;
    }

    /// <summary>The mission scene after its first frame, when every Start has run.</summary>
    protected static MissionScene Mission()
    {
        var scene = MissionScene.Build();
        Engine.Frame(0.05f);
        return scene;
    }

    /// <summary>A touch at this point of the screen (pixels from the top-left) for one frame.</summary>
    protected static void Touch(float x, float y)
    {
        GUI.touch = new Vector2(x, y);
        Engine.Frame(0.05f);
    }

    /// <summary>What the last OnGUI pass drew with this texture or text, or null.</summary>
    protected static GUIDrawing Drawn(object imageOrText) => GUI.drawn.FindLast(d => d.image == imageOrText || (d.text != null && d.text == imageOrText as string));

    /// <summary>The player's health as the HUD bar shows it: 398 px is 100.</summary>
    protected static float HealthBar(MissionScene s) => Drawn(s.health.progressBarFull).rect.width / 3.98f;

    protected static string Printed(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }
}
