using System;
using UnityEngine;

// Plays a short first mission on the engine stand-in. The soldier closes in and fires while the
// player shoots back with the rifle; then the player swaps to the sniper rifle, zooms, and takes
// the five snipers. Button presses are the messages EasyButton sends to its receiver.
UnityEngine.Random.seed = 7;
var s = MissionScene.Build();
Engine.Frame(0.05f);
Report("start");
for (int shot = 1; shot <= 12 && s.soldier; shot++)
{
    if (shot == 6)
    {
        s.gun.SendMessage("PrimaryWeaponReload");
        Engine.Run(2.1f);
        Report("rifle reloaded");
    }
    s.gun.SendMessage("GunFire");
    Engine.Run(0.5f);
    Report("rifle shot " + shot);
}
s.player.SendMessage("ChangeWeapons");
Engine.Frame(0.05f);
Report("sniper rifle out");
s.sniper.SendMessage("AimSecondaryWeapon");
Engine.Frame(0.05f);
Report("scope on");
foreach (var target in s.snipers)
{
    s.Face(target);
    s.sniper.SendMessage("GunFire");
    Engine.Run(0.5f);
    Report("shot at " + target.name);
}

void Report(string step)
{
    var bar = GUI.drawn.Find(d => d.image == s.health.progressBarFull);
    var animation = s.soldierMesh ? s.soldierMesh.GetComponent<Animation>() : null;
    var soldier = !s.soldier ? "dead" : Array.Find(new[] { "Idle", "Run", "RunFire", "StandingFire" }, animation.IsPlaying)
        + $" at {Vector3.Distance(s.soldier.transform.position, s.player.transform.position):F1}";
    var screen = s.health.LevelCompleted ? "mission completed" : s.health.LevelFailed ? "mission failed" : s.health.PauseMission ? "pause" : s.health.QuitMission ? "quit" : "HUD";
    var health = bar == null ? "-" : (bar.rect.width / 3.98f).ToString("F1");
    Console.WriteLine($"{Time.time,5:F2}s  {step,-20} health {health,5}  ammo '{s.ammo.GetComponent<GUIText>().text}'  soldier {soldier,-20} screen: {screen}");
}
