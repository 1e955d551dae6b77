// Stand-in for the Unity engine, which is not here: Time, Application, Debug, PlayerPrefs, Resources
// and the assets and attributes the scripts name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum RuntimePlatform { OSXEditor, IPhonePlayer, Android }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		// The device the game runs on; a host or a test may change it.
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor = false;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>
		/// The PERSISTENT_DATA_PATH setting, else a folder of the user's.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-player");
			}
		}

		/// <summary>
		/// There is no browser here: the address is printed.
		/// </summary>
		public static void OpenURL(string pUrl)
		{
			Debug.Log("OpenURL: " + pUrl);
		}
	}

	public static class Debug
	{
		public static void Log(object pMessage)
		{
			Console.WriteLine(pMessage);
		}

		public static void LogFormat(string pFormat, params object[] pArgs)
		{
			Log(string.Format(pFormat, pArgs));
		}

		public static void LogWarning(object pMessage)
		{
			Log("Warning: " + pMessage);
		}

		public static void LogError(object pMessage)
		{
			Log("Error: " + pMessage);
		}
	}

	/// <summary>
	/// Kept in memory; Save writes them to a file in persistentDataPath, which the next start reads.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> _values;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (JsonProperty value in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
						{
							_values[value.Name] = value.Value.ValueKind == JsonValueKind.Number ? (object)value.Value.GetInt32() : value.Value.GetString();
						}
					}
				}
				return _values;
			}
		}

		internal static void Reload()
		{
			_values = null;
		}

		public static bool HasKey(string pKey)
		{
			return Values.ContainsKey(pKey);
		}

		public static void DeleteKey(string pKey)
		{
			Values.Remove(pKey);
		}

		public static int GetInt(string pKey, int pDefault = 0)
		{
			object value;
			return Values.TryGetValue(pKey, out value) && value is int ? (int)value : pDefault;
		}

		public static void SetInt(string pKey, int pValue)
		{
			Values[pKey] = pValue;
		}

		public static string GetString(string pKey, string pDefault = "")
		{
			object value;
			return Values.TryGetValue(pKey, out value) && value is string ? (string)value : pDefault;
		}

		public static void SetString(string pKey, string pValue)
		{
			Values[pKey] = pValue;
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	public static class Resources
	{
		/// <summary>
		/// A TextAsset from the file Resources/pPath.* beside the program; null when there is none.
		/// </summary>
		public static Object Load(string pPath)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(pPath));
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(pPath) + ".*") : new string[0];
			return files.Length == 0 ? null : new TextAsset(File.ReadAllText(files[0]));
		}
	}

	public class TextAsset : Object
	{
		private string _text;

		public TextAsset(string pText)
		{
			_text = pText;
		}

		public string text
		{
			get { return _text; }
		}
	}

	public class AudioClip : Object
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
