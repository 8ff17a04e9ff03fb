/*
 * Holds the game's fixed tables and the player's save. Init fills the campaign, plane, scene and
 * reward tables from formulas. NewGame sizes a fresh save from those tables, so Init must run
 * before NewGame or LoadGame. LoadGame reads the JSON file under the persistent data path, or
 * builds a new save when no file exists. SaveGame writes the current save back over that file.
 */
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

[Serializable]
public class MissionData
{
	public int fuel;
	public long rewardFund;
	public float bonusMul; // of the reward, by the health left
	public float PV; // the plane's power that the mission asks for
	public int unlockGold;
	public int[] hangerPlanes;
	public int sec_weapon;
}

[Serializable]
public class CampaignData
{
	public MissionData[] missionData;
}

[Serializable]
public class UpgradeData
{
	public long priceFund; // 0: the stage costs gold
	public long priceDiamond;
	public long time; // ticks
}

[Serializable]
public class PlaneData
{
	public float[] spec; // speed, handling, armour, firepower
	public float[] plus; // a stage's gain
	public long priceFund;
	public long time; // ticks to build
	public UpgradeData[] upgradeData;
}

[Serializable]
public class SceneUnlock
{
	public int gameMode;
	public int missionID;
}

[Serializable]
public class GoldReward
{
	public int gameMode;
	public int missionID;
	public int percent;
	public int gold;
}

[Serializable]
public class CampaignSave
{
	public int[] missionState; // -1 locked, 0 open, 1 done
}

[Serializable]
public class PlaneSave
{
	public int state; // 0 not owned, 1 owned, 2 being built
	public long finishTime;
	/// <summary>
	/// Four upgrade slots per plane, one for each of the four spec values.
	/// </summary>
	public int[] upgradeStage = new int[4];
	public int[] upgradeState = new int[4]; // 2 upgrading
	public long[] upgradeTime = new long[4];
}

[Serializable]
public class GameSave
{
	public long funds = 50000;
	public long diamonds = 20;
	public int fuel;
	public long fuelTime;
	public CampaignSave[] campaignSave;
	public PlaneSave[] planeSave;
	public int[] sceneUnlock;
	
	public int missionStarts;
	public int missionCompletes;
	public int missionFails;
	public int planeKills;
	public int shipKills;
	public int carKills;
	public int buildingKills;
	public int totalDeath;
	public float totalPlayTime;
	public double totalDistance;
	public float totalPercent;
	public int maxSurvivalWaves;
	public int maxSurvivalKills;
	public int totalSurvivalWaves;
	public int totalSurvivalKills;
	public long totalFundsEarned;
	public long totalFundsSpent;
	public long totalGoldEarned;
	public long totalGoldSpent;
}

// the game's tables and the player's save
public static class GameData
{
	public static GameSave gameSave;
	public static int maxFuel = 10;
	/// <summary>
	/// 5 × 600,000,000 ticks per minute = 3,000,000,000 ticks.
	/// </summary>
	public static long fuelTicks = 5 * TimeSpan.TicksPerMinute; // time for one fuel
	public static CampaignData[] campaignData;
	public static PlaneData[] planeData;
	public static SceneUnlock[] sceneUnlock; // the campaign mission that unlocks each scene
	public static GoldReward[] goldReward;
	/// <summary>
	/// System.Text.Json skips public fields by default. These classes have only fields, so without
	/// IncludeFields every value would be left out.
	/// </summary>
	static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
	
	public static string filePath { get { return Application.persistentDataPath + "/GameSave.json"; } }
	
	public static void Init ()
	{
		int i;
		int j;
		int[] count = {10, 20, 20};
		
		campaignData = new CampaignData[3];
		for (i=0; i<3; i++)
		{
			campaignData[i] = new CampaignData();
			campaignData[i].missionData = new MissionData[count[i]];
			for (j=0; j<count[i]; j++)
			{
				MissionData m = new MissionData();
				m.fuel = i + 1;
				// Worked example: campaign 1, mission 2 gives (2000 + 3000) + (500 + 500) × 2 =
				// 7000.
				m.rewardFund = (2000 + 3000 * i) + (500 + 500 * i) * j;
				m.bonusMul = 0.5f;
				// Campaign 0 asks for no power. Campaign 1, mission 0 asks for 22.5 + 2.5 + 0 =
				// 25, and campaign 2, mission 19 asks for 22.5 + 5 + 47.5 = 75.
				m.PV = i == 0 ? 0 : 22.5f + 2.5f * i + 2.5f * j;
				// Ranges from 10 (campaign 0, mission 0) to 39 (campaign 2, mission 19).
				m.unlockGold = 5 * i + 10 + j;
				m.sec_weapon = j % 4;
				if (i == 0)
					m.hangerPlanes = new int[] {0};
				else if (i == 1)
					m.hangerPlanes = new int[] {0, 2, 4, 13, 6, 8};
				else
					m.hangerPlanes = new int[] {0, 1, 3, 5, 7, 9};
				campaignData[i].missionData[j] = m;
			}
		}
		
		planeData = new PlaneData[14];
		for (i=0; i<14; i++)
		{
			PlaneData p = new PlaneData();
			// Plane 0 has 0.3 in every stat. Plane 13's speed is 0.3 + 0.39 = 0.69.
			p.spec = new float[] {0.3f + 0.03f * i, 0.3f + 0.02f * i, 0.3f + 0.025f * i, 0.3f + 0.03f * i};
			p.plus = new float[] {0.02f, 0.02f, 0.02f, 0.02f};
			p.priceFund = 20000 * i;
			p.time = 10 * i * TimeSpan.TicksPerMinute;
			p.upgradeData = new UpgradeData[5];
			for (j=0; j<5; j++)
			{
				p.upgradeData[j] = new UpgradeData();
				// Stages 0–2 cost funds, 5000 × (stage + 1) × (plane + 1), and take 5 × (stage +
				// 1) minutes. For plane 2, stage 1 that is 30000 and 10 minutes. Stages 3 and 4
				// cost 20 and 30 diamonds and take no time.
				p.upgradeData[j].priceFund = j < 3 ? 5000 * (j + 1) * (i + 1) : 0;
				p.upgradeData[j].priceDiamond = j < 3 ? 0 : 10 * (j - 1);
				p.upgradeData[j].time = j < 3 ? 5 * (j + 1) * TimeSpan.TicksPerMinute : 0;
			}
			planeData[i] = p;
		}
		
		// One row per scene, as (campaign, mission index). Scene 0's row is −1, −1, and NewGame
		// unlocks that scene directly.
		int[,] unlocks = {{-1, -1}, {0, 9}, {1, 9}, {1, 14}, {2, 9}, {2, 14}};
		sceneUnlock = new SceneUnlock[6];
		for (i=0; i<6; i++)
		{
			sceneUnlock[i] = new SceneUnlock();
			sceneUnlock[i].gameMode = unlocks[i, 0];
			sceneUnlock[i].missionID = unlocks[i, 1];
		}
		
		// Columns are campaign, mission index, percent and gold.
		int[,] rewards = {{0, 9, 100, 20}, {1, 9, 50, 20}, {1, 19, 100, 50}, {2, 9, 50, 20}, {2, 19, 100, 50}};
		goldReward = new GoldReward[5];
		for (i=0; i<5; i++)
		{
			goldReward[i] = new GoldReward();
			goldReward[i].gameMode = rewards[i, 0];
			goldReward[i].missionID = rewards[i, 1];
			goldReward[i].percent = rewards[i, 2];
			goldReward[i].gold = rewards[i, 3];
		}
	}
	
	// a new save: the first mission of each campaign open, one plane, one scene and a full tank
	public static GameSave NewGame ()
	{
		int i;
		GameSave save = new GameSave();
		
		save.fuel = maxFuel;
		// The next refill falls one fuelTicks after the moment the save is made.
		save.fuelTime = DateTime.UtcNow.Ticks + fuelTicks;
		save.campaignSave = new CampaignSave[campaignData.Length];
		for (i=0; i<campaignData.Length; i++)
		{
			save.campaignSave[i] = new CampaignSave();
			save.campaignSave[i].missionState = new int[campaignData[i].missionData.Length];
			// The loop starts at 1, so mission 0 of each campaign stays at 0 (open) and every
			// later mission starts at −1.
			for (int j=1; j<save.campaignSave[i].missionState.Length; j++)
				save.campaignSave[i].missionState[j] = -1;
		}
		save.planeSave = new PlaneSave[planeData.Length];
		for (i=0; i<planeData.Length; i++)
			save.planeSave[i] = new PlaneSave();
		save.planeSave[0].state = 1;
		save.sceneUnlock = new int[sceneUnlock.Length];
		save.sceneUnlock[0] = 1;
		return save;
	}
	
	public static void LoadGame ()
	{
		// The whole save object is replaced. A missing file gives a fresh save that stays in
		// memory only until SaveGame runs.
		if (File.Exists(filePath))
			gameSave = JsonSerializer.Deserialize<GameSave>(File.ReadAllText(filePath), options);
		else
			gameSave = NewGame();
	}
	
	public static void SaveGame ()
	{
		File.WriteAllText(filePath, JsonSerializer.Serialize(gameSave, options));
	}
}
