/*
 * Runs the aircraft game's menu scene. It restores saved choices, shows one screen at a time by
 * switching canvases on and off, and spins a preview of the selected plane. It lets the player buy
 * planes, upgrades, fuel and missions with the funds and diamonds held in GameData.gameSave. The
 * integer menuID names the screen on view, and ButtonBack maps it to menuBackID to pick the screen
 * to reopen. Update drives the camera orbit, the counter animations, the fade, the scene-list
 * snapping and the mission reward sequence, and FixedUpdate paces UpdateTime and UpdateReward.
 * ButtonStart writes the chosen mode, map, mission, plane and specs to PlayerPrefs and a binary
 * file, then fades out and loads scene 2.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

[System.Serializable]
public class MenuControl : MonoBehaviour
{
	/// <summary>
	/// Set in Awake from a JSInterface whose init is 1 and left unset when none qualifies, which is
	/// why the banner and reward calls test it first.
	/// </summary>
	public JSInterface jsInterface;
	/// <summary>
	/// Taken from the same object as jsInterface; ButtonStore checks its m_StoreController to
	/// decide whether purchases can be offered.
	/// </summary>
	public MyIAPManager myIAP;
	public MenuMission menuMission;
	
	/// <summary>
	/// Plane prefabs indexed by plane ID; InitPlane instantiates airplanes[pID] as the menu
	/// preview.
	/// </summary>
	public Airplane[] airplanes;
	/// <summary>
	/// Power value per plane ID, rebuilt by InitPlane and ButtonSpecs as 25 times the sum of the
	/// four spec values, and compared with a mission's required PV.
	/// </summary>
	public float[] planePV;
	public int planeID;
	public int mapID;
	/// <summary>
	/// Selected mission index for each of the three campaigns (gameMode 0, 1 and 2), kept in
	/// PlayerPrefs as MissionID0 to MissionID2.
	/// </summary>
	public int[] missionID;
	/// <summary>
	/// Nonzero when a passed mission is waiting to be rewarded. Start reads it from PlayerPrefs and
	/// the reward sequence clears it.
	/// </summary>
	public int missionPassed;
	/// <summary>
	/// Number of missions with state 1 in the current campaign, counted again each time the reward
	/// sequence shows its completed image.
	/// </summary>
	public int missionsPassed;
	/// <summary>
	/// Completion percentage per campaign; Start shows how the integer division rounds it.
	/// </summary>
	public int[] campaignPercent;
	public Text[] textPercent;
	public int skyID;
	/// <summary>
	/// Mode codes used here: 0, 1 and 2 pick a campaign, 10 and 20 come from ButtonSurvival, and 30
	/// comes from ButtonHanger. Values below 10 index campaignData and missionID.
	/// </summary>
	public int gameMode;

	/// <summary>
	/// Screen codes: 0 main, 1 campaign list, 2 and 3 scene lists, 4 hangar from the main menu, 5
	/// settings, 6 credits, 7 stats, 10 mission list, 11/21/31 hangars opened from 10/2/3,
	/// 12/22/32/42 their upgrade screens, -1 store.
	/// </summary>
	public int menuID;
	/// <summary>
	/// Screen that ButtonBack reopens. ButtonStore saves menuID here so that leaving the store
	/// returns to the screen it was opened from.
	/// </summary>
	public int menuBackID;
	public int specID;
	
	/// <summary>
	/// Final spec values (base plus upgrades), passed to the game scene through PlayerPrefs and
	/// Mission.dat.
	/// </summary>
	public float[] playerSpec;
	
	/// <summary>
	/// 0 selects the tilt toggle and 1 the touch toggle; the value is saved when the player leaves
	/// settings.
	/// </summary>
	public int controlMode;
	public int invertY;
	public Toggle[] toggleCMode;
	public Toggle toggleInvertY;
	
	public float volume_music = 0.6f;
	/// <summary>
	/// IGM and RPM are 0/1 flags mirrored by their toggles and saved when the player leaves
	/// settings; RPM starts on.
	/// </summary>
	public int IGM;
	public int RPM = 1;
	public Scrollbar barVolume;
	public Toggle toggleIGM;
	public Toggle toggleRPM;
	
	/// <summary>
	/// Plane IDs offered by the current hangar; hanger_i indexes this list, not airplanes.
	/// </summary>
	public int[] hangerPlanes;
	public int hanger_i;
	public Image hangerDot;
	public Image sceneDot;
	public Image[] dots;
	public Image[] dotsMission;
	public Image[] dotsScene;
	public Sprite[] dotSprite;
	public Image[] imageScene;
	public Sprite picsLocked;
	public Sprite[] picsScene;
	public Sprite[] picsCampaign;
	
	public Airplane player;
	public Transform initTrans;
	public Transform Orbit;
	/// <summary>
	/// Auto-spin direction of the orbit when nothing is dragged: 1 or -1 on the main menu, 0 on the
	/// other screens.
	/// </summary>
	private int dir = 1;
	public Transform camPos;
	public Transform menuCam;
	/// <summary>
	/// lastXY is the previous mouse position; orbitXY is the smoothed rotation per frame (x yaw, y
	/// pitch) applied to Orbit.
	/// </summary>
	public Vector2 lastXY;
	public Vector2 orbitXY;
	public bool dragPlane;
	public Cubemap cubeMap;
	/// <summary>
	/// Mouse x at the start of a swipe on the mission card, compared in MissionDragEnd.
	/// </summary>
	public float missionX;
	
	public Text textTitle;
	public Text textFund;
	public Text textDiamond;
	public Text textFuel;
	public Text textFuelDial;
	public Text[] textPrice;
	
	public Transform canvasMain;
	public Transform canvasHanger;
	public Transform canvasStore;
	public Transform canvasScene;
	public Transform canvasCampaign;
	public Transform canvasMission;
	public Transform canvasSetting;
	public Transform canvasCredit;
	public Transform canvasStats;
	public Text textCredit;
	public Text textStats;
	public ScrollRect scrollDiamond;
	public ScrollRect scrollFund;
	public Transform scrollPack;
	public ScrollRect scrollScene;
	public Image fadeImage;
	/// <summary>
	/// Fade state read by UpdateFade. fadeDir -1 fades in, 1 fades out to the splash and then the
	/// game scene, 2 fades out and back in, and 0 idles. fadeCount is the opacity in sixtieths and
	/// keeps counting up to 360 during the fade out.
	/// </summary>
	public int fadeDir;
	public int fadeCount;
	public Transform[] uiTutorial;
	public Transform menuLocked;
	public Transform menuUnlocked;
	public Transform imageCompleted;
	/// <summary>
	/// Step of the reward sequence run by UpdateReward; 0 means idle, and Escape works only then.
	/// </summary>
	public int rewardState;
	/// <summary>
	/// Elements 0 and 1 are moved to y 60 and -60 when a reward sequence starts and then eased back
	/// to 0; elements 2 and 3 stay hidden meanwhile.
	/// </summary>
	public RectTransform[] rewardHide;
	public Image imageSceneUnlocked;
	public Text textRewardPercent;
	public Text textRewardGold;
	public Text textUnlockGold;
	public Image imageRewardCampaign;
	/// <summary>
	/// Set when finishing a campaign opened the credits, so that leaving them returns to the
	/// campaign list instead of settings.
	/// </summary>
	public bool isEndCredit;
	
	public Transform menuPlane;
	public Transform panelStart;
	public Transform panelUpgrade;
	public Transform panelTraining;
	public Transform panelInfo;
	public Transform panelBuy;
	public Transform panelFinish;
	public RectTransform panelSpec;
	public Transform panelSceneLocked;
	public Transform panelSceneUnlocked;
	public Transform[] upgradeEnabled;
	public Transform[] upgradeDisabled;
	public Text textFinishTime;
	
	public Transform menuUpgrade;
	public Text textModel;
	public Text textPV;
	public Text textMissionCost;
	public Text textMissionPV;
	public Text[] textUTime;
	public Text[] textSpecStages;
	public Text[] textBPrice;
	public Text[] textUPrice;
	public Text[] textUPriceGold;
	public Text textBFPrice;
	public Text[] textUFPrice;
	public Text[] textUFinished;
	public Text textTime;
	
	public Transform dialog;
	public Text dialogTitle;
	public Text dialogDesc;
	public Transform dialogStore;
	public Transform buttonDialBuy;
	public Transform buttonDialDiam;
	public Transform buttonDialFund;
	public Transform buttonDialFuel;
	public Transform buttonDialFuelFull;
	public Transform buttonDialQuit;
	public Transform buttonDialOK;
	public Transform buttonDialRate;
	public Transform buttonDialUnlock;
	public Transform buttonDialReward;
	
	public Transform[] buttonUpgradeBuy;
	public Transform[] buttonUpgradeBuyGold;
	public Transform[] buttonUpgradeFin;
	public Transform buttonLeft;
	public Transform buttonRight;
	
	public Toggle toggleDiamond;
	public Toggle toggleFund;
	public Toggle togglePack;
	public Toggle[] toggleSky;
	public Toggle[] toggleSettings;
	public Transform[] panelSettings;
	public Button[] buttonCloud;
	public Text textCloud;
	
	public RectTransform[] uiSpec;
	public RectTransform[] uiDelta;
	/// <summary>
	/// Displayed copies of funds, diamonds and fuel; UpdateNumbers walks them toward the saved
	/// values so that changes animate.
	/// </summary>
	public long funds;
	public long diamonds;
	public int fuel;
	/// <summary>
	/// Diamond prices to finish the current plane build (finishBD) or each of the four upgrades
	/// (finishUD), recomputed by UpdateTime from the time left.
	/// </summary>
	public long finishBD;
	public long[] finishUD = new long[4];
	public long startTicks;
	/// <summary>
	/// Counts fixed steps from 0 to 29; Update runs UpdateTime while it reads 0.
	/// </summary>
	public int frameCount;
	/// <summary>
	/// Fixed steps spent in the current reward step. The dialog buttons set it to 31 to release the
	/// steps that wait for a value above 30.
	/// </summary>
	public int rewardCount;
	public bool dragScene;
	/// <summary>
	/// dragSnap is the target scroll position of the scene list, a multiple of 0.2 for mapID 0 to
	/// 5; while dragState is 1, further flicks are ignored until the scroll slows.
	/// </summary>
	public float dragSnap;
	public int dragState;
	
	public Transform splashImage;
	public Texture[] splashPics;
	public Text textTips;
	/// <summary>
	/// Index of the next loading tip, cycled and saved in UpdateFade.
	/// </summary>
	public int tips_i;

	public AudioSource menu_music;
	public AudioSource menu_sound;
	public AudioSource menu_sound2;
	public AudioClip[] sound_clips;
	/// <summary>
	/// Show whether the fund, diamond or fuel counters are moving. The fund and diamond flags share
	/// menu_sound2, which stops only when both are false.
	/// </summary>
	public bool isDiamPlay;
	public bool isFundPlay;
	public bool isFuelPlay;

	public MenuText menuText;
	
	public virtual void Awake ()
	{
		// Picks the first JSInterface whose init is 1, gives it this menu and clears its game
		// link, and takes the purchase manager from the same object. If none has init 1, these
		// links keep their current values.
		JSInterface[] JSInterfaceArr = UnityEngine.Object.FindObjectsOfType(typeof(JSInterface)) as JSInterface[];
		for (int i = 0; i < JSInterfaceArr.Length; i++) {
		if (JSInterfaceArr[i].init == 1) {
			jsInterface = JSInterfaceArr[i];
			JSInterfaceArr[i].menuControl = this;
			JSInterfaceArr[i].gameControl = null;
			myIAP = JSInterfaceArr[i].gameObject.GetComponent<MyIAPManager>();
			break;
		}}
		// The save is loaded only once; on a later visit to this scene gameSave is already set and
		// the data in memory is kept.
		if (GameData.gameSave == null)
		{
			GameData.Init();
			GameData.LoadGame();
		}
		// A player who has never started a mission sees the first two tutorial hints.
		if (GameData.gameSave.missionStarts == 0)
		{
			uiTutorial[0].gameObject.SetActive(true);
			uiTutorial[1].gameObject.SetActive(true);
		}
		// Sets the global tint to white and publishes the cube map to shaders that read these
		// global names.
		Shader.SetGlobalColor ("GlobalColor", new Color(1, 1, 1, 1));
		Shader.SetGlobalTexture ("CubeMap", cubeMap);
		
		// The fade image starts fully opaque (60 of 60), and UpdateFade counts it down to a fade
		// in, hiding it at 0.
		fadeDir = -1;
		fadeCount = 60;
		fadeImage.gameObject.SetActive(true);
	}
	
	public virtual void Start ()
	{
		// i is a loop index; k first holds the stored plane ID and is then reused as the campaign
		// index.
		int i;
		int k = 0;
		
		// Each key is read only if present, so a missing key keeps the field's current value.
		if (PlayerPrefs.HasKey("GameMode"))
			gameMode = PlayerPrefs.GetInt("GameMode");
		if (PlayerPrefs.HasKey("MapID"))
			mapID = PlayerPrefs.GetInt("MapID");
		if (PlayerPrefs.HasKey("MissionID0"))
			missionID[0] = PlayerPrefs.GetInt("MissionID0");
		if (PlayerPrefs.HasKey("MissionID1"))
			missionID[1] = PlayerPrefs.GetInt("MissionID1");
		if (PlayerPrefs.HasKey("MissionID2"))
			missionID[2] = PlayerPrefs.GetInt("MissionID2");
		if (PlayerPrefs.HasKey("MissionPassed"))
			missionPassed = PlayerPrefs.GetInt("MissionPassed");
		if (PlayerPrefs.HasKey("SkyID"))
			skyID = PlayerPrefs.GetInt("SkyID");
		if (PlayerPrefs.HasKey("MenuID"))
			menuID = PlayerPrefs.GetInt("MenuID");
		// The stored plane goes into k, not planeID, because InitPlane(k) sets planeID and builds
		// the preview.
		if (PlayerPrefs.HasKey("PlaneID"))
			k = PlayerPrefs.GetInt("PlaneID");
		if (PlayerPrefs.HasKey("volume_music"))
			volume_music = PlayerPrefs.GetFloat("volume_music");
		if (PlayerPrefs.HasKey("IGM"))
			IGM = PlayerPrefs.GetInt("IGM");
		if (PlayerPrefs.HasKey("RPM"))
			RPM = PlayerPrefs.GetInt("RPM");
		if (PlayerPrefs.HasKey("tips_i"))
			tips_i = PlayerPrefs.GetInt("tips_i");
		
		if (PlayerPrefs.HasKey("ControlMode"))
			controlMode = PlayerPrefs.GetInt("ControlMode");
		if (PlayerPrefs.HasKey("InvertY"))
			invertY = PlayerPrefs.GetInt("InvertY");
		// A controlMode other than 0 or 1 leaves both toggles as they are.
		if (controlMode == 0)
			toggleCMode[0].isOn = true;
		else if (controlMode == 1)
			toggleCMode[1].isOn = true;

		if (invertY == 1)
			toggleInvertY.isOn = true;
		else
			toggleInvertY.isOn = false;
			
		barVolume.value = volume_music;
		menu_music.volume = volume_music;
		if (IGM == 1)
			toggleIGM.isOn = true;
		else
			toggleIGM.isOn = false;
		if (RPM == 1)
			toggleRPM.isOn = true;
		else
			toggleRPM.isOn = false;
			
		InitPlane(k);
		// Clears the stored screen, so this scene opens on the main menu next time unless
		// something writes MenuID again.
		PlayerPrefs.SetInt("MenuID", 0);
	
		// Percent is the number of passed missions times the integer 100 / mission count. With 10
		// missions, 7 passes give 70. With 15 missions each pass is worth 6, so all 15 give 90.
		for (k=0; k<GameData.campaignData.Length; k++)
		{
			campaignPercent[k] = 0;
			for (i=0; i<GameData.gameSave.campaignSave[k].missionState.Length; i++)
				if (GameData.gameSave.campaignSave[k].missionState[i] == 1)
					campaignPercent[k]++;
			campaignPercent[k] *= (100 / GameData.gameSave.campaignSave[k].missionState.Length);
			textPercent[k].text = campaignPercent[k] + menuText.tarrDynamic[12];
		}
		// Weighted overall progress from the first three campaigns at 0.2, 0.4 and 0.4, shown
		// later on the stats screen.
		GameData.gameSave.totalPercent = 0.2f * campaignPercent[0] + 0.4f * campaignPercent[1] + 0.4f * campaignPercent[2];
		funds = GameData.gameSave.funds;
		diamonds = GameData.gameSave.diamonds;
		fuel = GameData.gameSave.fuel;
		// The displayed counters start equal to the saved values, so nothing animates on entry.
		textFund.text = funds.ToString("#,##0");
		textDiamond.text = diamonds.ToString("#,##0");
		textFuel.text = fuel.ToString("#,##0") + "/" + GameData.maxFuel.ToString("#,##0");
		textFuelDial.text = "<color=brown><size=80>" + fuel.ToString("#,##0") + "</size></color>/" + GameData.maxFuel.ToString("#,##0");
		
		AudioListener.pause = false;
		// Puts the orbit at 2 degrees of pitch and 150 degrees of yaw with the camera 30 units
		// back, the same pose ButtonBack restores for the main menu.
		Vector3 angles = Orbit.eulerAngles;
		angles.x = 2;
		Orbit.eulerAngles = angles;
		angles = Orbit.eulerAngles;
		angles.y = 150;
		Orbit.eulerAngles = angles;
		Vector3 camLocal = camPos.localPosition;
		camLocal.z = -30;
		camPos.localPosition = camLocal;
		dir = 1;
		
		// The scroll is placed one step (0.2) past the target, so the easing in Update slides it
		// onto the current map.
		dragSnap = mapID * 0.2f;
		scrollScene.horizontalNormalizedPosition = dragSnap + 0.2f;
		// A position of -2 moves the store lists to their start; the same reset happens when the
		// store opens and when a tab changes.
		scrollFund.horizontalNormalizedPosition = -2;
		scrollDiamond.horizontalNormalizedPosition = -2;
		
		HideAllMenu();
		menu_music.Play();
		// The stored menuID picks the first screen. 2 and 3 reopen a scene list, and 10 reopens
		// the mission list of gameMode, where a pending missionPassed starts the reward sequence.
		// Any other value falls back to the main menu.
		if (menuID == 0)
			canvasMain.gameObject.SetActive(true);
		else if (menuID == 2)
			ButtonSurvival(10);
		else if (menuID == 3)
			ButtonSurvival(20);
		else if (menuID == 10)
			ButtonCampaign(gameMode);
		else
		{
			menuID = 0;
			canvasMain.gameObject.SetActive(true);
		}
	}
	
	public virtual void FixedUpdate ()
	{
		// Wraps every 30 fixed steps, which paces the timer refresh in Update.
		frameCount++;
		if (frameCount == 30)
			frameCount = 0;
		// Reward steps 4, 5 and 6 wait on a dialog, so the counter stops there and only a dialog
		// button moves it past 30.
		if (menuID == 10 && rewardState < 4)
			rewardCount++;
	}
	
	public virtual void Update ()
	{
		// Back is ignored while a reward step runs, so the sequence cannot be left half done.
		if (rewardState == 0 && Input.GetKeyUp(KeyCode.Escape))
			ButtonBack();

		if (Input.GetMouseButtonDown(0))
			lastXY = Input.mousePosition;
		// While dragging, orbitXY moves 80% of the way toward 0.2 times this frame's mouse
		// movement. From rest, a 50 pixel move to the right gives a yaw step of 8 degrees.
		if (dragPlane) {
			orbitXY += (Vector2)(0.8f * (0.2f * (Input.mousePosition - (Vector3)lastXY) - (Vector3)orbitXY));
			// On the main menu the last drag direction becomes the auto-spin direction; on every
			// other screen auto-spin is switched off.
			if (menuID == 0) {
				if (orbitXY.x > 0)
					dir = 1;
				else
					dir = -1;
			} else {
				dir = 0;
			}
		} else {
			// Without a drag, the rotation eases 10% per frame toward a slow spin of 10 degrees
			// per second in dir, or toward stillness when dir is 0.
			orbitXY += 0.1f * (dir * Time.deltaTime * new Vector2(10, 0) - orbitXY);
		}
		lastXY = Input.mousePosition;
		
		Vector3 orbitPos = Orbit.position;
		// The orbit height follows the plane's ground offset at 2% of the gap per frame.
		orbitPos.y = Orbit.position.y + 0.02f * (player.GroundOffset.y - Orbit.position.y);
		Orbit.position = orbitPos;
		Vector3 angles = Orbit.eulerAngles;
		angles.y += orbitXY.x;
		Orbit.eulerAngles = angles;
		angles = Orbit.eulerAngles;
		// Pitch is clamped to 0–40 degrees after the vertical drag is applied.
		angles.x = Mathf.Clamp(angles.x - orbitXY.y, 0, 40);
		Orbit.eulerAngles = angles;
		Vector3 camLocal = camPos.localPosition;
		// Camera distance eases toward 1.5 times the plane's third-person distance, or toward -36
		// when that distance is -24 or further. A plane with ThirdCam.z of -20 settles at -30.
		if (player.ThirdCam.z > -24)
			camLocal.z += Time.deltaTime * (1.5f * player.ThirdCam.z - camLocal.z);
		else
			camLocal.z += Time.deltaTime * (-36 - camLocal.z);
		camPos.localPosition = camLocal;
		menuCam.position = camPos.position;
		menuCam.LookAt(Orbit);
		// Screens other than the main menu and the credits add 1.5 degrees of pitch after LookAt.
		if (menuID != 0 && menuID != 6) {
			Vector3 camAngles = menuCam.eulerAngles;
			camAngles.x += 1.5f;
			menuCam.eulerAngles = camAngles;
		}

		// frameCount can stay at 0 over several rendered frames, so the timers may refresh several
		// times in a row.
		if (frameCount == 0)
			UpdateTime();
			
		UpdateNumbers();
		UpdateFade();

		// Scene-list snapping. Once the drag ends and the scroll is within 0 to 1, a flick faster
		// than 500 moves the target by one map. dragState keeps that same flick from moving it
		// again until the speed falls below 500.
		if (menuID == 2 || menuID == 3) {
			if (scrollScene.horizontalNormalizedPosition >= 0 && scrollScene.horizontalNormalizedPosition <= 1 && !dragScene) {
				if (dragState == 0) {
					if (dragSnap < 1 && scrollScene.velocity.x < -500) {
						dragSnap += 0.2f;
						dragState = 1;
						// dragSnap moves in steps of 0.2, and times 5 turns it back into a map
						// index, so 0.4 gives map 2.
						mapID = (int)(dragSnap * 5);
						UpdateMap();
					} else if (dragSnap > 0 && scrollScene.velocity.x > 500) {
						dragSnap -= 0.2f;
						dragState = 1;
						mapID = (int)(dragSnap * 5);
						UpdateMap();
					}
				} else if (dragState == 1) {
					if (Mathf.Abs(scrollScene.velocity.x) < 500)
						dragState = 0;
				}
				// Eases the scroll toward the target by 8 times delta time of the gap each frame.
				scrollScene.horizontalNormalizedPosition += Time.deltaTime * 8 * (dragSnap - scrollScene.horizontalNormalizedPosition);
			}
		} else if (menuID == 6) {
			// The credits scroll up 60 units per second while their alpha rises 0.5 per second up
			// to 0.78.
			Vector3 creditPos = textCredit.transform.localPosition;
			creditPos.y += Time.deltaTime * 60;
			textCredit.transform.localPosition = creditPos;
			Color creditColor = textCredit.color;
			if (creditColor.a < 0.78f)
				creditColor.a += Time.deltaTime * 0.5f;
			else
				creditColor.a = 0.78f;
			textCredit.color = creditColor;
			// Past y 2150 the credits end. After a campaign finish they lead to the campaign list;
			// otherwise Back returns to settings.
			if (textCredit.transform.localPosition.y > 2150) {
				if (isEndCredit) {
					HideAllMenu();
					ButtonCampaigns();
					isEndCredit = false;
				} else {
					ButtonBack();
				}
			}

		} else if (menuID == 10) {
			UpdateReward();
		}
	}
	
	/// <summary>
	/// Refreshes the six scene dots and the locked or unlocked panel for mapID. Unlocked scenes get
	/// sprite 2, locked ones sprite 0, and the current dot is drawn 1.5 times larger. It needs the
	/// six dot images that ButtonSurvival creates.
	/// </summary>
	public virtual void UpdateMap ()
	{
		int i;
		
		for (i=0; i<6; i++) {
			dotsScene[i].transform.localScale = 1 * Vector3.one;
			if (GameData.gameSave.sceneUnlock[i] == 1) {
				dotsScene[i].sprite = dotSprite[2];
			} else {
				dotsScene[i].sprite = dotSprite[0];
			}
		}
		dotsScene[mapID].transform.localScale = 1.5f * Vector3.one;
		
		if (GameData.gameSave.sceneUnlock[mapID] == 1) {
			panelSceneLocked.gameObject.SetActive(false);
			panelSceneUnlocked.gameObject.SetActive(true);
		} else {
			panelSceneLocked.gameObject.SetActive(true);
			panelSceneUnlocked.gameObject.SetActive(false);

		}
	}
	
	/// <summary>
	/// Called every frame from Update, so its timings count frames: 60 frames for each fade
	/// direction, then another 300 frames on the splash before the game scene loads.
	/// </summary>
	public virtual void UpdateFade ()
	{
		if (fadeDir == 0)
			return;
		if (fadeDir > 0)
			fadeCount++;
		else
			fadeCount--;
		Color fadeColor = fadeImage.color;
		// Opacity is fadeCount over 60, clamped, so counts above 60 stay fully opaque.
		fadeColor.a = Mathf.Clamp01(fadeCount / 60f);
		fadeImage.color = fadeColor;
		if (fadeDir == -1 && fadeCount == 0)
		{
			fadeDir = 0;
			fadeImage.gameObject.SetActive(false);
		}
		else if (fadeDir == 2 && fadeCount == 60)
		{
			// fadeDir 2 fades out and turns into a fade in once it reaches full opacity.
			fadeDir = -1;
		}
		else if (fadeDir == 1 && fadeCount == 60)
		{
			// At full opacity on the way to the game, a splash picture is chosen from the number
			// of started missions modulo the number of pictures, and the next tip is shown.
			splashImage.GetComponent<RawImage>().texture = splashPics[GameData.gameSave.missionStarts % splashPics.Length];
			splashImage.gameObject.SetActive(true);
			
			textTips.text = menuText.tips[tips_i];
			// Advances the tip index with wrap-around and saves it, so the next load shows the
			// following tip.
			tips_i++;
			if (tips_i > menuText.tips.Length - 1)
				tips_i = 0;
			PlayerPrefs.SetInt("tips_i", tips_i);
		}
		else if (fadeDir == 1 && fadeCount == 360)
		{
			fadeDir = 0;
			// Loads the scene with build index 2.
			SceneManager.LoadScene(2);
		}
	}

	/// <summary>
	/// Runs the clocks kept as UTC tick counts in gameSave: fuel regeneration, plane builds and
	/// upgrade timers. It runs about once every 30 fixed steps from Update, and also directly after
	/// any change that needs fresh timer text or prices.
	/// </summary>
	public virtual void UpdateTime ()
	{
		int i;
		int j;
		int k;
		
		long ticks;
		// fuelTime is when the next fuel unit is due. ticks is how far past that time it is, and
		// is negative while waiting, so the countdown shows -ticks.
		ticks = System.DateTime.UtcNow.Ticks - GameData.gameSave.fuelTime;
		System.TimeSpan span = new System.TimeSpan(-ticks);
		textTime.text =span.Hours.ToString("D2") + ":" + span.Minutes.ToString("D2") + ":" + span.Seconds.ToString("D2");
		// Once due, fuel gains one unit plus one for each whole interval overdue, and the leftover
		// shortens the next wait. With a 10 minute interval and 25 minutes overdue, f is 2, fuel
		// rises by 3 and the next unit is due in 5 minutes.
		if (ticks > 0)
		{
			long f;
			f = ticks / GameData.fuelTicks;
			GameData.gameSave.fuel += (int)(f + 1);
			ticks -= GameData.fuelTicks * f;
			GameData.gameSave.fuelTime = System.DateTime.UtcNow.Ticks + GameData.fuelTicks - ticks;
			// At the cap, fuel is clamped and the next unit is set a full interval ahead.
			if (GameData.gameSave.fuel > GameData.maxFuel)
			{
				GameData.gameSave.fuel = GameData.maxFuel;
				GameData.gameSave.fuelTime = System.DateTime.UtcNow.Ticks + GameData.fuelTicks;
			}
			GameData.SaveGame();
			// Unless a reward step is running, the fuel dialog fields switch to the full message;
			// they are written even while the dialog is hidden.
			if (GameData.gameSave.fuel == GameData.maxFuel && rewardState == 0) {
				dialogDesc.text = menuText.tarrDynamic[19];
				textTime.gameObject.SetActive(false);
				buttonDialFuelFull.gameObject.SetActive(true);
				buttonDialFuel.gameObject.SetActive(false);
			}
		}
		for (j=0; j<GameData.planeData.Length; j++)
		{
			// State 2 is a build in progress with a finishTime, 1 is owned and 0 is not bought.
			if (GameData.gameSave.planeSave[j].state == 2)
			{
				// A finished build makes the plane owned and refreshes the hangar dots if a hangar
				// screen is open.
				if (GameData.gameSave.planeSave[j].finishTime < System.DateTime.UtcNow.Ticks)
				{
					GameData.gameSave.planeSave[j].state = 1;
					GameData.gameSave.planeSave[j].finishTime = 0;
					if (menuID == 11 || menuID == 21 || menuID == 31 || menuID == 4) {
						UpdateHanger();
					}
					// For the previewed plane, the panels are rebuilt as InitPlane does for an
					// owned plane: the upgrade panel in the main-menu hangar, the start panel
					// elsewhere. Planes 10, 11 and 12 get the disabled upgrade control.
					if (j == planeID)
					{
						textFinishTime.text = "";
						if (menuID == 4) {
							panelStart.gameObject.SetActive(false);
							panelUpgrade.gameObject.SetActive(true);
							if (j == 10 || j == 11 || j == 12) {
								upgradeEnabled[1].gameObject.SetActive(false);
								upgradeDisabled[1].gameObject.SetActive(true);
							} else {
								upgradeEnabled[1].gameObject.SetActive(true);
								upgradeDisabled[1].gameObject.SetActive(false);
							}
						} else {
							panelStart.gameObject.SetActive(true);
							if (j == 10 || j == 11 || j == 12) {
								upgradeEnabled[0].gameObject.SetActive(false);
								upgradeDisabled[0].gameObject.SetActive(true);
							} else {
								upgradeEnabled[0].gameObject.SetActive(true);
								upgradeDisabled[0].gameObject.SetActive(false);
							}
							panelUpgrade.gameObject.SetActive(false);
						}
						panelTraining.gameObject.SetActive(false);
						panelBuy.gameObject.SetActive(false);
						panelFinish.gameObject.SetActive(false);
					}
					if (j == planeID) {
						ButtonSpecs();
					}
					GameData.SaveGame();
				}
				else if (j == planeID)
				{
					// TotalHours supplies the hours, so builds longer than a day still show the
					// full count.
					span = new System.TimeSpan(GameData.gameSave.planeSave[j].finishTime - System.DateTime.UtcNow.Ticks);
					k = (int)span.TotalHours;
					textFinishTime.text = menuText.tarrDynamic[16] + k.ToString("D2") + ":" + span.Minutes.ToString("D2") + ":" + span.Seconds.ToString("D2");
					// The diamond price to finish now is 2 times the remaining minutes to the
					// power 0.33, truncated and at least 1. For example, 60 minutes cost 7 and
					// 1000 minutes cost 19.
					finishBD = (long)(2 * Mathf.Pow((float)span.TotalMinutes, 0.33f));
					if (finishBD < 1)
						finishBD = 1;
					textBFPrice.text = finishBD.ToString("#,##0");
				}
			}
			// Upgrade state 2 is a timed upgrade with an upgradeTime. When that time passes, the
			// stage rises by one and the state returns to 0; finish prices use the same formula as
			// builds.
			for (i=0; i<GameData.gameSave.planeSave[j].upgradeState.Length; i++)
			{
				if (GameData.gameSave.planeSave[j].upgradeState[i] == 2)
				{
					if (GameData.gameSave.planeSave[j].upgradeTime[i] < System.DateTime.UtcNow.Ticks)
					{
						GameData.gameSave.planeSave[j].upgradeState[i] = 0;
						GameData.gameSave.planeSave[j].upgradeStage[i] += 1;
						GameData.gameSave.planeSave[j].upgradeTime[i] = 0;
						// ButtonSpecs calls UpdateTime again; this does not repeat because the
						// state was already reset here.
						if (j == planeID)
							ButtonSpecs();
						GameData.SaveGame();
					}
					else if (j == planeID)
					{
						span = new System.TimeSpan(GameData.gameSave.planeSave[j].upgradeTime[i] - System.DateTime.UtcNow.Ticks);
						k = (int)span.TotalHours;
						textUTime[i].text = menuText.tarrDynamic[18] + k.ToString("D2") + ":" + span.Minutes.ToString("D2") + ":" + span.Seconds.ToString("D2");
						finishUD[i] = (long)(2 * Mathf.Pow((float)span.TotalMinutes, 0.33f));
						if (finishUD[i] < 1)
							finishUD[i] = 1;
						textUFPrice[i].text = finishUD[i].ToString("#,##0");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Called every frame to walk the displayed counters toward the saved values and to start and
	/// stop their sounds.
	/// </summary>
	public virtual void UpdateNumbers ()
	{
		if (funds != GameData.gameSave.funds) {
			// Funds close 5% of the gap per frame and snap once within 20. Going from 1,000 toward
			// 2,000, the shown value goes 1,050, then 1,097, and so on.
			funds = (long)(funds + 0.05f * (GameData.gameSave.funds - funds));
			if (Mathf.Abs(GameData.gameSave.funds - funds) < 20)
				funds = GameData.gameSave.funds;
			textFund.text = funds.ToString("#,##0");
			// menu_sound2 starts when either counter starts moving and stops only once both have
			// settled.
			if (!isFundPlay) {
				menu_sound2.Play();
				isFundPlay = true;
			}
		} else {
			if (isFundPlay) {
				if (!isDiamPlay)
					menu_sound2.Stop();
				isFundPlay = false;
			}
		}
		if (diamonds != GameData.gameSave.diamonds) {
			// Diamond gaps above 100 shrink by 5% per frame; smaller gaps move by exactly one per
			// frame, so small amounts visibly count.
			if (Mathf.Abs(GameData.gameSave.diamonds - diamonds) > 100)
				diamonds = (long)(diamonds + 0.05f * (GameData.gameSave.diamonds - diamonds));
			else if (diamonds < GameData.gameSave.diamonds)
				diamonds += 1;
			else if (diamonds > GameData.gameSave.diamonds)
				diamonds -= 1;
			textDiamond.text = diamonds.ToString("#,##0");
			if (!isDiamPlay) {
				menu_sound2.Play();
				isDiamPlay = true;
			}
		} else {
			if (isDiamPlay) {
				if (!isFundPlay)
					menu_sound2.Stop();
				isDiamPlay = false;
			}
		}
		// Fuel moves by one per frame, and its sound plays once when it starts rising but not when
		// it falls.
		if (fuel != GameData.gameSave.fuel) {
			if (fuel < GameData.gameSave.fuel) {
				fuel += 1;
				if (!isFuelPlay) {
					PlaySound(3);
					isFuelPlay = true;
				}
			}
			else if (fuel > GameData.gameSave.fuel)
				fuel -= 1;
			textFuel.text = fuel.ToString("#,##0") + "/" + GameData.maxFuel.ToString("#,##0");
			textFuelDial.text = "<color=brown><size=80>" + fuel.ToString("#,##0") + "</size></color>/" + GameData.maxFuel.ToString("#,##0");
		} else {
			if (isFuelPlay)
				isFuelPlay = false;
		}
	}
	
	/// <summary>
	/// Start of a scene-list drag: pauses snapping and re-arms flick detection.
	/// </summary>
	public virtual void SceneDragBegin ()
	{
		dragScene = true;
		dragState = 0;
	}
	
	public virtual void SceneDragEnd ()
	{
		dragScene = false;
	}
	
	public virtual void DragBegin ()
	{
		dragPlane = true;
	}
	
	public virtual void DragEnd ()
	{
		dragPlane = false;
	}
	
	public virtual void MissionDragBegin ()
	{
	missionX = Input.mousePosition.x;
	}
	
	/// <summary>
	/// A swipe of more than 10 pixels to the right shows the previous mission, and one of more than
	/// 10 to the left shows the next; shorter swipes do nothing.
	/// </summary>
	public virtual void MissionDragEnd ()
	{
		if (Input.mousePosition.x - missionX > 10)
			ButtonMissionL();
		else if (Input.mousePosition.x - missionX < -10)
			ButtonMissionR();
	}
	
	/// <summary>
	/// Replaces the preview with plane pID and refreshes its spec bars, power value and the panels
	/// for its state. On campaign screens it also fills in mission cost and PV. pID must be valid
	/// for airplanes, planeData and planeSave alike.
	/// </summary>
	public virtual void InitPlane (int pID)
	{
		int i;
		int p = 0;
		float f;
	
		planeID = pID;
		if (player != null)
			UnityEngine.Object.Destroy(player.gameObject);
		// The new preview is flagged as AI and as a menu plane with its gear down. It is lifted by
		// the prefab's ground offset in y and z and pitched by its x value.
		player = Instantiate(airplanes[pID], initTrans.position, initTrans.rotation);
		player.isAI = true;
		player.SetGearDown();
		Vector3 tmpOffset = player.GroundOffset;
		tmpOffset.x = 0;
		player.transform.position += tmpOffset;
		Vector3 planeAngles = player.transform.eulerAngles;
		planeAngles.x = player.transform.eulerAngles.x + player.GroundOffset.x;
		player.transform.eulerAngles = planeAngles;
		player.isMenu = true;
		textModel.text = menuText.tarrModels[pID];
		
		// PV is 25 times the summed bars, each being the base spec plus stage times its gain per
		// stage. Bars of 0.5, 0.6, 0.4 and 0.5 give 50.
		planePV[pID] = 0;

		Vector3 scale;
		for (i=0; i<4; i++)
		{
			f = GameData.gameSave.planeSave[pID].upgradeStage[i] * GameData.planeData[pID].plus[i];
			scale = uiSpec[i].localScale;
			scale.x = GameData.planeData[pID].spec[i] + f;
			uiSpec[i].localScale = scale;
			planePV[pID] += uiSpec[i].localScale.x;
			scale = uiDelta[i].localScale;
			scale.x = 0;
			uiDelta[i].localScale = scale;
			textSpecStages[i].text = GameData.gameSave.planeSave[pID].upgradeStage[i].ToString() + "<size=30>/ 5</size>";
			// p totals the upgrade stages, out of 20 for four specs of five stages each.
			p += GameData.gameSave.planeSave[pID].upgradeStage[i];
		}
		planePV[pID] *= 25;
		
		// In gameMode 0 the bars show base specs only and the training panel replaces the other
		// panels; the PV text still uses the upgraded sum computed above.
		if (gameMode == 0)
		{
			for (i=0; i<4; i++)
			{
				scale = uiSpec[i].localScale;
				scale.x = GameData.planeData[pID].spec[i];
				uiSpec[i].localScale = scale;
				scale = uiDelta[i].localScale;
				scale.x = 0;
				uiDelta[i].localScale = scale;
			}
				
			panelStart.gameObject.SetActive(false);
			panelUpgrade.gameObject.SetActive(false);
			panelTraining.gameObject.SetActive(true);
			panelBuy.gameObject.SetActive(false);
			panelFinish.gameObject.SetActive(false);
		}
		else
		{
			// Owned plane: the main-menu hangar shows the upgrade panel and other hangars the
			// start panel. Planes 10, 11 and 12 show the disabled upgrade control.
			if (GameData.gameSave.planeSave[pID].state == 1) {
				if (menuID == 4) {
					panelStart.gameObject.SetActive(false);
					panelUpgrade.gameObject.SetActive(true);
					if (pID == 10 || pID == 11 || pID == 12) {
						upgradeEnabled[1].gameObject.SetActive(false);
						upgradeDisabled[1].gameObject.SetActive(true);
					} else {
						upgradeEnabled[1].gameObject.SetActive(true);
						upgradeDisabled[1].gameObject.SetActive(false);
					}
				} else {
					panelStart.gameObject.SetActive(true);
					panelUpgrade.gameObject.SetActive(false);
					if (pID == 10 || pID == 11 || pID == 12) {
						upgradeEnabled[0].gameObject.SetActive(false);
						upgradeDisabled[0].gameObject.SetActive(true);
					} else {
						upgradeEnabled[0].gameObject.SetActive(true);
						upgradeDisabled[0].gameObject.SetActive(false);
					}
				}
				panelTraining.gameObject.SetActive(false);
				panelBuy.gameObject.SetActive(false);
				panelFinish.gameObject.SetActive(false);

				textUFinished[0].text = p + "/20";
				textUFinished[1].text = textUFinished[0].text;
			}
			else if (GameData.gameSave.planeSave[pID].state == 0)
			{
				// Not bought: the buy panel shows the plane's fund price in both price texts.
				panelStart.gameObject.SetActive(false);
				panelUpgrade.gameObject.SetActive(false);
				panelTraining.gameObject.SetActive(false);
				textBPrice[0].text = GameData.planeData[pID].priceFund.ToString("#,##0");
				textBPrice[1].text = GameData.planeData[pID].priceFund.ToString("#,##0");
				panelBuy.gameObject.SetActive(true);
				panelFinish.gameObject.SetActive(false);
			}
			else if (GameData.gameSave.planeSave[pID].state == 2)
			{
				// Build in progress: the finish panel shows, and UpdateTime fills its countdown
				// and price.
				panelStart.gameObject.SetActive(false);
				panelUpgrade.gameObject.SetActive(false);
				panelTraining.gameObject.SetActive(false);
				panelBuy.gameObject.SetActive(false);
				panelFinish.gameObject.SetActive(true);
			}
		}
		
		// On campaign screens the mission's fuel cost and required PV are shown, with both values
		// in red when the plane falls short. The 0.001 margin keeps float rounding from marking an
		// exact match as short.
		if (gameMode < 10) {
			panelInfo.gameObject.SetActive(true);
			textMissionCost.text = menuText.tarrDynamic[14] + "<b>" + GameData.campaignData[gameMode].missionData[missionID[gameMode]].fuel + "</b>";
			if (planePV[pID] + 0.001f < GameData.campaignData[gameMode].missionData[missionID[gameMode]].PV) {
				textPV.text = "<color=red>" + planePV[pID].ToString("#,##0.0") + "</color>";
				textMissionPV.text = menuText.tarrDynamic[15]
					+ "<color=red><b>" + GameData.campaignData[gameMode].missionData[missionID[gameMode]].PV.ToString("#,##0.0") + "</b></color>";
			} else {
				textPV.text = planePV[pID].ToString("#,##0.0");
				textMissionPV.text = menuText.tarrDynamic[15]
					+ "<b>" + GameData.campaignData[gameMode].missionData[missionID[gameMode]].PV.ToString("#,##0.0") + "</b>";
			}
		} else {
			textPV.text = planePV[pID].ToString("#,##0.0");
			panelInfo.gameObject.SetActive(false);
		}
		// Fills the timers and finish prices at once instead of waiting for the next periodic
		// refresh.
		UpdateTime();
	}
	
	/// <summary>
	/// Plays sound_clips[c] on menu_sound, cutting off its current clip; in this class 0 goes with
	/// normal presses and 1 with refusals.
	/// </summary>
	public virtual void PlaySound (int c)
	{
		menu_sound.clip = sound_clips[c];
        menu_sound.Play();
	}
	
	/// <summary>
	/// Opens the campaign list (menuID 1) and recomputes the percentages as Start does, so passes
	/// since then show up.
	/// </summary>
	public virtual void ButtonCampaigns ()
	{
		int i;
		int k;

		canvasMain.gameObject.SetActive(false);
		canvasCampaign.gameObject.SetActive(true);
		textTitle.text = menuText.tarrDynamic[0];
		menuID = 1;
		PlaySound(0);
		
		for (k=0; k<GameData.campaignData.Length; k++)
		{
			campaignPercent[k] = 0;
			for (i=0; i<GameData.gameSave.campaignSave[k].missionState.Length; i++)
				if (GameData.gameSave.campaignSave[k].missionState[i] == 1)
					campaignPercent[k]++;
			campaignPercent[k] *= (100 / GameData.gameSave.campaignSave[k].missionState.Length);
			textPercent[k].text = campaignPercent[k] + menuText.tarrDynamic[12];
		}
		// The tutorial hints are hidden once any mission has been started.
		if (GameData.gameSave.missionStarts != 0)
		{
			uiTutorial[0].gameObject.SetActive(false);
			uiTutorial[1].gameObject.SetActive(false);	
		}
	}
	
	/// <summary>
	/// Opens the scene list for mode 10 (menuID 2) or 20 (menuID 3); any other value changes
	/// neither gameMode nor menuID.
	/// </summary>
	public virtual void ButtonSurvival (int mode)
	{
		int i;
		
		canvasMain.gameObject.SetActive(false);
		canvasScene.gameObject.SetActive(true);
		PlaySound(0);
		if (mode == 10)
		{
			textTitle.text = menuText.tarrDynamic[1];
			gameMode = 10;
			menuID = 2;
		}
		else if (mode == 20)
		{
			textTitle.text = menuText.tarrDynamic[2];
			gameMode = 20;
			menuID = 3;
		}
		
		dragSnap = mapID * 0.2f;
		scrollScene.horizontalNormalizedPosition = dragSnap + 0.2f;
		
		// Old dots are destroyed and six new ones are made each time, 40 apart around the centre,
		// so x runs -100, -60, …, 100.
		for (i=0; i<dotsScene.Length; i++)
			if (dotsScene[i] != null)
				Destroy(dotsScene[i].gameObject);
		dotsScene = new Image[6];
		for (i=0; i<6; i++) {
			dotsScene[i] = Instantiate(sceneDot);
			dotsScene[i].transform.SetParent(canvasScene, false);
			Vector3 dotPos = dotsScene[i].transform.localPosition;
			dotPos.x = 20 * (i * 2 - 6 + 1);
			dotsScene[i].transform.localPosition = dotPos;
			// A scene's picture shows the locked image until the scene is unlocked.
			if (GameData.gameSave.sceneUnlock[i] == 1) {
				imageScene[i].sprite = picsScene[i];
			} else {
				imageScene[i].sprite = picsLocked;
			}
		}
		UpdateMap();
		toggleSky[skyID].isOn = true;
	}
	
	/// <summary>
	/// Hangar from the main menu. gameMode becomes 30, and passing 6 makes ButtonScene leave mapID
	/// unchanged and turn menuID 0 into 4.
	/// </summary>
	public virtual void ButtonHanger ()
	{
		gameMode = 30;
		canvasMain.gameObject.SetActive(false);
		PlaySound(0);
		ButtonScene(6);
	}
	
	/// <summary>
	/// Opens settings (menuID 5) on the first tab with the cloud status cleared. The choices reach
	/// PlayerPrefs only when ButtonBack leaves this screen.
	/// </summary>
	public virtual void ButtonSettings ()
	{
		canvasMain.gameObject.SetActive(false);
		canvasSetting.gameObject.SetActive(true);
		textTitle.text = menuText.tarrDynamic[4];
		textCloud.text = "";
		menuID = 5;
		PlaySound(0);
		toggleSettings[0].isOn = true;
	}
	
	/// <summary>
	/// Restarts the credits at y 320, fully transparent, for Update to scroll and fade in; menuID
	/// becomes 6.
	/// </summary>
	public virtual void ButtonCredit ()
	{
	  canvasSetting.gameObject.SetActive(false);
	  Vector3 creditPos = textCredit.transform.position;
	  creditPos.y = 320;
	  textCredit.transform.position = creditPos;
	  Color creditColor = textCredit.color;
	  creditColor.a = 0;
	  textCredit.color = creditColor;
		
		canvasCredit.gameObject.SetActive(true);
		textTitle.text = menuText.tarrDynamic[6];
		menuID = 6;
		PlaySound(0);
	}
	
	/// <summary>
	/// Opens the stats screen (menuID 7) and its banner, then writes one value per line in a fixed
	/// order; totalPlayTime is read as whole seconds.
	/// </summary>
	public virtual void ButtonStats ()
	{
		canvasMain.gameObject.SetActive(false);
		canvasStats.gameObject.SetActive(true);
		textTitle.text = menuText.tarrDynamic[5];
		menuID = 7;
		PlaySound(0);
		
		if (jsInterface) jsInterface.jsShowBanner();
		System.TimeSpan span = new System.TimeSpan(0, 0, (int)GameData.gameSave.totalPlayTime);
		textStats.text = GameData.gameSave.totalPercent.ToString("#,##0.0") + "%\n";
		textStats.text += span.ToString() + "\n";
		textStats.text += GameData.gameSave.totalDistance.ToString("#,##0.0") + " km\n";
		textStats.text += GameData.gameSave.missionCompletes.ToString("#,##0") + "\n";
		textStats.text += GameData.gameSave.missionFails.ToString("#,##0") + "\n";
		textStats.text += GameData.gameSave.missionStarts.ToString("#,##0") + "\n";
		textStats.text += GameData.gameSave.planeKills.ToString("#,##0") + "\n";
		textStats.text += GameData.gameSave.shipKills.ToString("#,##0") + "\n";
		textStats.text += GameData.gameSave.carKills.ToString("#,##0") + "\n";
		textStats.text += GameData.gameSave.buildingKills.ToString("#,##0") + "\n";
		textStats.text += GameData.gameSave.totalDeath.ToString("#,##0") + "\n";
		textStats.text += GameData.gameSave.maxSurvivalKills.ToString("#,##0") + "\n";
		textStats.text += GameData.gameSave.maxSurvivalWaves.ToString("#,##0") + "\n";
		textStats.text += GameData.gameSave.totalSurvivalKills.ToString("#,##0") + "\n";
		textStats.text += GameData.gameSave.totalSurvivalWaves.ToString("#,##0") + "\n";
		textStats.text += "$" + GameData.gameSave.totalFundsEarned.ToString("#,##0") + "\n";
		textStats.text += "$" + GameData.gameSave.totalFundsSpent.ToString("#,##0") + "\n";
		textStats.text += GameData.gameSave.totalGoldEarned.ToString("#,##0") + "\n";
		textStats.text += GameData.gameSave.totalGoldSpent.ToString("#,##0") + "\n";
	}
	
	/// <summary>
	/// Shows the achievements UI if the user is signed in. Otherwise it only starts sign-in and
	/// ignores the result, so a second press is needed.
	/// </summary>
	public virtual void ButtonAchievement ()
	{
		PlaySound(0);
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			Social.localUser.Authenticate((bool success) => {
			});
		}
	}
	
	/// <summary>
	/// Same flow as ButtonAchievement, for the leaderboards.
	/// </summary>
	public virtual void ButtonLeaderboard ()
	{
		PlaySound(0);
		if (Social.localUser.authenticated)
		{
			Social.ShowLeaderboardUI();
		}
		else
		{
			Social.localUser.Authenticate((bool success) => {
			});
		}
	}
	
	/// <summary>
	/// Opens an external web page in the browser.
	/// </summary>
	public virtual void ButtonFacebook ()
	{
		PlaySound(0);
		Application.OpenURL("http://www.facebook.example/ExampleGame/"); 
	}
	
	/// <summary>
	/// Opens the mission list of campaign mID (menuID 10). It rebuilds one dot per mission, picks
	/// the mission to show, and starts the reward sequence when a pass is pending.
	/// </summary>
	public virtual void ButtonCampaign (int mID)
	{
		int i;
		
		PlaySound(0);
		menuID = 10;
		gameMode = mID;
		canvasCampaign.gameObject.SetActive(false);
		canvasMission.gameObject.SetActive(true);
		// Hints 2 and 3 appear only in campaign 0 before the first mission start.
		uiTutorial[2].gameObject.SetActive(false);
		uiTutorial[3].gameObject.SetActive(false);
		if (mID == 0)
		{
			textTitle.text = menuText.tarrDynamic[7];
			if (GameData.gameSave.missionStarts == 0)
			{
				uiTutorial[2].gameObject.SetActive(true);
				uiTutorial[3].gameObject.SetActive(true);
			}
		}
		else if (mID == 1)
			textTitle.text = menuText.tarrDynamic[8];
		else if (mID == 2)
			textTitle.text = menuText.tarrDynamic[9];
		// textPercent[3] shows this campaign's percentage on the mission screen.
		textPercent[3].text = campaignPercent[mID] + menuText.tarrDynamic[12];
		
		for (i=0; i<dotsMission.Length; i++)
			if (dotsMission[i] != null)
				Destroy(dotsMission[i].gameObject);
		dotsMission = new Image[GameData.campaignData[gameMode].missionData.Length];
		for (i=0; i<GameData.campaignData[gameMode].missionData.Length; i++) {
			dotsMission[i] = Instantiate(hangerDot);
			dotsMission[i].transform.SetParent(canvasMission, false);
			Vector3 dotPos = dotsMission[i].transform.localPosition;
			// Dots are 40 apart around 0, so with 10 missions x runs from -180 to 180.
			dotPos.x = 20 * (i * 2 - GameData.campaignData[gameMode].missionData.Length + 1);
			dotsMission[i].transform.localPosition = dotPos;
			// With no pending reward, the shown mission becomes the last one whose state is 0; if
			// no mission has state 0, the previous choice stays.
			if (missionPassed == 0 && GameData.gameSave.campaignSave[gameMode].missionState[i] == 0)
				missionID[gameMode] = i;
		}
		UpdateMission();
		menuMission.InitMission();
		// A pending pass hides the mission card behind the rewardHide panels and starts step 1;
		// the FixedUpdate counter then paces UpdateReward.
		if (missionPassed != 0)
		{
			Vector2 hidePos = rewardHide[0].anchoredPosition;
			hidePos.y = 60;
			rewardHide[0].anchoredPosition = hidePos;
			hidePos = rewardHide[1].anchoredPosition;
			hidePos.y = -60;
			rewardHide[1].anchoredPosition = hidePos;
			rewardHide[2].gameObject.SetActive(false);
			rewardHide[3].gameObject.SetActive(false);
			imageCompleted.gameObject.SetActive(false);
			rewardCount = 0;
			rewardState = 1;
		}
	}
	
	/// <summary>
	/// Step machine for the mission reward, run each frame on the mission screen, with waits
	/// counted in fixed steps. Step 1 shows the completed stamp, and step 2 picks a gold reward, a
	/// scene unlock, a rate prompt or nothing. Steps 4 to 6 wait on their dialogs and -1 pauses.
	/// Step 3 slides the card back onto the next mission and returns to 0.
	/// </summary>
	public virtual void UpdateReward ()
	{
		int i;
		int percent = 0;
		int gold = 0;
		int nextState;
		
		if (rewardState == 1)
		{
			// After 45 steps the stamp appears and the campaign's passed missions are counted.
			if (rewardCount > 45)
			{
				imageCompleted.gameObject.SetActive(true);
				PlaySound(2);
				rewardCount = 0;
				rewardState = 2;
				missionsPassed = 0;
				for (i=0; i<GameData.gameSave.campaignSave[gameMode].missionState.Length; i++)
					if (GameData.gameSave.campaignSave[gameMode].missionState[i] == 1)
						missionsPassed++;
			}
		}
		else if (rewardState == 2)
		{
			if (rewardCount > 30)
			{
				nextState = 0;
				// Rewards depend on how many missions are passed, not on which one; after the
				// third pass, entries with missionID 2 match. A gold match wins, and the scene
				// search runs only when none matched.
				for (i=0; i<GameData.goldReward.Length; i++) {
					if (GameData.goldReward[i].gameMode == gameMode
					 && GameData.goldReward[i].missionID == missionsPassed - 1) {
						percent = GameData.goldReward[i].percent;
						gold = GameData.goldReward[i].gold;
						imageRewardCampaign.sprite = picsCampaign[gameMode];
						nextState = 4;
						break;
					}
				}
				for (i=0; nextState != 4 && i<GameData.sceneUnlock.Length; i++) {
					if (GameData.sceneUnlock[i].gameMode == gameMode
					 && GameData.sceneUnlock[i].missionID == missionsPassed - 1) {
						// The unlock is written into the save as soon as it is found.
						GameData.gameSave.sceneUnlock[i] = 1;
						nextState = 5;
						break;
					}
				}
				if (nextState == 4)
				{
					// The gold goes into the save at once, and the pending pass is cleared and
					// saved before the dialog shows.
					GameData.gameSave.diamonds += gold;
					GameData.gameSave.totalGoldEarned += gold;
					dialogTitle.text = menuText.tarrDynamic[23];
					textRewardPercent.text = percent + menuText.tarrDynamic[24];
					textRewardGold.text = gold.ToString();
					dialogDesc.text = "";
					dialog.gameObject.SetActive(true);
					PlaySound(3);
	        		DialogButton(9);
	        		rewardCount = 0;
	        		rewardState = 4;
	        		missionPassed = 0;
	        		PlayerPrefs.SetInt("MissionPassed", 0);
					GameData.SaveGame();
				}
				else if (nextState == 5)
				{
					dialogTitle.text = menuText.tarrDynamic[25];
					// i still holds the index where the search stopped, so the picture matches the
					// unlocked scene.
					imageSceneUnlocked.sprite = picsScene[i];
					dialogDesc.text = "";
					dialog.gameObject.SetActive(true);
					PlaySound(3);
	        		DialogButton(8);
	        		rewardCount = 0;
	        		rewardState = 5;
				}
				else if ((gameMode == 0 && missionsPassed == 5)
					  || (gameMode == 1 && missionsPassed == 5)
					  || (gameMode == 2 && missionsPassed == 5))
				{
					// Five passes in campaign 0, 1 or 2 with no other reward bring up the rate
					// dialog.
					dialogTitle.text = menuText.tarrDynamic[26];
					dialogDesc.text = menuText.tarrDynamic[27];
					dialog.gameObject.SetActive(true);
					PlaySound(0);
	        		DialogButton(7);
	        		rewardCount = 0;
	        		rewardState = 6;
				}
				else
				{
					// With nothing to show, the next mission is selected and the card slides back
					// in.
					ButtonMissionR();
					rewardCount = 0;
	        		rewardState = 3;
				}
			}				
		}		
		else if (rewardState == 3)
		{
			Vector2 hidePos;
			// After 15 steps the panels ease toward y 0 by 5 times delta time of the gap per
			// frame. After 45 they snap there and the hidden items return.
			if (rewardCount > 15)
			{
				hidePos = rewardHide[0].anchoredPosition;
				hidePos.y += 5 * Time.deltaTime * (0 - hidePos.y);
				rewardHide[0].anchoredPosition = hidePos;
				hidePos = rewardHide[1].anchoredPosition;
				hidePos.y += 5 * Time.deltaTime * (0 - hidePos.y);
				rewardHide[1].anchoredPosition = hidePos;
			}
			if (rewardCount > 45) {
				hidePos = rewardHide[0].anchoredPosition;
				hidePos.y = 0;
				rewardHide[0].anchoredPosition = hidePos;
				hidePos = rewardHide[1].anchoredPosition;
				hidePos.y = 0;
				rewardHide[1].anchoredPosition = hidePos;
				rewardHide[2].gameObject.SetActive(true);
				rewardHide[3].gameObject.SetActive(true);
				rewardCount = 0;
				rewardState = 0;
				missionPassed = 0;
	        	PlayerPrefs.SetInt("MissionPassed", 0);
				// The sequence ends here. Twenty passes in campaign 1 or 2 run the end credits,
				// and ten in campaign 0 return to the campaign list.
				if ((gameMode == 1 && missionsPassed == 20)
				 || (gameMode == 2 && missionsPassed == 20))
				{
			  		HideAllMenu();
			  		ButtonCredit();
					isEndCredit = true;
				}
				else if (gameMode == 0 && missionsPassed == 10)
				{
			  		HideAllMenu();
			  		ButtonCampaigns();
				}
			}
		}
		else if (rewardState == 4)
		{
			// Runs once the gold dialog is dismissed and a button sets the count to 31; a scene
			// unlock may still follow before the pause.
			if (rewardCount > 30)
			{
				nextState = 0;
				for (i=0; i<GameData.sceneUnlock.Length; i++) {
					if (GameData.sceneUnlock[i].gameMode == gameMode
					 && GameData.sceneUnlock[i].missionID == missionsPassed - 1) {
						GameData.gameSave.sceneUnlock[i] = 1;
						nextState = 5;
						break;
					}
				}
				if (nextState == 5)
				{
					dialogTitle.text = menuText.tarrDynamic[25];
					imageSceneUnlocked.sprite = picsScene[i];
					dialogDesc.text = "";
					dialog.gameObject.SetActive(true);
					PlaySound(3);
	        		DialogButton(8);
	        		rewardCount = 0;
	        		rewardState = 5;
				}
				else
				{
	        		rewardCount = 0;
	        		rewardState = -1;
				}
			}
		}
		else if (rewardState == 5)
		{
			// Steps 5 and 6 go to the pause step -1 once their dialog is dismissed.
			if (rewardCount > 30)
			{
        		rewardCount = 0;
        		rewardState = -1;
			}
		}
		else if (rewardState == 6)
		{
			if (rewardCount > 30)
			{
        		rewardCount = 0;
        		rewardState = -1;
			}
		}
		else if (rewardState == -1)
		{
			// After 30 steps of pause, the next mission is selected and the card slides back in.
			if (rewardCount > 30)
			{
				ButtonMissionR();
				rewardCount = 0;
	       		rewardState = 3;
			}
		}
	}
	
	/// <summary>
	/// Moves to the previous mission, stopping at the first without wrapping.
	/// </summary>
	public virtual void ButtonMissionL ()
	{
		PlaySound(0);
		if (missionID[gameMode] > 0)
			missionID[gameMode] -= 1;
		UpdateMission();
	}
	
	/// <summary>
	/// Moves to the next mission, stopping at the campaign's last.
	/// </summary>
	public virtual void ButtonMissionR ()
	{
		PlaySound(0);
		if (missionID[gameMode] < GameData.campaignData[gameMode].missionData.Length - 1)
			missionID[gameMode] += 1;
		UpdateMission();
	}
	
	/// <summary>
	/// Mission dots use sprite 0 for state -1, sprite 2 for passed missions and sprite 1 otherwise,
	/// and the current dot is enlarged. A mission with state -1 shows its diamond unlock price
	/// instead of the play controls.
	/// </summary>
	public virtual void UpdateMission ()
	{
		int i;
		
		for (i=0; i<GameData.campaignData[gameMode].missionData.Length; i++) {
			dotsMission[i].transform.localScale = 1 * Vector3.one;
			if (GameData.gameSave.campaignSave[gameMode].missionState[i] == -1) {
				dotsMission[i].sprite = dotSprite[0];
			} else if (GameData.gameSave.campaignSave[gameMode].missionState[i] == 1) {
				dotsMission[i].sprite = dotSprite[2];
			} else {
				dotsMission[i].sprite = dotSprite[1];
			}
		}
		dotsMission[missionID[gameMode]].transform.localScale = 1.5f * Vector3.one;
		
		if (GameData.gameSave.campaignSave[gameMode].missionState[missionID[gameMode]] >= 0) {
			menuLocked.gameObject.SetActive(false);
			menuUnlocked.gameObject.SetActive(true);
		} else {
			textUnlockGold.text = GameData.campaignData[gameMode].missionData[missionID[gameMode]].unlockGold.ToString();
			menuLocked.gameObject.SetActive(true);
			menuUnlocked.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// menuID is set to 11 before ButtonScene, which keeps it and takes the plane list from the
	/// mission's data.
	/// </summary>
	public virtual void ButtonMission ()
	{
		PlaySound(0);
		menuID = 11;
		canvasMission.gameObject.SetActive(false);
		ButtonScene(missionID[gameMode]);
	}
	
	/// <summary>
	/// Pays the mission's unlock price in diamonds and sets its state to 0, which lets
	/// UpdateMission show the play controls. Without enough diamonds, it shows the
	/// short-of-diamonds dialog with button 2.
	/// </summary>
	public virtual void ButtonUnlockMission ()
	{
		if (GameData.gameSave.diamonds >= GameData.campaignData[gameMode].missionData[missionID[gameMode]].unlockGold)
		{
			PlaySound(0);
			GameData.gameSave.diamonds -= GameData.campaignData[gameMode].missionData[missionID[gameMode]].unlockGold;
			GameData.gameSave.totalGoldSpent += GameData.campaignData[gameMode].missionData[missionID[gameMode]].unlockGold;
			GameData.gameSave.campaignSave[gameMode].missionState[missionID[gameMode]] = 0;

			UpdateMission();
			menuMission.InitMission();
			GameData.SaveGame();
		}
		else
		{
			PlaySound(1);
			dialogTitle.text = menuText.tarrDynamic[28];
			dialogDesc.text = menuText.tarrDynamic[29];
			dialog.gameObject.SetActive(true);
			DialogButton(2);
		}
	}
	
	/// <summary>
	/// Opens the hangar. sID is a mission index in campaigns and a map index otherwise, with 6
	/// meaning no change of map.
	/// </summary>
	public virtual void ButtonScene (int sID)
	{
		int i;
		
		PlaySound(0);
		if (gameMode < 10)
			missionID[gameMode] = sID;
		else if (sID != 6)
			mapID = sID;
			
		Vector3 scale;
		for (i=0; i<4; i++) {
			scale = uiDelta[i].localScale;
			scale.x = 0;
			uiDelta[i].localScale = scale;
		}
		// Clears the preview bars and puts the spec panel at y -215, its hangar position;
		// ButtonUpgrade moves it to 200.
		menuPlane.gameObject.SetActive(true);
		Vector3 specPos = panelSpec.localPosition;
		specPos.y = -215;
		panelSpec.localPosition = specPos;
		menuUpgrade.gameObject.SetActive(false);
		
		canvasScene.gameObject.SetActive(false);
		canvasHanger.gameObject.SetActive(true);
		textTitle.text = menuText.tarrDynamic[3];
		
		// The hangar code follows the screen that opened it: 2 to 21, 3 to 31, 0 to 4. Code 11
		// comes from ButtonMission before this call.
		if (menuID == 2)
			menuID = 21;
		else if (menuID == 3)
			menuID = 31;
		else if (menuID == 0)
			menuID = 4;
		
		for (i=0; i<dots.Length; i++)
			if (dots[i] != null)
				Destroy(dots[i].gameObject);
				
		// The list for scene list 2 leaves out planes 10, 11 and 12. Scene list 3 and the
		// main-menu hangar offer all fourteen, and a mission hangar uses the mission's own list.
		if (menuID == 21)
			hangerPlanes = new int[] {0, 2, 4, 13, 6, 8, 1, 3, 5, 7, 9};
		else if (menuID == 31 || menuID == 4)
			hangerPlanes = new int[] {0, 2, 4, 13, 6, 8, 10, 12, 1, 3, 5, 7, 9, 11};
		else
			hangerPlanes = GameData.campaignData[gameMode].missionData[missionID[gameMode]].hangerPlanes;

		// The main-menu hangar starts on the current plane and keeps hanger_i if that plane is not
		// listed. A mission hangar outside campaign 0 starts on the last owned plane in its list,
		// and every other case starts at the first.
		if (menuID == 4) {
			for (i=0; i<hangerPlanes.Length; i++) {
				if (planeID == hangerPlanes[i]) {
					hanger_i = i;
					break;
				}
			}
		} else if (menuID == 11 && gameMode > 0) {
			hanger_i = 0;
			for (i=0; i<hangerPlanes.Length; i++) {
				if (GameData.gameSave.planeSave[hangerPlanes[i]].state == 1)
					hanger_i = i;
			}
		} else {
			hanger_i = 0;
		}
		InitPlane(hangerPlanes[hanger_i]);

		// Dots and arrows appear only for two or more planes, though the old dots were destroyed
		// above in every case.
		if (hangerPlanes.Length > 1)
		{
			dots = new Image[hangerPlanes.Length];
			for (i=0; i<hangerPlanes.Length; i++) {
				dots[i] = Instantiate(hangerDot);
				dots[i].transform.SetParent(menuPlane, false);
				Vector3 dotPos = dots[i].transform.localPosition;
				dotPos.x = 20 * (i * 2 - hangerPlanes.Length + 1);
				dots[i].transform.localPosition = dotPos;
			}
				
			UpdateHanger();
			
			buttonLeft.gameObject.SetActive(true);
			buttonRight.gameObject.SetActive(true);
		}
		else
		{
			buttonLeft.gameObject.SetActive(false);
			buttonRight.gameObject.SetActive(false);
		}
		
		// The orbit is set to 5 degrees of pitch and 150 of yaw at height 2, with the camera 30
		// units back and auto-spin off.
		Vector3 angles = Orbit.eulerAngles;
		angles.x = 5;
		Orbit.eulerAngles = angles;
		angles = Orbit.eulerAngles;
		angles.y = 150;
		Orbit.eulerAngles = angles;
		Vector3 camLocal = camPos.localPosition;
		camLocal.z = -30;
		camPos.localPosition = camLocal;
		Vector3 orbitPos = Orbit.position;
		orbitPos.y = 2;
		Orbit.position = orbitPos;
		dir = 0;
	}
	
	/// <summary>
	/// Stores the sky choice, which ButtonStart later writes to PlayerPrefs.
	/// </summary>
	public virtual void ToggleSky (int sID)
	{
		PlaySound(0);
		skyID = sID;
	}
	
	/// <summary>
	/// Hangar dots use sprite 2 for owned planes, 1 for planes being built and 0 for planes not
	/// bought, and the current dot is enlarged. It returns early with fewer than two planes, since
	/// ButtonScene makes no dots then.
	/// </summary>
	public virtual void UpdateHanger ()
	{
		int i;
		if (hangerPlanes.Length < 2)
			return;
		for (i=0; i<hangerPlanes.Length; i++) {
			dots[i].transform.localScale = 1 * Vector3.one;
			if (GameData.gameSave.planeSave[hangerPlanes[i]].state == 1) {
				dots[i].sprite = dotSprite[2];
			} else if (GameData.gameSave.planeSave[hangerPlanes[i]].state == 2) {
				dots[i].sprite = dotSprite[1];
			} else {
				dots[i].sprite = dotSprite[0];
			}
		}
		dots[hanger_i].transform.localScale = 1.5f * Vector3.one;
	}
	
	/// <summary>
	/// Moves one plane left without wrapping and rebuilds the preview.
	/// </summary>
	public virtual void ButtonLeft ()
	{
		PlaySound(0);
		if (hanger_i > 0) {
			hanger_i--;
			InitPlane(hangerPlanes[hanger_i]);
			UpdateHanger();
		}
	}

	/// <summary>
	/// Moves one plane right without wrapping and rebuilds the preview.
	/// </summary>
	public virtual void ButtonRight ()
	{
		PlaySound(0);
		if (hanger_i < hangerPlanes.Length - 1) {
			hanger_i++;
			InitPlane(hangerPlanes[hanger_i]);
			UpdateHanger();
		}
	}
	
	/// <summary>
	/// Launches the selected mode after the PV and fuel checks, writes the values the game scene
	/// reads, and starts the fade that loads it.
	/// </summary>
	public virtual void ButtonStart ()
	{
		int i;
		float f;
		int cost;
		
		// Campaigns 1 and 2 require the plane's PV to reach the mission's PV; campaign 0 and the
		// other modes skip this check.
		if (gameMode > 0 && gameMode < 10)
		{
			PlaySound(1);
			if (planePV[planeID] + 0.001f < GameData.campaignData[gameMode].missionData[missionID[gameMode]].PV)
			{
				dialogTitle.text = menuText.tarrDynamic[30];
				dialogDesc.text = menuText.tarrDynamic[31];
				dialog.gameObject.SetActive(true);
		        DialogButton(6);
				return;
			}
		}
		
		// Fuel cost is the mission's value in campaigns, nothing in mode 20 and 3 in any other
		// mode.
		if (gameMode < 10)
			cost = GameData.campaignData[gameMode].missionData[missionID[gameMode]].fuel;
		else if (gameMode == 20)
			cost = 0;
		else
			cost = 3;

		if (GameData.gameSave.fuel >= cost)
		{
			PlaySound(0);
			// Fuel is taken here and saved below, before the fade begins.
			GameData.gameSave.fuel -= cost;
		}
		else
		{
			PlaySound(1);
			dialogTitle.text = menuText.tarrDynamic[32];
			dialogDesc.text = menuText.tarrDynamic[33] + cost.ToString("#,##0") + menuText.tarrDynamic[34];
			dialog.gameObject.SetActive(true);
	        DialogButton(4);
			return;
		}
		
		PlayerPrefs.SetInt("GameMode", gameMode);
		PlayerPrefs.SetInt("MapID", mapID);
		PlayerPrefs.SetInt("MissionID0", missionID[0]);
		PlayerPrefs.SetInt("MissionID1", missionID[1]);
		PlayerPrefs.SetInt("MissionID2", missionID[2]);
		PlayerPrefs.SetInt("SkyID", skyID);
		PlayerPrefs.SetInt("PlaneID", planeID);
		
		// Only campaign runs set the secondary weapon and count as a mission start.
		if (gameMode < 10) {
			PlayerPrefs.SetInt("SecWeapon", GameData.campaignData[gameMode].missionData[missionID[gameMode]].sec_weapon);
			GameData.gameSave.missionStarts += 1;
		}
		
		// playerSpec uses the same base plus stage times gain that the bars show.
		for (i=0; i<4; i++) {
			f = GameData.gameSave.planeSave[planeID].upgradeStage[i] * GameData.planeData[planeID].plus[i];
			playerSpec[i] = GameData.planeData[planeID].spec[i] + f;
		}
		PlayerPrefs.SetFloat("playerSpec0", playerSpec[0]);
		PlayerPrefs.SetFloat("playerSpec1", playerSpec[1]);
		PlayerPrefs.SetFloat("playerSpec2", playerSpec[2]);
		PlayerPrefs.SetFloat("playerSpec3", playerSpec[3]);
		// Replay 0 marks a fresh start; LoadMission writes 1 instead.
		PlayerPrefs.SetInt("Replay", 0);
		
		SaveMission();
		GameData.SaveGame();
		// fadeDir 1 makes UpdateFade count up, show the splash at 60 and load the game at 360.
		fadeDir = 1;
		fadeCount = 0;
		fadeImage.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Writes the launch values to Mission.dat in persistent storage: seven 32-bit integers (mode,
	/// map, sky, plane, three mission IDs), then four 32-bit floats, 44 bytes in all. LoadMission
	/// reads them in the same order, so the two must change together.
	/// </summary>
	public virtual void SaveMission ()
	{
		int i;
		
		string filePath = Application.persistentDataPath + "/Mission.dat";
		// OpenOrCreate opens an existing file without emptying it, and writing starts at its first
		// byte.
		FileStream file = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryWriter output = new BinaryWriter(file);
		output.Write(gameMode);
		output.Write(mapID);
		output.Write(skyID);
		output.Write(planeID);
		for (i=0; i<3; i++)
		  output.Write(missionID[i]);
		for (i=0; i<4; i++)
		  output.Write(playerSpec[i]);
		  
		output.Close();
		file.Close();
	}
	
	/// <summary>
	/// Reads Mission.dat back, copies it into the same PlayerPrefs keys as ButtonStart, sets Replay
	/// to 1 and starts the fade to the game; no fuel is taken. FileMode.Open throws if the file
	/// does not exist.
	/// </summary>
	public virtual void LoadMission ()
	{
		int i;
		
		string filePath = Application.persistentDataPath + "/Mission.dat";
		FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read);
		BinaryReader input = new BinaryReader(file);
		gameMode = input.ReadInt32();
		mapID = input.ReadInt32();
		skyID = input.ReadInt32();
		planeID = input.ReadInt32();
		for (i=0; i<3; i++)
			missionID[i] = input.ReadInt32();
		for (i=0; i<4; i++)
			playerSpec[i] = input.ReadSingle();
		input.Close();
		file.Close();
		
		PlayerPrefs.SetInt("GameMode", gameMode);
		PlayerPrefs.SetInt("MapID", mapID);
		PlayerPrefs.SetInt("MissionID0", missionID[0]);
		PlayerPrefs.SetInt("MissionID1", missionID[1]);
		PlayerPrefs.SetInt("MissionID2", missionID[2]);
		PlayerPrefs.SetInt("SkyID", skyID);
		PlayerPrefs.SetInt("PlaneID", planeID);
		PlayerPrefs.SetFloat("playerSpec0", playerSpec[0]);
		PlayerPrefs.SetFloat("playerSpec1", playerSpec[1]);
		PlayerPrefs.SetFloat("playerSpec2", playerSpec[2]);
		PlayerPrefs.SetFloat("playerSpec3", playerSpec[3]);
		PlayerPrefs.SetInt("Replay", 1);
		fadeDir = 1;
		fadeCount = 0;
		fadeImage.gameObject.SetActive(true);
	}

	/// <summary>
	/// Switches the hangar to its upgrade screen (11 to 12, 21 to 22, 31 to 32, 4 to 42) before
	/// ButtonSpecs, which draws the preview bars only for these codes. The spec panel moves up to y
	/// 200.
	/// </summary>
	public virtual void ButtonUpgrade ()
	{
		PlaySound(0);
		textTitle.text = menuText.tarrDynamic[10];
		if (menuID == 11)
			menuID = 12;
		else if (menuID == 21)
			menuID = 22;
		else if (menuID == 31)
			menuID = 32;
		else if (menuID == 4)
			menuID = 42;
		ButtonSpecs();
		menuPlane.gameObject.SetActive(false);
		menuUpgrade.gameObject.SetActive(true);
		Vector3 specPos = panelSpec.localPosition;
		specPos.y = 200;
		panelSpec.localPosition = specPos;
	}
	
	/// <summary>
	/// Only checks funds and opens a dialog: the confirm dialog with button 1 when funds suffice,
	/// or the short-of-funds dialog with button 3. No funds are taken here.
	/// </summary>
	public virtual void ButtonBuyPlane ()
	{
		if (GameData.gameSave.funds >= GameData.planeData[planeID].priceFund)
		{
			PlaySound(0);
			dialogTitle.text = menuText.tarrDynamic[35];
			dialogDesc.text = menuText.tarrDynamic[36];
			dialog.gameObject.SetActive(true);
			DialogButton(1);
		}
		else
		{
			PlaySound(1);
			dialogTitle.text = menuText.tarrDynamic[37];
			dialogDesc.text = menuText.tarrDynamic[38];
			dialog.gameObject.SetActive(true);
			DialogButton(3);
		}
	}
	
	/// <summary>
	/// Pays finishBD, the price UpdateTime last computed, to complete the build at once, then shows
	/// the panels for an owned plane.
	/// </summary>
	public virtual void ButtonBuyFin ()
	{		
		if (GameData.gameSave.diamonds >= finishBD)
		{
			PlaySound(0);
			GameData.gameSave.diamonds -= finishBD;
			GameData.gameSave.totalGoldSpent += finishBD;
			GameData.gameSave.planeSave[planeID].state = 1;
			GameData.gameSave.planeSave[planeID].finishTime = 0;
			
			if (menuID == 4) {
				panelStart.gameObject.SetActive(false);
				panelUpgrade.gameObject.SetActive(true);
				if (planeID == 10 || planeID == 11 || planeID == 12) {
					upgradeEnabled[1].gameObject.SetActive(false);
					upgradeDisabled[1].gameObject.SetActive(true);
				} else {
					upgradeEnabled[1].gameObject.SetActive(true);
					upgradeDisabled[1].gameObject.SetActive(false);
				}
			} else {
				panelStart.gameObject.SetActive(true);
				if (planeID == 10 || planeID == 11 || planeID == 12) {
					upgradeEnabled[0].gameObject.SetActive(false);
					upgradeDisabled[0].gameObject.SetActive(true);
				} else {
					upgradeEnabled[0].gameObject.SetActive(true);
					upgradeDisabled[0].gameObject.SetActive(false);
				}
				panelUpgrade.gameObject.SetActive(false);
			}
			panelTraining.gameObject.SetActive(false);
			panelBuy.gameObject.SetActive(false);
			panelFinish.gameObject.SetActive(false);
			
			UpdateHanger();
			ButtonSpecs();
			GameData.SaveGame();
		}
		else
		{
			PlaySound(1);
			dialogTitle.text = menuText.tarrDynamic[28];
			dialogDesc.text = menuText.tarrDynamic[29];
			dialog.gameObject.SetActive(true);
			DialogButton(2);
		}
	}
	
	/// <summary>
	/// Confirms a purchase. It takes the plane's fund price without checking funds again, starts a
	/// build that lasts the plane's time in ticks, and shows the finish panel.
	/// </summary>
	public virtual void ButtonDialBuy ()
	{
		PlaySound(0);
		dialog.gameObject.SetActive(false);
		GameData.gameSave.funds -= GameData.planeData[planeID].priceFund;
		GameData.gameSave.totalFundsSpent += GameData.planeData[planeID].priceFund;
		GameData.gameSave.planeSave[planeID].state = 2;
		GameData.gameSave.planeSave[planeID].finishTime = System.DateTime.UtcNow.Ticks + GameData.planeData[planeID].time;
		System.TimeSpan span = new System.TimeSpan(GameData.planeData[planeID].time);
		textFinishTime.text = span.Hours.ToString("D2") + ":" + span.Minutes.ToString("D2") + ":" + span.Seconds.ToString("D2");
		panelFinish.gameObject.SetActive(true);
		panelStart.gameObject.SetActive(false);
		panelBuy.gameObject.SetActive(false);
		// UpdateTime rewrites the countdown from finishTime and sets the finish price straight
		// away.
		UpdateTime();
		UpdateHanger();
		GameData.SaveGame();
	}
	
	/// <summary>
	/// Rebuilds the spec bars, stage texts, upgrade buttons, PV texts and timers for planeID. On
	/// the upgrade screens (12, 22, 32, 42), uiDelta previews each bar after its next stage.
	/// </summary>
	public virtual void ButtonSpecs ()
	{
		int i;
		int j;
		float f;
		int p = 0;
		Vector3 scale;
		
		planePV[planeID] = 0;

		for (i=0; i<4; i++)
		{
			// j is the next stage, counted from 1. Five stages is the top, so a j of 6 hides all
			// of that spec's buttons.
			j = 1 + GameData.gameSave.planeSave[planeID].upgradeStage[i];
			f = GameData.gameSave.planeSave[planeID].upgradeStage[i] * GameData.planeData[planeID].plus[i];
			scale = uiSpec[i].localScale;
			scale.x = GameData.planeData[planeID].spec[i] + f;
			uiSpec[i].localScale = scale;
			planePV[planeID] += GameData.planeData[planeID].spec[i] + f;
			scale = uiDelta[i].localScale;
			scale.x = 0;
			uiDelta[i].localScale = scale;
			textSpecStages[i].text = GameData.gameSave.planeSave[planeID].upgradeStage[i].ToString() + "<size=30>/ 5</size>";
			p += GameData.gameSave.planeSave[planeID].upgradeStage[i];
			if (j <= 5)
			{
				if (GameData.gameSave.planeSave[planeID].upgradeState[i] == 0)
				{
					textUTime[i].text = menuText.tarrDynamic[17];
					f = j * GameData.planeData[planeID].plus[i];
					if (menuID == 12 || menuID == 22 || menuID == 32 || menuID == 42) {
						scale = uiDelta[i].localScale;
						scale.x = GameData.planeData[planeID].spec[i] + f;
						uiDelta[i].localScale = scale;
					}
					// upgradeData[j-1] describes the next stage. A nonzero fund price shows the
					// funds button; otherwise the diamond button shows with the diamond price.
					if (GameData.planeData[planeID].upgradeData[j-1].priceFund != 0) {
						textUPrice[i].text = GameData.planeData[planeID].upgradeData[j-1].priceFund.ToString("#,##0");
						buttonUpgradeBuy[i].gameObject.SetActive(true);
						buttonUpgradeBuyGold[i].gameObject.SetActive(false);
						buttonUpgradeFin[i].gameObject.SetActive(false);
					} else {
						textUPriceGold[i].text = GameData.planeData[planeID].upgradeData[j-1].priceDiamond.ToString("#,##0");
						buttonUpgradeBuy[i].gameObject.SetActive(false);
						buttonUpgradeBuyGold[i].gameObject.SetActive(true);
						buttonUpgradeFin[i].gameObject.SetActive(false);
					}
				}
				else if (GameData.gameSave.planeSave[planeID].upgradeState[i] == 2)
				{
					// Upgrade in progress: only the finish-now button shows, priced by UpdateTime.
					f = j * GameData.planeData[planeID].plus[i];
					if (menuID == 12 || menuID == 22 || menuID == 32 || menuID == 42) {
						scale = uiDelta[i].localScale;
						scale.x = GameData.planeData[planeID].spec[i] + f;
						uiDelta[i].localScale = scale;
					}
					buttonUpgradeBuy[i].gameObject.SetActive(false);
					buttonUpgradeBuyGold[i].gameObject.SetActive(false);
					buttonUpgradeFin[i].gameObject.SetActive(true);
				}
			}
			else
			{
				textUTime[i].text = "";
				buttonUpgradeBuy[i].gameObject.SetActive(false);
				buttonUpgradeBuyGold[i].gameObject.SetActive(false);
				buttonUpgradeFin[i].gameObject.SetActive(false);
			}
		}
		// Uses the same PV rule and red marking as InitPlane.
		planePV[planeID] *= 25;
		if (gameMode < 10) {
			if (planePV[planeID] + 0.001f < GameData.campaignData[gameMode].missionData[missionID[gameMode]].PV) {
				textPV.text = "<color=red>" + planePV[planeID].ToString("#,##0.0") + "</color>";
				textMissionPV.text = menuText.tarrDynamic[15]
					+ "<color=red><b>" + GameData.campaignData[gameMode].missionData[missionID[gameMode]].PV.ToString("#,##0.0") + "</b></color>";
			} else {
				textPV.text = planePV[planeID].ToString("#,##0.0");
				textMissionPV.text = menuText.tarrDynamic[15]
					+ "<b>" + GameData.campaignData[gameMode].missionData[missionID[gameMode]].PV.ToString("#,##0.0") + "</b>";
			}
		} else {
			textPV.text = planePV[planeID].ToString("#,##0.0");
		}
		// Refreshes the timers and finish prices; textUFinished shows the total stages out of 20.
		UpdateTime();
		textUFinished[0].text = p + "/20";
		textUFinished[1].text = textUFinished[0].text;
	}
	
	/// <summary>
	/// Buys the next stage of spec sID with funds. The stage rises only when UpdateTime sees its
	/// timer end or it is finished with diamonds. i, the current stage, indexes the next stage's
	/// data.
	/// </summary>
	public virtual void ButtonBuyUpgrade (int sID)
	{
		int i;
		
		i = GameData.gameSave.planeSave[planeID].upgradeStage[sID];
		if (GameData.gameSave.funds >= GameData.planeData[planeID].upgradeData[i].priceFund)
		{
			PlaySound(0);
			GameData.gameSave.funds -= GameData.planeData[planeID].upgradeData[i].priceFund;
			GameData.gameSave.totalFundsSpent += GameData.planeData[planeID].upgradeData[i].priceFund;
			GameData.gameSave.planeSave[planeID].upgradeState[sID] = 2;
			GameData.gameSave.planeSave[planeID].upgradeTime[sID] = System.DateTime.UtcNow.Ticks + GameData.planeData[planeID].upgradeData[i].time;
			ButtonSpecs();
			GameData.SaveGame();
		}
		else
		{
			PlaySound(1);
			dialogTitle.text = menuText.tarrDynamic[37];
			dialogDesc.text = menuText.tarrDynamic[38];
			dialog.gameObject.SetActive(true);
			DialogButton(3);
		}
	}
	
	/// <summary>
	/// Buys the next stage of spec sID outright at its diamond price, with no timer.
	/// </summary>
	public virtual void ButtonBuyUpgradeGold (int sID)
	{
		int i;
		
		i = GameData.gameSave.planeSave[planeID].upgradeStage[sID];
		if (GameData.gameSave.diamonds >= GameData.planeData[planeID].upgradeData[i].priceDiamond)
		{
			PlaySound(0);
			GameData.gameSave.diamonds -= GameData.planeData[planeID].upgradeData[i].priceDiamond;
			GameData.gameSave.totalGoldSpent += GameData.planeData[planeID].upgradeData[i].priceDiamond;
			GameData.gameSave.planeSave[planeID].upgradeStage[sID] += 1;
			ButtonSpecs();
			GameData.SaveGame();
		}
		else
		{
			PlaySound(1);
			dialogTitle.text = menuText.tarrDynamic[28];
			dialogDesc.text = menuText.tarrDynamic[29];
			dialog.gameObject.SetActive(true);
			DialogButton(2);
		}
	}
	
	/// <summary>
	/// Pays finishUD[sID] to end a running upgrade at once, making the same changes UpdateTime
	/// makes when the timer runs out.
	/// </summary>
	public virtual void ButtonUpgradeFin (int sID)
	{
		if (GameData.gameSave.diamonds >= finishUD[sID])
		{
			PlaySound(0);
			GameData.gameSave.diamonds -= finishUD[sID];
			GameData.gameSave.totalGoldSpent += finishUD[sID];
			GameData.gameSave.planeSave[planeID].upgradeState[sID] = 0;
			GameData.gameSave.planeSave[planeID].upgradeStage[sID] += 1;
			GameData.gameSave.planeSave[planeID].upgradeTime[sID] = 0;
			ButtonSpecs();
			GameData.SaveGame();
		}
		else
		{
			PlaySound(1);
			dialogTitle.text = menuText.tarrDynamic[28];
			dialogDesc.text = menuText.tarrDynamic[29];
			dialog.gameObject.SetActive(true);
			DialogButton(2);
		}
	}
	
	/// <summary>
	/// Opens the store on tab 0, 1 or 2 when the purchase controller exists, and shows an error
	/// dialog when it does not.
	/// </summary>
	public virtual void ButtonStore (int tab)
	{
		int i;
		
		if (myIAP.m_StoreController == null) {
			PlaySound(1);
			dialogTitle.text = menuText.tarrDynamic[39];
			dialogDesc.text = menuText.tarrDynamic[40];
			dialog.gameObject.SetActive(true);
        	DialogButton(6);
		} else {
			PlaySound(0);
			// Prices are copied in the store's product order, so textPrice needs one entry per
			// product.
			for (i=0; i<myIAP.m_StoreController.products.all.Length; i++)
			{
				textPrice[i].text = myIAP.m_StoreController.products.all[i].metadata.localizedPriceString;
			}
			HideAllMenu();
			if (menuID == 7 && jsInterface) jsInterface.jsHideBanner();
			// Opening the store from the store keeps the saved return screen instead of replacing
			// it with -1.
			if (menuID != -1) menuBackID = menuID;
			menuID = -1;
			textTitle.text = menuText.tarrDynamic[11];
			canvasStore.gameObject.SetActive(true);
			
			scrollFund.horizontalNormalizedPosition = -2;
			scrollDiamond.horizontalNormalizedPosition = -2;
			// A tab value other than 0, 1 or 2 leaves the three lists shown or hidden as they
			// were.
			if (tab == 0) {
			  toggleDiamond.isOn = true;
			  toggleFund.isOn = false;
			  togglePack.isOn = false;
			  ToggleDiamond(true);
			  ToggleFund(false);
			  TogglePack(false);
			} else if (tab == 1) {
			  toggleDiamond.isOn = false;
			  toggleFund.isOn = true;
			  togglePack.isOn = false;
			  ToggleDiamond(false);
			  ToggleFund(true);
			  TogglePack(false);
			} else if (tab == 2) {
			  toggleDiamond.isOn = false;
			  toggleFund.isOn = false;
			  togglePack.isOn = true;
			  ToggleDiamond(false);
			  ToggleFund(false);
			  TogglePack(true);
			}
		}
	}
	
	/// <summary>
	/// Starts buying product product_i through the purchase manager.
	/// </summary>
	public virtual void ButtonBuyProduct (int product_i) {
		PlaySound(0);
		myIAP.PurchaseProduct(product_i);
	}
	
	/// <summary>
	/// Shows a purchase confirmation for kinds 1 to 3 and ignores any other kind. The message for
	/// the kind has GG replaced by amountG where it applies, and CC is then replaced by amountC for
	/// every kind.
	/// </summary>
	public virtual void ProductSuccess (int kind, long amountG, long amountC)
	{
		if (kind < 1 || kind > 3)
			return;
		PlaySound(0);
		dialogTitle.text = menuText.tarrDynamic[41];
		if (kind == 1)
			dialogDesc.text = menuText.tarrDynamic[43].Replace("GG", amountG.ToString("#,##0"));
		else if (kind == 2)
			dialogDesc.text = menuText.tarrDynamic[44].Replace("CC", amountC.ToString("#,##0"));
		else if (kind == 3)
			dialogDesc.text = menuText.tarrDynamic[45].Replace("GG", amountG.ToString("#,##0"));
		dialogDesc.text = dialogDesc.text.Replace("CC", amountC.ToString("#,##0"));
		dialog.gameObject.SetActive(true);
        DialogButton(6);
	}
	
	/// <summary>
	/// Opens the fuel dialog; DialogButton(4) then chooses between the refill button and the full
	/// message.
	/// </summary>
	public virtual void ButtonFuel ()
	{
		PlaySound(0);
		dialogTitle.text = menuText.tarrDynamic[32];
		dialogDesc.text = "";
		dialog.gameObject.SetActive(true);
		DialogButton(4);
	}
	
	/// <summary>
	/// Five diamonds refill fuel to the maximum and switch the open dialog to its full state.
	/// </summary>
	public virtual void ButtonRefill ()
	{
		if (GameData.gameSave.diamonds >= 5)
		{
			PlaySound(0);
			GameData.gameSave.diamonds -= 5;
			GameData.gameSave.totalGoldSpent += 5;
			GameData.gameSave.fuel = GameData.maxFuel;
			GameData.SaveGame();
			dialogDesc.text = menuText.tarrDynamic[19];
			textTime.gameObject.SetActive(false);
			buttonDialFuelFull.gameObject.SetActive(true);
			buttonDialFuel.gameObject.SetActive(false);
		}
		else
		{
			PlaySound(1);
			dialogTitle.text = menuText.tarrDynamic[28];
			dialogDesc.text = menuText.tarrDynamic[29];
			dialog.gameObject.SetActive(true);
			DialogButton(2);
		}
	}
	
	/// <summary>
	/// Hides all ten dialog buttons and shows one by code: 1 buy, 2 diamonds, 3 funds, 4 fuel, 5
	/// quit, 6 OK, 7 rate, 8 unlock, 9 reward. Any other code leaves none shown.
	/// </summary>
	public virtual void DialogButton (int dial)
	{
	  buttonDialBuy.gameObject.SetActive(false);
	  buttonDialDiam.gameObject.SetActive(false);
	  buttonDialFund.gameObject.SetActive(false);
	  buttonDialFuel.gameObject.SetActive(false);
	  buttonDialFuelFull.gameObject.SetActive(false);
	  buttonDialQuit.gameObject.SetActive(false);
	  buttonDialOK.gameObject.SetActive(false);
	  buttonDialRate.gameObject.SetActive(false);
	  buttonDialUnlock.gameObject.SetActive(false);
	  buttonDialReward.gameObject.SetActive(false);
	  if (dial == 1)
	    buttonDialBuy.gameObject.SetActive(true);
	  else if (dial == 2)
	    buttonDialDiam.gameObject.SetActive(true);
	  else if (dial == 3)
	    buttonDialFund.gameObject.SetActive(true);
	  else if (dial == 4) {
		// Code 4 also hides the stats banner, then shows the full message, or the countdown with
		// the refill button.
		if (menuID == 7 && jsInterface) jsInterface.jsHideBanner();
	    if (GameData.gameSave.fuel == GameData.maxFuel) {
			dialogDesc.text = menuText.tarrDynamic[19];
			textTime.gameObject.SetActive(false);
			buttonDialFuelFull.gameObject.SetActive(true);
		}
	    else {
	  	  textTime.gameObject.SetActive(true);
	      buttonDialFuel.gameObject.SetActive(true);
		}
	  } else if (dial == 5)
	    buttonDialQuit.gameObject.SetActive(true);
	  else if (dial == 6)
	    buttonDialOK.gameObject.SetActive(true);
	  else if (dial == 7)
	    buttonDialRate.gameObject.SetActive(true);
	  else if (dial == 8)
	    buttonDialUnlock.gameObject.SetActive(true);
	  else if (dial == 9)
	    buttonDialReward.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Opens a store listing link and closes the dialog. During reward steps 4 to 6 it sets the
	/// count to 31 so that UpdateReward moves on.
	/// </summary>
	public virtual void ButtonRate ()
	{
		PlaySound(0);
		Application.OpenURL("market://details?id=com.example.game");
		dialog.gameObject.SetActive(false);
		if (menuID == 10 && rewardState > 3)
        	rewardCount = 31;
	}
	
	/// <summary>
	/// Saves, then quits the application.
	/// </summary>
	public virtual void ButtonYes () {
		PlaySound(0);
		GameData.SaveGame();
		Application.Quit();
	}
	
	/// <summary>
	/// Closes the dialog. It releases a waiting reward step, or brings back the banner on the stats
	/// screen.
	/// </summary>
	public virtual void ButtonCancel () {
		PlaySound(0);
		dialog.gameObject.SetActive(false);
		if (menuID == 10 && rewardState > 3)
        	rewardCount = 31;
		else if (menuID == 7 && jsInterface) jsInterface.jsShowBanner();
	}

	/// <summary>
	/// Handles the back button and Escape. An open dialog is only closed. Otherwise all canvases
	/// are hidden, menuID picks the screen to return to, and that screen is opened and becomes
	/// menuID.
	/// </summary>
	public virtual void ButtonBack () {
		int i;
		Vector3 scale;
		Vector3 specPos;
		
		PlaySound(0);
		if (dialog.gameObject.activeSelf)
		{
			dialog.gameObject.SetActive(false);
			if (menuID == 10 && rewardState > 3)
	        	rewardCount = 31;
	        else if (menuID == 7 && jsInterface) jsInterface.jsShowBanner();
		}
		else
		{
			HideAllMenu();
			// On the main menu, Back asks whether to quit instead of leaving.
			if (menuID == 0)
			{
				dialogTitle.text = menuText.tarrDynamic[48];
				dialogDesc.text = menuText.tarrDynamic[49];
				dialog.gameObject.SetActive(true);
				DialogButton(5);
			}
			else
			{
				// In the store (-1) no branch matches, so menuBackID keeps the screen ButtonStore
				// saved.
				if (menuID == 1) {
					menuBackID = 0;
				} else if (menuID == 2) {
					menuBackID = 0;
				} else if (menuID == 3) {
					menuBackID = 0;
				} else if (menuID == 4) {
					menuBackID = 0;
				} else if (menuID == 5) {
					// Settings reach PlayerPrefs only here, when the player leaves that screen.
					PlayerPrefs.SetInt("ControlMode", controlMode);
					PlayerPrefs.SetInt("InvertY", invertY);
					PlayerPrefs.SetFloat("volume_music", volume_music);
					PlayerPrefs.SetInt("IGM", IGM);
					PlayerPrefs.SetInt("RPM", RPM);
					menuBackID = 0;
				} else if (menuID == 6) {
					if (isEndCredit) {
						menuBackID = 1;
						isEndCredit = false;
					} else {
						menuBackID = 5;
					}
				} else if (menuID == 7) {
					menuBackID = 0;
                   	if (jsInterface) jsInterface.jsHideBanner();
				} else if (menuID == 10) {
					menuBackID = 1;
				} else if (menuID == 11) {
					menuBackID = 10;
				} else if (menuID == 21) {
					menuBackID = 2;
				} else if (menuID == 31) {
					menuBackID = 3;
				} else if (menuID == 12) {
					menuBackID = 11;
				} else if (menuID == 22) {
					menuBackID = 21;
				} else if (menuID == 32) {
					menuBackID = 31;
				} else if (menuID == 42) {
					menuBackID = 4;
				}
			}
			if (menuBackID == 0) {
				textTitle.text = "";
				canvasMain.gameObject.SetActive(true);
				// The main-menu camera pose is reset unless the player is returning from the
				// credits.
				if (menuID != 6) {
					Vector3 angles = Orbit.eulerAngles;
					angles.x = 2;
					Orbit.eulerAngles = angles;
					angles = Orbit.eulerAngles;
					angles.y = 150;
					Orbit.eulerAngles = angles;
					Vector3 camLocal = camPos.localPosition;
					camLocal.z = -30;
					camPos.localPosition = camLocal;
					dir = 1;
					orbitXY = new Vector2(0, 0);
				}
			} else if (menuBackID == 1) {
				canvasCampaign.gameObject.SetActive(true);
				textTitle.text = menuText.tarrDynamic[0];
			} else if (menuBackID == 2) {
				canvasScene.gameObject.SetActive(true);
				dragSnap = mapID * 0.2f;
				scrollScene.horizontalNormalizedPosition = dragSnap + 0.2f;
				textTitle.text = menuText.tarrDynamic[1];
			} else if (menuBackID == 3) {
				canvasScene.gameObject.SetActive(true);
				dragSnap = mapID * 0.2f;
				scrollScene.horizontalNormalizedPosition = dragSnap + 0.2f;
				textTitle.text = menuText.tarrDynamic[2];
			} else if (menuBackID == 5) {
				textTitle.text = menuText.tarrDynamic[4];
				canvasSetting.gameObject.SetActive(true);
			} else if (menuBackID == 6) {
				textTitle.text = menuText.tarrDynamic[6];
				canvasCredit.gameObject.SetActive(true);
			} else if (menuBackID == 7) {
				textTitle.text = menuText.tarrDynamic[5];
				canvasStats.gameObject.SetActive(true);
                if (jsInterface) jsInterface.jsShowBanner();
			} else if (menuBackID == 10) {
				if (gameMode == 0)
					textTitle.text = menuText.tarrDynamic[7];
				else if (gameMode == 1)
					textTitle.text = menuText.tarrDynamic[8];
				else if (gameMode == 2)
					textTitle.text = menuText.tarrDynamic[9];
				canvasMission.gameObject.SetActive(true);
			} else if (menuBackID == 11) {
				textTitle.text = menuText.tarrDynamic[3];
				for (i=0; i<4; i++) {
					scale = uiDelta[i].localScale;
					scale.x = 0;
					uiDelta[i].localScale = scale;
				}
				menuPlane.gameObject.SetActive(true);
				menuUpgrade.gameObject.SetActive(false);
				canvasHanger.gameObject.SetActive(true);
				specPos = panelSpec.localPosition;
				specPos.y = -215;
				panelSpec.localPosition = specPos;
			} else if (menuBackID == 21) {
				textTitle.text = menuText.tarrDynamic[3];
				for (i=0; i<4; i++) {
					scale = uiDelta[i].localScale;
					scale.x = 0;
					uiDelta[i].localScale = scale;
				}
				menuPlane.gameObject.SetActive(true);
				menuUpgrade.gameObject.SetActive(false);
				canvasHanger.gameObject.SetActive(true);
				specPos = panelSpec.localPosition;
				specPos.y = -215;
				panelSpec.localPosition = specPos;
			} else if (menuBackID == 31) {
				textTitle.text = menuText.tarrDynamic[3];
				for (i=0; i<4; i++) {
					scale = uiDelta[i].localScale;
					scale.x = 0;
					uiDelta[i].localScale = scale;
				}
				menuPlane.gameObject.SetActive(true);
				menuUpgrade.gameObject.SetActive(false);
				canvasHanger.gameObject.SetActive(true);
				specPos = panelSpec.localPosition;
				specPos.y = -215;
				panelSpec.localPosition = specPos;
			} else if (menuBackID == 4) {
				textTitle.text = menuText.tarrDynamic[3];
				for (i=0; i<4; i++) {
					scale = uiDelta[i].localScale;
					scale.x = 0;
					uiDelta[i].localScale = scale;
				}
				menuPlane.gameObject.SetActive(true);
				menuUpgrade.gameObject.SetActive(false);
				canvasHanger.gameObject.SetActive(true);
				specPos = panelSpec.localPosition;
				specPos.y = -215;
				panelSpec.localPosition = specPos;
			} else if (menuBackID == 12) {
				textTitle.text = menuText.tarrDynamic[10];
				canvasHanger.gameObject.SetActive(true);
			} else if (menuBackID == 22) {
				textTitle.text = menuText.tarrDynamic[10];
				canvasHanger.gameObject.SetActive(true);
			} else if (menuBackID == 32) {
				textTitle.text = menuText.tarrDynamic[10];
				canvasHanger.gameObject.SetActive(true);
			} else if (menuBackID == 42) {
				textTitle.text = menuText.tarrDynamic[10];
				canvasHanger.gameObject.SetActive(true);
			}
			menuID = menuBackID;
		}
	}
	
	/// <summary>
	/// Showing a list resets it to its start only if it was hidden; hiding it always resets it.
	/// </summary>
	public virtual void ToggleDiamond (bool isOn)
	{
		PlaySound(0);
		if (isOn) {
			if (!scrollDiamond.gameObject.activeSelf) {
				scrollDiamond.gameObject.SetActive(true);
				scrollDiamond.horizontalNormalizedPosition = -2;
			}
		} else {
			scrollDiamond.horizontalNormalizedPosition = -2;
			scrollDiamond.gameObject.SetActive(false);
		}
	}
	
	public virtual void ToggleFund (bool isOn)
	{
		PlaySound(0);
		if (isOn) {
			if (!scrollFund.gameObject.activeSelf) {
				scrollFund.gameObject.SetActive(true);
				scrollFund.horizontalNormalizedPosition = -2;
			}
		} else {
			scrollFund.horizontalNormalizedPosition = -2;
			scrollFund.gameObject.SetActive(false);
		}
	}
	
	public virtual void TogglePack (bool isOn)
	{
		PlaySound(0);
		if (isOn)
			scrollPack.gameObject.SetActive(true);
		else
			scrollPack.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Settings tabs: this toggle and the next two show or hide panels 0, 1 and 2.
	/// </summary>
	public virtual void ToggleControl (bool isOn)
	{
		PlaySound(0);
		if (isOn)
			panelSettings[0].gameObject.SetActive(true);
		else
			panelSettings[0].gameObject.SetActive(false);
	}
	
	public virtual void ToggleAudio (bool isOn)
	{
		PlaySound(0);
		if (isOn)
			panelSettings[1].gameObject.SetActive(true);
		else
			panelSettings[1].gameObject.SetActive(false);
	}
	
	public virtual void ToggleCloud (bool isOn)
	{
		PlaySound(0);
		if (isOn)
			panelSettings[2].gameObject.SetActive(true);
		else
			panelSettings[2].gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Only the toggle being turned on writes controlMode, so the paired toggle's off event does
	/// not undo it.
	/// </summary>
	public virtual void ToggleTilt (bool isOn)
	{
		if (isOn)
			controlMode = 0;
	}
	
	public virtual void ToggleTouch (bool isOn)
	{
		if (isOn)
			controlMode = 1;
	}
	
	public virtual void ToggleInvertY (bool isOn)
	{
		if (isOn)
			invertY = 1;
		else
			invertY = 0;
	}
	
	/// <summary>
	/// Hides every canvas and the dialog while leaving the hangar panels and the preview plane
	/// alone; the caller then opens the next screen.
	/// </summary>
	public virtual void HideAllMenu ()
	{
		canvasMain.gameObject.SetActive(false);
		canvasScene.gameObject.SetActive(false);
		canvasHanger.gameObject.SetActive(false);
		canvasStore.gameObject.SetActive(false);
		canvasCampaign.gameObject.SetActive(false);
		canvasMission.gameObject.SetActive(false);
		canvasSetting.gameObject.SetActive(false);
		canvasCredit.gameObject.SetActive(false);
		canvasStats.gameObject.SetActive(false);
		dialog.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Requests a rewarded ad through jsInterface when one is set.
	/// </summary>
	public virtual void ShowRewardedAd () {
        if (jsInterface) jsInterface.jsShowReward();
    }
    
    /// <summary>
    /// Grants one fuel unit if below the cap and sets the dialog text. At the cap, the dialog
    /// switches to its full state with the full button.
    /// </summary>
    public virtual void HandleReward () {
        if (GameData.gameSave.fuel < GameData.maxFuel) {
            GameData.gameSave.fuel += 1;
            GameData.SaveGame();
        }
        if (GameData.gameSave.fuel == GameData.maxFuel) {
            dialogDesc.text = menuText.tarrDynamic[20];
            textTime.gameObject.SetActive(false);
            buttonDialFuelFull.gameObject.SetActive(true);
            buttonDialFuel.gameObject.SetActive(false);
        } else {
            dialogDesc.text = menuText.tarrDynamic[21];
        }
    }
    
    /// <summary>
    /// Shows the no-ad message with the refusal sound; DialogFill clears it.
    /// </summary>
    public virtual void DialogNoFill () { 
        dialogDesc.text = menuText.tarrDynamic[22];
        PlaySound(1);
    }
    
    public virtual void DialogFill () {
        dialogDesc.text = "";
    }
	
	/// <summary>
	/// When signed in, both cloud buttons are disabled and a status message shows while jsInterface
	/// saves. Otherwise it only starts sign-in.
	/// </summary>
	public virtual void ButtonCloudSave ()
	{
		PlaySound(0);
		if (Social.localUser.authenticated) {
			buttonCloud[0].interactable = false;
			buttonCloud[1].interactable = false;
			textCloud.text = menuText.tarrDynamic[50];
			jsInterface.jsSaveGame();
		} else {
			Social.localUser.Authenticate((bool success) => {
			});
		}
	}
	
	/// <summary>
	/// Same flow as ButtonCloudSave, but loads through jsInterface.
	/// </summary>
	public virtual void ButtonCloudLoad ()
	{
		PlaySound(0);
		if (Social.localUser.authenticated) {
			buttonCloud[0].interactable = false;
			buttonCloud[1].interactable = false;
			textCloud.text = menuText.tarrDynamic[50];
			jsInterface.jsLoadGame();
		} else {
			Social.localUser.Authenticate((bool success) => {
			});
		}
	}
	
	public virtual void ButtonCloudSaveUI () {
		PlaySound(0);
		jsInterface.jsCloudSaveUI();
	}
	
	/// <summary>
	/// Applies the slider to the music at once; the value is saved when the player leaves settings.
	/// </summary>
	public virtual void BarVolume () {
		volume_music = barVolume.value;
		menu_music.volume = volume_music;
	}
	
	public virtual void ToggleIGM (bool isOn)
	{
		if (isOn)
			IGM = 1;
		else
			IGM = 0;
	}
	
	public virtual void ToggleRPM (bool isOn)
	{
		if (isOn)
			RPM = 1;
		else
			RPM = 0;
	}
}
