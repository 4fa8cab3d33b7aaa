// Stand-in for the Unity engine's runtime services: Time, Input (mouse from the host), Screen,
// Debug ([log]/[error] lines), Application (levels, paths, OpenURL), SystemInfo, the debug GUI
// (GUILayout.Button answers a label the host pressed), audio ([audio] lines), meshes, cameras and
// the attributes the scripts carry. No rendering and no real sound.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Time
	{
		internal static float sDeltaTime;
		internal static float sTime;
		public static float deltaTime { get { return sDeltaTime; } }
		public static float time { get { return sTime; } }
	}

	public sealed class Input
	{
		static Vector3 sMouse;
		static bool sHeld, sDown, sUp;

		public static bool anyKeyDown { get { return sDown; } }
		public static Vector3 mousePosition { get { return sMouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && sHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && sDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && sUp; }

		// ホスト: 次のフレームのマウス (押す, 動かす, 離す)
		public static void SetMouse(float x, float y, bool held)
		{
			sMouse = new Vector3(x, y, 0f);
			if (held && !sHeld) sDown = true;
			if (!held && sHeld) sUp = true;
			sHeld = held;
		}

		internal static void EndFrame()
		{
			sDown = false;
			sUp = false;
		}

		internal static void Reset()
		{
			sMouse = Vector3.zero;
			sHeld = sDown = sUp = false;
		}
	}

	public sealed class Screen
	{
		public static int width = 640;
		public static int height = 960;
	}

	public sealed class Debug
	{
		public static bool isDebugBuild { get { return Environment.GetEnvironmentVariable("UNITY_DEBUG_BUILD") == "1"; } }
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
	}

	public sealed class Application
	{
		internal static string sLoadedLevelName = "";

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Fentalor");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static int targetFrameRate { get; set; }
		public static string loadedLevelName { get { return sLoadedLevelName; } }
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
		public static void LoadLevel(string name) { EngineHost.QueueLevel(name, false); }
		public static void LoadLevelAdditive(string name) { EngineHost.QueueLevel(name, true); }
	}

	public sealed class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public sealed class GUILayoutOption { }

	public class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			if (EngineHost.sPressedGui == null || EngineHost.sPressedGui != text) return false;
			EngineHost.sPressedGui = null;
			return true;
		}
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Space(float pixels) { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}

	public sealed class GUIStyleState { public Color textColor { get; set; } }

	public sealed class GUIStyle
	{
		GUIStyleState mNormal = new GUIStyleState();
		public static GUIStyle none { get { return new GUIStyle(); } }
		public GUIStyleState normal { get { return mNormal; } }
		public bool richText { get; set; }
		public int fontSize { get; set; }
	}

	public class GUIUtility
	{
		public static Vector2 GUIToScreenPoint(Vector2 guiPoint) { return guiPoint; }
	}

	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public class ScriptableObject : Object { }

	public class TextAsset : Object
	{
		internal string mText;
		public string text { get { return mText; } }
	}

	public sealed class AudioClip : Object
	{
		public float length = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		static List<AudioSource> sPlayed = new List<AudioSource>();
		float mStart = -1f;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get { return clip != null && mStart >= 0f && (loop || Time.time < mStart + clip.length); } }

		public void Play()
		{
			if (clip == null) return;
			mStart = Time.time;
			if (!sPlayed.Contains(this)) sPlayed.Add(this);
		}

		// フレームの終わり: まだ鳴っていて消音でない音が聞こえる
		internal static void EndFrame()
		{
			foreach (AudioSource source in sPlayed.ToArray())
			{
				if (source.mDestroyed || !source.isPlaying) sPlayed.Remove(source);
				else if (!source.mute)
				{
					sPlayed.Remove(source);
					Console.WriteLine("[audio] " + source.clip.name);
				}
			}
		}

		internal static void Reset() { sPlayed.Clear(); }

		public void Stop() { mStart = -1f; }
		public void Pause() { mStart = -1f; }
	}

	public sealed class BoxCollider : Component
	{
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
	}

	public class Camera : Behaviour
	{
		// 画面の x, y をそのままワールドの x, y にする
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class Texture : Object
	{
		public int width { get; set; } = 1;
		public int height { get; set; } = 1;
	}

	public class Material : Object
	{
		Texture mTexture = new Texture();
		public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public sealed class MeshFilter : Component
	{
		Mesh mMesh;
		public Mesh mesh { get { return mMesh ?? (mMesh = new Mesh()); } set { mMesh = value; } }
		public Mesh sharedMesh { get { return mMesh; } set { mMesh = value; } }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; }
		public Color32[] colors32 { get; set; }
		public int vertexCount { get { return vertices.Length; } }
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
		public void Optimize() { }
	}
}
