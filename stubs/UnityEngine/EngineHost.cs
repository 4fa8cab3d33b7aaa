// Stand-in for the Unity engine's player loop: the host-side API that registers and loads scenes,
// runs frames (Start, Update, coroutines, OnGUI), destroys objects at the end of a frame, and resets
// everything for a test. Unity itself does all this; here the console player calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static List<GameObject> sceneObjects = new List<GameObject>();
		internal static bool sMakingAsset;
		static bool sBuilding;
		static List<GameObject> sBuilt = new List<GameObject>();
		static List<Object> sDestroyQueue = new List<Object>();
		static List<Coroutine> sCoroutines = new List<Coroutine>();
		static Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		static List<KeyValuePair<string, bool>> sLevels = new List<KeyValuePair<string, bool>>();
		static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
		internal static string sPressedGui;

		public static int frameCount { get; private set; }

		// シーンの一番上のオブジェクト
		public static List<GameObject> roots { get { return sceneObjects.FindAll(go => go.transform.parent == null); } }

		// シーンの組み立て (Unity のシーンファイルの代わり)
		public static void RegisterScene(string name, Action builder) { sScenes[name] = builder; }

		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
			Flush();
		}

		// Resources やアセットバンドルの中身 (シーンに属さない)
		public static T MakeAsset<T>(Func<T> make)
		{
			sMakingAsset = true;
			try { return make(); }
			finally { sMakingAsset = false; }
		}

		// 1 フレーム
		public static void Step(float dt)
		{
			frameCount++;
			Time.sDeltaTime = dt;
			Time.sTime += dt;
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.mStarted && mb.mAwoken && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					mb.mStarted = true;
					Call(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.mStarted && mb.enabled && !mb.mDestroyed && mb.gameObject.activeInHierarchy) Call(mb, "Update");
			}
			StepCoroutines();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.mStarted && mb.enabled && !mb.mDestroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnGUI");
			}
			AudioSource.EndFrame();
			Flush();
			Input.EndFrame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.mComponents)
				{
					if (c is MonoBehaviour mb) list.Add(mb);
				}
			}
			return list;
		}

		// GUILayout.Button に押されたラベルを 1 度だけ返させる
		public static bool PressGui(string label)
		{
			sPressedGui = label;
			Step(Time.sDeltaTime > 0f ? Time.sDeltaTime : 1f / 30f);
			bool pressed = sPressedGui == null;
			sPressedGui = null;
			return pressed;
		}

		// フレームの終わり: Destroy とシーンの読み込み
		public static void Flush()
		{
			while (sDestroyQueue.Count > 0 || sLevels.Count > 0)
			{
				foreach (Object obj in sDestroyQueue.ToArray())
				{
					sDestroyQueue.Remove(obj);
					DestroyNow(obj);
				}
				if (sLevels.Count > 0)
				{
					KeyValuePair<string, bool> level = sLevels[0];
					sLevels.RemoveAt(0);
					LoadNow(level.Key, level.Value);
				}
			}
		}

		internal static void QueueLevel(string name, bool additive) { sLevels.Add(new KeyValuePair<string, bool>(name, additive)); }

		static void LoadNow(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in sceneObjects.ToArray())
				{
					if (go.transform.parent == null && !go.mKeep) DestroyNow(go);
				}
				sCoroutines.RemoveAll(c => c.mOwner.mDestroyed);
			}
			Action builder;
			if (!sScenes.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive) Application.sLoadedLevelName = name;
			Console.WriteLine("[scene] " + name + (additive ? " (additive)" : ""));
			Build(builder);
		}

		// 組み立ててから Awake と OnEnable (Inspector の値が入った後)
		public static void Build(Action builder)
		{
			sBuilding = true;
			sBuilt.Clear();
			try { builder(); }
			finally { sBuilding = false; }
			foreach (GameObject go in sBuilt.ToArray())
			{
				Transform p = go.transform.parent;
				if ((p == null || !sBuilt.Contains(p.gameObject)) && go.activeInHierarchy) Activate(go);
			}
			sBuilt.Clear();
		}

		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray()) DestroyNow(go);
			sceneObjects.Clear();
			sDestroyQueue.Clear();
			sCoroutines.Clear();
			AudioSource.Reset();
			sLevels.Clear();
			sPressedGui = null;
			frameCount = 0;
			Time.sTime = 0f;
			Time.sDeltaTime = 0f;
			Input.Reset();
			Resources.sCache.Clear();
			PlayerPrefs.sPrefs = null;
			Application.sLoadedLevelName = "";
		}

		public static void Quit() { PlayerPrefs.Save(); }

		internal static void Created(GameObject go)
		{
			if (sBuilding) sBuilt.Add(go);
		}

		internal static void Added(Component c)
		{
			if (sBuilding || !c.gameObject.activeInHierarchy) return;
			c.mAwoken = true;
			Call(c, "Awake");
			if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
		}

		internal static void Instantiated(GameObject root)
		{
			if (!sBuilding && root.activeInHierarchy) Activate(root);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now || sBuilding) return;
			if (now) Activate(go);
			else Deactivate(go);
		}

		// Awake (初回) と OnEnable
		static void Activate(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (!c.mAwoken)
				{
					c.mAwoken = true;
					Call(c, "Awake");
				}
				if (c is Behaviour b && b.enabled && !c.mDestroyed) Call(c, "OnEnable");
			}
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				if (c.mAwoken && c is Behaviour b && b.enabled) Call(c, "OnDisable");
			}
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
			}
		}

		internal static void Destroy(Object obj)
		{
			if ((object)obj != null && !sDestroyQueue.Contains(obj)) sDestroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.mDestroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.mComponents)
				{
					if (c.mAwoken) Call(c, "OnDestroy");
					c.mDestroyed = true;
				}
				Transform p = go.transform.parent;
				if (p != null) p.mChildren.Remove(go.transform);
				go.mDestroyed = true;
				sceneObjects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b && b.enabled && c.mAwoken && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
				c.gameObject.mComponents.Remove(c);
				c.mDestroyed = true;
			}
			else
			{
				obj.mDestroyed = true;
			}
		}

		// スクリプトのメッセージ (Awake, Start, Update ...) を呼ぶ
		internal static void Call(Component c, string method)
		{
			if (!(c is MonoBehaviour mb)) return;
			MethodInfo m = FindMethod(c.GetType(), method, null);
			if (m == null || m.GetParameters().Length != 0) return;
			Invoke(mb, m, new object[0]);
		}

		internal static bool Send(MonoBehaviour mb, string method, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), method, value);
			if (m == null) return false;
			Invoke(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : new object[0]);
			return true;
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object ret = m.Invoke(mb, args);
				if (ret is IEnumerator e) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + mb.GetType().Name + "." + m.Name + ")" + Where(e.InnerException));
			}
		}

		// 例外の起きた行
		static string Where(Exception e)
		{
			string[] lines = (e.StackTrace ?? "").Split('\n');
			return lines.Length > 0 ? "\n" + lines[0].TrimEnd() : "";
		}

		// 引数があればそれを受け取れるものを、なければ引数なしのものを優先する
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			string key = type.FullName + ":" + name + ":" + (value == null ? "" : value.GetType().FullName);
			MethodInfo found;
			if (sMethods.TryGetValue(key, out found)) return found;
			MethodInfo none = null, one = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 && none == null) none = m;
					if (ps.Length == 1 && one == null && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
				}
			}
			found = value != null ? (one ?? none) : (none ?? one);
			sMethods[key] = found;
			return found;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.mOwner = owner;
			c.mRoutine = routine;
			// 中で始めたコルーチンが先に進む (最初の一歩の後に並べる)
			Advance(c);
			sCoroutines.Add(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in sCoroutines)
			{
				if (c.mOwner == owner) c.mDone = true;
			}
		}

		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.mRoutine.MoveNext())
				{
					c.mDone = true;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + " (coroutine of " + c.mOwner.GetType().Name + ")" + Where(e));
				c.mDone = true;
				return;
			}
			c.mFrame = frameCount;
			c.mWait = c.mRoutine.Current;
			if (c.mWait is WaitForSeconds w) c.mWaitUntil = Time.sTime + w.mSeconds;
			if (c.mWait is IEnumerator e2) c.mWait = StartCoroutine(c.mOwner, e2);
		}

		static bool Ready(Coroutine c)
		{
			if (c.mWait is WaitForSeconds) return Time.sTime >= c.mWaitUntil - 0.0001f;
			if (c.mWait is WWW www) return www.isDone;
			if (c.mWait is Coroutine inner) return inner.mDone;
			return frameCount > c.mFrame;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine c in sCoroutines.ToArray())
			{
				if (c.mDone) continue;
				if (c.mOwner.mDestroyed || !c.mOwner.gameObject.activeInHierarchy)
				{
					c.mDone = true;
					continue;
				}
				if (Ready(c)) Advance(c);
			}
			sCoroutines.RemoveAll(c => c.mDone);
		}
	}
}
