/*
 * Flies one plane each fixed step. Its controls come from the player's stick and buttons (recorded
 * as it goes), from a replay loaded in Start, or from an autopilot that steers toward a waypoint,
 * a chased foe, or the player when it is a turret. It then eases the speed toward throttle times
 * maxSpeed, turns, and handles stall, landing and crash. It fires guns, rockets or one falling
 * bomb, and Shoot picks the nearest foe by Side and calls its Hit. InitSpec turns the four spec
 * values into speed, turn rate, health and damage; Awake and ReEnable run it before flight, and a
 * dead plane only falls until Crash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// a plane: the player's (from the controls or their replay), an AI's, or one on show in the menu; one arcade flight model
[Serializable]
public class Airplane : Target
{
	public bool isAI;
	public bool isMenu; // only stands on show
	public bool isArcade = true;
	public int type; // engine sound, -1 the player's
	public GameControl GCtrl;
	/// <summary>
	/// At 0.3 each, InitSpec gives 140 m/s top speed, 58 degrees a second of turn, 160 health and
	/// 2.5 damage a bullet.
	/// </summary>
	public float[] spec = new float[] {0.3f, 0.3f, 0.3f, 0.3f}; // speed, handling, armour, firepower
	
	public float throttle = 0.8f;
	/// <summary>
	/// The resting tilt; Stick compares the angle of this (x, y) pair with that of the
	/// acceleration's (y, z). The default is -135 degrees.
	/// </summary>
	public Vector2 calibrate = new Vector2(-0.7071f, -0.7071f);
	public int knots;
	public int feet;
	public float height; // above the ground
	public Vector3 GroundOffset = new Vector3(-5, 2, 0); // pitch, height and shift standing on the gear
	public Vector3 ThirdCam = new Vector3(0, 6, -24);
	public Vector3 FPCam = new Vector3(0, 1, 2);
	public AudioSource EAudio;
	public Collider[] collisions;
	
	public bool gearMove;
	public int gearState; // 1 up, -1 going up, 2 going down, 0 down
	/// <summary>
	/// Fixed steps since the gear began to move; the move ends at 45.
	/// </summary>
	public int gearCount;
	public bool onGround;
	
	public bool gunOn; // the AI's trigger
	public bool gunOnTouch;
	public bool gunOnPC;
	public int gunCount;
	public int sec_weapon; // 0 none, 1 rockets, 2 and 3 a bomb, 4 no guns either
	public bool bombdrop;
	public int rocketAmmo = 8;
	public Rigidbody bomb;
	
	public int ai_state = 2; // 2 flies its waypoints, 3 chases, 4 flies to its waypoint, 6 flies straight
	public bool isTurret;
	public Transform enemy;
	public Transform[] waypoint;
	public int wp_i;
	public float chaseDistance = 80;
	public float ai_strenthR = 1; // how fast it turns
	public float ai_strenthP = 1; // how wide it fires
	
	public List<float[]> replay = new List<float[]>(); // the player's controls, one a fixed step
	/// <summary>
	/// The next row of replay to play back.
	/// </summary>
	public int replay_i;
	
	Rigidbody body;
	/// <summary>
	/// These three are set only by InitSpec.
	/// </summary>
	float maxSpeed;
	float turnRate;
	float damage;
	
	public virtual void Awake ()
	{
		body = GetComponent<Rigidbody>();
		InitSpec();
	}
	
	public virtual void Start ()
	{
		if (!isMenu && EAudio != null)
			EAudio.Play();
		if (GCtrl == null)
			GCtrl = FindObjectOfType(typeof(GameControl)) as GameControl;
		// LoadReplay appends rows, so it runs once here before the first step.
		if (!isAI && GCtrl != null && GCtrl.isReplay != 0)
			LoadReplay();
		// An AI placed at rest starts at 70% of top speed, about 190 knots at spec 0.3, well clear
		// of the stall below 60.
		if (isAI && !isMenu && body.velocity == Vector3.zero)
			body.velocity = 0.7f * maxSpeed * transform.forward;
	}
	
	public virtual void InitSpec (float speed, float handling, float armour, float firepower)
	{
		spec = new float[] {speed, handling, armour, firepower};
		InitSpec();
	}
	
	/// <summary>
	/// Also restores full health and clears isDead, which is why ReEnable calls it.
	/// </summary>
	public virtual void InitSpec ()
	{
		maxSpeed = 110 + 100 * spec[0];
		turnRate = 40 + 60 * spec[1];
		fullblood = 100 + 200 * spec[2];
		damage = 1 + 5 * spec[3];
		blood = fullblood;
		isDead = false;
	}
	
	public virtual void ReEnable ()
	{
		gameObject.SetActive(true);
		InitSpec();
		onGround = false;
		body.velocity = 0.7f * maxSpeed * transform.forward;
	}
	
	public virtual void SetGearUp ()
	{
		gearState = 1;
		GearIcon();
	}
	
	public virtual void SetGearDown ()
	{
		gearState = 0;
		GearIcon();
	}
	
	public virtual void GearIcon ()
	{
		// Icon 1 while the gear is up or retracting, else 0.
		if (!isAI && GCtrl != null)
			GCtrl.ui_gear.sprite = GCtrl.ui_gearIcon[(gearState == 1 || gearState == -1) ? 1 : 0];
	}
	
	public virtual void Update ()
	{
		if (!isAI && !isMenu)
			gunOnPC = Input.GetKey(KeyCode.Space);
		if (EAudio != null)
			EAudio.pitch = 0.6f + 0.6f * throttle;
	}
	
	public virtual void FixedUpdate ()
	{
		float dt = Time.fixedDeltaTime;
		bool isPlayer = !isAI && GCtrl != null;
		// Only in gameState 2 is the player in control; otherwise even the player's plane is flown
		// by the autopilot below.
		bool manual = isPlayer && GCtrl.gameState == 2;
		bool fire = gunOn;
		bool drop = false;
		bool gear = false;
		Vector2 stick = Vector2.zero;
		Transform foe = null;
		
		if (isMenu)
			return;
		if (isDead)
		{
			Fall(dt);
			return;
		}
		
		// the controls: the player's, their replay, or the autopilot
		if (manual && GCtrl.isReplay != 0)
		{
			// Past the end of the recording this uses a row that keeps the current throttle and
			// weapon, centres the stick and presses nothing.
			float[] r = replay_i < replay.Count ? replay[replay_i++] : new float[] {throttle, 0, 0, 0, 0, 0, sec_weapon};
			throttle = r[0];
			stick = new Vector2(r[1], r[2]);
			fire = r[3] > 0;
			drop = r[4] > 0;
			gear = r[5] > 0;
			sec_weapon = (int)r[6];
		}
		else if (manual)
		{
			throttle = GCtrl.ui_throttle.value;
			stick = Stick();
			fire = gunOnTouch || gunOnPC;
			drop = bombdrop;
			gear = gearMove;
			// The seven values are stored in this order; the replay branch above and LoadReplay
			// read them back by position.
			replay.Add(new float[] {throttle, stick.x, stick.y, fire ? 1 : 0, drop ? 1 : 0, gear ? 1 : 0, sec_weapon});
		}
		// Cleared every step, so a drop or gear press acts for one step only.
		bombdrop = false;
		gearMove = false;
		
		float speed = Mathf.Max(0, Vector3.Dot(body.velocity, transform.forward));
		// m/s to knots: 140 m/s shows as 271.
		knots = (int)(speed * 1.94f);
		if (gearState == 0 && transform.position.y <= GroundOffset.y + 0.01f)
			onGround = true;
		
		if (!manual)
		{
			Vector3 goal = transform.position + 1000 * transform.forward;
			if (isAI && ai_state == 3)
			{
				foe = enemy != null ? enemy : (GCtrl != null && GCtrl.player != null ? GCtrl.player.transform : null);
				if (foe != null)
				{
					// ahead of it by its speed, as the bullets fly; kept off when too near
					float dist = (foe.position - transform.position).magnitude;
					// The lead is the foe's velocity times dist/1000 s, the bullets' flight time:
					// at 500 m and 100 m/s the goal moves 50 m ahead. Nearer than chaseDistance,
					// the goal is pulled back behind the foe along its heading.
					goal = foe.position + (foe.GetComponent<Rigidbody>() != null ? 0.001f * dist * foe.GetComponent<Rigidbody>().velocity : Vector3.zero);
					if (dist < chaseDistance)
						goal -= chaseDistance * foe.forward;
				}
			}
			else if ((!isAI || ai_state == 2 || ai_state == 4) && waypoint.Length > 0 && waypoint[wp_i] != null)
			{
				goal = waypoint[wp_i].position;
				if (isAI && ai_state == 2 && (goal - transform.position).magnitude < 300)
					wp_i = (wp_i + 1) % waypoint.Length;
			}
			if (isTurret)
			{
				foe = GCtrl != null && GCtrl.player != null ? GCtrl.player.transform : null;
				if (foe != null)
				{
					goal = foe.position;
					// A turret only turns, at turnRate; speed stays 0 and no engine force is
					// added.
					transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(goal - transform.position), turnRate * dt);
				}
				speed = 0;
			}
			else if (onGround)
			{
				// A grounded autopilot plane takes off: full throttle and stick back until 100
				// knots.
				throttle = 1;
				stick.y = 1;
			}
			else
			{
				if (isAI)
					throttle = 0.8f;
				Vector3 d = goal - transform.position;
				// Below 150 m a goal underneath becomes a climb, d.y set to a fifth of the
				// distance.
				if (height < 150 && d.y < 0)
					d.y = 0.2f * d.magnitude;
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(d), turnRate * ai_strenthR * dt);
			}
			if (isAI)
				gunOn = foe != null && IsFoe(foe.GetComponent<Target>()) && (foe.position - transform.position).magnitude < 500
					&& Vector3.Angle(transform.forward, goal - transform.position) < 3 * ai_strenthP;
			// The player's plane on autopilot does not fire here.
			fire = isAI && gunOn;
		}
		
		// the gear moves in a second and a half
		if (gear)
		{
			// Up or retracting goes to extending; down or extending goes to retracting, but only
			// in the air. On the ground a press of a lowered gear only resets gearCount.
			if (gearState == 1 || gearState == -1)
				gearState = 2;
			else if (!onGround)
				gearState = -1;
			gearCount = 0;
		}
		if (gearState == 2 || gearState == -1)
		{
			gearCount++;
			// 45 steps is 1.5 s at the 1/30 s step that Game.Start sets.
			if (gearCount >= 45)
				gearState = gearState == 2 ? 0 : 1;
		}
		if (isPlayer)
			GearIcon();
		
		// the engine against the climb
		if (!isTurret)
			speed += (throttle * maxSpeed - speed) * 0.15f * dt - 9.8f * transform.forward.y * dt;
		// Near-zero throttle on the ground brakes at 10 m/s².
		if (onGround && throttle < 0.05f)
			speed = Mathf.MoveTowards(speed, 0, 10 * dt);
		speed = Mathf.Max(speed, 0);
		
		Vector3 angles = transform.eulerAngles;
		if (onGround)
		{
			angles.y += 30 * stick.x * dt;
			// Lift-off needs 100 knots and the stick more than 0.3 back, and leaves the nose 10
			// degrees up.
			if (knots >= 100 && stick.y > 0.3f)
			{
				onGround = false;
				transform.rotation = Quaternion.Euler(-10, angles.y, 0);
			}
			else
			{
				transform.rotation = Quaternion.Euler(GroundOffset.x, angles.y, 0);
				Vector3 p = transform.position;
				p.y = GroundOffset.y;
				transform.position = p;
			}
		}
		else if (manual)
		{
			// Pitch at turnRate and roll at twice it; the second rotation yaws about world up in
			// proportion to the bank (right.y), so a banked plane turns toward its lower wing.
			transform.rotation = transform.rotation * Quaternion.Euler(-stick.y * turnRate * dt, 0, -2 * stick.x * turnRate * dt);
			transform.rotation = Quaternion.AngleAxis(-transform.right.y * turnRate * dt, Vector3.up) * transform.rotation;
		}
		
		Vector3 v = speed * transform.forward;
		// a stall drops the nose and the plane
		if (!onGround && !isTurret && knots < 60)
		{
			Vector3 f = transform.forward;
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(new Vector3(f.x, -1, f.z)), 25 * dt);
			v += 0.3f * (60 - knots) * Vector3.down;
		}
		if (onGround)
			v = speed * new Vector3(transform.forward.x, 0, transform.forward.z).normalized;
		else if (transform.position.y + v.y * dt <= GroundOffset.y)
		{
			// the ground: a landing on the gear, else a crash
			if (gearState == 0 && v.y > -10 && transform.forward.y > -0.35f)
			{
				onGround = true;
				transform.rotation = Quaternion.Euler(GroundOffset.x, transform.eulerAngles.y, 0);
				v = speed * new Vector3(transform.forward.x, 0, transform.forward.z).normalized;
			}
			else
			{
				Crash();
				return;
			}
		}
		body.velocity = v;
		height = transform.position.y - GroundOffset.y;
		// Feet come from the absolute y, while height is measured from the ground offset.
		feet = (int)(transform.position.y * 3.28f);
		
		// weapons
		if (fire && !(isPlayer && sec_weapon == 4))
		{
			// Every third step fires, ten shots a second at 30 steps; releasing resets the count,
			// so a new press fires at once.
			if (gunCount % 3 == 0)
				Shoot(isPlayer && GCtrl.gunLock ? GCtrl.lockRotation * Vector3.forward : transform.forward, 800, damage, 0);
			gunCount++;
		}
		else
			gunCount = 0;
		// A rocket reaches 1500 m with an 8-degree cone and hits for 60 + 100 × spec[3].
		if (drop && sec_weapon == 1 && rocketAmmo > 0)
		{
			rocketAmmo--;
			Shoot(transform.forward, 1500, 60 + 100 * spec[3], 8);
			if (isPlayer)
				GCtrl.ui_weapon.text = rocketAmmo.ToString();
		}
		else if (drop && (sec_weapon == 2 || sec_weapon == 3) && bomb == null)
		{
			bomb = new GameObject("Bomb").AddComponent<Rigidbody>();
			bomb.useGravity = false; // its fall is added below
			bomb.transform.position = transform.position - 2 * transform.up;
			bomb.velocity = v;
			if (isPlayer)
			{
				GCtrl.GameCam.bomb = bomb.transform;
				GCtrl.ui_weapon.text = "0";
			}
		}
		if (bomb != null)
		{
			bomb.velocity += 9.8f * dt * Vector3.down;
			// It bursts when its next step reaches y 0, hurting every foe within 80 m.
			if (bomb.transform.position.y + bomb.velocity.y * dt <= 0)
			{
				foreach (Target t in FindObjectsOfType(typeof(Target)))
					if (IsFoe(t) && (t.transform.position - bomb.transform.position).magnitude < 80)
						t.Hit(200 + 200 * spec[3], this);
				Destroy(bomb.gameObject);
				bomb = null;
				if (isPlayer && (sec_weapon == 2 || sec_weapon == 3))
					GCtrl.ui_weapon.text = "1";
			}
		}
		
		if (isPlayer)
		{
			// This sums the speed once each fixed step.
			GCtrl.distance += speed;
			// More than 20000 m from the origin across the ground fails the mission during play.
			if (GCtrl.gameState == 2 && new Vector2(transform.position.x, transform.position.z).magnitude > 20000)
				GCtrl.MissionFailOut();
		}
	}
	
	// the stick: the touch stick in touch mode, else the tilt of the device against its calibration
	public virtual Vector2 Stick ()
	{
		Vector2 s;
		if (GCtrl.controlMode == 1)
			s = GCtrl.ui_touchStick.value;
		else
		{
			Vector3 a = Input.acceleration;
			// Both default angles are -135 degrees, giving pitch 0. A tilt 30 degrees off gives
			// full stick, and 0.5 g sideways gives full roll.
			float pitch = Mathf.DeltaAngle(Mathf.Atan2(calibrate.y, calibrate.x) * Mathf.Rad2Deg, Mathf.Atan2(a.z, a.y) * Mathf.Rad2Deg);
			s = new Vector2(Mathf.Clamp(a.x / 0.5f, -1, 1), Mathf.Clamp(pitch / 30, -1, 1));
		}
		if (GCtrl.invertY == 1)
			s.y = -s.y;
		return s;
	}
	
	public virtual bool IsFoe (Target t)
	{
		return t != null && Side(t) != Side(this);
	}
	
	// 1 the enemies (tags ending in R), 0 the player and friends
	public static int Side (Target t)
	{
		// The player's plane is side 0 whatever its tag.
		if (t is Airplane && !((Airplane)t).isAI)
			return 0;
		return t.tag.EndsWith("R") ? 1 : 0;
	}
	
	// a shot at the first foe within range and cone, aimed ahead of it by its speed (bullets fly 1000 m/s)
	public virtual void Shoot (Vector3 aim, float range, float hurt, float cone)
	{
		Target best = null;
		float bestDist = range;
		foreach (Target t in FindObjectsOfType(typeof(Target)))
		{
			if (t == this || t.isDead || !IsFoe(t))
				continue;
			Vector3 d = t.transform.position - transform.position;
			float dist = d.magnitude;
			Rigidbody rb = t.GetComponent<Rigidbody>();
			if (rb != null)
				d += dist * 0.001f * rb.velocity;
			// Takes the nearest foe within range whose led direction lies within the cone plus the
			// angle of a 12 m radius: 6.8 degrees at 100 m, 1.1 at 600 m. Nearness uses the unled
			// distance.
			if (dist < bestDist && Vector3.Angle(aim, d) < cone + Mathf.Atan2(12, dist) * Mathf.Rad2Deg)
			{
				best = t;
				bestDist = dist;
			}
		}
		if (best != null)
			best.Hit(hurt, this);
	}
	
	public override void Hit (float hurt, Airplane by)
	{
		if (!isAI && GCtrl != null && !isDead && !isInvincible && by != null)
		{
			Vector3 d = Quaternion.Inverse(transform.rotation) * (by.transform.position - transform.position);
			// By the larger local axis: 0 ahead, 1 right, 2 behind, 3 left.
			GCtrl.InitBH(Mathf.Abs(d.x) > Mathf.Abs(d.z) ? (d.x > 0 ? 1 : 3) : (d.z > 0 ? 0 : 2));
		}
		base.Hit(hurt, by);
	}
	
	public virtual void Crash ()
	{
		blood = 0;
		isDead = true;
		// Setting onGround makes Fall return at once, leaving the wreck where it stopped.
		onGround = true;
		knots = 0;
		body.velocity = Vector3.zero;
	}
	
	// a dead plane falls, and an AI's is gone when it hits the ground
	public virtual void Fall (float dt)
	{
		knots = 0;
		if (onGround)
			return;
		body.velocity += 9.8f * dt * Vector3.down;
		// Fall stops at y 0, not at the ground offset.
		if (transform.position.y + body.velocity.y * dt <= 0)
		{
			Crash();
			if (isAI)
				gameObject.SetActive(false);
		}
	}
	
	public virtual void SaveReplay ()
	{
		// The file holds the row count, then seven floats per row.
		BinaryWriter output = new BinaryWriter(File.Create(Application.persistentDataPath + "/Replay.dat"));
		output.Write(replay.Count);
		foreach (float[] r in replay)
			foreach (float f in r)
				output.Write(f);
		output.Close();
	}
	
	public virtual void LoadReplay ()
	{
		string filePath = Application.persistentDataPath + "/Replay.dat";
		if (!File.Exists(filePath))
			return;
		BinaryReader input = new BinaryReader(File.OpenRead(filePath));
		int n = input.ReadInt32();
		for (int i=0; i<n; i++)
		{
			float[] r = new float[7];
			for (int j=0; j<7; j++)
				r[j] = input.ReadSingle();
			// Rows are appended to any already in replay.
			replay.Add(r);
		}
		input.Close();
	}
}
