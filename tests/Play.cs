// runs the program from its start on a new data folder, as a player would, through the example's scenes
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
	/// <summary>
	/// a folder per test, so no save carries from one test to the next
	/// </summary>
	public string data = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString());

	public Play()
	{
		// these statics outlive a test, so each new start sets them back
		Local.signedIn = false;
		UnityEngine.Purchasing.StandInStore.paid = false;
		Page.adFill = true;
		Game.Start(data);
	}

	/// <summary>
	/// looked up on every read, so after a scene change it is the new scene's, or null when none is
	/// loaded
	/// </summary>
	public static MenuControl Menu { get { return UnityEngine.Object.FindObjectOfType<MenuControl>(); } }
	public static GameControl Ctrl { get { return UnityEngine.Object.FindObjectOfType<GameControl>(); } }
	public static Airplane Player { get { return Ctrl.player; } }

	// a plane of the game's planes where the test puts it, flown by the AI
	public static Airplane Spawn(Vector3 position, string tag, int state)
	{
		Airplane a = UnityEngine.Object.Instantiate(Ctrl.airplanes[1], position, Quaternion.identity);
		a.tag = tag;
		a.isAI = true;
		a.ai_state = state;
		return a;
	}

	// the commands of the start, then the screen
	public string Do(params string[] commands)
	{
		foreach (string c in commands)
			Game.Run(c);
		return Game.Screen();
	}

	// a new start of the program on the same data folder
	public void Restart() { Game.Start(data); }

	// from the menu into a campaign mission
	public void StartCampaign(int campaign)
	{
		Do("ButtonCampaigns", "ButtonCampaign " + campaign, "ButtonMission", "ButtonStart", "wait 360");
	}

	// the stick by tilting the device: x rolls, y pulls up, each from -1 to 1
	public static void Stick(float x, float y)
	{
		// y = 0 tilts to -135 degrees and each unit of y adds 30: y = 1 gives -105, acceleration
		// (0, -0.26, -0.97)
		float a = (-135 + 30 * Mathf.Clamp(y, -1, 1)) * Mathf.Deg2Rad;
		Input.acceleration = new Vector3(0.5f * Mathf.Clamp(x, -1, 1), Mathf.Cos(a), Mathf.Sin(a));
	}

	// a player holding the wings level and a climb toward an altitude, for some frames
	public void Fly(float altitude, int frames, float angle = 10)
	{
		for (int i = 0; i < frames; i++) {
			Transform t = Player.transform;
			// aims 0.2 degree of climb per unit of height off, held within angle: 100 below with
			// angle 10 gives 10
			float climb = Mathf.Clamp((altitude - t.position.y) * 0.2f, -angle, angle);
			float pitch = Mathf.Asin(t.forward.y) * Mathf.Rad2Deg;
			// a 10 degree pitch error is full stick; 3 times right.y rolls the wings back level
			Stick(3 * t.right.y, (climb - pitch) / 10);
			Game.Frames(1);
		}
	}

	public void Dispose()
	{
		// read before Reset, which clears it
		Exception e = Host.lastError;
		Host.Reset();
		// deleted before the assert, so a failed assert still leaves no folder
		Directory.Delete(data, true);
		Assert.Null(e);
	}
}
