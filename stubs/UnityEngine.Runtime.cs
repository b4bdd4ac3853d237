// Stand-in for the Unity engine's run-time services (UnityEngine): time, input, saved preferences,
// the application and the screen. The host sets the input from its commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public enum KeyCode
	{
		LeftArrow,
		RightArrow,
		Home,
		End
	}

	/// <summary>
	/// The host sets these; keys, button presses and the wheel last one frame.
	/// </summary>
	public static class Input
	{
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		public static Vector2 mouseScrollDelta;
		public static readonly List<KeyCode> keysDown = new List<KeyCode>();
		public static bool mouseButtonDown;
		public static bool mouseButtonUp;

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetKeyDown(string name)
		{
			return keysDown.Any(k => k.ToString() == name);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseButtonDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseButtonUp;
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			mouseButtonDown = mouseButtonUp = false;
			mouseScrollDelta = Vector2.zero;
		}
	}

	/// <summary>
	/// Kept in a file (FilePath), so the next run of the program sees what this one set.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string FilePath = "PlayerPrefs.txt";
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t', 3)))
						{
							values[line[0]] = line[1] == "int" ? int.Parse(line[2]) : line[1] == "float" ? float.Parse(line[2], CultureInfo.InvariantCulture) : (object)line[2];
						}
					}
				}
				return values;
			}
		}

		/// <summary>
		/// Forgets what was read, so the file is read again as by a new run.
		/// </summary>
		internal static void Reload()
		{
			values = null;
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		public static int GetInt(string key)
		{
			return Values.TryGetValue(key, out object value) && value is int i ? i : 0;
		}

		public static float GetFloat(string key)
		{
			return Values.TryGetValue(key, out object value) && value is float f ? f : 0;
		}

		public static string GetString(string key)
		{
			return Values.TryGetValue(key, out object value) && value is string s ? s : "";
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}

	public static class Application
	{
		public static bool isPlaying;
		public static bool runInBackground;

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}
	}

	public static class Screen
	{
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}
}
