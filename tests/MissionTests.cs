// objectives, survival, results and what comes after a mission
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>
/// Missions are built in code with Scenes and played through PlayMission. The air start comes
/// first, so objectives[1] is the first step a test passes.
/// </summary>
public class MissionTests
{
	static GameSave Save { get { return GameData.gameSave; } }

	// a mission made here: a start in the air, then these steps; it stands for the last mission of campaign 2
	static void PlayMission(Play p, Mission m, params Objective[] steps)
	{
		List<Objective> all = new List<Objective> { Scenes.AirStart(m.transform, 400) };
		all.AddRange(steps);
		m.objectives = all.ToArray();
		// The object stored under ZeroRisk20 is kept and m is put in its place. The prefs point
		// campaign 2 at mission index 19, so scene 2 loads m. The old object goes back after the
		// wait so later loads of that path get it again.
		UnityEngine.Object old = Resources.Load("Missions/ZeroRisk20");
		Resources.Add("Missions/ZeroRisk20", m.gameObject);
		PlayerPrefs.SetInt("GameMode", 2);
		PlayerPrefs.SetInt("MissionID2", 19);
		SceneManager.LoadScene(2);
		p.Do("wait 31");
		Resources.Add("Missions/ZeroRisk20", old);
	}

	static Transform Unit(Mission m, string tag)
	{
		Transform t = Scenes.Place(tag, m.transform, 0, 0, 2000, tag);
		// Ship tags get kind 1, which counts as a ship kill; other tags get 3.
		t.gameObject.AddComponent<Target>().kind = tag.StartsWith("Ship") ? 1 : 3;
		return t;
	}

	/// <summary>
	/// Kill deals 10000 to the target, credited to the player.
	/// </summary>
	static void Kill(Transform t) { t.GetComponent<Target>().Hit(10000, Play.Player); }

	[Fact]
	public void ProtectsTheFriendlyAndFailsWhenTheyAreLost()
	{
		using (Play p = new Play()) {
			Transform root;
			Mission m = Scenes.Root("Convoy", out root);
			Objective protect = Scenes.Step(2);
			// The friendly and the enemy are both targets, and the enemy count shows 1/1. Killing
			// the enemy completes the mission and adds a ship kill. Killing the friendly on a
			// fresh run fails it, with msgs[1] as the reason.
			protect.friendly = new Transform[] { Unit(m, "ShipG") };
			protect.enemy = new Transform[] { Unit(m, "ShipR") };
			protect.targets = new Transform[] { protect.friendly[0], protect.enemy[0] };
			protect.gearState = 1;
			protect.msgs = new string[] { "Keep the ship afloat.", "The ship was sunk." };
			PlayMission(p, m, protect, Scenes.Step(101));
			Assert.Contains("textInfo1: 1/1", Game.Screen());
			Kill(Play.Ctrl.objectives[1].enemy[0]);
			Assert.Contains("canvasResult: MISSION COMPLETE", p.Do("wait 1"));
			Assert.Equal(1, Save.shipKills);
			PlayMission(p, m, protect, Scenes.Step(101));
			Kill(Play.Ctrl.objectives[1].friendly[0]);
			Assert.Contains("ui_reason: The ship was sunk.", p.Do("wait 1"));
		}
	}

	[Fact]
	public void MarksTheBossAndGoesOnWhenItDies()
	{
		using (Play p = new Play()) {
			Transform root;
			Mission m = Scenes.Root("Boss", out root);
			Objective boss = Scenes.Step(11);
			boss.enemy = boss.targets = new Transform[] { Unit(m, "ShipR") };
			boss.enemy[0].GetComponent<Target>().isInvincible = true;
			PlayMission(p, m, boss, Scenes.Step(8));
			// The boss's HUD marker is scaled 1.5 × 1.5, and the pause screen opened by Escape
			// lists the objective. After the kill and ResumeGame, the mission moves on to step 2.
			Assert.Equal(new Vector3(1.5f, 1.5f, 1), Play.Ctrl.hud_targets[0].localScale);
			Assert.Contains("textObjective: Destroy the boss.", p.Do("key Escape"));
			Kill(Play.Ctrl.objectives[1].enemy[0]);
			p.Do("ResumeGame", "wait 1");
			Assert.Equal(2, Play.Ctrl.obj_index);
		}
	}

	[Fact]
	public void FilmsACinematicThenGivesTheControlsBack()
	{
		using (Play p = new Play()) {
			Transform root;
			Mission m = Scenes.Root("Cine", out root);
			// The cinematic step sets camera mode 1, takes the field of view from radius 40, shows
			// the text and hides the controls. The camera starts at z 300 and moves with initVel
			// 30 along z. After 60 the camera is back in mode 0 near ThirdCam, step 2 begins and
			// the controls return.
			Objective cine = Scenes.Step(3, 60);
			cine.initTrans = Scenes.Place("Camera", root, 100, 450, 300);
			cine.initVel = new Vector3(0, 0, 30);
			cine.radius = 40;
			cine.texts = "Meanwhile, over the sea...";
			PlayMission(p, m, cine, Scenes.Step(8));
			CameraControl cam = Play.Ctrl.GameCam;
			Assert.Equal(1, cam.CameraMode);
			Assert.Equal(40, cam.GetComponent<Camera>().fieldOfView);
			Assert.Contains("ui_msgCine: Meanwhile, over the sea...", Game.Screen());
			Assert.False(Play.Ctrl.canvasControl.gameObject.activeSelf);
			Assert.True(cam.transform.position.z > 300);
			p.Do("wait 60");
			Assert.Equal(0, cam.CameraMode);
			Assert.Equal(2, Play.Ctrl.obj_index);
			Assert.True(Play.Ctrl.canvasControl.gameObject.activeSelf);
			Assert.True((cam.transform.position - Play.Player.transform.TransformPoint(Play.Player.ThirdCam)).magnitude < 10);
		}
	}

	[Fact]
	public void HidesBringsBackAndFollowsAPlane()
	{
		using (Play p = new Play()) {
			Transform root;
			Mission m = Scenes.Root("Show", out root);
			Airplane e = Scenes.Plane("Guest", root, 1);
			e.transform.localPosition = new Vector3(0, 500, 1500);
			e.isAI = true;
			e.tag = "AirG";
			Objective hide = Scenes.Step(5, 10), back = Scenes.Step(5, 10), follow = Scenes.Step(13, 30), go = Scenes.Step(9, 10);
			hide.enemy = back.enemy = follow.enemy = go.enemy = new Transform[] { e.transform };
			back.gearState = 1;
			PlayMission(p, m, hide, back, follow, go, Scenes.Step(8));
			// The guest is inactive after hide. back brings it up at over 100 knots, follow aims
			// CineCamMode 3 at it with ai_state 6, and go returns the camera to the player with
			// ai_state 4. The loops wait one frame at a time for each step change.
			Airplane guest = Play.Ctrl.objectives[1].enemy[0].GetComponent<Airplane>();
			Assert.False(guest.gameObject.activeSelf);
			while (Play.Ctrl.obj_index < 3)
				Game.Frames(1);
			Assert.True(guest.gameObject.activeSelf);
			Assert.True(guest.knots > 100);
			Assert.Equal(3, Play.Ctrl.GameCam.CineCamMode);
			Assert.Same(guest.transform, Play.Ctrl.GameCam.target);
			Assert.Equal(6, guest.ai_state);
			while (Play.Ctrl.obj_index < 4)
				Game.Frames(1);
			Assert.Equal(0, Play.Ctrl.GameCam.CameraMode);
			Assert.Same(Play.Player.transform, Play.Ctrl.GameCam.target);
			Assert.Equal(4, guest.ai_state);
		}
	}

	[Fact]
	public void FailsOnALostCriticalUnitTheAltitudeLimitOrTheClock()
	{
		using (Play p = new Play()) {
			Transform root;
			Mission m = Scenes.Root("Critical", out root);
			// Losing a critical unit fails the mission and turns the camera to it. A null entry in
			// criticals also counts as lost.
			m.criticals = new Target[] { Unit(m, "DotG").GetComponent<Target>() };
			PlayMission(p, m, Scenes.Step(8));
			Kill(Play.Ctrl.mission.criticals[0].transform);
			Assert.Contains("ui_reason: A unit you had to keep was lost.", p.Do("wait 1"));
			Assert.Same(Play.Ctrl.mission.criticals[0].transform, Play.Ctrl.GameCam.target);
			PlayMission(p, m, Scenes.Step(8));
			Play.Ctrl.mission.criticals[0] = null;
			Assert.Contains("ui_reason: A unit you had to keep was lost.", p.Do("wait 1"));

			m = Scenes.Root("Ceiling", out root);
			Objective low = Scenes.Step(0);
			low.waypoint = Scenes.Place("Waypoint", root, 0, 100, 9000, "WP");
			// An initVel of 1000 straight up takes the plane over the altitude limit within
			// PlayMission's wait.
			low.initVel = new Vector3(0, 1000, 0);
			PlayMission(p, m, low);
			Assert.Contains("ui_reason: You flew above the altitude limit.", Game.Screen());

			m = Scenes.Root("Clock", out root);
			Objective clock = Scenes.Step(8);
			// timeLimit 2 shows a TIME counter and fails after 65. missionFails reaches 4: the two
			// critical runs, the ceiling and the clock.
			clock.timeLimit = 2;
			PlayMission(p, m, clock);
			Assert.Contains("textInfo0: TIME", Game.Screen());
			Assert.Contains("ui_reason: Time is up.", p.Do("wait 65"));
			Assert.Equal(4, Save.missionFails);
		}
	}

	[Fact]
	public void SurvivesWavesUntilShotDown()
	{
		using (Play p = new Play()) {
			// Survival 10 takes 3 fuel (10 to 7). Wave 1 is two enemies in objectives[2], and
			// killing both announces wave 2 with three. Shot down then, the results count 1 wave
			// and 2 kills with a reward of 800, so funds go from 50,000 to 50,800.
			p.Do("ButtonSurvival 10", "ButtonScene 0", "ButtonStart", "wait 360");
			Assert.Equal(7, Save.fuel);
			Assert.Contains("ui_msg: Wave 1 starts in 3", p.Do("wait 60"));
			p.Do("wait 130");
			Transform[] wave = Play.Ctrl.objectives[2].enemy;
			Assert.Equal(2, wave.Length);
			Assert.True(wave[0].gameObject.activeSelf);
			foreach (Transform e in wave)
				Kill(e);
			Assert.Contains("ui_msg: Wave 2 is coming", p.Do("wait 1"));
			Assert.Contains("textInfo3: 2", p.Do("wait 160"));
			Assert.Equal(3, Play.Ctrl.objectives[2].enemy.Length);
			Play.Player.Hit(10000, Play.Ctrl.objectives[2].enemy[0].GetComponent<Airplane>());
			string screen = p.Do("wait 1");
			Assert.Contains("textSuvivalWaves: 1", screen);
			Assert.Contains("textSuvivalKills: 2", screen);
			Assert.Contains("textSuvivalReward: 800", screen);
			Assert.Equal(50800, Save.funds);
			Assert.Equal(2, Save.maxSurvivalKills);
			Assert.Equal(1, Save.totalSurvivalWaves);
		}
	}

	[Fact]
	public void PausesResumesAndAborts()
	{
		using (Play p = new Play()) {
			p.StartCampaign(0);
			p.Do("ui_throttle 1", "wait 30");
			// While paused, the plane stays put over 30 and the banner shows, and Resume moves it
			// again. PauseTime sets timeScale to 0 and back while gameState stays 2. AbortGame
			// goes to the Training page and shows one interstitial.
			Assert.Contains("canvasPause: PAUSED", p.Do("key Escape"));
			Vector3 there = Play.Player.transform.position;
			p.Do("wait 30");
			Assert.Equal(there, Play.Player.transform.position);
			Assert.True(Page.bannerShown);
			p.Do("ResumeGame", "wait 5");
			Assert.NotEqual(there, Play.Player.transform.position);
			p.Do("PauseTime");
			Assert.Equal(0, Time.timeScale);
			p.Do("PauseTime");
			Assert.Equal(2, Play.Ctrl.gameState);
			int ads = Page.interstitials;
			Assert.Contains("textTitle: Training", p.Do("AbortGame"));
			Assert.Equal(ads + 1, Page.interstitials);
		}
	}

	[Fact]
	public void FinishesToItsPageAndRetries()
	{
		using (Play p = new Play()) {
			p.Do("ButtonSurvival 20", "ButtonScene 0", "ButtonStart", "wait 360");
			// UIFinish returns to the page the mission came from, Free Flight or Survival. After
			// two scene loads and the way back, one JSInterface exists.
			Assert.Contains("textTitle: Free Flight", p.Do("UIFinish"));
			p.Do("ButtonBack", "ButtonSurvival 10", "ButtonScene 0", "ButtonStart", "wait 360");
			Assert.Contains("textTitle: Survival", p.Do("UIFinish"));
			p.Do("ButtonBack", "ButtonBack");
			Assert.Single(UnityEngine.Object.FindObjectsOfType<JSInterface>());
			p.StartCampaign(0);
			p.Do("wait 60", "UIRetry");
			// UIRetry restarts at step 0 and takes one more fuel. The asserted 5 is 10 less 3 for
			// survival, 1 for the campaign start and 1 for the retry, so the free flight took
			// none. With 0 fuel, Retry asks for 1.
			Assert.Equal(0, Play.Ctrl.obj_index);
			Assert.Equal(5, Save.fuel);
			Save.fuel = 0;
			string screen = p.Do("UIRetry");
			Assert.Contains("dialogTitle: Fuel", screen);
			Assert.Contains("dialogDesc: You need 1 fuel to fly again.", screen);
		}
	}

	[Fact]
	public void ReplaysTheSameFlight()
	{
		using (Play p = new Play()) {
			p.Do("ButtonSurvival 20", "ButtonScene 0", "ButtonStart", "wait 360");
			// 90 frames are recorded with the stick held, and the replay runs with the stick
			// centred. It still ends within 0.01 of the same point, so it follows the recording,
			// not live input. During the replay UICamera gives mode 3, and UIFinish with
			// LoadMission runs it again.
			Play.Stick(0.3f, 0.5f);
			while (Play.Player.replay.Count < 90)
				Game.Frames(1);
			Vector3 there = Play.Player.transform.position;
			p.Do("UIReplay");
			Play.Stick(0, 0);
			Assert.Equal(1, Play.Ctrl.isReplay);
			Assert.Contains("canvasReplay: REPLAY [UICamera]", Game.Screen());
			while (Play.Player.replay_i < 90)
				Game.Frames(1);
			Assert.True((there - Play.Player.transform.position).magnitude < 0.01f);
			p.Do("UICamera");
			Assert.Equal(3, Play.Ctrl.GameCam.UICamMode);
			p.Do("UIFinish", "LoadMission", "wait 360");
			Assert.Equal(1, Play.Ctrl.isReplay);
			while (Play.Player.replay_i < 90)
				Game.Frames(1);
			Assert.True((there - Play.Player.transform.position).magnitude < 0.01f);
		}
	}

	[Fact]
	public void RefillsFuelInTheGame()
	{
		using (Play p = new Play()) {
			p.StartCampaign(0);
			Save.fuel = 0;
			// With no fuel, Retry opens the fuel dialog, and an ad adds 1. The timer adds one fuel
			// while paused (1 to 2), and refilling to 10 costs 5 gold (20 to 15). With no fuel and
			// no gold the refill is refused.
			string screen = p.Do("UIRetry");
			Assert.Contains("buttonDialFuel: [ButtonRefill]", screen);
			Assert.Contains("textFuelDial: 0/10", screen);
			Assert.Contains("dialogDesc: You need 1 fuel to fly again. Thanks for watching!", p.Do("ShowRewardedAd"));
			Assert.Equal(1, Save.fuel);
			Page.adFill = false;
			Assert.Contains("dialogDesc: No ad available now", p.Do("ShowRewardedAd"));
			Save.fuelTime = DateTime.UtcNow.Ticks - 1;
			p.Do("PauseGame", "wait 60");
			Assert.Equal(2, Save.fuel);
			Assert.Contains("dialogDesc: Your tank is full.", p.Do("ButtonRefill"));
			Assert.Equal(15, Save.diamonds);
			Assert.DoesNotContain("dialogTitle", p.Do("ButtonCancel"));
			Save.fuel = 0;
			Save.diamonds = 0;
			Assert.Contains("dialogTitle: Not enough gold", p.Do("UIRetry", "ButtonRefill"));
		}
	}

	[Fact]
	public void ReportsAchievementsAndScoresOnLeaving()
	{
		using (Play p = new Play()) {
			// The achievements button signs in first. With 10 plane kills in the save, leaving the
			// mission reports the 10-kill achievement at 100 and a kills score of 10, but not the
			// 100-kill achievement.
			p.Do("ButtonCampaigns", "ButtonAchievement", "ButtonBack");
			Save.planeKills = 10;
			p.StartCampaign(0);
			p.Do("AbortGame");
			Assert.Equal(100, Local.progress["ACHIEVEMENT_10_KILLS_ID"]);
			Assert.Equal(10, Local.scores["LEADERBOARD_KILLS_ID"]);
			Assert.False(Local.progress.ContainsKey("ACHIEVEMENT_100_KILLS_ID"));
		}
	}
}
