// stand-in of Unity's host loop and engine services (scenes, time, input, prefs, assets, camera, physics, audio): a host, not rebuilt
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	// what the engine does each frame; the host program registers its scenes and runs the frames
	public static class Host
	{
		static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static int pending = -1;
		static bool loading;
		public static int loadedScene = -1;
		public static bool quit;
		public static Exception lastError;

		public static void AddScene(int index, Action build) { scenes[index] = build; }

		// as a new start of the program: no objects, time and input at rest
		public static void Reset()
		{
			foreach (GameObject go in GameObject.all.ToArray())
				if (!go.isAsset && go.transform.parent == null)
					go.Drop();
			pending = -1;
			quit = false;
			lastError = null;
			Time.timeScale = 1;
			Time.time = Time.fixedTime = 0;
			Input.Reset();
		}

		public static void Frame()
		{
			if (pending >= 0)
				Load();
			Input.NextFrame();
			// Exactly one FixedUpdate runs per frame, and Update sees fixedDeltaTime times
			// timeScale. In Unity, fixed steps follow elapsed time, so a frame can hold none or
			// several.
			if (Time.timeScale > 0) {
				Time.deltaTime = Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Run("FixedUpdate");
				// Only velocity moves objects here, with no collisions or contacts, unlike Unity's
				// physics.
				foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>())
					r.transform.position += Time.fixedDeltaTime * r.velocity;
			}
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Run("Update");
			Run("LateUpdate");
			Run("OnGUI");
			Time.frameCount++;
		}

		static void Load()
		{
			int n = pending;
			pending = -1;
			foreach (GameObject go in GameObject.all.ToArray())
				if (!go.isAsset && go.transform.parent == null && !go.kept)
					go.Drop();
			loading = true;
			scenes[n]();
			loading = false;
			loadedScene = n;
			foreach (GameObject go in GameObject.all.ToArray())
				if (go.transform.parent == null)
					Wake(go);
		}

		// Awake for the scripts of an object that is active for the first time
		internal static void Wake(GameObject go)
		{
			if (loading || go.isAsset || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken && !b.destroyed) {
					b.awoken = true;
					Call(b, "Awake");
				}
			}
			foreach (Transform t in go.transform.children.ToArray())
				Wake(t.gameObject);
		}

		static void Run(string method)
		{
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) {
				if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy)
					continue;
				if (!b.started) {
					b.started = true;
					Call(b, "Start");
				}
				Call(b, method);
			}
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static void Call(MonoBehaviour b, string method)
		{
			string key = b.GetType().FullName + "." + method;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
			if (m == null)
				return;
			try {
				m.Invoke(b, null);
			} catch (TargetInvocationException e) {
				// as Unity: the error is logged and the frame goes on
				lastError = e.InnerException;
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}

	namespace SceneManagement
	{
		public static class SceneManager
		{
			// the scene is loaded at the start of the next frame
			public static void LoadScene(int index) { Host.pending = index; }
		}
	}

	public static class Time
	{
		public static float deltaTime, time, fixedTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static int frameCount;
	}

	/// <summary>
	/// Unity's KeyCode has many more keys with other numeric values; here Mouse0 + button is
	/// undefined for any button above 0.
	/// </summary>
	public enum KeyCode { None, Space, Escape, F10, Mouse0 }

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static Vector3 acceleration = new Vector3(0, -0.7071f, -0.7071f);

		// set by the host between frames
		public static void SetKey(KeyCode key, bool isDown)
		{
			if (isDown)
				held.Add(key);
			else
				held.Remove(key);
		}

		internal static void Reset()
		{
			held.Clear();
			last.Clear();
			acceleration = new Vector3(0, -0.7071f, -0.7071f);
		}

		internal static void NextFrame()
		{
			down = new HashSet<KeyCode>(held);
			down.ExceptWith(last);
			up = new HashSet<KeyCode>(last);
			up.ExceptWith(held);
			last = new HashSet<KeyCode>(held);
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280×720, where Unity reports the actual window size.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, WindowsEditor, Android }

	public static class Application
	{
		static string dataPath;
		/// <summary>
		/// Stays LinuxPlayer unless assigned, where Unity reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string lastURL;

		// the data folder: the setting UNITY_DATA_PATH, else ./data; the host may choose another
		public static string persistentDataPath
		{
			// Unity's persistentDataPath is read-only; here it can be set.
			get { return dataPath ?? (persistentDataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? "data"); }
			set { dataPath = Path.GetFullPath(value); Directory.CreateDirectory(dataPath); }
		}

		public static void OpenURL(string url)
		{
			lastURL = url;
			Console.WriteLine("(opens " + url + ")");
		}
		public static void Quit() { Host.quit = true; }
		// no renderer here: the capture is an empty file
		public static void CaptureScreenshot(string file)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file, new byte[0]);
		}
		// a call into the page that hosts the game
		public static void ExternalCall(string function, params object[] args) { Page.Call(function, args); }
	}

	// kept in a file under the data folder
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string loadedFrom;

		static Dictionary<string, string> Prefs()
		{
			string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			if (prefs == null || loadedFrom != file) {
				prefs = new Dictionary<string, string>();
				loadedFrom = file;
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file)) {
						int t = line.IndexOf('\t');
						prefs[line.Substring(0, t)] = line.Substring(t + 1);
					}
			}
			return prefs;
		}
		/// <summary>
		/// Each Set rewrites the whole file at once, while Unity keeps changes in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
		static void Set(string key, string value)
		{
			Prefs()[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in prefs)
				lines.Add(p.Key + "\t" + p.Value);
			File.WriteAllLines(loadedFrom, lines);
		}
		static string Get(string key) { string v; return Prefs().TryGetValue(key, out v) ? v : null; }

		public static bool HasKey(string key) { return Get(key) != null; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static int GetInt(string key) { string v = Get(key); return v == null ? 0 : (int)float.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { string v = Get(key); return v == null ? 0 : float.Parse(v, CultureInfo.InvariantCulture); }
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		// the host registers what a Resources folder would hold
		public static void Add(string path, Object asset) { assets[path] = Assets.Keep(asset); }
		public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
	}

	public class Sprite : Object { }
	public class Texture : Object { }
	public class Cubemap : Texture { }
	public class AudioClip : Object { }

	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

	public static class RenderSettings
	{
		public static FogMode fogMode;
		public static Color fogColor, ambientLight;
		public static float fogDensity;
	}

	public static class Shader
	{
		public static Dictionary<string, object> globals = new Dictionary<string, object>();
		public static void SetGlobalColor(string name, Color value) { globals[name] = value; }
		public static void SetGlobalTexture(string name, Texture value) { globals[name] = value; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float aspect = 16f / 9;
		public Color backgroundColor;

		// x and y from 0 to 1 across the view, z the distance in front
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float z = Mathf.Abs(v.z) < 1e-4f ? 1e-4f : v.z;
			return new Vector3(0.5f + v.x / (2 * z * h * aspect), 0.5f + v.y / (2 * z * h), v.z);
		}
	}

	// moves its object by its velocity each fixed step
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true; // kept: the stand-in adds no gravity
	}

	public class Collider : Behaviour { }

	// plays nothing: keeps what it would play
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class AudioListener
	{
		public static bool pause;
	}
}
