// the game's jobs, played from the menu into scene 2
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test opens a Play in a using block, so Play's Dispose runs when the test ends, even after a
/// failed assertion. Tests drive the game with named steps through Do; the string Do returns is
/// searched for the same "name: text" pairs as Game.Screen().
/// </summary>
public class GameTests
{
	/// <summary>
	/// Save reads GameData.gameSave on every use, so assertions see whatever save object the game
	/// holds at that moment.
	/// </summary>
	static GameSave Save { get { return GameData.gameSave; } }

	// take off from the runway: full throttle, pull up at take-off speed, gear up
	static void TakeOff(Play p)
	{
		// TakesOffClimbsStallsAndSwitchesViews checks the same sequence: after a wait of 150 at
		// full throttle the plane is at 100 knots or more, and 30 more with the stick back lift it
		// off the ground.
		p.Do("ui_throttle 1", "wait 120");
		Play.Stick(0, 0.6f);
		p.Do("wait 30", "UIGear");
		p.Fly(300, 150);
	}

	[Fact]
	public void StartsEachKindOfMission()
	{
		using (Play p = new Play()) {
			p.StartCampaign(0);
			// Campaign 0 loads the Campaign prefab with the player on the ground, fullblood at 160
			// and the take-off message shown.
			Assert.Equal("Campaign(Clone)", Play.Ctrl.mission.name);
			Assert.True(Play.Player.onGround);
			Assert.Equal(160, Play.Player.fullblood);
			Assert.Contains("ui_msg: Take off from the runway.", Game.Screen());
			// AbortGame lands on the page the mission came from. A campaign therefore needs two
			// Backs to reach the main menu, while survival and free flight need one. Survival 10
			// with the second sky toggled loads Survival and Sky2, and Survival 20 loads Free.
			p.Do("AbortGame", "ButtonBack", "ButtonBack", "ButtonSurvival 10", "toggleSky2", "ButtonScene 0", "ButtonStart", "wait 360");
			Assert.Equal("Survival(Clone)", Play.Ctrl.mission.name);
			Assert.Equal("Sky2(Clone)", Play.Ctrl.sky.name);
			Assert.Contains("textInfo0: WAVE", Game.Screen());
			Assert.Equal(0, Play.Player.sec_weapon);
			p.Do("AbortGame", "ButtonBack", "ButtonSurvival 20", "ButtonScene 0", "ButtonStart", "wait 360");
			Assert.Equal("Free(Clone)", Play.Ctrl.mission.name);
			// Free flight arms sec_weapon 4 and hides the gun button, where survival starts at 0.
			Assert.Equal(4, Play.Player.sec_weapon);
			Assert.False(Play.Ctrl.ui_gun.gameObject.activeSelf);
			// The mode is set before Restart so that the next campaign start sees it. Mode 1 loads
			// Touch, shows the touch stick and moves the gun button's offsetMin to (-325, 142).
			PlayerPrefs.SetInt("ControlMode", 1);
			p.Do("AbortGame", "ButtonBack", "ButtonBack");
			p.Restart();
			p.StartCampaign(0);
			Assert.Equal("Touch(Clone)", Play.Ctrl.mission.name);
			Assert.True(Play.Ctrl.ui_touchStick.gameObject.activeSelf);
			Assert.Equal(new Vector2(-325, 142), Play.Ctrl.ui_gun.GetComponent<RectTransform>().offsetMin);
		}
	}

	[Fact]
	public void TakesOffClimbsStallsAndSwitchesViews()
	{
		using (Play p = new Play()) {
			p.StartCampaign(0);
			p.Do("ui_throttle 1", "wait 150");
			Assert.True(Play.Player.knots >= 100);
			Play.Stick(0, 0.6f);
			p.Do("wait 30", "UIGear");
			Assert.False(Play.Player.onGround);
			// gearState reads -1 right after UIGear and 1 after 45 more, with the gear image
			// switched to ui_gearIcon[1].
			Assert.Equal(-1, Play.Player.gearState);
			p.Do("wait 45");
			Assert.Equal(1, Play.Player.gearState);
			Assert.Same(Play.Ctrl.ui_gearIcon[1], Play.Ctrl.ui_gear.sprite);
			p.Fly(300, 300);
			// The climb must end between 900 and 1100 feet with no stall warning. Full back stick
			// with the throttle cut must then show STALL within 300.
			Assert.InRange(Play.Player.feet, 900, 1100);
			Assert.DoesNotContain("STALL", Game.Screen());
			Play.Stick(0, 1);
			Assert.Contains("ui_stall: STALL", p.Do("ui_throttle 0", "wait 300"));
			// UICamera toggles UICamMode between 1, which places the camera within 10 of the
			// plane's FPCam point, and 0.
			p.Do("UICamera");
			Assert.Equal(1, Play.Ctrl.GameCam.UICamMode);
			Assert.True((Play.Ctrl.GameCam.transform.position - Play.Player.transform.TransformPoint(Play.Player.FPCam)).magnitude < 10);
			p.Do("UICamera");
			Assert.Equal(0, Play.Ctrl.GameCam.UICamMode);
			// calibrate keeps the second and third values given to tilt, and CalibX persists the
			// first of them, -0.5.
			p.Do("tilt 0 -0.5 -0.866", "UICalibrate");
			Assert.Equal(new Vector2(-0.5f, -0.866f), Play.Player.calibrate);
			Assert.Equal(-0.5f, PlayerPrefs.GetFloat("CalibX"));
		}
	}

	[Fact]
	public void SteersWithTheTouchStickAndInvertsY()
	{
		using (Play p = new Play()) {
			PlayerPrefs.SetInt("ControlMode", 1);
			p.StartCampaign(0);
			float pitch = Play.Player.transform.forward.y;
			// Dragging 100 up from (200, 300) raises forward.y by more than 0.2 within 15.
			// Dragging 100 right banks the plane until right.y falls below -0.3. With invertY at
			// 1, the same upward drag lowers the nose.
			p.Do("touch 200 300", "touch 200 400", "wait 15");
			Assert.True(Play.Player.transform.forward.y > pitch + 0.2f);
			p.Do("release", "touch 200 300", "touch 300 300", "wait 10", "release");
			Assert.True(Play.Player.transform.right.y < -0.3f);
			Play.Ctrl.invertY = 1;
			pitch = Play.Player.transform.forward.y;
			p.Do("touch 200 300", "touch 200 400", "wait 10", "release");
			Assert.True(Play.Player.transform.forward.y < pitch);
		}
	}

	[Fact]
	public void PlaysACampaignMissionToItsEnd()
	{
		using (Play p = new Play()) {
			p.StartCampaign(0);
			TakeOff(p);
			// After take-off the first objective shows a distance, one HUD target and its radar
			// marker ahead (positive y), with the crosshair near the centre.
			Assert.Contains("textInfo2: DISTANCE", Game.Screen());
			Assert.Single(Play.Ctrl.hud_targets);
			Assert.Same(Play.Ctrl.radar_sprites[0], Play.Ctrl.radar_targets[0].GetComponent<Image>().sprite);
			Assert.True(Play.Ctrl.radar_targets[0].localPosition.y > 0);
			Assert.True(Play.Ctrl.GUI_cross.localPosition.magnitude < 50);
			// fire while the crosshair is red
			for (int i = 0; i < 3000 && Play.Ctrl.obj_index < 4; i++) {
				p.Fly(300, 1);
				// A zero green channel is what the loop takes as red, and the gun stays down only
				// while that holds. The loop ends at obj_index 4 or after 3000 steps, so a miss
				// fails the assertion instead of hanging.
				if (Play.Ctrl.GUI_cross.GetComponent<Image>().color.g == 0)
					Play.Ctrl.UIGunDown();
				else
					Play.Ctrl.UIGunUp();
			}
			Assert.Equal(4, Play.Ctrl.obj_index);
			Assert.Equal(2, Save.planeKills);
			// UIGear lowers the gear again and throttle 0.4 starts the approach. The loop cuts the
			// throttle each step once the plane is on the ground, and stops when gameState leaves
			// 2, the state during flight.
			p.Do("UIGunUp", "UIGear", "ui_throttle 0.4");
			for (int i = 0; i < 3000 && Play.Ctrl.gameState == 2; i++) {
				if (Play.Player.onGround)
					Play.Ctrl.ui_throttle.value = 0;
				p.Fly(0, 1, 3);
			}
			Assert.Equal(3, Play.Ctrl.gameState);
			string screen = p.Do("wait 90");
			Assert.Contains("canvasResult: MISSION COMPLETE", screen);
			Assert.Contains("textReward: 2,000", screen);
			Assert.Contains("textDistance: 1", screen);
			// missionState 1 marks mission 0 passed and 0 leaves mission 1 open. Funds reach
			// 53,000 from a new save's 50,000. MissionPassed is the flag the menu reads on return.
			Assert.Equal(1, Save.campaignSave[0].missionState[0]);
			Assert.Equal(0, Save.campaignSave[0].missionState[1]);
			Assert.Equal(1, Save.missionCompletes);
			Assert.Equal(53000, Save.funds);
			Assert.Equal(1, PlayerPrefs.GetInt("MissionPassed"));
		}
	}

	[Fact]
	public void FiresRocketsUntilNoneAreLeft()
	{
		using (Play p = new Play()) {
			p.StartCampaign(0);
			TakeOff(p);
			// UISwitch selects rockets, with 8 shown. The enemy spawns 600 ahead on the same
			// heading, so two rockets fired straight kill it.
			Assert.Contains("ui_weapon: 8", p.Do("UISwitch"));
			Transform t = Play.Player.transform;
			Airplane e = Play.Spawn(t.position + 600 * t.forward, "AirR", 6);
			e.transform.rotation = t.rotation;
			p.Do("UIBomb", "UIBomb", "wait 1");
			Assert.True(e.isDead);
			Assert.Equal(1, Play.Ctrl.planeKills);
			// That makes nine presses in all against eight rockets, so the count must stop at 0
			// rather than go below it.
			for (int i = 0; i < 7; i++)
				p.Do("UIBomb");
			Assert.Contains("ui_weapon: 0", Game.Screen());
			Assert.Equal(0, Play.Player.rocketAmmo);
		}
	}

	[Fact]
	public void DropsABombOnAGroundTarget()
	{
		using (Play p = new Play()) {
			p.StartCampaign(0);
			TakeOff(p);
			p.Do("UISwitch", "UISwitch");
			// Two switches select bombs. The count reads 0 while the dropped bomb is out and 1
			// once it is gone.
			Assert.Contains("ui_weapon: 0", p.Do("UIBomb"));
			Rigidbody bomb = Play.Ctrl.GameCam.bomb.GetComponent<Rigidbody>();
			Vector3 v = bomb.velocity, at = bomb.transform.position;
			// The fall time is the positive root of at.y + v.y·t − 4.9t² = 0. For example, v.y 0
			// at height 490 gives √9604 = 98, and 98 / 9.8 = 10. The house is placed where the
			// bomb's horizontal velocity carries it in that time, without drag.
			float fall = (v.y + Mathf.Sqrt(v.y * v.y + 2 * 9.8f * at.y)) / 9.8f;
			Target house = new GameObject("House", typeof(Target)).GetComponent<Target>();
			// Tag DotR with kind 3 makes the hit count as a building kill in the save.
			house.tag = "DotR";
			house.kind = 3;
			house.transform.position = new Vector3(at.x + fall * v.x, 0, at.z + fall * v.z);
			p.Do("wait 300");
			Assert.True(house.isDead);
			Assert.Equal(1, Save.buildingKills);
			Assert.True(Play.Ctrl.GameCam.bomb == null);
			Assert.Contains("ui_weapon: 1", Game.Screen());
		}
	}

	[Fact]
	public void IsShotDownByAnEnemyFromBehind()
	{
		using (Play p = new Play()) {
			p.StartCampaign(0);
			TakeOff(p);
			Transform t = Play.Player.transform;
			// The enemy starts 300 behind on the same heading. After 30, ui_BH[2] shows and blood
			// is below fullblood. The loop of up to 60 more Fly calls stops once gameState leaves
			// 2.
			Airplane e = Play.Spawn(t.position - 300 * t.forward, "AirR", 3);
			e.transform.rotation = t.rotation;
			e.InitSpec(0.8f, 0.8f, 0.8f, 0.8f);
			p.Fly(300, 30);
			Assert.True(Play.Ctrl.ui_BH[2].gameObject.activeSelf);
			Assert.True(Play.Player.blood < Play.Player.fullblood);
			for (int i = 0; i < 60 && Play.Ctrl.gameState == 2; i++)
				p.Fly(300, 30);
			string screen = p.Do("wait 1");
			Assert.Contains("ui_reason: Your plane was destroyed.", screen);
			Assert.Contains("textFail: MISSION FAILED", screen);
			Assert.Equal(1, Save.totalDeath);
			Assert.Equal(1, Save.missionFails);
		}
	}
}
