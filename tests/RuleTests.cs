// the rules under the jobs: the ground, the mission area, who shoots whom, hidden planes
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Two tests drive a survival mission through Play, each in its own data folder that Dispose
/// deletes before asserting no error was recorded. One dives the player into the ground, then
/// retries and checks that leaving the mission area fails the mission without destroying the plane.
/// The other spawns AI planes to check that a wingman's kill leaves the player's kill count
/// unchanged, and that a fixed turret damages the player.
/// </summary>
public class RuleTests
{
	static GameSave Save { get { return GameData.gameSave; } }

	[Fact]
	public void CrashesOnTheGroundWithTheGearUpAndFailsOutsideTheArea()
	{
		using (Play p = new Play()) {
			p.Do("ButtonSurvival 20", "ButtonScene 0", "ButtonStart", "wait 360");
			// Aims 100 below zero with a 30 degree climb limit, so the plane dives steeply instead
			// of levelling off.
			p.Fly(-100, 300, 30);
			Assert.True(Play.Player.isDead);
			Assert.Contains("ui_reason: Your plane was destroyed.", Game.Screen());
			p.Do("UIRetry");
			Play.Player.transform.position = new Vector3(0, 400, 19990);
			Play.Stick(0, 0);
			Assert.Contains("ui_reason: You left the mission area.", p.Do("wait 5"));
			Assert.False(Play.Player.isDead);
		}
	}

	[Fact]
	public void WingmenShootEnemiesTurretsShootThePlayerOnlyThePlayersKillsCount()
	{
		using (Play p = new Play()) {
			p.Do("ButtonSurvival 20", "ButtonScene 0", "ButtonStart", "wait 360");
			Transform t = Play.Player.transform;
			Airplane enemy = Play.Spawn(t.position + 900 * t.forward, "AirR", 6);
			Airplane wingman = Play.Spawn(t.position + 500 * t.forward + 30 * t.right, "AirG", 3);
			wingman.enemy = enemy.transform;
			p.Do("wait 300");
			Assert.True(enemy.isDead);
			Assert.False(Play.Player.isDead);
			// Zero, because only the wingman fired at the enemy.
			Assert.Equal(0, Save.planeKills);
			Airplane turret = Play.Spawn(t.position + 600 * t.forward + 20 * Vector3.up, "DotR", 2);
			// Turns the turret to face back toward the player.
			turret.transform.rotation = Quaternion.LookRotation(-t.forward);
			turret.isTurret = true;
			Vector3 at = turret.transform.position;
			p.Do("wait 60");
			// Setting isTurret keeps this AI plane where it was spawned.
			Assert.Equal(at, turret.transform.position);
			Assert.True(Play.Player.blood < Play.Player.fullblood);
		}
	}
}
