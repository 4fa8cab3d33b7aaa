// Stand-in for Unity's data services: Resources (json, txt and prefab files of the Resources
// folder beside the game), PlayerPrefs (a file under persistentDataPath), WWW (files, and http
// sent to the UNITY_WWW_HOST setting), asset bundles (the stand-in's plain text format) and Caching.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class Resources
	{
		internal static Dictionary<string, Object> sCache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string key = path + ":" + systemTypeInstance.Name;
			Object found;
			if (sCache.TryGetValue(key, out found)) return found;
			if (File.Exists(file + ".json") && typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance))
			{
				Object asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file + ".json")))
				{
					Fill(asset, doc.RootElement);
				}
				found = asset;
			}
			else if (File.Exists(file + ".txt"))
			{
				TextAsset text = new TextAsset();
				text.mText = File.ReadAllText(file + ".txt");
				found = text;
			}
			else if (File.Exists(file + ".prefab"))
			{
				GameObject go = MakeObject(Path.GetFileName(path), File.ReadAllLines(file + ".prefab"));
				found = typeof(Component).IsAssignableFrom(systemTypeInstance) ? go.GetComponent(systemTypeInstance) : go;
			}
			if (found != null)
			{
				found.name = Path.GetFileName(path);
				sCache[key] = found;
			}
			return found;
		}

		// プレハブ: 1 行に 1 つのコンポーネント型名
		internal static GameObject MakeObject(string name, IEnumerable<string> typeNames)
		{
			return EngineHost.MakeAsset(() =>
			{
				GameObject go = new GameObject(name);
				foreach (string line in typeNames)
				{
					string typeName = line.Trim();
					if (typeName.Length == 0) continue;
					Type type = FindType(typeName);
					if (type == null) Debug.LogError("Unknown component type " + typeName);
					else go.AddComponent(type);
				}
				return go;
			});
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}

		// Unity のシリアライズと同じく public と [SerializeField] のフィールドを名前で埋める
		static void Fill(object obj, JsonElement json)
		{
			for (Type t = obj.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					JsonElement value;
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && json.TryGetProperty(f.Name, out value))
					{
						f.SetValue(obj, Convert(value, f.FieldType));
					}
				}
			}
		}

		static object Convert(JsonElement value, Type type)
		{
			if (type == typeof(string)) return value.ValueKind == JsonValueKind.Null ? null : value.ToString();
			if (type == typeof(int)) return value.GetInt32();
			if (type == typeof(float)) return value.GetSingle();
			if (type == typeof(double)) return value.GetDouble();
			if (type == typeof(bool)) return value.GetBoolean();
			if (type.IsEnum) return Enum.ToObject(type, value.GetInt32());
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(type.GetElementType(), value.GetArrayLength());
				int i = 0;
				foreach (JsonElement e in value.EnumerateArray()) array.SetValue(Convert(e, type.GetElementType()), i++);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement e in value.EnumerateArray()) list.Add(Convert(e, type.GetGenericArguments()[0]));
				return list;
			}
			object obj = Activator.CreateInstance(type, true);
			Fill(obj, value);
			return obj;
		}
	}

	public sealed class PlayerPrefs
	{
		internal static Dictionary<string, string> sPrefs;

		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> prefs
		{
			get
			{
				if (sPrefs == null)
				{
					sPrefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				}
				return sPrefs;
			}
		}

		public static int GetInt(string key)
		{
			string v;
			int i;
			return prefs.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : 0;
		}
		public static string GetString(string key)
		{
			string v;
			return prefs.TryGetValue(key, out v) ? v : "";
		}
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void SetInt(string key, int value) { prefs[key] = value.ToString(); }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(prefs)); }
		public static IEnumerable<KeyValuePair<string, string>> all { get { return prefs; } }
	}

	public sealed class WWW
	{
		static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		Task mTask;
		byte[] mBytes;
		string mError;
		AssetBundle mBundle;

		public WWW(string url) : this(url, null) { }

		WWW(string url, string cacheFile)
		{
			if (cacheFile != null && File.Exists(cacheFile))
			{
				mBytes = File.ReadAllBytes(cacheFile);
			}
			else if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				mTask = Task.Run(() => Get(Redirect(url), cacheFile));
			}
			else
			{
				string path = url.StartsWith("file://") ? url.Substring(7) : url;
				if (File.Exists(path)) mBytes = File.ReadAllBytes(path);
				else mError = "Couldn't open file " + path;
			}
		}

		// UNITY_WWW_HOST: ゲームのサーバー名をこのマシンのサーバーに向ける
		internal static string Redirect(string url)
		{
			string host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
			if (string.IsNullOrEmpty(host)) return url;
			return "http://" + host + new Uri(url).PathAndQuery;
		}

		void Get(string address, string cacheFile)
		{
			try
			{
				HttpResponseMessage res = sClient.GetAsync(address).Result;
				if (!res.IsSuccessStatusCode)
				{
					mError = (int)res.StatusCode + " " + res.ReasonPhrase;
					return;
				}
				mBytes = res.Content.ReadAsByteArrayAsync().Result;
				if (cacheFile != null) File.WriteAllBytes(cacheFile, mBytes);
			}
			catch (Exception e)
			{
				mError = (e.InnerException ?? e).Message;
			}
		}

		// 通信は別スレッド; 結果を見るときはその終わりを待つ
		public bool isDone
		{
			get
			{
				if (mTask != null) mTask.Wait();
				return true;
			}
		}

		public string error { get { return isDone ? mError : null; } }
		public byte[] bytes { get { return isDone && mBytes != null ? mBytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public AssetBundle assetBundle
		{
			get
			{
				if (mBundle == null && error == null) mBundle = new AssetBundle(text);
				return mBundle;
			}
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			Directory.CreateDirectory(Caching.path);
			string name = System.Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(url)));
			return new WWW(url, Path.Combine(Caching.path, name + "_" + version));
		}
	}

	// アセットバンドル: 1 行に 1 つのアセット "名前: 型, 型"
	public sealed class AssetBundle : Object
	{
		Dictionary<string, string[]> mAssets = new Dictionary<string, string[]>();

		internal AssetBundle(string text)
		{
			foreach (string line in text.Split('\n'))
			{
				int colon = line.IndexOf(':');
				if (colon > 0) mAssets[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Split(',');
			}
		}

		public Object Load(string name) { return Load(name, typeof(GameObject)); }

		public Object Load(string name, Type type)
		{
			string[] types;
			if (!mAssets.TryGetValue(name, out types)) return null;
			GameObject go = Resources.MakeObject(name, types);
			return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
		}

	}

	public sealed class Caching
	{
		internal static string path { get { return Path.Combine(Application.persistentDataPath, "Cache"); } }

		public static bool CleanCache()
		{
			if (Directory.Exists(path)) Directory.Delete(path, true);
			return true;
		}
	}
}
