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

    /// <summary>A touch at the centre of what OnGUI last drew with this texture or text, pressed in one frame.</summary>
    protected static void Touch(object imageOrText)
    {
        GUI.touch = GUI.drawn.FindLast(d => d.image == imageOrText || d.text == imageOrText as string).rect.center;
        Engine.Frame(0.05f);
    }
}
