// Stand-in for the Unity engine's platform side: Time, Debug, PlayerPrefs (a real store saved to a file),
// Resources (tests' assets or blank placeholders), Application, Screen, Input with the stand-in's own
// EngineInput (state set by tests and the start), Social (never signed in), the Android Java bridge
// (answers defaults), WWW helpers and QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD, unscaledD;
		const float FrameSeconds = 1f / 60f;
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get { return (float)timeD; } }
		public static float realtimeSinceStartup { get { return (float)unscaledD; } }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime = 0.02f;

		internal static void Advance()
		{
			frameCount++;
			deltaTime = FrameSeconds * timeScale;
			unscaledDeltaTime = FrameSeconds;
			timeD += deltaTime;
			unscaledD += FrameSeconds;
		}
		internal static void ResetClock()
		{
			timeD = unscaledD = 0; frameCount = 0; deltaTime = unscaledDeltaTime = 0f; timeScale = 1f;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { EngineLoop.LogLine(Text(message)); }
		public static void LogError(object message) { EngineLoop.LogLine("Error: " + Text(message)); }
		static string Text(object m) { return m == null ? "Null" : m.ToString(); }
	}

	/// <summary>A real key/value store; Save() writes it as JSON to persistentDataPath, the first access reads it back.</summary>
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Store store;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Store S
		{
			get
			{
				if (store == null)
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return store;
			}
		}
		public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; }
		public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; }
		public static void SetString(string key, string value) { Remove(key); S.strings[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return S.ints.TryGetValue(key, out var v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return S.floats.TryGetValue(key, out var v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return S.strings.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void DeleteAll() { store = new Store(); }
		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(S));
		}
		static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
	}

	public class AsyncOperation : YieldInstruction { }

	/// <summary>The game's assets are not here: a test's asset put with EngineLoop.PutResource, else a blank
	/// placeholder named after the path (kept per path and type), and a log line saying so.</summary>
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();
		internal static void ClearCache() { placeholders.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			var put = EngineLoop.GetResource(path);
			if (put != null)
			{
				if (systemTypeInstance.IsInstanceOfType(put)) return put;
				if (put is GameObject pg && typeof(Component).IsAssignableFrom(systemTypeInstance)) return pg.GetComponent(systemTypeInstance);
			}
			if (placeholders.TryGetValue((path, systemTypeInstance), out var ph)) return ph;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Object made;
			if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)) made = Prefab(name);
			else if (typeof(Component).IsAssignableFrom(systemTypeInstance)) made = Prefab(name).AddComponent(systemTypeInstance);
			else { made = (Object)Activator.CreateInstance(systemTypeInstance, true); made.name = name; }
			Debug.Log("Resources.Load: no asset at \"" + path + "\" here; a blank " + made.GetType().Name + " placeholder stands in");
			placeholders[(path, systemTypeInstance)] = made;
			return made;
		}
		static GameObject Prefab(string name)
		{
			var go = new GameObject(name);
			go.asset = true;
			return go;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English = 10, Japanese = 22 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.Japanese;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = -1;
		/// <summary>ENGINE_DATA_PATH, else a folder under the user's local data; it exists once asked for, as on a device.</summary>
		public static string persistentDataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("ENGINE_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					var home = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					path = Path.Combine(string.IsNullOrEmpty(home) ? Path.GetTempPath() : home, "engine-standin");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); }
		public static void LoadLevel(string name) { Debug.Log("Application.LoadLevel: " + name + " (an empty scene here)"); }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
	}

	public static class QualitySettings { public static int vSyncCount = 1; }

	public enum KeyCode { None = 0, Escape = 27, Home = 278, Menu = 319 }
	public sealed class Gyroscope { public bool enabled; }
	public sealed class Compass { public bool enabled; }

	/// <summary>The device's input as the game sees it; the state comes only from EngineInput.</summary>
	public static class Input
	{
		public static Vector3 mousePosition { get { return EngineInput.position; } }
		public static bool GetMouseButton(int button) { return button == 0 && EngineInput.held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && EngineInput.down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && EngineInput.up; }
		public static int touchCount { get { return EngineInput.held || EngineInput.up ? 1 : 0; } }
		public static bool GetKey(KeyCode key) { return EngineInput.keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return EngineInput.keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return EngineInput.keysUp.Contains(key); }
		public static readonly Gyroscope gyro = new Gyroscope();
		public static readonly Compass compass = new Compass();
	}

	/// <summary>The stand-in's own input state (not a Unity name), set by the tests and the start. Down/up flags
	/// and pressed keys hold for the next frame only.</summary>
	public static class EngineInput
	{
		internal static Vector3 position, delta;
		internal static bool held, down, up;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

		/// <summary>The mouse button / first touch goes down at a screen position.</summary>
		public static void Press(Vector3 screenPos) { delta = Vector3.zero; position = screenPos; held = down = true; }
		/// <summary>The pointer moves (dragging while pressed).</summary>
		public static void Move(Vector3 screenPos) { delta += screenPos - position; position = screenPos; }
		/// <summary>The mouse button / first touch goes up.</summary>
		public static void Release() { if (held) up = true; held = false; }
		/// <summary>A key goes down for the next frame (and up the frame after).</summary>
		public static void PressKey(KeyCode k) { keys.Add(k); }

		internal static void EndFrame()
		{
			down = up = false; delta = Vector3.zero;
			keysUp.Clear(); keysUp.UnionWith(keys); keys.Clear();
		}
		internal static void Clear() { EndFrame(); keysUp.Clear(); held = false; position = Vector3.zero; }
	}

	/// <summary>The platform's game service is absent: never signed in, every request answers false.</summary>
	public static class Social
	{
		public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();
		public static void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
		public static void ShowLeaderboardUI() { }
	}

	/// <summary>The Android Java bridge: no Java here, every call answers a default (a blank object for objects).</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Blank<T>(); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Blank<T>(); }
		public T Get<T>(string fieldName) { return Blank<T>(); }
		public T GetStatic<T>(string fieldName) { return Blank<T>(); }
		public void Dispose() { }
		static T Blank<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T); }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class WWW
	{
		public static string EscapeURL(string s, System.Text.Encoding e) { return Uri.EscapeDataString(s); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
	sealed class LocalUser : ILocalUser
	{
		public bool authenticated { get { return false; } }
		public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
	}
}
