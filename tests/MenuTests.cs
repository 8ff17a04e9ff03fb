// the menu's jobs, played from the start
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>
/// Each test starts in the menu of a new save with 50,000 funds, 20 gold and 10 of 10 fuel, which
/// the worked numbers below start from.
/// </summary>
public class MenuTests
{
	static GameSave Save { get { return GameData.gameSave; } }

	[Fact]
	public void OpensTheMenuOfANewSaveAndTurnsThePlaneOnShow()
	{
		using (Play p = new Play()) {
			string screen = p.Do("wait 60");
			Assert.Contains("textFund: 50,000", screen);
			Assert.Contains("textDiamond: 20", screen);
			Assert.Contains("textFuel: 10/10", screen);
			// A new save shows the first tutorial prompt, and the menu plane is in its menu mode.
			Assert.True(Play.Menu.uiTutorial[0].gameObject.activeSelf);
			Assert.True(Play.Menu.player.isMenu);
			Assert.Contains("0% completed", p.Do("ButtonCampaigns"));
			// The drag moves 200 to the right, from x 100 to 300, and turns Orbit. DeltaAngle
			// takes the wrap at 360 into account, so a turn across 0 still falls in 20..120.
			p.Do("ButtonBack", "DragBegin", "touch 100 100");
			float yaw = Play.Menu.Orbit.eulerAngles.y;
			p.Do("touch 300 100", "DragEnd", "release");
			Assert.InRange(Mathf.DeltaAngle(yaw, Play.Menu.Orbit.eulerAngles.y), 20, 120);
		}
	}

	[Fact]
	public void StepsThroughMissionsAndUnlocksOneWithGold()
	{
		using (Play p = new Play()) {
			// Campaign 1 opens with mission 1 open and mission 2 locked. Unlocking mission 2 costs
			// 16 gold, leaving 20 − 16 = 4, and sets its missionState to 0, the open value.
			string screen = p.Do("ButtonCampaigns", "ButtonCampaign 1");
			Assert.Contains("textTitle: Operation", screen);
			Assert.Contains("mission1: open", screen);
			Assert.Contains("mission2: locked", screen);
			screen = p.Do("ButtonMissionR");
			Assert.Contains("textUnlockGold: 16", screen);
			Assert.Same(Play.Menu.dotSprite[0], Play.Menu.dotsMission[1].sprite);
			screen = p.Do("ButtonUnlockMission");
			Assert.Contains("textDiamond: 4", p.Do("wait 30"));
			Assert.Contains("mission2: open", screen);
			Assert.Equal(0, Save.campaignSave[1].missionState[1]);
			// With 4 gold left, the next unlock of 16 is refused.
			Assert.Contains("dialogTitle: Not enough gold", p.Do("ButtonMissionR", "ButtonUnlockMission"));
			// Each drag runs press, begin, move, end, release in that order. A leftward drag (300
			// to 100) sets missionID[1] to 3, and a rightward one sets it back to 2.
			p.Do("ButtonCancel", "touch 300 100", "MissionDragBegin", "touch 100 100", "MissionDragEnd", "release");
			Assert.Equal(3, Play.Menu.missionID[1]);
			p.Do("touch 100 100", "MissionDragBegin", "touch 300 100", "MissionDragEnd", "release");
			Assert.Equal(2, Play.Menu.missionID[1]);
		}
	}

	// the menu as the game leaves it when the campaign's first missions are done, the last of them just passed
	static void Passed(Play p, int campaign, int count)
	{
		// Missions 0 through count−1 are marked passed and the save is written before the prefs
		// are set. MissionID of the campaign is count−1, so the last marked mission is the one
		// just passed. Restart then opens the menu in that state.
		for (int i = 0; i < count; i++)
			Save.campaignSave[campaign].missionState[i] = 1;
		GameData.SaveGame();
		PlayerPrefs.SetInt("MissionPassed", 1);
		PlayerPrefs.SetInt("GameMode", campaign);
		PlayerPrefs.SetInt("MenuID", 10);
		PlayerPrefs.SetInt("MissionID" + campaign, count - 1);
		p.Restart();
	}

	[Fact]
	public void RewardsAPassedMissionWithGoldAndAScene()
	{
		using (Play p = new Play()) {
			GameData.Init();
			GameData.LoadGame();
			// With all ten missions of campaign 0 passed, the reward dialog adds 20 gold (20 to
			// 40). A second dialog unlocks scene 1, then the menu clears MissionPassed and shows
			// Campaigns.
			Passed(p, 0, 10);
			Assert.Contains("dialogTitle: Campaign reward", p.Do("wait 80"));
			Assert.Equal(40, Save.diamonds);
			Assert.Contains("dialogTitle: New scene unlocked", p.Do("wait 30", "ButtonCancel"));
			Assert.Equal(1, Save.sceneUnlock[1]);
			string screen = p.Do("ButtonCancel", "wait 100");
			Assert.Contains("textTitle: Campaigns", screen);
			Assert.Equal(0, PlayerPrefs.GetInt("MissionPassed"));
			// Five passed missions of campaign 1 bring the rating question rather than a campaign
			// reward.
			Passed(p, 1, 5);
			Assert.Contains("dialogTitle: Enjoying the game?", p.Do("wait 80"));
		}
	}

	[Fact]
	public void PicksAScene()
	{
		using (Play p = new Play()) {
			// Survival 10 opens on an unlocked scene. A leftward scroll velocity of 600 moves to
			// mapID 1, which is locked and shows picsLocked. toggleSky2 sets skyID 2, and Survival
			// 20 gives the Free Flight page.
			string screen = p.Do("ButtonSurvival 10");
			Assert.Contains("textTitle: Survival", screen);
			Assert.Contains("panelSceneUnlocked", screen);
			Play.Menu.scrollScene.velocity = new Vector2(-600, 0);
			screen = p.Do("wait 1");
			Assert.Equal(1, Play.Menu.mapID);
			Assert.Contains("panelSceneLocked: scene locked", screen);
			Assert.Same(Play.Menu.picsLocked, Play.Menu.imageScene[1].sprite);
			p.Do("toggleSky2");
			Assert.Equal(2, Play.Menu.skyID);
			Assert.Contains("textTitle: Free Flight", p.Do("ButtonBack", "ButtonSurvival 20"));
		}
	}

	[Fact]
	public void ShowsThePlanesOfTheHangar()
	{
		using (Play p = new Play()) {
			// Hangar index 0 is the Trainer at PV 30.0. ButtonRight gives the Falcon at 40,000
			// with hanger_i 1, and ButtonLeft goes back.
			string screen = p.Do("ButtonHanger");
			Assert.Contains("textTitle: Hangar", screen);
			Assert.Contains("textModel: Trainer", screen);
			Assert.Contains("textPV: 30.0", screen);
			screen = p.Do("ButtonRight");
			Assert.Contains("textModel: Falcon", screen);
			Assert.Contains("textBPrice0: 40,000", screen);
			Assert.Equal(1, Play.Menu.hanger_i);
			Assert.Contains("textModel: Trainer", p.Do("ButtonLeft"));
		}
	}

	[Fact]
	public void BuysAPlaneAndFinishesItsBuild()
	{
		using (Play p = new Play()) {
			p.Do("ButtonHanger", "ButtonRight");
			Assert.Contains("dialogTitle: Build this plane", p.Do("ButtonBuyPlane"));
			string screen = p.Do("ButtonDialBuy", "wait 30");
			// Buying takes 40,000 from 50,000, leaving 10,000. The Falcon's slot is planeSave[2],
			// not the hangar index 1, and its state is 2 while it builds.
			Assert.Equal(10000, Save.funds);
			Assert.Equal(2, Save.planeSave[2].state);
			Assert.Contains("textFinishTime: Ready in 00:19:5", screen);
			Assert.Contains("textBFPrice: 5", screen);
			// Finishing with gold costs the shown 5: 20 − 5 = 15, state becomes 1 and the upgrade
			// button appears.
			p.Do("ButtonBuyFin");
			Assert.Equal(1, Save.planeSave[2].state);
			Assert.Equal(15, Save.diamonds);
			Assert.Contains("panelUpgrade: [ButtonUpgrade]", p.Do("wait 1"));
			p.Do("ButtonRight", "ButtonBuyPlane", "ButtonDialBuy", "wait 30");
			// A finishTime one tick in the past lets the next wait finish the build by time alone,
			// with no gold.
			Save.planeSave[4].finishTime = DateTime.UtcNow.Ticks - 1;
			p.Do("wait 30");
			Assert.Equal(1, Save.planeSave[4].state);
			// Two more steps right reach a plane priced above the funds left.
			p.Do("ButtonRight", "ButtonRight");
			Assert.Contains("dialogTitle: Not enough funds", p.Do("ButtonBuyPlane"));
		}
	}

	[Fact]
	public void UpgradesForFundsAndGold()
	{
		using (Play p = new Play()) {
			string screen = p.Do("ButtonHanger", "ButtonUpgrade");
			Assert.Contains("textTitle: Upgrade", screen);
			Assert.Contains("textUPrice0: 5,000", screen);
			// The first upgrade costs 5,000 (50,000 to 45,000). upgradeState is 2 and a timer
			// shows while it runs.
			screen = p.Do("ButtonBuyUpgrade 0", "wait 30");
			Assert.Equal(45000, Save.funds);
			Assert.Equal(2, Save.planeSave[0].upgradeState[0]);
			Assert.Contains("textUTime0: Upgrading: 00:04:5", screen);
			// Finishing it raises upgradeStage to 1 and PV from 30.0 to 30.5.
			p.Do("ButtonUpgradeFin 0");
			Assert.Equal(1, Save.planeSave[0].upgradeStage[0]);
			Assert.Contains("textPV: 30.5", p.Do("wait 1"));
			p.Do("ButtonBuyUpgrade 0");
			// An upgradeTime in the past lets the second purchase finish by time, reaching stage
			// 2.
			Save.planeSave[0].upgradeTime[0] = DateTime.UtcNow.Ticks - 1;
			p.Do("wait 30");
			Assert.Equal(2, Save.planeSave[0].upgradeStage[0]);
			// At stage 3 the gold price is 20. Exactly 20 gold buys it, leaving 0 at stage 4, and
			// a second try is refused.
			Save.planeSave[0].upgradeStage[0] = 3;
			Save.diamonds = 20;
			Assert.Contains("textUPriceGold0: 20", p.Do("ButtonSpecs"));
			p.Do("ButtonBuyUpgradeGold 0");
			Assert.Equal(4, Save.planeSave[0].upgradeStage[0]);
			Assert.Equal(0, Save.diamonds);
			Assert.Contains("dialogTitle: Not enough gold", p.Do("ButtonBuyUpgradeGold 0"));
			// two upgrades at once: finishing one charges its own price
			p.Do("ButtonBuyUpgrade 1", "ButtonBuyUpgrade 2");
			// Upgrade 1, set an hour ahead, prices its finish at 7 on its own, so finishing it
			// leaves 20 − 7 = 13.
			Save.planeSave[0].upgradeTime[1] = DateTime.UtcNow.AddHours(1).Ticks;
			Save.diamonds = 20;
			Assert.Contains("textUFPrice1: 7", p.Do("wait 30"));
			p.Do("ButtonUpgradeFin 1");
			Assert.Equal(13, Save.diamonds);
		}
	}

	[Fact]
	public void StartsAMissionIntoTheGame()
	{
		using (Play p = new Play()) {
			// Starting campaign 0's first mission takes one fuel (10 to 9), writes Mission.dat
			// under p.data and shows a tip. Waiting 300 more brings up the game controller and
			// sets missionStarts to 1.
			p.Do("ButtonCampaigns", "ButtonCampaign 0", "ButtonMission", "ButtonStart", "wait 61");
			Assert.Equal(9, Save.fuel);
			Assert.True(File.Exists(Path.Combine(p.data, "Mission.dat")));
			Assert.Contains("textTips: Tip:", Game.Screen());
			p.Do("wait 300");
			Assert.NotNull(Play.Ctrl);
			Assert.Equal(1, Save.missionStarts);
		}
	}

	[Fact]
	public void RefusesAWeakPlaneOrAnEmptyTank()
	{
		using (Play p = new Play()) {
			p.Do("ButtonCampaigns", "ButtonCampaign 1");
			// Setting missionState[3] to 0 opens mission 4, and three steps right from mission 1
			// reach it, where the plane is too weak. With 1 fuel, one step left gives mission 3,
			// which asks for 2. Neither attempt counts as a start.
			Save.campaignSave[1].missionState[3] = 0;
			Assert.Contains("dialogTitle: Plane too weak", p.Do("ButtonMissionR", "ButtonMissionR", "ButtonMissionR", "ButtonMission", "ButtonStart"));
			Save.fuel = 1;
			string screen = p.Do("ButtonCancel", "ButtonBack", "ButtonMissionL", "ButtonMission", "ButtonStart");
			Assert.Contains("dialogDesc: You need 2 fuel to fly this mission.", screen);
			Assert.Equal(0, Save.missionStarts);
		}
	}

	[Fact]
	public void RefillsFuelByTimeGoldAndAds()
	{
		using (Play p = new Play()) {
			// A fuelTime one tick in the past lets the timer add one fuel on the next wait, 5 to
			// 6.
			Save.fuel = 5;
			Save.fuelTime = DateTime.UtcNow.Ticks - 1;
			p.Do("wait 30");
			Assert.Equal(6, Save.fuel);
			string screen = p.Do("ButtonFuel", "wait 10");
			Assert.Contains("buttonDialFuel: [ButtonRefill]", screen);
			Assert.Contains("textFuelDial: 6/10", screen);
			// Page answers ShowReward with DialogFill and then HandleReward when adFill holds, and
			// with DialogNoFill otherwise. Here the fill adds 1 fuel (6 to 7).
			p.Do("ShowRewardedAd");
			Assert.Equal(7, Save.fuel);
			Assert.Contains("dialogDesc: Thanks for watching! +1 fuel.", Game.Screen());
			Page.adFill = false;
			Assert.Contains("dialogDesc: No ad available now", p.Do("ShowRewardedAd"));
			// The refill fills to 10 for 5 gold (20 to 15). With 4 gold and 3 fuel it is refused.
			Assert.Contains("dialogDesc: Your tank is full.", p.Do("ButtonRefill"));
			Assert.Equal(10, Save.fuel);
			Assert.Equal(15, Save.diamonds);
			Save.diamonds = 4;
			Save.fuel = 3;
			Assert.Contains("dialogTitle: Not enough gold", p.Do("ButtonCancel", "ButtonFuel", "ButtonRefill"));
		}
	}

	[Fact]
	public void OpensTheStoreAndBuysOnlyWhenPaid()
	{
		using (Play p = new Play()) {
			// Store page 1 lists product 2 at $0.99 and no product 0. Unpaid, the purchase is
			// declined and funds stay. Paid, product 4 adds 100 gold and 100,000: 20 to 120 and
			// 50,000 to 150,000. A null m_StoreController makes the store report unavailable.
			string screen = p.Do("ButtonStore 1");
			Assert.Contains("textTitle: Store", screen);
			Assert.Contains("textPrice2: $0.99", screen);
			Assert.DoesNotContain("textPrice0", screen);
			Assert.Contains("dialogTitle: Purchase declined", p.Do("ButtonBuyProduct 2"));
			Assert.Equal(50000, Save.funds);
			UnityEngine.Purchasing.StandInStore.paid = true;
			Assert.Contains("dialogDesc: You got 100 gold and $100,000.", p.Do("ButtonCancel", "togglePack", "ButtonBuyProduct 4"));
			Assert.Equal(120, Save.diamonds);
			Assert.Equal(150000, Save.funds);
			Play.Menu.myIAP.m_StoreController = null;
			Assert.Contains("dialogTitle: Store unavailable", p.Do("ButtonBack", "ButtonStore 0"));
		}
	}

	[Fact]
	public void KeepsTheSettingsForTheGame()
	{
		using (Play p = new Play()) {
			string screen = p.Do("ButtonSettings");
			Assert.Contains("textTitle: Settings", screen);
			Assert.True(Play.Menu.panelSettings[0].gameObject.activeInHierarchy);
			// toggleSettings1 hides panel 0, and volume 0.3 reaches the menu music at once. After
			// Restart the menu reads back control mode 1, inverted Y and the volume. The game
			// takes them as controlMode 1, invertY 1, RPM 0 from the RPM toggle set off, music at
			// 0.3 and the touch stick shown.
			p.Do("toggleCMode1", "toggleInvertY", "toggleSettings1", "barVolume 0.3", "toggleIGM", "toggleRPM false");
			Assert.False(Play.Menu.panelSettings[0].gameObject.activeSelf);
			Assert.Equal(0.3f, Play.Menu.menu_music.volume);
			p.Do("ButtonBack");
			p.Restart();
			Assert.Equal(1, Play.Menu.controlMode);
			Assert.True(Play.Menu.toggleInvertY.isOn);
			Assert.Equal(0.3f, Play.Menu.barVolume.value);
			p.StartCampaign(0);
			Assert.Equal(1, Play.Ctrl.controlMode);
			Assert.Equal(1, Play.Ctrl.invertY);
			Assert.Equal(0, Play.Ctrl.RPM);
			Assert.True(Play.Ctrl.BGM.isPlaying);
			Assert.Equal(0.3f, Play.Ctrl.BGM.volume);
			Assert.True(Play.Ctrl.ui_touchStick.gameObject.activeSelf);
		}
	}

	[Fact]
	public void ScrollsTheCreditsAndShowsTheStats()
	{
		using (Play p = new Play()) {
			Assert.Contains("textTitle: Credits", p.Do("ButtonSettings", "ButtonCredit"));
			// The credits return to Settings by themselves after 1100. Page's ShowBanner sets
			// bannerShown and HideBanner clears it, so the Stats page must show the banner and
			// Back must hide it.
			Assert.Contains("textTitle: Settings", p.Do("wait 1100"));
			string screen = p.Do("ButtonBack", "ButtonStats");
			Assert.Contains("textStats: 0.0% / 00:00:00", screen);
			Assert.True(Page.bannerShown);
			Assert.False(p.Do("ButtonBack").Contains("textStats") || Page.bannerShown);
		}
	}

	[Fact]
	public void SignsInShowsAchievementsAndKeepsTheSaveInTheCloud()
	{
		using (Play p = new Play()) {
			// The achievements button signs the local user in, and the Facebook button opens a URL
			// containing facebook.
			p.Do("ButtonCampaigns", "ButtonAchievement");
			Assert.True(Social.localUser.authenticated);
			p.Do("ButtonLeaderboard", "ButtonFacebook");
			Assert.Contains("facebook", Application.lastURL);
			p.Do("ButtonBack", "ButtonSettings", "toggleSettings2");
			// Page's SaveGame writes the text to cloud/save.txt, and its CloudSaved answer shows
			// Done. Funds set to 7 after the save are replaced by the loaded 50,000.
			Assert.Contains("textCloud: Done.", p.Do("ButtonCloudSave"));
			Assert.True(Play.Menu.buttonCloud[0].interactable);
			Save.funds = 7;
			p.Do("ButtonCloudLoad", "wait 200");
			Assert.Equal(50000, GameData.gameSave.funds);
			Assert.Contains("textFund: 50,000", Game.Screen());
			// Page's LoadGame answers an empty string when save.txt is absent, which the menu
			// reports as a failure.
			Directory.Delete(Path.Combine(p.data, "cloud"), true);
			Assert.Contains("textCloud: It did not work", p.Do("ButtonCloudLoad"));
		}
	}

	[Fact]
	public void GoesBackFromEveryPageAndQuits()
	{
		using (Play p = new Play()) {
			// Each page returns to canvasMain with one Back. From a mission page, two Backs reach
			// Campaigns and two more open the quit dialog, as Escape also does. ButtonYes sets
			// Host.quit.
			foreach (string page in new string[] { "ButtonCampaigns", "ButtonSurvival 10", "ButtonSurvival 20", "ButtonHanger", "ButtonSettings", "ButtonStats" }) {
				p.Do(page);
				Assert.Contains("canvasMain", p.Do("ButtonBack"));
			}
			p.Do("ButtonCampaigns", "ButtonCampaign 0", "ButtonMission", "ButtonBack", "ButtonBack");
			Assert.Contains("textTitle: Campaigns", Game.Screen());
			Assert.Contains("dialogTitle: Quit", p.Do("ButtonBack", "ButtonBack"));
			Assert.DoesNotContain("dialogTitle", p.Do("ButtonCancel"));
			Assert.Contains("dialogTitle: Quit", p.Do("key Escape"));
			p.Do("ButtonYes");
			Assert.True(Host.quit);
		}
	}
}
