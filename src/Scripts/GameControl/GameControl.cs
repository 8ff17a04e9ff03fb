/*
 * Runs one flight-game session scene. Awake reads settings from PlayerPrefs, spawns the mission
 * prefab, sky and player airplane, and prepares objective 0; Start turns on the control canvas,
 * the fade-in and the music. FixedUpdate runs a state machine on gameState (2 playing, 3 result
 * countdown, 4 failed, 10 paused). While playing, it tests the current objective by its numeric
 * type and steps obj_index through ObjInit, which sets up each objective and rebuilds the HUD and
 * radar markers that Update positions every frame. The game ends through ObjInit type 101 or
 * MissionFail, both of which write stats to GameData.gameSave. Button handlers then leave the
 * scene.
 */
#pragma warning disable 0219
#pragma warning disable 0414
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Awake and the update methods dereference most of the inspector references below without null
/// checks, so each one they use must be assigned in the scene.
/// </summary>
[Serializable]
public class GameControl : MonoBehaviour
{
	// public variables to set variables in Unity
	public MAPSTRINGS[] mapStrings;
	/// <summary>
	/// When true, Awake does not instantiate a mission prefab, so a Mission object must already be
	/// in the scene.
	/// </summary>
	public bool isTest = false;
	public JSInterface jsInterface;
	
	public Sky[] skies;
	public Airplane[] airplanes; // array of selectable airplanes (fill these in Unity)
	
	public Mission mission; // current mission/storyline info
	/// <summary>
	/// Indexed by gameMode for campaign modes (below 10). Awake writes entries 0 to 2, so the array
	/// needs at least three elements.
	/// </summary>
	public int[] missionID; // current mission id
	/// <summary>
	/// Charged by UIRetry. Awake sets it from the campaign mission data for modes below 10, to 0
	/// for mode 20 and to 3 for any other mode.
	/// </summary>
	public int fuelcost;
	
	public Sky sky;
	
	/// <summary>
	/// Values seen in this class: below 10 is a campaign index into GameData.campaignData and
	/// mapStrings; 10 is the wave mode that uses canvasSurvival and kill-based funds; 20 has no
	/// fuel cost and skips the fail text.
	/// </summary>
	public int gameMode;
	public int mapID; // id of current map loaded
	/// <summary>
	/// Used only in modes 10 and 20. Campaign missions take mission.skyID instead.
	/// </summary>
	public int skyID;
	public int playerID; // index of airplane in airplanes array

	public Airplane player; // reference to player object
	/// <summary>
	/// Four values read from PlayerPrefs and passed to player.InitSpec, so the array needs at least
	/// four elements.
	/// </summary>
	public float[] playerSpec; // current player spec data
	
	// game state variables
	public bool isArcade = true; // simulator/arcade
	/// <summary>
	/// A value of 1 makes Awake call TouchInit and lets the first two missions of campaign 0 load
	/// the touch variants in mapStrings[5].
	/// </summary>
	public int controlMode; // 0-mouse, 1-touch
  	public int invertY = 0;
	/// <summary>
	/// Neutral tilt for the player's controls, stored as accelerometer y and z by UICalibrate. It
	/// defaults to (-0.7071, -0.7071) when nothing is saved.
	/// </summary>
	public Vector2 calibrate;
	
	/// <summary>
	/// Awake sets 1 and Start sets 2. MissionFail sets 4, ObjInit type 101 sets 3, and PauseGame or
	/// PauseTime set 10. Only 2 runs objective logic in FixedUpdate.
	/// </summary>
	public int gameState = 0; // see updateGame, because of lack of capabilities of switch in js
	/// <summary>
	/// Moved forward by FixedUpdate whenever an objective is met. Objective type 6 moves it back by
	/// one to repeat the wave-spawning objective.
	/// </summary>
	public int obj_index; // current objective index of this mission
	public Objective[] objectives;
	/// <summary>
	/// ObjInit sets 1 for type 11, and for type 0 when gearState is 1. In type 11, FixedUpdate
	/// waits on the enemy list when it is 1 and on the friendly list when it is 2.
	/// </summary>
	public int bossState; // special logic of boss monster
	
	// survival mode variable
	public SurvivalWave[] survivalWaves; // current survival mode info
	public int wave; // current survival wave
	/// <summary>
	/// Once wave passes the configured list, it cycles through the last mission.waveRepeat entries.
	/// For example, with 5 waves and waveRepeat 2, firstRepeat is 3: wave 5 maps to 3, wave 6 to 4
	/// and wave 7 back to 3.
	/// </summary>
	public int waveClamp; // wave index clamped to the available survival waves

	// reference to GameObjects in the scene
	public CameraControl GameCam; // reference to GameCam that's used through out the script, 
									// for flexiblity and abstraction of this script
	public Transform GUI_cross;
	public Transform mark; // marker to display bombsites
	
	// touch/mouse device stuff
	public TouchStick ui_touchStick;
	public Slider ui_throttle;
	public Button ui_gun;
	public Button ui_bomb;
	
	public Image ui_circle;
	public Sprite[] ui_icon;
	
	public Text ui_speed; // hud speed text
	public Text ui_alt; // hud altitude text
 	public Text ui_weapon; // hud weapon state/ammo text
	public Image ui_gear;
	public Sprite[] ui_gearIcon;
	public RectTransform ui_blood; // hud health bar
	public RectTransform ui_eblood; // hud target health bar
	public RectTransform ui_stall; // stall warning graphic (blinking text)
	
	/// <summary>
	/// Wraps from 59 back to 0 in Update. UpdateTime runs on frame 0, so it runs once every 60
	/// rendered frames after play has stopped.
	/// </summary>
	public int frameCount;
	
	public Transform ui_msgbox;
	/// <summary>
	/// Decremented once per FixedUpdate while it is above 0. At 2 it hides the message text and at
	/// 1 the box. Objective types 3, 4, 5, 7, 9, 20 and 100 wait for particular values of it.
	/// </summary>
	public int msgCountdown; // how long will the message stay, will be converted to countup
	/// <summary>
	/// Reset to 1 for every new message. The message text is shown on the step where it is 1, and
	/// it rises in step with msgCountdown.
	/// </summary>
	public int msgCountUp;
	public Text ui_msg;
	public Text ui_msgCine;
	public Text ui_reason;
	
	/// <summary>
	/// Each image set by InitBH loses 0.01 alpha per FixedUpdate in UpdateBH, so it disappears 100
	/// fixed steps after being shown at full alpha.
	/// </summary>
	public Image[] ui_BH;
	public Transform ui_letterH;
	public Transform ui_letterL;
	public Transform ui_result;
	public Text[] textInfo; // in-game info text, basically objective related
	public Text textObjective;
	public Text textMissionTime;
	public Text textDistance;
	public Text textBonus;
	public Text textReward;
	
	public Text textSuvivalTime;
	public Text textSuvivalWaves;
	public Text textSuvivalKills;
	public Text textSuvivalReward;
	
	// HUD stuff
	public Transform[] targets;
	public Transform hud_target_pb; // HUD target prefab
	/// <summary>
	/// Parallel to targets and radar_targets. InitHUD rebuilds all three at the same length for
	/// each objective, and Update passes entry i of each to UpdateHUD and UpdateRadar.
	/// </summary>
	public Transform[] hud_targets; // HUD compass for targets
	
	public Transform radar; // parent of radar target prefab and player sprite
	public Transform radar_target_pb; // radar target prefab
	public Transform[] radar_targets; // radar compass for targets
	
	public Sprite[] hud_sprites; // sprite for different indicators
	public Sprite[] radar_sprites; // sprite for different radar dots
	
	// canvas stuff
	public RectTransform canvasControl;
	public RectTransform canvasReplay;
	public RectTransform canvasResult;
	public RectTransform canvasDead;
	public RectTransform canvasSurvival;
	public RectTransform textFail;
	public RectTransform canvasPause;
	
	public RectTransform panelCalib;
	public RectTransform panelTop; // gridpanel in control scene, basically contains everything other than control button/input and HUD
	
	public Image fadeImage; // black blank to cover to whole screen, used to fade out the scenes
	/// <summary>
	/// -1 lowers the fade image alpha toward 0 and then hides the image; +1 raises it toward full
	/// black; 0 stops UpdateFade.
	/// </summary>
	public int fadeDir; // fade direction 
	/// <summary>
	/// Runs from 0 to 60, and the fade alpha is fadeCount/60.
	/// </summary>
	public int fadeCount; // fade counter to anchor cycle
	
	// dialog stuff
	public Transform dialog;
	public Text dialogTitle;
	public Text dialogDesc;
	
	// ui/text
	public Text textDebug;
	public Text textTime;
	public Text textFuelDial;
	public Transform buttonDialFuel;
	public Transform buttonDialFuelFull;
	public Transform buttonDialOK;
	
	// Resource Pointoer 
	public GameText gameText;
	
	// audio stuff
	public float volume_music = 1.0f;
	public int IGM;
	/// <summary>
	/// Defaults to 1, so replay music plays unless PlayerPrefs says otherwise. IGM defaults to 0,
	/// which keeps in-game music off until set.
	/// </summary>
	public int RPM = 1;
	
	/// <summary>
	/// Start picks the session track from B by missionStarts modulo its length. C[0] is played on
	/// mission success and C[1] on failure.
	/// </summary>
	public AudioClip[] B;
	public AudioClip[] C;
	public AudioSource BGM; // source of ingame BGM
	public AudioSource sndDialog; // asfx for dialog popup
	
	// for various iterations
	int i = 0;
	/// <summary>
	/// Index of the next entry in the current type 4 objective's msgs. ObjInit resets it to 0. The
	/// loop counter i above it is a shared field, so a method must not call another method that
	/// also loops on i from inside its own i loop.
	/// </summary>
	int msg_i;
	
	// laser sight stuff
	Vector3 viewPos;
	Vector3 viewPosLead;
	float targetDist;
	float leadTime;
	Vector3 leadPos;
	
	Vector3 localPos;
	float localEZ;
	
	// gunlock stuff
	public bool gunLock;
	/// <summary>
	/// Together with gunLock, written by UpdateLock every fixed step: the aim rotation to the lead
	/// point of the locked target, kept from the last successful lock.
	/// </summary>
	public Quaternion lockRotation;
	Vector3 dir;
	
	// screenshot stuff
	int updatecount;
	
	// end transition
	public int resultCount;
	
	/// <summary>
	/// Read from the PlayerPrefs key Replay, which is 0 when absent. Nonzero shows canvasReplay
	/// instead of the controls and skips every save of stats and progress.
	/// </summary>
	public int isReplay;
	
	// performance counter
	public long frame_i = 0;
	
	// stats for achievement etc.
	public float gameStartTime;
	/// <summary>
	/// Seconds from Start's fixed time to the end of the mission. It is added to totalPlayTime and
	/// shown on the result screens.
	/// </summary>
	public float gameEndTime;
	public float objectiveStartTime;
	public int planeKills = 0;
	/// <summary>
	/// Divided by 30000 both for the km display and for adding to totalDistance. It is zeroed right
	/// after each add so the same flight is not counted twice.
	/// </summary>
	public double distance = 0;

	/// <summary>
	/// Order matters: the mission must exist before its objectives, sky and camera settings are
	/// read, and the player must exist before ObjInit(0), which reads player.sec_weapon and moves
	/// the player for type 100.
	/// </summary>
	public virtual void Awake()
	{
		// Registers this scene with the JSInterface object, if one exists, and clears its menu
		// link so calls from it reach this controller.
		jsInterface = FindObjectOfType(typeof(JSInterface)) as JSInterface;
		if(jsInterface)
		{
			jsInterface.menuControl = null;
			jsInterface.gameControl = this;
		}
		
		// GameData is empty when this scene is opened directly instead of from the menu, so it is
		// initialised and the save is loaded here.
		if(GameData.gameSave == null) // loaded from this scene like Test_Airplane
		{
			GameData.Init();
			GameData.LoadGame();
		}
		
		if(PlayerPrefs.HasKey("GameMode"))
			gameMode = PlayerPrefs.GetInt("GameMode");
		if(PlayerPrefs.HasKey("MapID"))
			mapID = PlayerPrefs.GetInt("MapID");
		if(PlayerPrefs.HasKey("MissionID0"))
			missionID[0] = PlayerPrefs.GetInt("MissionID0");
		if(PlayerPrefs.HasKey("MissionID1"))
			missionID[1] = PlayerPrefs.GetInt("MissionID1");
		if(PlayerPrefs.HasKey("MissionID2"))
			missionID[2] = PlayerPrefs.GetInt("MissionID2");
		if(PlayerPrefs.HasKey("SkyID"))
			skyID = PlayerPrefs.GetInt("SkyID");

		if(PlayerPrefs.HasKey("ControlMode"))
			controlMode = PlayerPrefs.GetInt("ControlMode");

		if(PlayerPrefs.HasKey("InvertY"))
	       invertY = PlayerPrefs.GetInt("InvertY");

		// A campaign mission's fuel cost comes from its data entry. For example, with gameMode 1
		// and missionID[1] = 4, it is campaignData[1].missionData[4].fuel.
		if(gameMode < 10)
			fuelcost = GameData.campaignData[gameMode].missionData[missionID[gameMode]].fuel;
		else if(gameMode == 20)
			fuelcost = 0;
		else 
			fuelcost = 3;
		
		gameText.Init();
		if(isTest == false)
		{
			// The branches are tested in order, so the two touch variants win over the generic
			// campaign branch. For example, gameMode 0, missionID[0] 1 and controlMode 1 load
			// mapStrings[5].names[1]. Modes 20 and 10 use mapStrings[3] and [4], indexed by mapID.
			if(gameMode == 20)
				Instantiate(Resources.Load("Missions/"+mapStrings[3].names[mapID]));
			else if(gameMode == 10)
				Instantiate(Resources.Load("Missions/"+mapStrings[4].names[mapID]));
			else if(gameMode == 0 && missionID[0] == 0 && controlMode == 1)
				Instantiate(Resources.Load("Missions/"+mapStrings[5].names[0]));
			else if(gameMode == 0 && missionID[0] == 1 && controlMode == 1)
				Instantiate(Resources.Load("Missions/"+mapStrings[5].names[1]));
			else if(gameMode < 10)
				Instantiate(Resources.Load("Missions/"+mapStrings[gameMode].names[missionID[gameMode]]));
		}
		
		// Takes the first Mission in the scene; with none present, the next line throws. Its texts
		// are translated through gameText before Init runs.
		mission = FindObjectOfType(typeof(Mission)) as Mission;
		mission.texts = gameText.FindText(mission.texts);
		mission.Init();
		
		objectives = mission.objectives;
		
		survivalWaves = mission.survivalWaves;
		
		// Modes 10 and 20 use the sky chosen in the menu, and campaigns use the mission's own sky.
		if(gameMode == 10 || gameMode == 20)
			sky = Instantiate(skies[skyID]);
		else
			sky = Instantiate(skies[mission.skyID]);
		// Copies the sky's fog, ambient and colour settings into the render settings and into
		// global shader properties, so every material sharing those names follows the chosen sky.
		RenderSettings.fogMode = sky.fogMode;
		RenderSettings.fogColor = sky.fogColor;
		RenderSettings.fogDensity = sky.fogDensity;
		RenderSettings.ambientLight = (sky.ambientLight);
		GameCam.GetComponent<Camera>().backgroundColor = sky.fogColor;
		Shader.SetGlobalColor("GlobalColor", sky.globalColor);
		Shader.SetGlobalTexture("CubeMap", sky.cubeMap);
		Shader.SetGlobalTexture("FogMap", sky.fogMap);
		
		if(PlayerPrefs.HasKey("PlaneID")) 
			playerID = PlayerPrefs.GetInt("PlaneID");
		
		// The player spawns at objective 0's initTrans; objective type 100 may move it again
		// inside ObjInit.
		player = Instantiate(airplanes[playerID], objectives[0].initTrans.position, objectives[0].initTrans.rotation);
		player.isAI = false;
		// Marks the plane as the player's: the player's two or three collision objects go to layer
		// 0 and it uses the arcade or simulation model chosen here.
		player.type = -1; // player use different enginesound from ai
		player.GCtrl = this; // need direct reference to player controls
		player.collisions[0].gameObject.layer = 0; // player's layer
		player.collisions[1].gameObject.layer = 0; // player's layer
		if(player.collisions.Length > 2) // for touch device
			player.collisions[2].gameObject.layer = 0; // player's layer
		player.isArcade = isArcade; // change flight model based on arcade/simulation
		
		// Mode 10 forces secondary weapon 0 and mode 20 forces 4; other modes use the mission's
		// setting. The HUD setup further down hides buttons based on this value.
		if(gameMode == 10)
			player.sec_weapon = 0;
		else if(gameMode == 20)
			player.sec_weapon = 4;
		else
			player.sec_weapon = mission.sec_weapon;
		
		// CalibX and CalibY are saved together by UICalibrate, so only CalibX is checked.
		if(PlayerPrefs.HasKey("CalibX")) // loaded touch device calibration
		{
			calibrate.x = PlayerPrefs.GetFloat("CalibX");
			calibrate.y = PlayerPrefs.GetFloat("CalibY");
		}
		else // first run or default calibration
		{
			calibrate = new Vector2(-0.7071f, -0.7071f);
		}
		player.calibrate = calibrate;
		
		if(PlayerPrefs.HasKey("playerSpec0"))
			playerSpec[0] = PlayerPrefs.GetFloat("playerSpec0");
		
		if(PlayerPrefs.HasKey("playerSpec1"))
			playerSpec[1] = PlayerPrefs.GetFloat("playerSpec1");
		
		if(PlayerPrefs.HasKey("playerSpec2"))
			playerSpec[2] = PlayerPrefs.GetFloat("playerSpec2");
		
		if(PlayerPrefs.HasKey("playerSpec3"))
			playerSpec[3] = PlayerPrefs.GetFloat("playerSpec3");		
		
		// Each saved spec value replaces the inspector default only when its key exists.
		player.InitSpec(playerSpec[0], playerSpec[1], playerSpec[2], playerSpec[3]);
					

		isReplay = PlayerPrefs.GetInt("Replay");
		if(PlayerPrefs.HasKey("volume_music")) // bgm volume in game
			volume_music = PlayerPrefs.GetFloat("volume_music");
		if(PlayerPrefs.HasKey("IGM"))
			IGM = PlayerPrefs.GetInt("IGM"); // inGameMusic
		if(PlayerPrefs.HasKey("RPM"))
			RPM = PlayerPrefs.GetInt("RPM"); // replayMusic
			
		// The camera follows the player using the player's own third-person and first-person
		// offsets, and the mission's home camera settings.
		GameCam.target = player.transform;
		GameCam.ThirdCam = player.ThirdCam;
		GameCam.FPCam = player.FPCam;

		GameCam.homeCam = mission.homeCam;
		GameCam.compCamDir = mission.compCamDir;
		
		ObjInit(0); // prepare for the first objective in the mission
		
		// Same weapon HUD rule as UISwitch: weapons 0 and 4 hide the secondary button and its ammo
		// text, 4 also hides the gun button, 1 shows rocket ammo, and any other weapon shows 1.
		ui_bomb.GetComponent<Image>().sprite = ui_icon[player.sec_weapon];
		
		if(player.sec_weapon == 0 || player.sec_weapon == 4)
		{
			ui_weapon.text = string.Empty;	
			ui_bomb.gameObject.SetActive(false);
			if(player.sec_weapon == 4)
				ui_gun.gameObject.SetActive(false);
		}
		else if(player.sec_weapon == 1)
			ui_weapon.text = player.rocketAmmo.ToString();
		else
			ui_weapon.text = "1";
		
		// Gives the player a one-entry waypoint list at its spawn point.
		player.waypoint = new Transform[1];
		player.waypoint[0] = objectives[0].initTrans;
		
		// Both control canvases stay hidden until Start picks one of them.
		canvasControl.gameObject.SetActive(false); // hide control canvas at menu and briefing
		canvasReplay.gameObject.SetActive(false); // hide reply canvas at menu and briefing
		gameState = 1;
		
		// Resets the time scale and unpauses audio, since a previous scene may have left the game
		// paused.
		Time.timeScale = 1; // just to be safe
		AudioListener.pause = false; // just to be safe
		 
		if(controlMode == 1)
			TouchInit();
	}
	
	/// <summary>
	/// Moves the throttle slider, gun button and gear icon into a right-anchored touch layout with
	/// fixed pixel offsets, then shows the touch stick and hides the calibration panel.
	/// </summary>
	public virtual void TouchInit()
	{
		// as of now, calibration is not in the game
		
		// initiate touch controls' layout
		Vector3 tempScale = ui_throttle.transform.localScale;
		// Scales the throttle to 0.8 in x and y, then anchors it to the right edge as a 120 by 360
		// strip (x from -135 to -15, y from 30 to 390).
		tempScale.x = 0.8f;
		ui_throttle.transform.localScale = tempScale;
		tempScale = ui_throttle.transform.localScale;
		tempScale.y = 0.8f;
		ui_throttle.transform.localScale = tempScale;
		RectTransform throttleRect = ui_throttle.GetComponent<RectTransform>();
		throttleRect.anchorMin = new Vector2(1, throttleRect.anchorMin.y);
		throttleRect.anchorMax = new Vector2(1, throttleRect.anchorMax.y);
		throttleRect.pivot = new Vector2(1, throttleRect.pivot.y);
		throttleRect.offsetMin = new Vector2(-135, throttleRect.offsetMin.y);
		throttleRect.offsetMax = new Vector2(-15, throttleRect.offsetMax.y);
		throttleRect.offsetMin = new Vector2(throttleRect.offsetMin.x, 30);
		throttleRect.offsetMax = new Vector2(throttleRect.offsetMax.x, 390);
		
		RectTransform gunRect = ui_gun.GetComponent<RectTransform>();
		// The gun button becomes a 190 by 190 square to the left of the throttle (x from -325 to
		// -135, y from 142 to 332).
		gunRect.offsetMin = new Vector2(-325, gunRect.offsetMin.y);
		gunRect.offsetMax = new Vector2(-135, gunRect.offsetMax.y);
		gunRect.offsetMin = new Vector2(gunRect.offsetMin.x, 142);
		gunRect.offsetMax = new Vector2(gunRect.offsetMax.x, 332);
		
		ui_gear.rectTransform.anchorMin = new Vector2(1, ui_gear.rectTransform.anchorMin.y);
		ui_gear.rectTransform.anchorMax = new Vector2(1, ui_gear.rectTransform.anchorMax.y);
		ui_gear.rectTransform.offsetMin = new Vector2(-460, ui_gear.rectTransform.offsetMin.y);
		ui_gear.rectTransform.offsetMax = new Vector2(-340, ui_gear.rectTransform.offsetMax.y);
		
		ui_touchStick.gameObject.SetActive(true);
		panelCalib.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Runs after every Awake, so the objects spawned there exist. It starts the session clock and
	/// resets the kill and distance counters.
	/// </summary>
	public virtual void Start()
	{
		GameCam.CameraMode = 0;
		// Replay sessions get the replay canvas and camera mode 2; live sessions get the controls
		// and camera mode 0.
		if(isReplay != 0)
		{
			canvasControl.gameObject.SetActive(false);
			canvasReplay.gameObject.SetActive(true);
			GameCam.UICamMode = 2;
		}
		else
		{
			canvasControl.gameObject.SetActive(true);
			canvasReplay.gameObject.SetActive(false);
			GameCam.UICamMode = 0;
		}
		gameState = 2;
		
		canvasPause.gameObject.SetActive(false);
		canvasResult.gameObject.SetActive(false);
		canvasSurvival.gameObject.SetActive(false);
		canvasDead.gameObject.SetActive(false);
		panelTop.gameObject.SetActive(false);
		// Starts a fade-in from full black: UpdateFade counts fadeCount down from 60 to 0.
		fadeDir = -1;
		fadeCount = 60;
		
		gameStartTime = Time.fixedTime;
		planeKills = 0;
		distance = 0;
		
		// && binds tighter than ||, so music plays when a replay has RPM set to 1, or when a live
		// game has IGM set to 1.
		if(isReplay != 0 && RPM == 1 || isReplay == 0 && IGM == 1)
		{
			BGM.volume = volume_music;
			BGM.loop = true;
			// For example, with missionStarts 7 and three clips in B, clip B[1] plays. With volume
			// 0 the clip is set but never started.
			BGM.clip = B[GameData.gameSave.missionStarts % B.Length];
			if(volume_music > 0)
				BGM.Play();
		}
		
	}
	
	/// <summary>
	/// Runs every rendered frame, including while timeScale is 0, so the HUD, radar, crosshair and
	/// fade keep updating during the pause and result screens.
	/// </summary>
	public virtual void Update()
	{
		frameCount++;
		if(frameCount == 60)
			frameCount = 0;
		
		// F10 saves a screenshot on Windows builds and in the Windows editor. Files are numbered
		// from updatecount with five digits, such as Screenshot00012.png under the persistent data
		// path.
		if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        if (Input.GetKeyDown (KeyCode.F10))
        {
			string name = Application.persistentDataPath+"/capture/Screenshot" + 
			          					string.Format("{0:D5}", updatecount) + 
										".png";
			Application.CaptureScreenshot(name);
			updatecount++;
		}
		
		// Escape pauses only while playing, and not during a type 3 cutscene.
		if(gameState == 2 && objectives[obj_index].type != 3)
		if(Input.GetKeyUp(KeyCode.Escape))
        {
			PauseGame();
		}
		
		// Any marker whose target was destroyed is destroyed here as well, through UpdateHUD and
		// UpdateRadar.
		for(i=0; i<hud_targets.Length; i++)
		{
			UpdateHUD(hud_targets[i], targets[i]);
			UpdateRadar(radar_targets[i], targets[i]);
		}
		// Rotates the radar by the player's yaw, so the radar turns with the aircraft.
		Vector3 tempR = radar.localEulerAngles;
		tempR.z = player.transform.localEulerAngles.y;
		radar.localEulerAngles = tempR;
		
		// ui fade code for transition
		UpdateFade();
		
		// The crosshair marks the point 200 units ahead of the nose. Viewport coordinates are
		// centred and scaled to the canvas: for example, viewPos.x 0.75 on a 1280-wide canvas
		// gives x = 320. In replay or other camera modes it is parked at the centre.
		if(isReplay == 0 && GameCam.CameraMode == 0 && GameCam.UICamMode == 0)
		{
			viewPos = GameCam.GetComponent<Camera>().WorldToViewportPoint(player.transform.position+200*player.transform.forward);
			localPos.x = canvasControl.sizeDelta.x*(viewPos.x-0.5f);
			localPos.y = canvasControl.sizeDelta.y*(viewPos.y-0.5f);
			localPos.z = 0;
			GUI_cross.localPosition = localPos;
		}
		else
		{
			GUI_cross.localPosition = Vector3.zero;
		}
				
		// Refreshes the fuel timer once every 60 frames, only after play has stopped (states 3, 4
		// and 10).
		if(frameCount == 0 && gameState > 2)
			UpdateTime();
	}
	
	/// <summary>
	/// Moves the fade one step per call. Counting down from 60, the alpha goes 59/60, 58/60 and so
	/// on, and the image is hidden when it reaches 0. Counting up stops at 60 with the screen fully
	/// black.
	/// </summary>
	public virtual void UpdateFade()
	{
		if(fadeDir == 0)
			return;
		
		if(fadeDir > 0)
			fadeCount++;
		else
			fadeCount--;
		float x = (float)fadeCount/60;
		Color tempC = fadeImage.color;
		tempC.a = x;
		fadeImage.color = tempC;
		
		if(fadeDir == -1 && fadeCount == 0) // end
		{
			fadeDir = 0;
			fadeImage.gameObject.SetActive(false);
		}
		else if(fadeDir == 1 && fadeCount == 60) // quit game
		{
			fadeDir = 0;
		}
	}
	
	/// <summary>
	/// Picks the closest-aligned live AirR target within 300 units. rmin starts at 1 degree and
	/// drops to each accepted angle, so the last accepted target is the one whose lead point is
	/// nearest the nose direction, and only angles under 1 degree ever lock.
	/// </summary>
	public virtual void UpdateLock()
	{
		Quaternion rotation = new Quaternion();
		float angle = 0;
		float rmin;
		
		
		rmin = 1.0f;
		gunLock = false;
		GUI_cross.GetComponent<Image>().color = Color.white;
		// Skipped entries are those with no object, a tag other than AirR, a dead Target, or a
		// distance of 300 or more. Accepted targets need a Target and a Rigidbody component.
		for(i=0; i<targets.Length; i++)
		{
			if(targets[i] == null)
				continue;
			
			if(targets[i].tag != "AirR")
				continue;
			
			if(targets[i].GetComponent<Target>().isDead)
				continue;
			
			targetDist = (targets[i].position - player.transform.position).magnitude;
			if(targetDist >= 300)
				continue;
			
			// Lead time is distance times 0.001. For example, a target 250 units away moving at
			// 100 units per second gets a lead point 25 units ahead of it.
			leadTime = targetDist * 0.001f; // get lead time w/ distance/present speed of bullet
			leadPos = targets[i].position + leadTime * targets[i].GetComponent<Rigidbody>().velocity; // get lead pos w/ velocity
			rotation = Quaternion.LookRotation(leadPos-player.transform.position, player.transform.up);
			angle = Quaternion.Angle(player.transform.rotation, rotation);
			if(angle >= rmin)
				continue;
			
			gunLock = true;
			lockRotation = rotation;
			rmin = angle;
			// The crosshair is reset to white at the start of each call and turns red only while
			// something is locked.
			GUI_cross.GetComponent<Image>().color = Color.red;
			
		}
	}

	/// <summary>
	/// Runs the HUD info texts, message timers, hit fades and gun lock every fixed step, whatever
	/// the state. Objective logic runs only in gameState 2, and each branch that completes an
	/// objective calls ObjInit with the new obj_index.
	/// </summary>
	public virtual void FixedUpdate() // I use udpate because game algorithm is time dependent
	{						 		// no need for deltatime after all this time due to this attribute
		
		int spawnCount;
		float dist;
		int destroyed;
		int friendlyAlive;
		// A countdown objective shows the remaining time plus one second, in red under 30. For
		// example, timeLimit 60 with 45.3 s elapsed gives m = 15.7, shown as 00:15 in red.
		if(objectives[obj_index].timeLimit > 0)
		{
			float m = objectives[obj_index].timeLimit + 1f - (Time.fixedTime-objectiveStartTime);
			textInfo[3].text = string.Empty;
			if(m >= 30)
				textInfo[1].text = "<color=#FFFFFFC0>" + DisplayTime(m) + "</color>"; 
			else
				textInfo[1].text = "<color=#FF0000C0>" + DisplayTime(m) + "</color>"; 
		}
		else if(gameMode == 10)
		{
			textInfo[1].text = "<color=#FFFFFFC0>" + (wave+1).ToString() + "</color>";
			textInfo[3].text = "<color=#FFFFFFC0>" + planeKills.ToString() + "</color>";
		}
		else if(gameMode == 20)
		{
			textInfo[1].text = "<color=#FFFFFFC0>" + DisplayTime(Time.fixedTime - gameStartTime) + "</color>";
			textInfo[3].text = string.Empty;
		}
		else
		{
			textInfo[1].text = string.Empty;
			textInfo[3].text = string.Empty;
		}
		
		// A new message's text appears on the step where msgCountUp is 1. The text hides at
		// countdown 2 and the box at countdown 1, after which both counters step, so a countdown
		// of N shows the text for about N - 2 steps.
		if(msgCountUp == 1)
			ui_msg.gameObject.SetActive(true);
		
		if(msgCountdown == 1)
			ui_msgbox.gameObject.SetActive(false);
		else if(msgCountdown == 2)
			ui_msg.gameObject.SetActive(false);
		
		if(msgCountdown > 0)
		{
			msgCountdown--;
			msgCountUp++;
		}
		
		UpdateBH();
		
		UpdateLock();
		
		if(gameState == 1)
		{
			
		} //end of case 1
		else if(gameState == 2) // playing game; mission progress
		{
			// loss conditions
			if(player.isDead)
			{
				// The loss checks run in order — player death, mission time limit, objective time
				// limit, altitude ceiling or critical targets — and the first failure ends this
				// step.
				MissionFail(gameText.tarrDynamic[0]);
				return;
			}
			if(mission.timeLimit > 0)
				if(Time.fixedTime - gameStartTime > mission.timeLimit)
				{
					MissionFail(gameText.tarrDynamic[1]);
					return;
				}
			if(objectives[obj_index].timeLimit > 0)
				if(Time.fixedTime - objectiveStartTime > objectives[obj_index].timeLimit)
				{
					MissionFail(gameText.tarrDynamic[1]);
					return;
				}
			// For type 0 objectives, a nonzero initVel.y acts as an altitude ceiling in feet.
			// While such a ceiling is active, critical targets are not checked.
			if(objectives[obj_index].type == 0 && objectives[obj_index].initVel.y != 0)
			{
				textInfo[1].text = "<color=#FF0000C0>" + objectives[obj_index].initVel.y.ToString() + " ft</color>";
				if(player.feet > objectives[obj_index].initVel.y)
				{
					MissionFail(gameText.tarrDynamic[2]);
					return;
				}
			}
			else
			{
				// A critical target fails the mission when its object is gone or its Target is
				// dead. For a dead one, the camera switches to it at its deathCamZ distance first.
				// The mission's failText is used when it is not empty.
				for(i=0; i<mission.criticals.Length; i++)
				{
					if(mission.criticals[i] == null)
					{
						if(mission.failText == string.Empty)
							MissionFail(gameText.tarrDynamic[3]);
						else
							MissionFail(mission.failText);
						return;
					}
					
					if(mission.criticals[i].GetComponent<Target>().isDead)
					{
						GameCam.target = mission.criticals[i].transform;
						GameCam.ThirdCam.z = mission.criticals[i].deathCamZ;
						if(mission.failText == string.Empty)
							MissionFail(gameText.tarrDynamic[3]);
						else
							MissionFail(mission.failText);
						return;
					}
				}
			}
			
			
			// initial control objs
			if(objectives[obj_index].type == 0)
			{
				// A bombR waypoint is re-placed every step 1200 units from initTrans, on the
				// player's side horizontally, so it always lies between the two.
				if(objectives[obj_index].waypoint.tag == "bombR" && objectives[obj_index].initTrans != null)
				{
					dir = player.transform.position - objectives[obj_index].initTrans.position;
					dir.y = 0;
					dir.Normalize();
					objectives[obj_index].waypoint.position = objectives[obj_index].initTrans.position + dir * 1200;
				}
				
				// With enemies, progress is measured from the first enemy to the waypoint;
				// otherwise from the player. The objective ends when that distance is below
				// radius. For example, an enemy 800 units away with radius 1000 finishes it.
				if(objectives[obj_index].enemy.Length > 0)
					dir = objectives[obj_index].enemy[0].position - objectives[obj_index].waypoint.position;
				else
					dir = player.transform.position - objectives[obj_index].waypoint.position;
				
				dist = dir.magnitude * 0.001f;
				
				textInfo[3].text = "<color=#FFFFFFC0>" + dist.ToString("#,##0.0") + " km</color>";
				
				// Turns WP and bombR waypoint objects to face the camera.
				if(objectives[obj_index].waypoint.tag == "WP" || objectives[obj_index].waypoint.tag == "bombR")
					objectives[obj_index].waypoint.LookAt(GameCam.transform, Vector3.up);

				if(dir.magnitude < objectives[obj_index].radius)
				{
					if(objectives[obj_index].waypoint.tag == "WP" || objectives[obj_index].waypoint.tag == "bombR")
						objectives[obj_index].waypoint.gameObject.SetActive(false);
					bossState = 0;
					obj_index++; // jump to next objective
					ObjInit(obj_index);
				}
			} //end of case 0
			else if(objectives[obj_index].type == 1) // destroy all enemies
			{
				// destroyed actually counts enemies that still exist and are alive. The objective
				// ends once that count is at or below gearState; for example, 5 enemies with
				// gearState 1 end when one remains.
				destroyed = 0;
				for(i=0; i<objectives[obj_index].enemy.Length; i++)
				{
					if(objectives[obj_index].enemy[i] == null)
					{
						continue;
					}
					
					if(objectives[obj_index].enemy[i].GetComponent<Target>().isDead)
					{
						continue;
					}
					destroyed++;
				} // for
				
				if(objectives[obj_index].timeLimit > 0)
					textInfo[3].text = "<color=#FF0000C0>" + destroyed.ToString() + "/" + objectives[obj_index].enemy.Length.ToString() + "</color>";
				else
					textInfo[1].text = "<color=#FF0000C0>" + destroyed.ToString() + "/" + objectives[obj_index].enemy.Length.ToString() + "</color>";
				
				// With gearState 0, every enemy must be dead or gone.
				if(destroyed <= objectives[obj_index].gearState)
				{
					obj_index++; // jump to next objective
					ObjInit(obj_index);
				}
 			} // end of case 1
			else if(objectives[obj_index].type == 2) // protect all friendly, destroy all enemies
			{
				// Fails when fewer than gearState friendlies are alive, using msgs[1] as the
				// reason if there is one. Otherwise it ends once no enemy is alive.
				friendlyAlive = 0;
				for(i=0; i<objectives[obj_index].friendly.Length; i++)
				{
					if(objectives[obj_index].friendly[i] == null)
					{
						continue;
					}
					
					if(objectives[obj_index].friendly[i].GetComponent<Target>().isDead)
					{
						continue;
					}
					friendlyAlive++;
				} // for
				
				if(friendlyAlive < objectives[obj_index].gearState)
				{
					if(objectives[obj_index].msgs.Length > 1)
						MissionFail(objectives[obj_index].msgs[1]);
					else
						MissionFail(gameText.tarrDynamic[3]);
					return;
				}

				destroyed = 0;
				for(i=0; i<objectives[obj_index].enemy.Length; i++)
				{
					if(objectives[obj_index].enemy[i] == null)
					{
						continue;
					}
					
					if(objectives[obj_index].enemy[i].GetComponent<Target>().isDead)
					{
						continue;
					}
					destroyed++;
				} // for
				
				textInfo[1].text = "<color=#00FF00C0>" + friendlyAlive.ToString() + "/" + objectives[obj_index].friendly.Length.ToString() + "</color>";
				textInfo[3].text = "<color=#FF0000C0>" + destroyed.ToString() + "/" + objectives[obj_index].enemy.Length.ToString() + "</color>";
				if(destroyed == 0)
				{
					obj_index++; // jump to next objective
					ObjInit(obj_index);
				}
			} // end of case 2
			else if(objectives[obj_index].type == 11) // kill boss
			{
				// With bossState 1, it ends when no entry of the enemy list is alive and resets
				// bossState. With bossState 2, it waits on the friendly list instead and leaves
				// bossState unchanged.
				if(bossState == 1)
				{
					spawnCount = 1;
					for(i=0; i<objectives[obj_index].enemy.Length; i++)
					{
						if(objectives[obj_index].enemy[i] == null)
						{
							continue;
						}
						
						if(objectives[obj_index].enemy[i].GetComponent<Target>().isDead)
						{
							continue;
						}
						spawnCount = 0;
						break;
					}
					
					if(spawnCount == 1)
					{
						bossState = 0;
						obj_index++; // jump to next objective
						ObjInit(obj_index);
					}
				}
				else if(bossState == 2) // end if all boss minions are destroyed
				{
					spawnCount = 1;
					for(i=0; i<objectives[obj_index].friendly.Length; i++)
					{
						if(objectives[obj_index].friendly[i] == null)
						{
							continue;
						}
						
						if(objectives[obj_index].friendly[i].GetComponent<Target>().isDead)
						{
							continue;
						}
						spawnCount = 0;
						break;
					}
					
					if(spawnCount == 1)
					{
						obj_index++; // jump to next objective
						ObjInit(obj_index);
					}
				}
			} // end of case 11
			else if(objectives[obj_index].type == 3) // cinescene
			{
				// make changes b4 the actual message pops up and track the aircraft
				if(msgCountdown == 1)
				{
					// One step before the cutscene's countdown runs out, control goes back to the
					// player: the camera follows the plane, the letterbox hides and the right
					// canvas returns.
					GameCam.CameraMode = 0;
					GameCam.target = player.transform;
					GameCam.CamSet = false;
					
					if(isReplay == 0)
						canvasControl.gameObject.SetActive(true);
					else
						canvasReplay.gameObject.SetActive(true);
					ui_letterH.gameObject.SetActive(false);
					ui_letterL.gameObject.SetActive(false);
					
					// gearState 1 or 2 means ObjInit hid the player for this cutscene. The plane
					// is reactivated with a forward velocity of knots/1.94 (200 knots gives about
					// 103) and the gun flags cleared. The gear is then snapped to its current
					// target state.
					if(objectives[obj_index].gearState == 1 || objectives[obj_index].gearState == 2)
					{
						player.gameObject.SetActive(true);
						player.GetComponent<Rigidbody>().velocity = player.knots/1.94f*player.transform.forward;
						player.EAudio.Play();
						player.gunOn = false;
						player.gunOnTouch = false;
						player.gunOnPC = false;
						if(player.gearState == 1 || player.gearState == -1) // gear up or being up
						{
							player.SetGearUp();
						}
						else // gear down or being down
						{
							player.SetGearDown();
						}
					}
					
					obj_index++; // jump to next objective
					ObjInit(obj_index);
				}
			} // end of case 3
			else if(objectives[obj_index].type == 13) // cinescene
			{
				// make changes b4 the actual message pops up and track the aircraft
				if(msgCountdown == 1)
				{
					// Same hand-back as type 3, but it also restores the player's third-person
					// offset and resets the camera's target counter, since type 13 set both to
					// follow another aircraft.
					GameCam.CameraMode = 0;
					GameCam.target = player.transform;
					GameCam.ThirdCam = player.ThirdCam;
					GameCam.CamSet = false;
					GameCam.TargetCamCount = 0;
					
					if(isReplay == 0)
						canvasControl.gameObject.SetActive(true);
					else
						canvasReplay.gameObject.SetActive(true);
					ui_letterH.gameObject.SetActive(false);
					ui_letterL.gameObject.SetActive(false);
					
					obj_index++; // jump to next objective
					ObjInit(obj_index);
				}
			} // end of case 13
			else if(objectives[obj_index].type == 4) // messages
			{
				// Each time the countdown reaches 1, the next entry of msgs is shown and the
				// countdown restarts from the objective's countdown value. Empty entries hide the
				// box, acting as a pause. After the last entry the objective ends.
				if(msgCountdown == 1)
				{
					if(msg_i >= objectives[obj_index].msgs.Length)
					{
						ui_msgbox.gameObject.SetActive(false);
						obj_index++; // jump to next objective
						ObjInit(obj_index);
					}
					else
					{
						// Entries store line breaks as the two characters backslash and n, which
						// are turned into real newlines here.
						ui_msg.text = objectives[obj_index].msgs[msg_i].Replace("\\n", "\n");
						if(objectives[obj_index].msgs[msg_i] != string.Empty)
						{
							if(isReplay == 0)
							{
								ui_msgbox.gameObject.SetActive(true);
								sndDialog.Play();
							}
						}
						else
						{
							ui_msgbox.gameObject.SetActive(false);
						}
					}
					
					// After an advance, obj_index already points to the new objective, so this
					// reloads the same countdown ObjInit just set.
					msgCountdown = objectives[obj_index].countdown;
					msgCountUp = 1;
					msg_i++;
				
				}
			} // end of case 4
			else if(objectives[obj_index].type == 5) // begin invincibility/safe during countdown
			{
				// Waits for the countdown to reach 0.
				if(msgCountdown == 0)
				{
					obj_index++; // jump to next objective
					ObjInit(obj_index);
				}
			} // end of case 5
			else if(objectives[obj_index].type == 6) // next survival wave
			{
				// When every spawned wave plane is dead or gone, wave goes up and obj_index steps
				// back one. This relies on a type 7 objective sitting just before the type 6,
				// since that one spawns the next wave.
				spawnCount = 1;
				for(i=0; i<objectives[obj_index].enemy.Length; i++)
				{
					if(objectives[obj_index].enemy[i] == null)
					{
						continue;
					}
					
					if(objectives[obj_index].enemy[i].GetComponent<Target>().isDead)
					{
						continue;
					}
					spawnCount = 0;
					break;
				}
				
				if(spawnCount == 1)
				{
					wave++;
					if(wave < survivalWaves.Length)
					{
						waveClamp = wave;
					}
					else
					{
						int firstRepeat = survivalWaves.Length - mission.waveRepeat;
						waveClamp = (wave - firstRepeat) % mission.waveRepeat + firstRepeat;
					}
					obj_index--;
					ObjInit(obj_index);
				}
			} // end of case 6
			else if(objectives[obj_index].type == 7) // next survival wave messages
			{
				// Wave message text changes as the countdown passes 120, 90, 60 and 30, then the
				// objective ends at 0. The wave number shown is wave + 1.
				if(msgCountdown == 120)
					ui_msg.text = gameText.tarrDynamic[4] + (wave+1).ToString() + gameText.tarrDynamic[6];
				else if(msgCountdown == 90)
					ui_msg.text = gameText.tarrDynamic[4] + (wave+1).ToString() + gameText.tarrDynamic[7];
				else if(msgCountdown == 60)
					ui_msg.text = gameText.tarrDynamic[4] + (wave+1).ToString() + gameText.tarrDynamic[8];
				else if(msgCountdown == 30)
					ui_msg.text = gameText.tarrDynamic[4] + (wave+1).ToString() + gameText.tarrDynamic[9];
				else if(msgCountdown == 0)
				{
					obj_index++;
					ObjInit(obj_index);
				}
			} // end of case 7
			else if(objectives[obj_index].type == 8)
			{			
				
			} // end of case 8
			else if(objectives[obj_index].type == 9) // destroy enemy after they reach points
			{
				// Waits for the countdown to reach 0 while ObjInit's AI states play out.
				if(msgCountdown == 0)
				{
					obj_index++; // jump to next objective
					ObjInit(obj_index);
				}
			} // end of case 9
			else if(objectives[obj_index].type == 10) // landing
			{
				// Ends when the player is inside radius of the waypoint and slower than 1 knot.
				dir = player.transform.position - objectives[obj_index].waypoint.position;
				dist = dir.magnitude * 0.001f;
				
				textInfo[3].text = "<color=#FFFFFFC0>" + dist.ToString("#,##0.0") + " km</color>";
				
				if(dir.magnitude < objectives[obj_index].radius && player.knots < 1)
				{
					obj_index++; // jump to next objective
					ObjInit(obj_index);
				}	
			} // endt of int case 10
			else if(objectives[obj_index].type == 20)
			{
				// When the countdown ends, the enemies are hidden again in live play, to be
				// brought back by a later objective.
				if(msgCountdown == 0)
				{
					if(isReplay == 0) // reset boss to initial state
					{
						for(i=0; i<objectives[obj_index].enemy.Length; i++)
						{
							objectives[obj_index].enemy[i].gameObject.SetActive(false);
						}
					}
					obj_index++; // jump to next objective
					ObjInit(obj_index);
				}
			}
			else if(objectives[obj_index].type == 100) // start point, does nothing
			{
				// Waits for the countdown to reach 0.
				if(msgCountdown == 0)
				{
					obj_index++; // jump to next objective
					ObjInit(obj_index);
				}
			} // end of int case 100
			else if(objectives[obj_index].type == 101) // finished mission
			{
			}
			
			
			
		} // end of case 2
		else if(gameState == 3) // ending animation timer
		{
			// resultCount starts at 90 in ObjInit type 101. The result panel and its sound appear
			// on the step when it reaches 1, about 89 fixed steps after the mission ended.
			if(resultCount > 0)
			{
				if(resultCount == 1)
				{
					ui_result.gameObject.SetActive(true);
					sndDialog.Play();
				}
				resultCount--;
			}
		}
		else if(gameState == 4) // fail/failed
		{
		} // end of case 4
		else if(gameState == 10) // surrender/Pause
		{
		}
		
		
		// game state independent event
		
		frame_i++;
	}
	
	/// <summary>
	/// Fails the mission with gameText entry 35 as the reason.
	/// </summary>
	public virtual void MissionFailOut()
	{
		MissionFail(gameText.tarrDynamic[35]);
	}
	
	/// <summary>
	/// Moves to gameState 4, shows the fail or wave-mode results, switches the camera to cine mode
	/// 2 and plays the fail music. In live play it also saves play time, the fail and death counts,
	/// and the wave-mode funds and records.
	/// </summary>
	public virtual void MissionFail(string msg)
	{
		// objectives[0].initTrans is reused as a marker at the player's position, raised to at
		// least 1000 in y and given a z scale of 100. ObjInit type 101 does the same.
		objectives[0].initTrans.position = player.transform.position;
		if(objectives[0].initTrans.position.y < 1000f)
		{
			Vector3 tempP = objectives[0].initTrans.position;
			tempP.y = 1000;
			objectives[0].initTrans.position = tempP;
		}
		
		Vector3 tempS = objectives[0].initTrans.localScale;
		tempS.z = 100;
		objectives[0].initTrans.localScale = tempS;
		
		UpdateTime();
		
		gameState = 4;
		
		gameEndTime = (Time.fixedTime - gameStartTime);
		
		ui_reason.text = msg;
		
		canvasControl.gameObject.SetActive(false);
		canvasReplay.gameObject.SetActive(false);
		long funds = 0;
		if(gameMode == 10)
		{
			// Funds are kills to the power 1.3, truncated, times 400, capped at 128000. For
			// example, 10 kills give 19 × 400 = 7600; the cap is reached at 85 kills (322 × 400).
			funds = (long)Mathf.Pow(planeKills, 1.3f);
			funds = (long)Mathf.Clamp(funds * 400, 0, 128000);
			
			canvasSurvival.gameObject.SetActive(true);
			// The 00: prefix pads the minutes:seconds string to three fields.
			textSuvivalTime.text = "00:" + DisplayTime(gameEndTime);
			textSuvivalWaves.text = wave.ToString("#,##0");
			textSuvivalKills.text = planeKills.ToString("#,##0");
			textSuvivalReward.text = funds.ToString("#,##0");
		}
		else
		{
			canvasDead.gameObject.SetActive(true);
			if(gameMode == 20)
				textFail.gameObject.SetActive(false);
			else
				textFail.gameObject.SetActive(true);
		}
		
		panelTop.gameObject.SetActive(true);
		
		ui_msgbox.gameObject.SetActive(false);
		
		GameCam.CameraMode = 1;
		GameCam.CineCamMode = 2;
		GameCam.CamSet = false;
		
		BGM.volume = 0.75f;
		BGM.loop = false;
		BGM.clip = C[1];
		BGM.Play();

		// Campaign modes count a fail; mode 10 banks the funds and updates its best and total
		// waves and kills. A death is counted only when the player actually died, not on timeouts.
		if(isReplay == 0)
		{
			GameData.gameSave.totalPlayTime += gameEndTime;
			if(gameMode < 10)
				GameData.gameSave.missionFails += 1;
			if(gameMode == 10)
			{
				GameData.gameSave.funds += funds;
				GameData.gameSave.totalFundsEarned += funds;
				if(wave > GameData.gameSave.maxSurvivalWaves)
					GameData.gameSave.maxSurvivalWaves = wave;
				if(planeKills > GameData.gameSave.maxSurvivalKills)
					GameData.gameSave.maxSurvivalKills = planeKills;
				GameData.gameSave.totalSurvivalWaves += wave;
				GameData.gameSave.totalSurvivalKills += planeKills;
			}
			if(player.isDead)
				GameData.gameSave.totalDeath += 1;
			GameData.SaveGame();
		}
	}
	
	/// <summary>
	/// Refreshes speed, altitude and the health bar each GUI pass. The bar's x scale is
	/// blood/fullblood; for example, 30 of 120 gives 0.25.
	/// </summary>
	public virtual void OnGUI()
	{
			ui_speed.text = player.knots.ToString();
			ui_alt.text = player.feet.ToString();
			
			float x = 1.0f*player.blood/player.fullblood;
			Vector3 tempL = ui_blood.localScale;
			tempL.x = x;
			ui_blood.localScale = tempL;
			
			// The stall warning shows above height 4 under 60 knots and hides below height 4 or
			// above 70 knots. Between 60 and 70 knots it keeps its last state, so it does not
			// flicker.
			if(player.height > 4 && player.knots < 60 && !ui_stall.gameObject.activeSelf)
				ui_stall.gameObject.SetActive(true);
			else if(player.height < 4 || player.knots > 70)
			if(ui_stall.gameObject.activeSelf)
				ui_stall.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Steps the camera mode on each press: 0 and 1 in live play, 0 to 3 in replay. The crosshair
	/// is visible in mode 1, and in mode 0 during live play.
	/// </summary>
	public virtual void UICamera()
	{
		GameCam.CamSet = false;
		GameCam.UICamMode++;
		if(isReplay == 0 && GameCam.UICamMode == 2)
			GameCam.UICamMode = 0;
		else if(isReplay != 0 && GameCam.UICamMode == 4)
			GameCam.UICamMode = 0;
		
		if(GameCam.UICamMode == 1)
			GUI_cross.GetComponent<Image>().enabled = true;
		else if(isReplay == 0 && GameCam.UICamMode == 0)
			GUI_cross.GetComponent<Image>().enabled = true;
		else
			GUI_cross.GetComponent<Image>().enabled = false;
	}

	public virtual void UIThrottle(float throttle)
	{
	}

	/// <summary>
	/// Cycles the secondary weapon 0, 1, 2, 3, 4, then back to 0, and applies the same button rules
	/// as Awake.
	/// </summary>
	public virtual void UISwitch()
	{
		if(player.sec_weapon == 4)
			player.sec_weapon = 0;
		else
			player.sec_weapon++;
		
		ui_bomb.GetComponent<Image>().sprite = ui_icon[player.sec_weapon];
		ui_gun.gameObject.SetActive(true);
		ui_bomb.gameObject.SetActive(true);
		
		if(player.sec_weapon == 0 || player.sec_weapon == 4)
		{
			ui_weapon.text = string.Empty;	
			ui_bomb.gameObject.SetActive(false);
			if(player.sec_weapon == 4)
				ui_gun.gameObject.SetActive(false);
		}
		else if(player.sec_weapon == 1)
			ui_weapon.text = player.rocketAmmo.ToString();
		else
			ui_weapon.text = "1";
		
		// The bomb-site mark shows only for weapon 3 in live play, when the first enemy of a type
		// 1 or 11 objective exists and is not tagged AirR.
		if(objectives[obj_index].enemy.Length > 0 && objectives[obj_index].enemy[0] != null)
		{
			if(player.sec_weapon == 3 && isReplay == 0 && objectives[obj_index].enemy[0].tag != "AirR" && (objectives[obj_index].type == 1 || objectives[obj_index].type == 11))
				mark.gameObject.SetActive(true);
			else
				mark.gameObject.SetActive(false);
		}
		else
			mark.gameObject.SetActive(false);
		
		
	}

	/// <summary>
	/// Sets the player's touch gun flag while the button is held; UIGunUp clears it.
	/// </summary>
	public virtual void UIGunDown()
	{
		player.gunOnTouch = true;
	}

	public virtual void UIGunUp()
	{
		player.gunOnTouch = false;
	}
	
	/// <summary>
	/// Raises one-shot request flags on the player; the player reacts to them.
	/// </summary>
	public virtual void UIBomb()
	{
		player.bombdrop = true;
	}

	public virtual void UIGear()
	{
		player.gearMove = true;
	}
	
	/// <summary>
	/// Takes the device's current tilt as neutral, saves it under CalibX and CalibY, and resumes
	/// the game.
	/// </summary>
	public virtual void UICalibrate()
	{
		calibrate.x = Input.acceleration.y;
		calibrate.y = Input.acceleration.z;
		PlayerPrefs.SetFloat("CalibX", calibrate.x);
		PlayerPrefs.SetFloat("CalibY", calibrate.y);
		player.calibrate = calibrate;
		ResumeGame();
	}
	
	/// <summary>
	/// Leaves for scene 1 under full black. It sets MenuID for the menu page matching the mode and
	/// saves the session distance before reporting achievements.
	/// </summary>
	public virtual void UIFinish()
	{
		PlayerPrefs.SetInt("Replay", 0);
		Color tempC = fadeImage.color;
		tempC.a = 1;
		fadeImage.color = tempC;
		fadeImage.gameObject.SetActive(true);
		
		if(jsInterface)
			jsInterface.jsHideBanner();

		if(jsInterface)
			jsInterface.jsShowInterstitial();
		
		if(gameMode < 10)
			PlayerPrefs.SetInt("MenuID", 10); // go to campaign list
		else if(gameMode == 10)
			PlayerPrefs.SetInt("MenuID", 2); // go to survival page
		else if(gameMode == 20)
			PlayerPrefs.SetInt("MenuID", 3); // go to scene page
		
		// Only live distance is added; it is converted to km by dividing by 30000.
		if(isReplay == 0)
			GameData.gameSave.totalDistance += (distance/30000f);
		distance = 0;
		
		GameData.SaveGame();
		
		AchievementLeaderboard();
		
		SceneManager.LoadScene(1);
	
	}

	/// <summary>
	/// Saves the live flight's replay, then sets Replay to 1 and reloads scene 2 in replay mode.
	/// Watching a replay again does not save over it.
	/// </summary>
	public virtual void UIReplay()
	{
		if(isReplay == 0)
			player.SaveReplay();
		
		PlayerPrefs.SetInt("Replay", 1);
		Color tempC = fadeImage.color;
		tempC.a = 1;
		fadeImage.color = tempC;
		fadeImage.gameObject.SetActive(true);
		
		if(jsInterface)
			jsInterface.jsHideBanner();
		
		if(jsInterface)
			jsInterface.jsShowInterstitial();
		
		if(isReplay == 0)
			GameData.gameSave.totalDistance += (distance/30000f);
		distance = 0;
		
		GameData.SaveGame();
		
		AchievementLeaderboard();
		
		// Scene 2 is the same build index UIRetry loads.
		SceneManager.LoadScene(2);
	}
	
	/// <summary>
	/// Retrying costs fuelcost fuel. Without enough, it opens the out-of-fuel dialog and stays on
	/// the result screen; otherwise it takes the fuel, saves, and reloads scene 2 as a live
	/// session.
	/// </summary>
	public virtual void UIRetry()
	{
		if(GameData.gameSave.fuel >= fuelcost)
		{
			GameData.gameSave.fuel -= fuelcost;
		}
		else
		{
			dialogTitle.text = gameText.tarrDynamic[10];
			dialogDesc.text = gameText.tarrDynamic[11] + fuelcost.ToString("#,##0") + gameText.tarrDynamic[12];
			if(jsInterface)
				jsInterface.jsHideBanner();
			UpdateTime();
			dialog.gameObject.SetActive(true);
			panelTop.gameObject.SetActive(true);
			DialogButton(4);
			
			return;
		}
		
		if(isReplay == 0)
			GameData.gameSave.totalDistance += (distance/30000f);
		distance = 0;
		GameData.SaveGame();
		

		// Restores the time scale in case retry was pressed from the pause menu.
		Time.timeScale = 1;
				
		PlayerPrefs.SetInt("Replay", 0);
		Color tempC = fadeImage.color;
		tempC.a = 1;
		fadeImage.color = tempC;
		fadeImage.gameObject.SetActive(true);
		
		if(jsInterface)
			jsInterface.jsHideBanner();
		
		if(jsInterface)
			jsInterface.jsShowInterstitial();
				
		AchievementLeaderboard();
		
		SceneManager.LoadScene(2);
	}

	/// <summary>
	/// Hides all three dialog buttons, then shows the set for the case: 4 shows the refill button
	/// with the timer, or the full-fuel button when already at maxFuel; 6 shows only OK.
	/// </summary>
	public virtual void DialogButton(int dial)
	{
		buttonDialFuel.gameObject.SetActive(false);
		buttonDialFuelFull.gameObject.SetActive(false);
		buttonDialOK.gameObject.SetActive(false);
		
		if(dial == 4) // out of fuel
		{
			if(jsInterface)
				jsInterface.jsHideBanner();
			
			if(GameData.gameSave.fuel == GameData.maxFuel)
			{
				dialogDesc.text =gameText.tarrDynamic[14];
				textTime.gameObject.SetActive(false);
				buttonDialFuelFull.gameObject.SetActive(true);
			}
			else
			{
				textTime.gameObject.SetActive(true);
				buttonDialFuel.gameObject.SetActive(true);
			}
		}
		else if(dial == 6) // out of gems
		{
			buttonDialOK.gameObject.SetActive(true);
		}
	}
	
	public virtual void InitHUD()
	{
		// Destroys the previous objective's markers before rebuilding all three arrays at the new
		// objective's target count.
		for(i=0; i<hud_targets.Length; i++)
		{
			if(hud_targets[i]!=null)
				Destroy(hud_targets[i].gameObject);
			if(radar_targets[i]!=null)
				Destroy(radar_targets[i].gameObject);
		}
		
		targets = new Transform[objectives[obj_index].targets.Length];
		hud_targets = new Transform[objectives[obj_index].targets.Length];
		radar_targets = new Transform[objectives[obj_index].targets.Length];
		
		for(i=0; i<objectives[obj_index].targets.Length; i++)
		{
			// Null targets leave null slots in all three arrays. UpdateHUD and UpdateRadar return
			// at once for null markers.
			if(objectives[obj_index].targets[i] == null)
			{
				continue;
			}
			
			targets[i] = objectives[obj_index].targets[i];
			
			hud_targets[i] = Instantiate(hud_target_pb);
			hud_targets[i].SetParent(canvasControl.transform, false);
			
			radar_targets[i] = Instantiate(radar_target_pb);
			radar_targets[i].SetParent(radar, false);
			
			// Child 2 of the marker prefab is the lead indicator and is removed from non-AirR
			// markers. Children 0 and 1 are the health bar halves, which waypoints, landing zones
			// and bomb sites turn off.
			if(targets[i].tag != "AirR")
				Destroy(hud_targets[i].transform.GetChild(2).gameObject);
			
			// Colour and radar sprite follow the tag: names ending in R are red, G green and W
			// yellow. Landing zones are green, waypoints yellow and bomb sites red. Radar sprites
			// 2, 3 and 4 are used for Air, Ship and Dot, and 0 for WP and bombR. Other tags keep
			// the prefab's look.
			if(targets[i].tag == "WP")
			{
				hud_targets[i].GetComponent<Image>().color = Color.yellow;
				hud_targets[i].transform.GetChild(0).gameObject.SetActive(false);
				hud_targets[i].transform.GetChild(1).gameObject.SetActive(false);
				
				radar_targets[i].GetComponent<Image>().color = Color.yellow;
				radar_targets[i].GetComponent<Image>().sprite = radar_sprites[0];
			}
			else if(targets[i].tag == "Land")
			{
				hud_targets[i].GetComponent<Image>().color = new Color(0.25f, 1, 0.25f, .66f);
				hud_targets[i].transform.GetChild(0).gameObject.SetActive(false);
				hud_targets[i].transform.GetChild(1).gameObject.SetActive(false);
				
				radar_targets[i].GetComponent<Image>().color = new Color(0, 1, 0, 1);
				radar_targets[i].GetComponent<Image>().sprite = radar_sprites[1];
			}
			
			else if(targets[i].tag == "AirR")
			{
				hud_targets[i].GetComponent<Image>().color = new Color(1, 0.25f, 0.25f, 0.66f);
				hud_targets[i].transform.GetChild(1).GetComponent<Image>().color = new Color(1, 0.25f, 0.25f, 0.66f);
				hud_targets[i].transform.GetChild(2).GetComponent<Image>().color = new Color(1, 0.25f, 0.25f, 0.66f);
				
				radar_targets[i].GetComponent<Image>().color = new Color(1, 0, 0, 1);
				radar_targets[i].GetComponent<Image>().sprite = radar_sprites[2];
			}
			else if(targets[i].tag == "ShipR")
			{
				hud_targets[i].GetComponent<Image>().color = new Color(1, 0.25f, 0.25f, 0.66f);
				hud_targets[i].transform.GetChild(1).GetComponent<Image>().color = new Color(1, 0.25f, 0.25f, 0.66f);
				
				radar_targets[i].GetComponent<Image>().color = new Color(1, 0, 0, 1);
				radar_targets[i].GetComponent<Image>().sprite = radar_sprites[3];
				
			}
			else if(targets[i].tag == "DotR")
			{
				hud_targets[i].GetComponent<Image>().color = new Color(1, 0.25f, 0.25f, 0.66f);
				hud_targets[i].transform.GetChild(1).GetComponent<Image>().color = new Color(1, 0.25f, 0.25f, 0.66f);
				
				radar_targets[i].GetComponent<Image>().color = new Color(1, 0, 0, 1);
				radar_targets[i].GetComponent<Image>().sprite = radar_sprites[4];
			}
			
			else if(targets[i].tag == "AirG")
			{
				hud_targets[i].GetComponent<Image>().color = new Color(0.25f, 1, 0.25f, 0.66f);
				hud_targets[i].transform.GetChild(1).GetComponent<Image>().color = new Color(0.25f, 1, 0.25f, 0.66f);
				
				radar_targets[i].GetComponent<Image>().color = new Color(0, 1, 0, 1);
				radar_targets[i].GetComponent<Image>().sprite = radar_sprites[2];
				
			}
			else if(targets[i].tag == "ShipG")
			{
				hud_targets[i].GetComponent<Image>().color = new Color(0.25f, 1, 0.25f, 0.66f);
				hud_targets[i].transform.GetChild(1).GetComponent<Image>().color = new Color(0.25f, 1, 0.25f, 0.66f);
				
				radar_targets[i].GetComponent<Image>().color = new Color(0, 1, 0, 1);
				radar_targets[i].GetComponent<Image>().sprite = radar_sprites[3];
				
			}
			else if(targets[i].tag == "DotG")
			{
				hud_targets[i].GetComponent<Image>().color = new Color(0.25f, 1, 0.25f, 0.66f);
				hud_targets[i].transform.GetChild(1).GetComponent<Image>().color = new Color(0.25f, 1, 0.25f, 0.66f);
				
				radar_targets[i].GetComponent<Image>().color = new Color(0, 1, 0, 1);
				radar_targets[i].GetComponent<Image>().sprite = radar_sprites[4];
			}
			
			else if(targets[i].tag == "bombR")
			{
				hud_targets[i].GetComponent<Image>().color = new Color(1, 0, 0, 0.66f);
				hud_targets[i].transform.GetChild(0).gameObject.SetActive(false);
				hud_targets[i].transform.GetChild(1).gameObject.SetActive(false);
				
				radar_targets[i].GetComponent<Image>().color = new Color(1, 0, 0, 1);
				radar_targets[i].GetComponent<Image>().sprite = radar_sprites[0];
				
			}
			else if(targets[i].tag == "ShipW")
			{
				hud_targets[i].GetComponent<Image>().color = Color.yellow;
				hud_targets[i].transform.GetChild(1).GetComponent<Image>().color = Color.yellow;

				radar_targets[i].GetComponent<Image>().color = Color.yellow;
				radar_targets[i].GetComponent<Image>().sprite = radar_sprites[3];
				
			}
			else if(targets[i].tag == "DotW")
			{
				hud_targets[i].GetComponent<Image>().color = Color.yellow;
				hud_targets[i].transform.GetChild(1).GetComponent<Image>().color = Color.yellow;

				radar_targets[i].GetComponent<Image>().color = Color.yellow;
				radar_targets[i].GetComponent<Image>().sprite = radar_sprites[4];
			}
		}
	}

	// Every time the current objective is changed, certain programs should run or initialize
	public virtual void ObjInit(int index)
	{
		// Sets up objectives[index] — info labels, message, weapon mark and the per-type spawning,
		// camera and fade — then rebuilds the HUD for its targets. When timeLimit is -1 it copies
		// the previous limit and keeps objectiveStartTime, so one clock runs across both;
		// otherwise the clock restarts.
		Airplane objAI;
		long reward;
		long bonus;
		int j;
		
		Vector3 tmpOffset;
		
		// clear the info text
		if(objectives[index].timeLimit == -1)
			objectives[index].timeLimit = objectives[index-1].timeLimit;
		else
			objectiveStartTime = Time.fixedTime;
		
		// Sets the left-hand labels for the info texts FixedUpdate fills: a timer when limited,
		// wave and kills in mode 10, elapsed time in mode 20, and blanks otherwise.
		if(objectives[index].timeLimit > 0)
		{
			textInfo[0].text = gameText.tarrDynamic[16];
			textInfo[2].text = string.Empty;
		}
		else if(gameMode == 10)
		{
			textInfo[0].text = gameText.tarrDynamic[17];
			textInfo[2].text = gameText.tarrDynamic[18];
		}
		else if(gameMode == 20)
		{
			textInfo[0].text = gameText.tarrDynamic[19];
			textInfo[2].text = string.Empty;
		}
		else
		{
			textInfo[0].text = string.Empty;
			textInfo[2].text = string.Empty;
		}
		// clear message countdown
		msgCountdown = objectives[index].countdown;
		// The message text is shown on the first FixedUpdate after this.
		msgCountUp = 1;
		
		// should msg be empty, let's not bother
		// message will be updated whoever uses msgbox later, eg. cinecam
		if(objectives[index].type == 3) // cine
			ui_msgCine.text = objectives[index].texts.Replace("\\n", "\n");
		else if(objectives[index].texts != string.Empty)
		{
			// Type 3 puts its text in the cinema caption instead. Other types open the message box
			// with a sound only when the text is not empty and this is not a replay.
			ui_msg.text = objectives[index].texts.Replace("\\n", "\n");
			
			if(isReplay == 0)
			{
				ui_msgbox.gameObject.SetActive(true);
				sndDialog.Play();
			}
		}
		
		// mark for bombing run
		if(objectives[index].enemy.Length > 0 && objectives[index].enemy[0] != null)
		{
			// Same bomb-site mark rule as UISwitch, applied to the new objective.
			if(player.sec_weapon == 3 && isReplay == 0 && objectives[index].enemy[0].tag != "AirR" && (objectives[index].type == 1 || objectives[index].type == 11))
				mark.gameObject.SetActive(true);
			else
				mark.gameObject.SetActive(false);
		}
		else
			mark.gameObject.SetActive(false);
		
		// Shows the waypoint and sets the objective caption from msgs[0], or a default text.
		// gearState 1 also sets bossState to 1.
		if(objectives[index].type == 0) // initial control
		{
			textInfo[2].text = gameText.tarrDynamic[20];
			if(objectives[index].initVel.y != 0)
				textInfo[0].text = gameText.tarrDynamic[21];
			
			if(objectives[index].msgs.Length>0)
				textObjective.text = objectives[index].msgs[0];
			else
				textObjective.text = gameText.tarrDynamic[24];
			
			objectives[index].waypoint.gameObject.SetActive(true);
			
			if(objectives[index].gearState == 1) // pretty long haul
				bossState = 1;
			
			
		} //end of case 0
		else if(objectives[index].type == 1) // destroy all enemies
		{
			// The enemy count goes under the timer label when there is a time limit, or in the
			// main slot otherwise.
			if(objectives[index].timeLimit > 0)
				textInfo[2].text = gameText.tarrDynamic[22];
			else
				textInfo[0].text = gameText.tarrDynamic[22];
			
			if(objectives[index].msgs.Length>0)
				textObjective.text = objectives[index].msgs[0];
			else
				textObjective.text = gameText.tarrDynamic[25];
			
			// init enemies
			for(i=0; i<objectives[index].enemy.Length; i++)
			{
				// Only inactive enemies are touched; active ones keep their state. The else
				// belongs to the Airplane check, so inactive non-airplanes are activated without a
				// spec reset.
				if(objectives[index].enemy[i] != null)
				if(!objectives[index].enemy[i].gameObject.activeSelf)
				if(objectives[index].enemy[i].GetComponent(typeof(Airplane)) != null)
				{
					objectives[index].enemy[i].GetComponent<Airplane>().InitSpec();
					objectives[index].enemy[i].gameObject.SetActive(true);
				}
				else
				{
					objectives[index].enemy[i].gameObject.SetActive(true);
				}
			}
			
			// reset target aircraft to wingmen
			for(i=0; i<objectives[index].friendly.Length; i++)
			{
				// Wingmen with no target are pointed at the player and set to AI state 3.
				if(objectives[index].friendly[i].GetComponent<Airplane>().enemy == null)
					objectives[index].friendly[i].GetComponent<Airplane>().enemy = player.transform;
				objectives[index].friendly[i].GetComponent<Airplane>().ai_state = 3;
			} // for
			
			for(i=0; i<objectives[index].targets.Length; i++)
			{
				if(objectives[index].targets[i] != null)
					objectives[index].targets[i].gameObject.SetActive(true); // activate enemies on demand
			}
		} // end of case 1
		else if(objectives[index].type == 2) // protect all friendly, destroy all enemies
		{
			// Every enemy and friendly is re-specced and activated. The enemy loop has no null
			// check, so each enemy entry must be set.
			textInfo[0].text = gameText.tarrDynamic[23];
			textInfo[2].text = gameText.tarrDynamic[22];
			
			if(objectives[index].msgs.Length>0)
				textObjective.text = objectives[index].msgs[0];
			else
				textObjective.text = gameText.tarrDynamic[26];
			
			// init enemies
			for(i=0; i<objectives[index].enemy.Length; i++)
			{
				if(objectives[index].enemy[i].GetComponent(typeof(Airplane)) != null)
					objectives[index].enemy[i].GetComponent<Airplane>().InitSpec();
				objectives[index].enemy[i].gameObject.SetActive(true);
			} // for
			
			for(i=0; i<objectives[index].friendly.Length; i++)
			{
				if(objectives[index].friendly[i] != null)
				{
					if(objectives[index].friendly[i].GetComponent(typeof(Airplane)) != null)
						objectives[index].friendly[i].GetComponent<Airplane>().InitSpec();
					objectives[index].friendly[i].gameObject.SetActive(true);
				}
					
			} // for
			
		} // end of case 2
		else if(objectives[index].type == 11) // destroy a boss
		{
			// Clears invincibility and re-specs each boss-phase enemy and friendly, and activates
			// them.
			bossState = 1;
			
			if(objectives[index].msgs.Length>0)
				textObjective.text = objectives[index].msgs[0];
			else
				textObjective.text = gameText.tarrDynamic[27];
			
			// init enemies
			for(i=0; i<objectives[index].enemy.Length; i++)
			{
				if(objectives[index].enemy[i].GetComponent(typeof(Target)) != null)
					objectives[index].enemy[i].GetComponent<Target>().isInvincible = false;
				if(objectives[index].enemy[i].GetComponent(typeof(Airplane)) != null)
					objectives[index].enemy[i].GetComponent<Airplane>().InitSpec();
				objectives[index].enemy[i].gameObject.SetActive(true);
			} // for
			
			for(i=0; i<objectives[index].friendly.Length; i++)
			{
				if(objectives[index].friendly[i].GetComponent(typeof(Airplane)) != null)
					objectives[index].friendly[i].GetComponent<Airplane>().InitSpec();
				objectives[index].friendly[i].gameObject.SetActive(true);
			} // for
			
		} // end of case 11
		else if(objectives[index].type == 3) // cinescene
		{
			// Starts a cutscene: cine camera mode 0 aims at the first enemy, or at the player when
			// there is none, from initTrans. The objective's radius field gives the field of view.
			ui_msgbox.gameObject.SetActive(false);
			
			textObjective.text = gameText.tarrDynamic[28];
			
			GameCam.CameraMode = 1;
			GameCam.CineCamMode = 0;
			GameCam.TargetCamCount = 0;
			GameCam.bomb = null;
			
			if(objectives[index].enemy.Length > 0)
				GameCam.target = objectives[index].enemy[0];
			else
				GameCam.target = player.transform;
			GameCam.GetComponent<Camera>().fieldOfView = objectives[index].radius;
			
			GameCam.CamSet = false;
			GameCam.newTargetPosition = objectives[index].initTrans.position;
			
			// With gearState 2, initVel is read in the target's local axes. For example, (0, 0,
			// 10) becomes 10 units along the target's forward.
			if(objectives[index].gearState == 2)
			{
				Vector3 tempV = objectives[index].initVel;
				GameCam.FlyVel = tempV.x * GameCam.target.right + tempV.y * GameCam.target.up + tempV.z * GameCam.target.forward;
			}
			else
				GameCam.FlyVel = objectives[index].initVel;
			
			// Cutscene enemies are re-specced and shown; friendlies are hidden.
			for(i=0; i<objectives[index].enemy.Length; i++)
			{
				if(objectives[index].enemy[i].GetComponent(typeof(Airplane)) != null)
					objectives[index].enemy[i].GetComponent<Airplane>().InitSpec();
				objectives[index].enemy[i].gameObject.SetActive(true);
			} // for
			
			for(i=0; i<objectives[index].friendly.Length; i++)
			{
				if(objectives[index].friendly[i] != null)
					objectives[index].friendly[i].gameObject.SetActive(false);
			} // for
			
			
			canvasControl.gameObject.SetActive(false);
			canvasReplay.gameObject.SetActive(false);
			
			ui_letterH.gameObject.SetActive(true);
			ui_letterL.gameObject.SetActive(true);
			
			// gearState 1 or 2 hides the player; the type 3 step in FixedUpdate shows it again.
			if(objectives[index].gearState == 1 || objectives[index].gearState == 2)
				player.gameObject.SetActive(false);
			
			// Reads the objective before this one, so a cutscene can never be objective 0. It
			// fades in from black unless it follows a boss fight or another cutscene.
			if(objectives[index-1].type == 11) // last boss, too long for fade
			{
				
			}
			else if(objectives[index-1].type != 3) // to not screw previous cine
			{
				fadeImage.gameObject.SetActive(true);
				fadeDir = -1;
				fadeCount = 60;
			}
		} // end of case 3
		else if(objectives[index].type == 13) // cinescene
		{
			ui_msgbox.gameObject.SetActive(false);
			
			textObjective.text = gameText.tarrDynamic[28];
			
			// Cine camera mode 3 follows the first enemy, or the player when there is none, using
			// that plane's third-person offset and setting its AI state to 6.
			GameCam.CameraMode = 1;
			GameCam.CineCamMode = 3;
			GameCam.TargetCamCount = 0;
			GameCam.bomb = null;
			
			if(objectives[index].enemy.Length > 0)
			{
				GameCam.target = objectives[index].enemy[0];
				GameCam.ThirdCam = objectives[index].enemy[0].GetComponent<Airplane>().ThirdCam;
				objectives[index].enemy[0].GetComponent<Airplane>().ai_state = 6;
			}
			else
			{
				GameCam.target = player.transform;
				GameCam.ThirdCam = player.ThirdCam;
				player.ai_state = 6;
			}
			
			GameCam.CamSet = false;
			
			canvasControl.gameObject.SetActive(false);
			canvasReplay.gameObject.SetActive(false);
			
			ui_letterH.gameObject.SetActive(true);
			ui_letterL.gameObject.SetActive(true);
			
			
		} // end of case 13
		else if(objectives[index].type == 4) // messages
		{
			textObjective.text = gameText.tarrDynamic[28];
			// Restarts the message list at its first entry.
			msg_i = 0;
		} // end of case 4
		else if(objectives[index].type == 5) // begin invincibility etc during countdown
		{
			textObjective.text = gameText.tarrDynamic[28];
		
			// gearState 0 hides every enemy; 1 brings them back, through ReEnable for airplanes
			// and plain activation for anything else.
			for(i=0; i<objectives[index].enemy.Length; i++)
			{
				if(objectives[index].gearState == 0)
				{
					if(objectives[index].enemy[i] != null)
						objectives[index].enemy[i].gameObject.SetActive(false);
				}
					
				else if(objectives[index].gearState == 1)
				if(objectives[index].enemy[i] != null)
				{
					if(objectives[index].enemy[i].GetComponent(typeof(Airplane)) != null)
					{
						objectives[index].enemy[i].GetComponent<Airplane>().ReEnable();
					}
					else
					{
						objectives[index].enemy[i].gameObject.SetActive(true);
					}
				
				}
			
			}
		} // end of case 5
		else if(objectives[index].type == 6) // re-initiate at next survival wave
		{
			textObjective.text = gameText.tarrDynamic[29];
			
			// Takes over the planes the preceding type 7 objective spawned, and tracks the same
			// array as HUD targets. It then activates them.
			objectives[index].enemy = objectives[index-1].enemy;
			objectives[index].targets = objectives[index].enemy;
			
			for(i=0; i<objectives[index].enemy.Length; i++)
			{
				objectives[index].enemy[i].gameObject.SetActive(true);
			}
		} // end of case 6
		else if(objectives[index].type == 7) // messages for next survival wave
		{		
			textObjective.text = gameText.tarrDynamic[29];
			
			// ObjInit does not check the wave mode here: type 7 reads survivalWaves and
			// mission.enemyTrans in any mode.
			ui_msg.text = gameText.tarrDynamic[4] + (wave+1).ToString() + gameText.tarrDynamic[5];
			// prepare for survival wave
			objectives[index].enemy = new Transform[survivalWaves[waveClamp].enemyCount];
			// Spawns enemyCount inactive planes for the current wave. ai_strenth 0 gives AI state
			// 2, -1 gives AI state 2 as a turret, and any other value gives state 3 with that
			// strength, with 0.7 of it as the second strength. For example, 2 gives 2 and 1.4.
			for(i=0; i<survivalWaves[waveClamp].enemyCount; i++)
			{
				objAI = Instantiate(airplanes[survivalWaves[waveClamp].planeID[i]], mission.enemyTrans[survivalWaves[waveClamp].transID[i]].position, mission.enemyTrans[survivalWaves[waveClamp].transID[i]].rotation);
				objAI.isAI = true;
				
				if(survivalWaves[waveClamp].ai_strenth[i] == 0) // predictable ai
				{
					objAI.ai_state = 2;
					objAI.isTurret = false;
				}
				else if(survivalWaves[waveClamp].ai_strenth[i] == -1) // turret ai
				{
					objAI.ai_state = 2;
					objAI.isTurret = true;
				}
				else
				{
					objAI.ai_state = 3;
					objAI.ai_strenthR = survivalWaves[waveClamp].ai_strenth[i];
					objAI.ai_strenthP = survivalWaves[waveClamp].ai_strenth[i] * 0.7f;
				}
				
				// Staggers chase distances: the first plane gets 80, the second 120, the third
				// 160.
				objAI.chaseDistance = i*40+80; // just to fend off too close start
				objAI.waypoint = new Transform[1];
				objAI.waypoint[0] = mission.enemyTrans[survivalWaves[waveClamp].transID[i]];
				
				objAI.InitSpec(survivalWaves[waveClamp].planeSpec[i], survivalWaves[waveClamp].planeSpec[i], survivalWaves[waveClamp].planeSpec[i], survivalWaves[waveClamp].planeSpec[i]);
				
				objAI.GCtrl = this;
				objAI.isArcade = isArcade;
				objAI.transform.tag = "AirR";
				// Spawned inactive and tagged AirR; the following type 6 objective activates them.
				objAI.gameObject.SetActive(false);
				
				objectives[index].enemy[i] = objAI.transform;
			}
		} // end of case 7
		else if(objectives[index].type == 8)
		{
			textObjective.text = gameText.tarrDynamic[30];
		} // end of case 8
		else if(objectives[index].type == 9) // destroy enemy after they reach points
		{
			// Wingmen are retargeted as in type 1, and every enemy must be an Airplane, since each
			// is set to AI state 4.
			textObjective.text = gameText.tarrDynamic[28];
			
			// reset target aircraft to wingmen
			for(i=0; i<objectives[index].friendly.Length; i++)
			{
				if(objectives[index].friendly[i].GetComponent<Airplane>().enemy == null)
					objectives[index].friendly[i].GetComponent<Airplane>().enemy = player.transform;
				objectives[index].friendly[i].GetComponent<Airplane>().ai_state = 3;
			} // for
		
			for(i=0; i<objectives[index].enemy.Length; i++)
			{
				objectives[index].enemy[i].GetComponent<Airplane>().ai_state = 4;
			}
			
			// gearState -1 fades in from black and 1 fades out to black; other values leave the
			// fade alone.
			if(objectives[index].gearState == -1) // fade out
			{
				fadeImage.gameObject.SetActive(true);
				fadeDir = -1;
				fadeCount = 60;
			}
			else if(objectives[index].gearState == 1) // fade in
			{
				fadeImage.gameObject.SetActive(true);
				fadeDir = 1;
				fadeCount = 0;
			}
			
		} // end of case 9
		else if(objectives[index].type == 10) // vtol landing
		{
			textInfo[2].text = gameText.tarrDynamic[20];
			
			if(objectives[index].msgs.Length>0)
				textObjective.text = objectives[index].msgs[0];
			else
				textObjective.text = gameText.tarrDynamic[31];
		} // endt of int case 10
		else if(objectives[index].type == 20)
		{
			textObjective.text = gameText.tarrDynamic[28];
			// The enemies are activated only in live play.
			if(isReplay == 0) // the boss comes later, so however, replay needs the spawn
			{
				for(i=0; i<objectives[index].enemy.Length; i++)
				{
					objectives[index].enemy[i].gameObject.SetActive(true);
				}
			}
		}
		else if(objectives[index].type == 100) // start point, does nothing
		{
			// Places the player at initTrans with forward speed initVel.z and the given throttle.
			// It syncs the throttle slider and applies the gear state.
			textObjective.text = gameText.tarrDynamic[28];
			player.transform.position = objectives[index].initTrans.position;
			player.transform.rotation = objectives[index].initTrans.rotation;
			player.GetComponent<Rigidbody>().velocity = objectives[index].initVel.z * player.transform.forward;
			player.throttle = objectives[index].throttle;
			ui_throttle.value = objectives[index].throttle;
			if(objectives[index].gearState == 1)
			{
				player.SetGearUp();
			}
			else if(objectives[index].gearState == 2)
			{
				// gearState 2 lowers the gear, then lifts and shifts the plane by GroundOffset y
				// and z and pitches it by GroundOffset x.
				tmpOffset = player.GroundOffset;
				player.SetGearDown(); 
				player.transform.position += tmpOffset.y * Vector3.up + tmpOffset.z * player.transform.forward;
				Vector3 planeAngles = player.transform.eulerAngles;
				planeAngles.x = player.transform.eulerAngles.x + player.GroundOffset.x;
				player.transform.eulerAngles = planeAngles;
			}
			
			// Fades in from black except for objective 0, where Start already runs the opening
			// fade.
			if(index != 0) // fade if not the first mission
			{
				fadeImage.gameObject.SetActive(true);
				fadeDir = -1;
				fadeCount = 60;
			}
		} // end of int case 100
		else if(objectives[index].type == 101) // finished mission
		{
			// Mission complete: fills the result panel, sets gameState to 3, switches to cine
			// camera mode 1, plays C[0] and starts the 90-step result countdown.
			UpdateTime();
			ui_msgbox.gameObject.SetActive(false);
			textObjective.text = gameText.tarrDynamic[32];
			gameEndTime = (Time.fixedTime - gameStartTime);
			
			// ui preps
			textMissionTime.text = "00:"+DisplayTime(gameEndTime);
			textDistance.text = (distance/30000f).ToString("#,##0.0") + " km";
			
			canvasControl.gameObject.SetActive(false);
			canvasReplay.gameObject.SetActive(false);
			canvasResult.gameObject.SetActive(true);
			panelTop.gameObject.SetActive(true);
			reward = GameData.campaignData[gameMode].missionData[missionID[gameMode]].rewardFund;

			// Bonus scales with remaining health. For example, reward 1000, bonusMul 0.5 and 60 of
			// 100 blood give 300.
			bonus = (long)(GameData.campaignData[gameMode].missionData[missionID[gameMode]].bonusMul * reward * player.blood / player.fullblood);
			textReward.text = reward.ToString("#,##0");
			textBonus.text = bonus.ToString("#,##0");
			
			// gamedata updates
			if(isReplay == 0)
			{
				// Progress is granted only on the first clear: the mission is marked 1,
				// MissionPassed is set, the next mission goes from -1 (locked) to 0, and the first
				// sceneUnlock entry for this mission is unlocked. Funds and counters below are
				// added on every clear.
				if(GameData.gameSave.campaignSave[gameMode].missionState[missionID[gameMode]] != 1)
				{
					GameData.gameSave.campaignSave[gameMode].missionState[missionID[gameMode]] = 1;
					
					PlayerPrefs.SetInt("MissionPassed", 1);
					if(missionID[gameMode] < GameData.campaignData[gameMode].missionData.Length-1)
					{
						if(GameData.gameSave.campaignSave[gameMode].missionState[missionID[gameMode]+1] == -1)
						{
							GameData.gameSave.campaignSave[gameMode].missionState[missionID[gameMode]+1] = 0;
						}
					}
					
					for(i=0; i<GameData.sceneUnlock.Length; i++)
					{
						if(GameData.sceneUnlock[i].gameMode != gameMode)
							continue;
						if(GameData.sceneUnlock[i].missionID != missionID[gameMode])
							continue;
						
						GameData.gameSave.sceneUnlock[i] = 1;
						break;
					}
				}
				
				GameData.gameSave.funds += (reward+bonus);
				GameData.gameSave.totalFundsEarned += (reward+bonus);
				GameData.gameSave.missionCompletes += 1;
				GameData.gameSave.totalPlayTime += gameEndTime;
				
				GameData.SaveGame();
			}
			
			GameCam.CameraMode = 1;
			GameCam.CineCamMode = 1;
			GameCam.CamSet = false;
			
			gameState = 3;
			
			objectives[0].initTrans.position = player.transform.position;
			if(objectives[0].initTrans.position.y < 1000f)
			{
				Vector3 tempP = objectives[0].initTrans.position;
				tempP.y = 1000;
				objectives[0].initTrans.position = tempP;
			}
			
			Vector3 tempS = objectives[0].initTrans.localScale;
			tempS.z = 100;
			objectives[0].initTrans.localScale = tempS;
			
			BGM.volume = 0.75f;
			BGM.loop = false;
			BGM.clip = C[0];
			BGM.Play();
			
			resultCount = 90;
		}
		
		// The HUD is built after the type branches because types 6 and 7 replace the target lists.
		InitHUD();
		
		// For boss objectives, the markers of targets that are also enemies are drawn 1.5 times
		// larger.
		if(objectives[index].type == 11) // boss, mark
		{
			for(i=0; i<objectives[index].enemy.Length; i++)
			{
				for(j=0; j<targets.Length; j++)
				{
					if(objectives[index].enemy[i] == targets[j])
						hud_targets[j].localScale = new Vector3(1.5f, 1.5f, 1);
				} // for j
			} // for i
		} // if
		
	}
	
	/// <summary>
	/// Removes the radar dot once its target object is gone, and hides it while a Target is dead.
	/// Otherwise it places the dot by the horizontal offset from the player and turns it by the
	/// target's yaw.
	/// </summary>
	public virtual void UpdateRadar(Transform radarObj, Transform target)
	{
		if(radarObj == null)
			return;
		
		if(target == null)
		{
			Destroy(radarObj.gameObject);
			return;
		}
		
		if(target.GetComponent(typeof(Target)) == null)
		{
		}
		else
		{
			if(target.GetComponent<Target>().isDead)
			{
				if(radarObj.gameObject.activeSelf)
					radarObj.gameObject.SetActive(false);
				
				return;
			}
			
			if(!target.GetComponent<Target>().isDead && !radarObj.gameObject.activeSelf)
				radarObj.gameObject.SetActive(true);
		}
		
		// World x and z map to radar x and y at 0.025 per unit. For example, 2000 units gives 50;
		// beyond 3840 units the dot is pinned to the radius 96 edge.
		localPos = 0.025f*(target.position - player.transform.position); // m to 0.25mm(HD)
		localPos.y = localPos.z;
		localPos.z = 0;
		
		// radar has no need for clamping position, cause it's just going to be off the radar range and not rendered in the first place
		if(localPos.magnitude < 96) // fit radar tho
			radarObj.localPosition = localPos;
		else
			radarObj.localPosition = localPos.normalized*96;
		
		Vector3 tempE = radarObj.localEulerAngles;
		tempE.z = -target.localEulerAngles.y;
		radarObj.localEulerAngles = tempE;
	}
	
	// The function updates the position of the transform of the objects to satisfy the HUD.
	public virtual void UpdateHUD(Transform hudObj, Transform target)
	{
		// Places the screen marker for one target: an edge arrow when off screen or behind the
		// camera, a diamond beyond 2000 units, and otherwise a close marker with health bar and,
		// for AirR, a lead point.
		if(hudObj == null)
			return;
		
		if (target == null)
		{
			Destroy(hudObj.gameObject);
			return;
		}
		
		if(target.GetComponent(typeof(Target)) == null)
		{
		}
		else
		{
			if(target.GetComponent<Target>().isDead)
			{
				if(hudObj.gameObject.activeSelf)
					hudObj.gameObject.SetActive(false);
				
				return;
			}
			
			if(!target.GetComponent<Target>().isDead && !hudObj.gameObject.activeSelf)
				hudObj.gameObject.SetActive(true);
		}
	
		// Projects the target into canvas coordinates centred on the screen, the same way as the
		// crosshair in Update.
		viewPos = GameCam.GetComponent<Camera>().WorldToViewportPoint(target.position);
		
		localPos.x = canvasControl.sizeDelta.x*(viewPos.x-0.5f);
		localPos.y = canvasControl.sizeDelta.y*(viewPos.y-0.5f);
		localPos.z = 0;
		
		// Off screen means more than 280 from the centre, or behind the camera (viewPos.z < 0).
		// The arrow is pinned at radius 280. Behind the camera the projection is mirrored, so the
		// direction is flipped.
		if(localPos.magnitude > 280 || viewPos.z < 0) // magnitude is approximation, no need for a precise calc
		{
			localPos = 280*Vector3.Normalize(localPos);
			if(viewPos.z < 0)
				localPos *= -1;
			localPos.z = 0;
			// Angle from straight up, negated when the target is to the right, so the arrow points
			// along the direction to the target.
			localEZ = Vector2.Angle(new Vector2(localPos.x, localPos.y), new Vector2(0, 1));
			if(localPos.x > 0)
				localEZ *= -1;
			
			hudObj.localPosition = localPos;
			Vector3 tempE = hudObj.localEulerAngles;
			tempE.z = localEZ;
			hudObj.localEulerAngles = tempE;
			hudObj.GetComponent<Image>().sprite = hud_sprites[0];
			Color tempC = hudObj.GetComponent<Image>().color;
			tempC.a = 0.66f;
			hudObj.GetComponent<Image>().color = tempC;
			
			hudObj.transform.GetChild(0).gameObject.SetActive(false);
			hudObj.transform.GetChild(1).gameObject.SetActive(false);
			if(target.tag == "AirR") 
				hudObj.transform.GetChild(2).gameObject.SetActive(false);
		}
		else
		{
			localPos.z = 0;
			hudObj.localPosition = localPos;
			// Beyond 2000 units every tag but Land gets the far sprite turned 45 degrees: sprite 3
			// for WP, 2 otherwise. Both bar halves and the lead point are hidden.
			targetDist = (target.position - player.transform.position).magnitude;
			// far away
			if(targetDist > 2000 && target.tag != "Land")
			{
				Vector3 tempE = hudObj.localEulerAngles;
				tempE.z = 45;
				hudObj.localEulerAngles = tempE;
				
				if(target.tag == "WP")
					hudObj.GetComponent<Image>().sprite = hud_sprites[3];
				else
					hudObj.GetComponent<Image>().sprite = hud_sprites[2];
				Color tempC = hudObj.GetComponent<Image>().color;
				tempC.a = 0.66f;
				hudObj.GetComponent<Image>().color = tempC;
				
				hudObj.transform.GetChild(0).gameObject.SetActive(false);
				hudObj.transform.GetChild(1).gameObject.SetActive(false);
				if(target.tag == "AirR") 
					hudObj.transform.GetChild(2).gameObject.SetActive(false);
			}
			// near
			else
			{
				Vector3 tempE = hudObj.localEulerAngles;
				tempE.z = 0;
				hudObj.localEulerAngles = tempE;
				hudObj.GetComponent<Image>().sprite = hud_sprites[1];
				
				Color tempC = hudObj.GetComponent<Image>().color;
				// Close markers fade in with distance: alpha is (distance - 300) × 0.0025, clamped
				// to 0 to 0.66. For example, 400 gives 0.25 and 564 or more gives 0.66.
				tempC.a = Mathf.Clamp((targetDist-300)*0.0025f, 0, 0.66f);
				hudObj.GetComponent<Image>().color = tempC;
				
				// settings for health bars, air and ground
				if(target.GetComponent(typeof(Target)) != null)
				{	
					hudObj.transform.GetChild(0).gameObject.SetActive(true);
					hudObj.transform.GetChild(1).gameObject.SetActive(true);
					
					// The health bar splits into a filled part scaled by blood/fullblood and a
					// remainder with the rest. For example, 75 of 100 gives 0.75 and 0.25.
					Vector3 tempS = hudObj.transform.GetChild(1).localScale;
					tempS.x = 1.0f*target.GetComponent<Target>().blood/target.GetComponent<Target>().fullblood;
					hudObj.transform.GetChild(1).localScale = tempS;
					
					Vector3 tempS2 = hudObj.transform.GetChild(0).localScale;
					tempS2.x = 1-hudObj.transform.GetChild(1).localScale.x;
					hudObj.transform.GetChild(0).localScale = tempS2;
				}
				
				// aim anticipato hud
				if(target.tag == "AirR")
				{
					leadTime = targetDist * 0.001f; // get lead time w/ distance/present speed of bullet (1f)
					// The lead point is hidden beyond 1000 units, where the lead time would be
					// over 1 second.
					if(leadTime > 1)
					{
						hudObj.transform.GetChild(2).gameObject.SetActive(false);
					}
					else
					{
						leadPos = target.position + leadTime * target.GetComponent<Rigidbody>().velocity; // get lead pos w/ velocity
						viewPosLead = GameCam.GetComponent<Camera>().WorldToViewportPoint(leadPos);
						// The lead point is positioned relative to the marker itself, so its
						// offset is the viewport difference scaled to canvas size.
						viewPosLead -= viewPos;
						
						// sync with real position of hud
						hudObj.transform.GetChild(2).gameObject.SetActive(true);
						
						Vector3 tempV = hudObj.transform.GetChild(2).localPosition;
						tempV.x = canvasControl.sizeDelta.x*viewPosLead.x;
						hudObj.transform.GetChild(2).localPosition = tempV;
						Vector3 tempV2 = hudObj.transform.GetChild(2).localPosition;
						tempV2.y = canvasControl.sizeDelta.y*viewPosLead.y;
						hudObj.transform.GetChild(2).localPosition = tempV2;
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows hit image index at full alpha; UpdateBH fades it out.
	/// </summary>
	public virtual void InitBH(int index)
	{
		ui_BH[index].gameObject.SetActive(true);
		Color tempC = ui_BH[index].color;
		tempC.a = 1.0f;
		ui_BH[index].color = tempC;
	}
	
	/// <summary>
	/// Fades each visible hit image by 0.01 per call, deactivating it when alpha reaches 0. Images
	/// already at 0 are skipped.
	/// </summary>
	public virtual void UpdateBH()
	{
		for(i=0; i<ui_BH.Length; i++)
		{
			if(ui_BH[i].color.a <= 0)
				continue;
			
			Color tempC = ui_BH[i].color;
			tempC.a = ui_BH[i].color.a - 0.01f;
			ui_BH[i].color = tempC;
			if(ui_BH[i].color.a <= 0)
				ui_BH[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Refreshes the fuel timer, enters gameState 10 and shows the pause canvas. With timeScale 0,
	/// FixedUpdate stops, so timers and objectives freeze while Update keeps drawing.
	/// </summary>
	public virtual void PauseGame()
	{
		UpdateTime();
		gameState = 10;
		
		canvasControl.gameObject.SetActive(false);
		canvasReplay.gameObject.SetActive(false);
		canvasPause.gameObject.SetActive(true);
		
		ui_msgbox.gameObject.SetActive(false);
		
		Time.timeScale = 0;
		AudioListener.pause = true;
		
		if(jsInterface)
			jsInterface.jsShowBanner();
	}
	
	/// <summary>
	/// Reverses PauseGame. The message box reappears only if its countdown still has more than one
	/// step left, and never in replay.
	/// </summary>
	public virtual void ResumeGame()
	{
		Time.timeScale = 1;
		AudioListener.pause = false;
		gameState = 2;
		
		canvasPause.gameObject.SetActive(false);
		if(isReplay != 0)
		{
			canvasControl.gameObject.SetActive(false);
			canvasReplay.gameObject.SetActive(true);
		}
		else
		{
			canvasControl.gameObject.SetActive(true);
			canvasReplay.gameObject.SetActive(false);
			if(msgCountdown > 1)
				ui_msgbox.gameObject.SetActive(true);
		}
		
		if(jsInterface)
			jsInterface.jsHideBanner();
	}
	
	/// <summary>
	/// Toggles between playing and paused without changing any canvas.
	/// </summary>
	public virtual void PauseTime()
	{
		if(gameState == 2) // pause the game
		{
			gameState = 10;
			Time.timeScale = 0;
			AudioListener.pause = true;
			
		}
		else if(gameState == 10) // ResumeGame
		{
			Time.timeScale = 1;
			AudioListener.pause = false;
			gameState = 2;
		}
	}

	/// <summary>
	/// Same exit as UIFinish, but it also restores the time scale, since it is reached from the
	/// pause menu, and leaves the Replay preference as it is.
	/// </summary>
	public virtual void AbortGame()
	{
		Time.timeScale = 1;
		Color tempC = fadeImage.color;
		tempC.a = 1;
		fadeImage.color = tempC;
		fadeImage.gameObject.SetActive(true);
		
		if(jsInterface)
			jsInterface.jsHideBanner();
		
		if(jsInterface)
			jsInterface.jsShowInterstitial();
		
		if(gameMode < 10)
			PlayerPrefs.SetInt("MenuID", 10); // go to campaign list
		else if(gameMode == 10)
			PlayerPrefs.SetInt("MenuID", 2); // go to survival page
		else if(gameMode == 20)
			PlayerPrefs.SetInt("MenuID", 3); // go to scene page
		
		if(isReplay == 0)
			GameData.gameSave.totalDistance += (distance/30000f);
		distance = 0;
		
		GameData.SaveGame();
		
		AchievementLeaderboard();
		SceneManager.LoadScene(1);
	}
	
	/// <summary>
	/// Formats seconds as mm:ss. For example, 125.7 gives 02:05. More than 60 minutes (3660 s or
	/// more) gives --:--.
	/// </summary>
	public virtual string DisplayTime(float ss_f)
	{	
		int mm;
		int ss;
			
		mm = (int)(ss_f / 60);
		ss_f -= mm*60;
		
		ss = (int)ss_f;
		ss_f -= ss;
		
		if(mm <= 60)
			return (string.Format("{0:D2}", mm) + ":" + string.Format("{0:D2}", ss));
		else
			return("--:--");
	}
	
	public virtual void ButtonCancel()
	{
		dialog.gameObject.SetActive(false);
		// Only in the paused state does closing the dialog also hide the top panel and call
		// jsShowBanner.
		if(gameState == 10) // it works when gameState is already 10 i.e. in dialog box by the pause menu
		{
			panelTop.gameObject.SetActive(false);
			if(jsInterface)
				jsInterface.jsShowBanner();
		}
	}
	
	/// <summary>
	/// Trades 5 diamonds for full fuel and switches the dialog to its full state. Without enough
	/// diamonds it shows the OK-only dialog.
	/// </summary>
	public virtual void ButtonRefill()
	{
		if(GameData.gameSave.diamonds >= 5)
		{
			GameData.gameSave.diamonds -= 5;
			GameData.gameSave.totalGoldSpent += 5;
			
			GameData.gameSave.fuel = GameData.maxFuel;
			
			GameData.SaveGame();

			dialogDesc.text = gameText.tarrDynamic[14];
			textTime.gameObject.SetActive(false);
			buttonDialFuelFull.gameObject.SetActive(true);
			buttonDialFuel.gameObject.SetActive(false);
		}
		else
		{
			dialogTitle.text = gameText.tarrDynamic[33];
			dialogDesc.text = gameText.tarrDynamic[34];
			dialog.gameObject.SetActive(true);
			DialogButton(6);
		}
	}
	
	/// <summary>
	/// Asks jsInterface, if present, to run jsShowReward; HandleReward is the matching handler.
	/// </summary>
	public virtual void ShowRewardedAd()
	{
		if(jsInterface)
			jsInterface.jsShowReward();
	}
	
	/// <summary>
	/// Adds one fuel up to maxFuel. It then shows the full-tank state, or the cost text followed by
	/// gameText entry 13.
	/// </summary>
	public virtual void HandleReward()
	{
		if(GameData.gameSave.fuel < GameData.maxFuel)
		{
			GameData.gameSave.fuel+=1;
			GameData.SaveGame();
		}
		
		if(GameData.gameSave.fuel == GameData.maxFuel)
		{
			dialogDesc.text = gameText.tarrDynamic[14];
			textTime.gameObject.SetActive(false);
			buttonDialFuelFull.gameObject.SetActive(true);
			buttonDialFuel.gameObject.SetActive(false);
		}
		else
			dialogDesc.text = gameText.tarrDynamic[11] + fuelcost.ToString("#,##0") + gameText.tarrDynamic[12] + gameText.tarrDynamic[13];
	}
	
	public virtual void DialogNoFill()
	{
		dialogDesc.text = gameText.tarrDynamic[15];
		sndDialog.Play();
	}
	
	/// <summary>
	/// Restores the standard fuel-cost text in the dialog.
	/// </summary>
	public virtual void DialogFill()
	{
		dialogDesc.text = gameText.tarrDynamic[11] + fuelcost.ToString("#,##0")  + gameText.tarrDynamic[12];
	}
	
	/// <summary>
	/// fuelTime holds the tick when the next fuel unit is due. Once it has passed, each full
	/// fuelTicks interval plus the due unit is granted. For example, 2.5 intervals late gives 3
	/// fuel and the next unit due in 0.5 interval. At the cap, the next unit is due one full
	/// interval from now.
	/// </summary>
	public virtual void UpdateFuel()
	{
		long fuelTrailTicks;
		long iter;
		
		fuelTrailTicks = (System.DateTime.UtcNow.Ticks - GameData.gameSave.fuelTime);

		if(fuelTrailTicks > 0)
		{
			iter = fuelTrailTicks / GameData.fuelTicks;
			GameData.gameSave.fuel += (int)(iter + 1);
			fuelTrailTicks -= GameData.fuelTicks * iter;
			GameData.gameSave.fuelTime = System.DateTime.UtcNow.Ticks + GameData.fuelTicks - fuelTrailTicks;
			
			if(GameData.gameSave.fuel > GameData.maxFuel)
			{
				GameData.gameSave.fuel = GameData.maxFuel;
				GameData.gameSave.fuelTime = System.DateTime.UtcNow.Ticks + GameData.fuelTicks;
			}
		}
		
		
	}
	
	/// <summary>
	/// Same refill as UpdateFuel, but it also shows the time left until the next unit as hh:mm:ss,
	/// saves after a refill, switches the dialog to the full state, and rewrites the fuel count
	/// text.
	/// </summary>
	public virtual void UpdateTime()
	{
		long fuelTrailTicks;
		long iter;
		System.TimeSpan tempTime;
		
		fuelTrailTicks = (System.DateTime.UtcNow.Ticks - GameData.gameSave.fuelTime);
		// The time left is fuelTime minus now. Only its hours, minutes and seconds are shown, so
		// whole days are dropped.
		tempTime = new System.TimeSpan(-fuelTrailTicks);

		textTime.text = tempTime.Hours.ToString("D2") + ":" + tempTime.Minutes.ToString("D2") + ":" + tempTime.Seconds.ToString("D2");
		
		if(fuelTrailTicks > 0)
		{
			iter = fuelTrailTicks / GameData.fuelTicks;
			GameData.gameSave.fuel += (int)(iter + 1);
			fuelTrailTicks -= GameData.fuelTicks * iter;
			GameData.gameSave.fuelTime = System.DateTime.UtcNow.Ticks + GameData.fuelTicks - fuelTrailTicks;
			
			if(GameData.gameSave.fuel > GameData.maxFuel)
			{
				GameData.gameSave.fuel = GameData.maxFuel;
				GameData.gameSave.fuelTime = System.DateTime.UtcNow.Ticks + GameData.fuelTicks;
			}
			
			GameData.SaveGame();
			
			if(GameData.gameSave.fuel == GameData.maxFuel)
			{
				dialogDesc.text = gameText.tarrDynamic[14];
				textTime.gameObject.SetActive(false);
				buttonDialFuelFull.gameObject.SetActive(true);
				buttonDialFuel.gameObject.SetActive(false);
			}
		}
		
		textFuelDial.text = "<color=brown><size=80>" + GameData.gameSave.fuel.ToString("#,##0") + "</size></color>/" + GameData.maxFuel.ToString("#,##0");
	}
	
	/// <summary>
	/// Reports achievements and leaderboard scores through Unity's Social API. It does nothing
	/// during replays or when no user is signed in.
	/// </summary>
	public virtual void AchievementLeaderboard()
	{
		bool campaignDone;
		
		if(isReplay != 0)
			return;
		
		if(!Social.localUser.authenticated)
			return;
		
		// Operation
		campaignDone = true;
		// A campaign counts as done when every mission state is 1. An empty missionState array
		// also counts as done.
		for(i=0; i<GameData.gameSave.campaignSave[0].missionState.Length; i++)
		{
			if(GameData.gameSave.campaignSave[0].missionState[i] != 1)
			{
				campaignDone = false;
				break;
			}
		}
		if(campaignDone)
			Social.ReportProgress ("ACHIEVEMENT_OPERATION_ID", 100.0, (bool success) => {
					// handle success or failure
				});
		// Zero Risk
		campaignDone = true;
		for(i=0; i<GameData.gameSave.campaignSave[1].missionState.Length; i++)
		{
			if(GameData.gameSave.campaignSave[1].missionState[i] != 1)
			{
				campaignDone = false;
				break;
			}
		}
		if(campaignDone)
			Social.ReportProgress ("ACHIEVEMENT_ZERO_RISK_ID", 100.0, (bool success) => {
					// handle success or failure
				});
		// Survival
		campaignDone = true;
		for(i=0; i<GameData.gameSave.campaignSave[2].missionState.Length; i++)
		{
			if(GameData.gameSave.campaignSave[2].missionState[i] != 1)
			{
				campaignDone = false;
				break;
			}
		}
		if(campaignDone)
			Social.ReportProgress ("ACHIEVEMENT_SURVIVAL_ID", 100.0, (bool success) => {
					// handle success or failure
				});
		
		// First Kill
		if(GameData.gameSave.planeKills > 0)
			Social.ReportProgress ("ACHIEVEMENT_FIRST_KILL_ID", 100.0, (bool success) => {
					// handle success or failure
				});
		// 10 Kills
		if(GameData.gameSave.planeKills >= 10)
			Social.ReportProgress ("ACHIEVEMENT_10_KILLS_ID", 100.0, (bool success) => {
					// handle success or failure
				});
		// 100 Kills
		if(GameData.gameSave.planeKills >= 100)
			Social.ReportProgress ("ACHIEVEMENT_100_KILLS_ID", 100.0, (bool success) => {
					// handle success or failure
				});
		// 1000 Kills
		if(GameData.gameSave.planeKills >= 1000)
			Social.ReportProgress ("ACHIEVEMENT_1000_KILLS_ID", 100.0, (bool success) => {
					// handle success or failure
				});
		
		// First Complete
		if(GameData.gameSave.missionCompletes > 0)
			Social.ReportProgress ("ACHIEVEMENT_FIRST_COMPLETE_ID", 100.0, (bool success) => {
					// handle success or failure
				});
		// 10 Missions
		if(GameData.gameSave.missionCompletes >= 10)
			Social.ReportProgress ("ACHIEVEMENT_10_MISSIONS_ID", 100.0, (bool success) => {
					// handle success or failure
				});
		// 100 Missions
		if(GameData.gameSave.missionCompletes >= 100)
			Social.ReportProgress ("ACHIEVEMENT_100_MISSIONS_ID", 100.0, (bool success) => {
					// handle success or failure
				});
		// 500 Missions
		if(GameData.gameSave.missionCompletes >= 500)
			Social.ReportProgress ("ACHIEVEMENT_500_MISSIONS_ID", 100.0, (bool success) => {
					// handle success or failure
				});
		
		// leaderboards
		// Missions
		Social.ReportScore (GameData.gameSave.missionCompletes, "LEADERBOARD_MISSIONS_ID", (bool success) => {
					// handle success or failure
				});
		// Kills
		Social.ReportScore (GameData.gameSave.planeKills, "LEADERBOARD_KILLS_ID", (bool success) => {
					// handle success or failure
				});
		// Survival Kills
		Social.ReportScore (GameData.gameSave.maxSurvivalKills, "LEADERBOARD_SURVIVAL_KILLS_ID", (bool success) => {
					// handle success or failure
				});
		// Total Distance
		Social.ReportScore ((long)GameData.gameSave.totalDistance, "LEADERBOARD_TOTAL_DISTANCE_ID", (bool success) => {
					// handle success or failure
				});
	}
}
