// the start: the host's part (scenes, clicks, keys, tilt, the screen) around the game's own scripts
using System;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
	// a new start of the program on a data folder
	public static void Start(string dataPath)
	{
		Host.Reset();
		GameData.gameSave = null;
		if (dataPath != null)
			Application.persistentDataPath = dataPath;
		Time.fixedDeltaTime = 1f / 30;
		Host.AddScene(1, Scenes.Menu);
		Host.AddScene(2, Scenes.Game);
		SceneManager.LoadScene(1);
		Host.Frame();
	}

	// the controller of the loaded scene
	public static MonoBehaviour Controller()
	{
		MonoBehaviour c = UnityEngine.Object.FindObjectOfType<MenuControl>();
		return c != null ? c : UnityEngine.Object.FindObjectOfType<GameControl>();
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n && !Host.quit; i++)
			Host.Frame();
	}

	// one command: a click on a handler of the controller (or a toggle, slider or scrollbar by name), wait N, key NAME, tilt X Y Z, touch X Y, release
	public static void Run(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		if (w[0] == "wait") {
			Frames(int.Parse(w[1]));
			return;
		}
		if (w[0] == "key") {
			KeyCode k = Enum.Parse<KeyCode>(w[1]);
			Input.SetKey(k, true);
			Frames(1);
			Input.SetKey(k, false);
		} else if (w[0] == "tilt")
			Input.acceleration = new Vector3(float.Parse(w[1]), float.Parse(w[2]), float.Parse(w[3]));
		else if (w[0] == "touch") {
			Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
			Input.SetKey(KeyCode.Mouse0, true);
		} else if (w[0] == "release")
			Input.SetKey(KeyCode.Mouse0, false);
		else
			Click(w[0], w.Length > 1 ? w[1] : null);
		Frames(1);
	}

	static void Click(string name, string arg)
	{
		MonoBehaviour c = Controller();
		foreach (MethodInfo m in c.GetType().GetMethods())
			if (m.Name == name && m.GetParameters().Length == (arg == null ? 0 : 1)) {
				m.Invoke(c, arg == null ? null : new object[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType) });
				return;
			}
		GameObject go = GameObject.Find(name);
		if (go == null)
			throw new ArgumentException("no handler or control " + name);
		if (go.GetComponent<Toggle>() != null)
			go.GetComponent<Toggle>().isOn = arg == null || bool.Parse(arg);
		else if (go.GetComponent<Slider>() != null)
			go.GetComponent<Slider>().value = float.Parse(arg);
		else if (go.GetComponent<Scrollbar>() != null)
			go.GetComponent<Scrollbar>().value = float.Parse(arg);
	}

	// each active text by its object's name
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) {
			string s = Regex.Replace(t.text, "<[^>]*>", "").Replace("\n", " / ").Trim();
			if (s != "" && t.enabled)
				sb.AppendLine(t.name + ": " + s);
		}
		return sb.ToString();
	}

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : null);
		Console.Write(Screen());
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			try {
				Run(line);
			} catch (Exception e) {
				Console.WriteLine("(" + (e.InnerException ?? e).Message + ")");
			}
			Console.Write(Screen());
		}
	}
}
