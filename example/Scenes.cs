// the host's part that Unity's editor would hold: scene 1 (menu), scene 2 (game) and their assets, built in code; missing art is blank
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the contents of the menu and game scenes in code, registered as scenes 1 and 2 by
/// Game.Start. Planes, skies, prefabs and mission objects are made once, on the first Menu call,
/// and reused by later Menu and Game calls. Game reads them without building them, so the menu must
/// be built first.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Fourteen airplane assets, one per type 0–13. A null value doubles as the sign that
	/// BuildAssets has not run yet.
	/// </summary>
	static Airplane[] planes;
	static Sky[] skies;
	static Image dot;
	static Text card;
	static Transform hudTarget, radarTarget;
	/// <summary>
	/// Name-to-transform map of the objects made by the latest Wire call, read by Named. Each array
	/// element is stored as field name plus index, and the array's own name maps to null.
	/// </summary>
	static Dictionary<string, Transform> made;

	// an asset: a prefab part, not a scene object
	static GameObject Asset(string name, Transform parent, params Type[] types)
	{
		// Hands each new object to Assets.Keep and uses what Keep returns. Parenting with false
		// keeps local position and rotation rather than world ones.
		GameObject go = Assets.Keep(new GameObject(name, types));
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	public static Transform Place(string name, Transform parent, float x, float y, float z, string tag = "Untagged", float yaw = 0)
	{
		Transform t = Asset(name, parent).transform;
		t.localPosition = new Vector3(x, y, z);
		// Yaw turns only about the vertical axis. At 180 the point's forward runs along −Z, back
		// toward the origin, which is how the survival spawn points face the player.
		t.localRotation = Quaternion.Euler(0, yaw, 0);
		t.gameObject.tag = tag;
		return t;
	}

	public static Airplane Plane(string name, Transform parent, int type)
	{
		GameObject go = Asset(name, parent, typeof(Rigidbody), typeof(Airplane));
		Airplane a = go.GetComponent<Airplane>();
		a.type = type;
		a.collisions = new Collider[3];
		for (int i = 0; i < 3; i++)
			a.collisions[i] = Asset("Collider" + i, go.transform, typeof(Collider)).GetComponent<Collider>();
		a.EAudio = Asset("Engine", go.transform, typeof(AudioSource)).GetComponent<AudioSource>();
		return a;
	}

	/// <summary>
	/// Every mission key points at the same object for its kind. For example, Missions/Operation1
	/// to Missions/Operation20 all resolve to one Campaign object. Twenty keys per kind cover the
	/// largest count in Game's mapStrings, which is 20.
	/// </summary>
	static void BuildAssets()
	{
		planes = new Airplane[14];
		for (int i = 0; i < 14; i++)
			planes[i] = Plane("Plane" + i, null, i);
		skies = new Sky[3];
		for (int i = 0; i < 3; i++)
			skies[i] = Asset("Sky" + i, null, typeof(Sky)).GetComponent<Sky>();
		dot = Asset("dot", null, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		card = Asset("card", null, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		hudTarget = Asset("hudTarget", null, typeof(RectTransform), typeof(Image)).transform;
		for (int i = 0; i < 3; i++)
			Asset("bar" + i, hudTarget, typeof(RectTransform), typeof(Image));
		radarTarget = Asset("radarTarget", null, typeof(RectTransform), typeof(Image)).transform;
		// Free is an air start followed by step 8 with a 90 countdown. Touch is an air start, step
		// 4, a waypoint, then step 101.
		GameObject campaign = Campaign(), free = Simple("Free", 8), survival = Survival(), touch = Simple("Touch", 4, 0, 101);
		for (int i = 0; i < 20; i++) {
			Resources.Add("Missions/Training" + (i + 1), campaign);
			Resources.Add("Missions/Operation" + (i + 1), campaign);
			Resources.Add("Missions/ZeroRisk" + (i + 1), campaign);
			Resources.Add("Missions/Free" + (i + 1), free);
			Resources.Add("Missions/Survival" + (i + 1), survival);
			Resources.Add("Missions/TouchTutorial" + (i + 1), touch);
		}
	}

	public static Objective Step(int type, int countdown = 30)
	{
		Objective o = new Objective();
		o.type = type;
		o.countdown = countdown;
		o.texts = "";
		o.msgs = new string[0];
		// All three target lists share one zero-length array. A step that needs targets gets a new
		// array assigned rather than filled in.
		o.enemy = o.friendly = o.targets = new Transform[0];
		return o;
	}

	public static Mission Root(string key, out Transform root)
	{
		root = Asset(key, null, typeof(Mission)).transform;
		Mission m = root.GetComponent<Mission>();
		// The key becomes the mission's texts; GameText.FindText maps a key such as "Touch" to the
		// text after "Touch=".
		m.texts = key;
		m.criticals = new Target[0];
		return m;
	}

	// a start in the air heading north, gear up
	public static Objective AirStart(Transform root, float height)
	{
		Objective start = Step(100);
		start.initTrans = Place("Start", root, 0, height, 0);
		start.initVel = new Vector3(0, 0, 120);
		start.throttle = 0.8f;
		start.gearState = 1;
		return start;
	}

	static Objective Waypoint(Transform root, float height, float z)
	{
		Objective o = Step(0);
		// The waypoint starts inactive and tagged WP. It is the step's only target, with a radius
		// of 300.
		o.waypoint = Place("Waypoint", root, 0, height, z, "WP");
		o.waypoint.gameObject.SetActive(false);
		o.targets = new Transform[] { o.waypoint };
		o.radius = 300;
		return o;
	}

	// start in the air, then the given steps (a waypoint ahead for type 0)
	static GameObject Simple(string key, params int[] types)
	{
		Transform root;
		Mission m = Root(key, out root);
		List<Objective> steps = new List<Objective> { AirStart(root, 400) };
		foreach (int type in types)
			steps.Add(type == 0 ? Waypoint(root, 400, 2500) : Step(type, 90));
		m.objectives = steps.ToArray();
		return root.gameObject;
	}

	// take off, a waypoint, two slower enemy planes ahead on the same course, land on the far runway
	static GameObject Campaign()
	{
		Transform root;
		Mission m = Root("Campaign", out root);
		Objective start = Step(100);
		start.initTrans = Place("Start", root, 0, 0, 0);
		// Unlike AirStart, this start sits on the ground at the origin with gear state 2 and no
		// initial speed.
		start.gearState = 2;
		Objective msgs = Step(4, 90);
		Objective wp = Waypoint(root, 300, 3000);
		Objective fight = Step(1);
		fight.enemy = new Transform[2];
		for (int i = 0; i < 2; i++) {
			Airplane e = Plane("Enemy" + i, root, 1);
			// Enemy 0 sits 4000 ahead and enemy 1 sits 4600 ahead, both at height 300. Each is
			// given one waypoint far down the same line, at z 30000.
			e.transform.localPosition = new Vector3(0, 300, 4000 + 600 * i);
			e.tag = "AirR";
			e.isAI = true;
			e.spec = new float[] { 0, 0.2f, 0.1f, 0.1f };
			e.waypoint = new Transform[] { Place("Away" + i, root, 0, 300, 30000) };
			// The enemies start inactive.
			e.gameObject.SetActive(false);
			fight.enemy[i] = e.transform;
		}
		// Targets and enemies refer to the same array.
		fight.targets = fight.enemy;
		Objective land = Step(10);
		land.waypoint = Place("Runway", root, 0, 0, 13000, "Land");
		land.targets = new Transform[] { land.waypoint };
		// The runway is 13000 ahead with a landing radius of 800. The last step is type 101, and
		// Tower gives the mission a home camera off to the side of the start.
		land.radius = 800;
		m.objectives = new Objective[] { start, msgs, wp, fight, land, Step(101) };
		m.homeCam = Place("Tower", root, 200, 50, 0);
		return root.gameObject;
	}

	// start in the air, waves from three points ahead
	static GameObject Survival()
	{
		Transform root;
		Mission m = Root("Survival", out root);
		m.objectives = new Objective[] { AirStart(root, 500), Step(7, 150), Step(6) };
		m.enemyTrans = new Transform[] { Place("Spawn0", root, 0, 500, 2500, "Untagged", 180), Place("Spawn1", root, -500, 600, 3000, "Untagged", 180), Place("Spawn2", root, 500, 600, 3000, "Untagged", 180) };
		// Easy sends planes 1 and 2 from spawns 0 and 1. Hard sends planes 3, 4 and 5 from all
		// three spawns.
		SurvivalWave easy = new SurvivalWave { enemyCount = 2, planeID = new int[] { 1, 2 }, transID = new int[] { 0, 1 }, ai_strenth = new float[] { 0, 0 }, planeSpec = new float[] { 0.1f, 0.1f } };
		SurvivalWave hard = new SurvivalWave { enemyCount = 3, planeID = new int[] { 3, 4, 5 }, transID = new int[] { 0, 1, 2 }, ai_strenth = new float[] { 1, 1, -1 }, planeSpec = new float[] { 0.3f, 0.3f, 0.3f } };
		m.survivalWaves = new SurvivalWave[] { easy, hard };
		m.waveRepeat = 1;
		return root.gameObject;
	}

	/// <summary>
	/// Wire gives a field of one of these types its own new object. Transform and RectTransform
	/// fields get that object's transform, and any other type is added to it as a component.
	/// </summary>
	static readonly Type[] widgets = { typeof(Transform), typeof(RectTransform), typeof(Text), typeof(Image), typeof(RawImage), typeof(Button), typeof(Toggle), typeof(Slider), typeof(Scrollbar), typeof(ScrollRect), typeof(AudioSource), typeof(TouchStick) };
	/// <summary>
	/// These types get a bare instance named after the field, with no GameObject and no entry in
	/// made.
	/// </summary>
	static readonly Type[] blanks = { typeof(Sprite), typeof(Texture), typeof(Cubemap), typeof(AudioClip) };

	// each empty UI field of a controller gets its object, each array as many as the sizes say; then the layout parents them
	static void Wire(MonoBehaviour c, string sizes, string layout, string hidden, string labels)
	{
		made = new Dictionary<string, Transform>();
		Dictionary<string, int> count = new Dictionary<string, int>();
		// Each token reads as name=count; "textInfo=4" sets count["textInfo"] to 4. A token with
		// no '=' throws.
		foreach (string s in sizes.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			count[s.Split('=')[0]] = int.Parse(s.Split('=')[1]);
		// Only public instance fields declared on the controller's own class are considered, not
		// inherited ones.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
			Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			object now = f.GetValue(c);
			// Fields filled before Wire are left alone, such as menu.hangerDot, which Menu sets to
			// the shared dot. So is a non-empty array.
			if (now is Array ? ((Array)now).Length > 0 : now != null)
				continue;
			if (Array.IndexOf(widgets, e) < 0 && Array.IndexOf(blanks, e) < 0)
				continue;
			// An array field missing from sizes gets a zero-length array. Named then finds nothing
			// under its name.
			int n = f.FieldType.IsArray ? (count.ContainsKey(f.Name) ? count[f.Name] : 0) : 1;
			Array values = Array.CreateInstance(e, n);
			for (int i = 0; i < n; i++) {
				// Elements are named field plus index, so textPercent becomes textPercent0 to
				// textPercent3.
				string name = f.FieldType.IsArray ? f.Name + i : f.Name;
				if (Array.IndexOf(blanks, e) >= 0) {
					UnityEngine.Object blank = (UnityEngine.Object)Activator.CreateInstance(e);
					blank.name = name;
					values.SetValue(blank, i);
					continue;
				}
				GameObject go = new GameObject(name, typeof(RectTransform));
				made[name] = go.transform;
				values.SetValue(e == typeof(Transform) || e == typeof(RectTransform) ? go.transform : go.AddComponent(e), i);
			}
			if (f.FieldType.IsArray)
				made[f.Name] = null;
			f.SetValue(c, f.FieldType.IsArray ? values : values.GetValue(0));
		}
		// Each line reads "parent: children". Every child name may expand to a whole array, and
		// the parent is the first match for its name. An unknown parent gives an empty list, so
		// indexing it throws. So does a line with no colon.
		foreach (string line in layout.Split('\n', StringSplitOptions.RemoveEmptyEntries)) {
			string[] parts = line.Split(':');
			foreach (string child in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
				foreach (Transform t in Named(child))
					t.SetParent(Named(parts[0].Trim())[0], false);
		}
		// An array name hides every element; for example, uiTutorial hides uiTutorial0 to
		// uiTutorial3.
		foreach (string name in hidden.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			foreach (Transform t in Named(name))
				t.gameObject.SetActive(false);
		// Only the first colon splits a line, so menuLocked's text keeps "locked:
		// [ButtonUnlockMission] for gold". {i} becomes each element's index: buttonUpgradeBuy
		// gives "[ButtonBuyUpgrade 0] for $" through "[ButtonBuyUpgrade 3] for $". The bracketed
		// words are the commands that Game.Screen shows and that Game.Click calls by name, with
		// the number as the argument.
		foreach (string line in labels.Split('\n', StringSplitOptions.RemoveEmptyEntries)) {
			int k = line.IndexOf(':');
			List<Transform> all = Named(line.Substring(0, k).Trim());
			for (int i = 0; i < all.Count; i++)
				all[i].gameObject.AddComponent<Text>().text = line.Substring(k + 1).Trim().Replace("{i}", i.ToString());
		}
	}

	// an object by its name, or all of an array's
	static List<Transform> Named(string name)
	{
		// A name stored with an object returns just that object. Otherwise the list collects
		// name0, name1 and so on, up to the first gap. An unknown name returns an empty list.
		List<Transform> list = new List<Transform>();
		if (made.ContainsKey(name) && made[name] != null)
			list.Add(made[name]);
		else
			for (int i = 0; made.ContainsKey(name + i); i++)
				list.Add(made[name + i]);
		return list;
	}

	static void Listen(Toggle t, Action<bool> call, ToggleGroup group = null)
	{
		t.onValueChanged.AddListener(call);
		if (group != null)
			t.group = group;
	}

	public static void Menu()
	{
		// Later menu loads reuse the assets built the first time.
		if (planes == null)
			BuildAssets();
		// A new JSInterface is made on every menu build; its Awake discards it when one is already
		// kept.
		GameObject js = new GameObject("JSInterface", typeof(JSInterface), typeof(MyIAPManager));
		GameObject go = new GameObject("MenuControl", typeof(MenuControl), typeof(MenuText));
		MenuControl menu = go.GetComponent<MenuControl>();
		menu.menuText = go.GetComponent<MenuText>();
		// These are set before Wire, so Wire's check leaves them as they are.
		menu.airplanes = planes;
		menu.planePV = new float[14];
		menu.missionID = new int[3];
		menu.campaignPercent = new int[3];
		menu.playerSpec = new float[4];
		menu.hangerDot = menu.sceneDot = dot;
		menu.menuCam = new GameObject("menuCam", typeof(Camera)).transform;
		menu.Orbit = new GameObject("Orbit").transform;
		menu.camPos = new GameObject("camPos").transform;
		menu.camPos.SetParent(menu.Orbit, false);
		menu.initTrans = new GameObject("initTrans").transform;
		// Everything below reads fields that Wire creates, so Wire must run first: the layout, the
		// credit text, the canvasMission parent and the toggles.
		Wire(menu, "textPercent=4 toggleCMode=2 dotSprite=3 imageScene=6 picsScene=6 picsCampaign=3 textPrice=5 uiTutorial=4 rewardHide=4 upgradeEnabled=2 upgradeDisabled=2 textUTime=4 textSpecStages=4 textBPrice=2 textUPrice=4 textUPriceGold=4 textUFPrice=4 textUFinished=2 buttonUpgradeBuy=4 buttonUpgradeBuyGold=4 buttonUpgradeFin=4 toggleSky=3 toggleSettings=3 panelSettings=3 buttonCloud=2 uiSpec=4 uiDelta=4 splashPics=1 sound_clips=4", @"
canvasMain: uiTutorial0 uiTutorial1
canvasCampaign: textPercent0 textPercent1 textPercent2
canvasMission: textPercent3 menuLocked menuUnlocked imageCompleted rewardHide uiTutorial2 uiTutorial3
menuLocked: textUnlockGold
canvasScene: imageScene panelSceneLocked panelSceneUnlocked toggleSky scrollScene
canvasHanger: textModel textPV panelSpec menuPlane menuUpgrade
panelSpec: uiSpec uiDelta textSpecStages
menuPlane: panelStart panelUpgrade panelTraining panelInfo panelBuy panelFinish buttonLeft buttonRight
panelStart: upgradeEnabled0 upgradeDisabled0 textUFinished0
panelUpgrade: upgradeEnabled1 upgradeDisabled1 textUFinished1
panelInfo: textMissionCost textMissionPV
panelBuy: textBPrice
panelFinish: textFinishTime textBFPrice
menuUpgrade: textUTime buttonUpgradeBuy buttonUpgradeBuyGold buttonUpgradeFin
buttonUpgradeBuy0: textUPrice0
buttonUpgradeBuy1: textUPrice1
buttonUpgradeBuy2: textUPrice2
buttonUpgradeBuy3: textUPrice3
buttonUpgradeBuyGold0: textUPriceGold0
buttonUpgradeBuyGold1: textUPriceGold1
buttonUpgradeBuyGold2: textUPriceGold2
buttonUpgradeBuyGold3: textUPriceGold3
buttonUpgradeFin0: textUFPrice0
buttonUpgradeFin1: textUFPrice1
buttonUpgradeFin2: textUFPrice2
buttonUpgradeFin3: textUFPrice3
canvasStore: toggleDiamond toggleFund togglePack scrollDiamond scrollFund scrollPack
scrollDiamond: textPrice0 textPrice1
scrollFund: textPrice2 textPrice3
scrollPack: textPrice4
canvasSetting: toggleSettings panelSettings
panelSettings0: toggleCMode toggleInvertY
panelSettings1: barVolume toggleIGM toggleRPM
panelSettings2: buttonCloud textCloud
canvasCredit: textCredit
canvasStats: textStats
dialog: dialogTitle dialogDesc buttonDialBuy buttonDialDiam buttonDialFund buttonDialFuel buttonDialFuelFull buttonDialQuit buttonDialOK buttonDialRate buttonDialUnlock buttonDialReward
buttonDialFuel: textTime textFuelDial
buttonDialReward: textRewardPercent textRewardGold imageRewardCampaign
buttonDialUnlock: imageSceneUnlocked
splashImage: textTips",
			"splashImage uiTutorial panelSettings1 panelSettings2 scrollPack imageCompleted", @"
canvasMain: [ButtonCampaigns] [ButtonSurvival 10] [ButtonSurvival 20] [ButtonHanger] [ButtonStore 0] [ButtonSettings] [ButtonStats] [ButtonFuel]
canvasCampaign: [ButtonCampaign 0] [ButtonCampaign 1] [ButtonCampaign 2] [ButtonAchievement] [ButtonLeaderboard]
menuLocked: locked: [ButtonUnlockMission] for gold
menuUnlocked: [ButtonMission] [ButtonMissionL] [ButtonMissionR]
panelSceneLocked: scene locked
panelSceneUnlocked: [ButtonScene N]
panelTraining: [ButtonStart]
panelStart: [ButtonStart] [ButtonUpgrade]
panelUpgrade: [ButtonUpgrade]
panelBuy: [ButtonBuyPlane] for $
panelFinish: [ButtonBuyFin] for gold
buttonLeft: [ButtonLeft]
buttonRight: [ButtonRight]
buttonUpgradeBuy: [ButtonBuyUpgrade {i}] for $
buttonUpgradeBuyGold: [ButtonBuyUpgradeGold {i}] for gold
buttonUpgradeFin: [ButtonUpgradeFin {i}] for gold
canvasStore: [ButtonBuyProduct 0-4] tabs: toggleDiamond toggleFund togglePack
canvasSetting: [ButtonCredit] [ButtonFacebook] tabs: toggleSettings0 toggleSettings1 toggleSettings2
panelSettings0: toggleCMode0 (tilt) toggleCMode1 (touch) toggleInvertY
panelSettings1: barVolume toggleIGM toggleRPM
panelSettings2: [ButtonCloudSave] [ButtonCloudLoad] [ButtonCloudSaveUI]
buttonDialBuy: [ButtonDialBuy]
buttonDialDiam: [ButtonStore 0]
buttonDialFund: [ButtonStore 1]
buttonDialFuel: [ButtonRefill] for 5 gold [ShowRewardedAd]
buttonDialFuelFull: [ButtonCancel]
buttonDialQuit: [ButtonYes] [ButtonCancel]
buttonDialOK: [ButtonCancel]
buttonDialRate: [ButtonRate] [ButtonCancel]
buttonDialUnlock: [ButtonCancel]
buttonDialReward: [ButtonCancel]");
		menu.splashImage.gameObject.AddComponent<RawImage>();
		menu.textCredit.text = "Program\n\nA flight-combat game\n\nThanks for playing!";
		MenuMission missions = new GameObject("menuMission", typeof(MenuMission)).GetComponent<MenuMission>();
		// canvasMission exists only after Wire has run, so the mission list must be attached here.
		missions.transform.SetParent(menu.canvasMission, false);
		missions.menuControl = menu;
		missions.cardPrefab = card;
		menu.menuMission = missions;
		ToggleGroup controls = new ToggleGroup(), settings = new ToggleGroup(), sky = new ToggleGroup(), store = new ToggleGroup();
		Listen(menu.toggleCMode[0], menu.ToggleTilt, controls);
		Listen(menu.toggleCMode[1], menu.ToggleTouch, controls);
		Listen(menu.toggleInvertY, menu.ToggleInvertY);
		Listen(menu.toggleIGM, menu.ToggleIGM);
		Listen(menu.toggleRPM, menu.ToggleRPM);
		Listen(menu.toggleSettings[0], menu.ToggleControl, settings);
		Listen(menu.toggleSettings[1], menu.ToggleAudio, settings);
		Listen(menu.toggleSettings[2], menu.ToggleCloud, settings);
		Listen(menu.toggleDiamond, menu.ToggleDiamond, store);
		Listen(menu.toggleFund, menu.ToggleFund, store);
		Listen(menu.togglePack, menu.TogglePack, store);
		for (int i = 0; i < 3; i++) {
			// Copying the loop index gives each handler its own value. Without the copy, all three
			// would see the final value, 3. Turning toggleSky2 on calls ToggleSky(2). Turning a
			// toggle off calls nothing.
			int s = i;
			Listen(menu.toggleSky[i], on => { if (on) menu.ToggleSky(s); }, sky);
		}
		// The slider's value is dropped here; BarVolume is called with no arguments.
		menu.barVolume.onValueChanged.AddListener(v => menu.BarVolume());
	}

	public static void Game()
	{
		GameObject go = new GameObject("GameControl", typeof(GameControl));
		GameControl game = go.GetComponent<GameControl>();
		// Reuses assets built during the menu build; these stay null if Game runs before Menu.
		game.airplanes = planes;
		game.skies = skies;
		game.missionID = new int[3];
		game.playerSpec = new float[4];
		game.mapStrings = new MAPSTRINGS[6];
		string[] prefixes = { "Training", "Operation", "ZeroRisk", "Free", "Survival", "TouchTutorial" };
		// Each name, such as Operation7, is the part after "Missions/" of a key registered in
		// BuildAssets. Both count from 1 and no count exceeds 20.
		int[] counts = { 10, 20, 20, 6, 6, 2 };
		for (int i = 0; i < 6; i++) {
			game.mapStrings[i] = new MAPSTRINGS { names = new string[counts[i]] };
			for (int j = 0; j < counts[i]; j++)
				game.mapStrings[i].names[j] = prefixes[i] + (j + 1);
		}
		game.gameText = new GameObject("GameText", typeof(GameText)).GetComponent<GameText>();
		game.GameCam = new GameObject("GameCam", typeof(Camera), typeof(CameraControl)).GetComponent<CameraControl>();
		game.hud_target_pb = hudTarget;
		game.radar_target_pb = radarTarget;
		Wire(game, "textInfo=4 ui_BH=4 hud_sprites=4 radar_sprites=5 ui_icon=5 ui_gearIcon=2 B=1 C=2", @"
canvasControl: ui_speed ui_alt ui_weapon ui_gear ui_blood ui_eblood ui_stall GUI_cross mark ui_touchStick ui_throttle ui_gun ui_bomb ui_circle ui_msgbox textInfo radar ui_BH panelCalib
ui_msgbox: ui_msg
ui_letterL: ui_msgCine
canvasResult: textMissionTime textDistance textBonus textReward ui_result
canvasDead: ui_reason textFail
canvasSurvival: textSuvivalTime textSuvivalWaves textSuvivalKills textSuvivalReward
canvasPause: textObjective
panelTop: dialog
dialog: dialogTitle dialogDesc buttonDialFuel buttonDialFuelFull buttonDialOK
buttonDialFuel: textTime textFuelDial",
			"ui_msgbox ui_stall ui_BH mark ui_letterH ui_letterL ui_result dialog ui_touchStick panelCalib", @"
ui_stall: STALL
textFail: MISSION FAILED
canvasResult: MISSION COMPLETE
canvasPause: PAUSED [ResumeGame] [AbortGame]
canvasReplay: REPLAY [UICamera] (key Escape pauses)
buttonDialFuel: [ButtonRefill] for 5 gold [ShowRewardedAd]
buttonDialFuelFull: [ButtonCancel]
buttonDialOK: [ButtonCancel]");
		// These objects come from Wire and need an Image component added after it runs.
		foreach (Transform t in new Transform[] { game.GUI_cross, game.ui_gun.transform, game.ui_bomb.transform })
			t.gameObject.AddComponent<Image>();
		game.canvasControl.sizeDelta = new Vector2(1280, 720);
		// panelTop gets its label here, since it isn't in the labels list; per the layout it holds
		// the dialog.
		game.panelTop.gameObject.AddComponent<Text>().text = "[UIFinish] [UIRetry] [UIReplay]";
	}
}
