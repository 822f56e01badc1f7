using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 8: the rifles, the scope, the swap and the projectile gun.</summary>
public class WeaponTests : EngineTest
{
    [Fact]
    public void PrimaryShotHitsTheNearestColliderAndSpendsARoundAfterFireRate()
    {
        var s = Mission();
        var rifle = s.gun.GetComponent<RaycastGun>();
        s.Face(s.rock);
        s.gun.SendMessage("GunFire");
        Assert.True(s.gunMesh.GetComponent<Animation>().IsPlaying("Fire"));
        Assert.Equal(" 29/∞ ", s.ammo.GetComponent<GUIText>().text);
        Assert.False(rifle.audio1.isPlaying);
        Engine.Run(0.1f);
        Assert.True(rifle.audio1.isPlaying);
        Assert.Equal(29, RaycastGun.AmmoLeft);
        var impact = GameObject.Find("DirtImpact(Clone)").transform.position;
        Assert.Equal(19, impact.x, 3);
    }
}
