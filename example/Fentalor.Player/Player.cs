// Host: the console player that plays Unity's part. It makes the first scene's persistent objects,
// loads scenes through their builders, runs frames and takes the user's taps as typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Fentalor.Host
{
	public static class Player
	{
		public const float FRAME = 1f / 30f;
		static Dictionary<FieldInfo, object> sStatics;

		// 最初のシーン: 消えないオブジェクトを作ってから読み込む
		public static void Start(string scene)
		{
			if (sStatics == null) sStatics = SaveStatics();
			Scenes.Register();
			EngineHost.Build(Scenes.Persistent);
			Run("load " + scene);
		}

		// テストごとに: 何もない状態から始め直す
		public static void Reset()
		{
			EngineHost.Reset();
			if (sStatics == null) sStatics = SaveStatics();
			foreach (KeyValuePair<FieldInfo, object> s in sStatics) s.Key.SetValue(null, Copy(s.Value));
		}

		// 配列・リスト・辞書は写しを持ち、戻すたびに新しい写しを入れる (テストが変えた中身や入れ替えた集まりを残さない)
		static object Copy(object value)
		{
			if (value is Array a) return a.Clone();
			if (value is System.Collections.IDictionary || value is System.Collections.IList) return Activator.CreateInstance(value.GetType(), value);
			return value;
		}

		// ゲームのスクリプトの static の値 (新しいプロセスの状態)
		static Dictionary<FieldInfo, object> SaveStatics()
		{
			Dictionary<FieldInfo, object> statics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(SceneLoader).Assembly.GetTypes().Concat(new[] { typeof(NativePicker), typeof(ClipboardHelper), typeof(GoogleIABManager) }))
			{
				if (t.IsGenericTypeDefinition) continue;
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsLiteral && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)) statics[f] = Copy(f.GetValue(null));
				}
			}
			foreach (Type t in new[] { typeof(Singleton<SaveData>), typeof(Singleton<FENTALORAssetBundleManager>) })
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic)) statics[f] = null;
			}
			return statics;
		}

		public static bool Run(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("//")) return true;
			string[] words = line.Split(' ', 2);
			string arg = words.Length > 1 ? words[1].Trim() : "";
			string[] args = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (words[0])
			{
				case "load":
					// エディタで開いたシーン: 読み込み途中のものもサブシーンのキャッシュもない
					if (SceneCache.instance != null) SceneCache.instance.ClearCache();
					if (SceneLoader.instance != null)
					{
						SceneLoader.instance.StopAllCoroutines();
						SceneLoader.instance.sceanLoaderStart = false;
						SceneLoader.instance.sceneLoaderTemp = 0;
					}
					EngineHost.LoadScene(arg);
					EngineHost.Step(FRAME);
					break;
				case "click":
					GameObject go = Find(arg);
					if (go == null) return true;
					if (Reachable(go)) go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
					EngineHost.Flush();
					EngineHost.Step(FRAME);
					break;
				case "sub":
					// 他のスクリプトと同じく SceneManager へ SwitchSubScene を送る (Klap と Stroke へ行くメニューはない)
					GameObject.Find("SceneManager").SendMessage("SwitchSubScene", arg);
					EngineHost.Flush();
					EngineHost.Step(FRAME);
					break;
				case "tap":
					if (!Numbers(args, 2)) break;
					Drag(F(args[0]), F(args[1]), F(args[0]), F(args[1]), 0);
					break;
				case "drag":
					if (!Numbers(args, 4)) break;
					Drag(F(args[0]), F(args[1]), F(args[2]), F(args[3]), 10);
					break;
				case "type":
					string[] pathText = arg.Split(' ', 2);
					GameObject inputObject = Find(pathText[0]);
					if (inputObject == null) return true;
					UIInput input = inputObject.GetComponent<UIInput>();
					if (input == null) Console.WriteLine("[error] no input at " + pathText[0]);
					else input.Submit(pathText.Length > 1 ? pathText[1] : "");
					EngineHost.Flush();
					EngineHost.Step(FRAME);
					break;
				case "wait":
					if (!Numbers(args, 1)) break;
					Wait(F(args[0]));
					break;
				case "show":
					Console.Write(Show(arg));
					break;
				case "prefs":
					foreach (KeyValuePair<string, string> p in PlayerPrefs.all.OrderBy(p => p.Key)) Console.WriteLine(p.Key + " = " + p.Value);
					break;
				case "gui":
					if (!EngineHost.PressGui(arg)) Console.WriteLine("[error] no GUI button " + arg);
					break;
				case "pick":
					if (!DateTime.TryParseExact(arg, "yyyy/MM/dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
					{
						Console.WriteLine("[error] pick needs a date YYYY/MM/DD: " + arg);
						break;
					}
					if (!NativePicker.Instance.Pick(date.Year, date.Month, date.Day)) Console.WriteLine("[error] no date picker open");
					EngineHost.Step(FRAME);
					break;
				case "quit":
					EngineHost.Quit();
					return false;
				default:
					Console.WriteLine("[error] unknown command " + words[0] + " (load, click, sub, tap, drag, type, wait, show, prefs, gui, pick, quit)");
					break;
			}
			return true;
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		// 数の引数がそろっているか (足りない・数でないときは [error] を出す)
		static bool Numbers(string[] args, int count)
		{
			if (args.Length >= count && args.Take(count).All(a => float.TryParse(a, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _))) return true;
			Console.WriteLine("[error] " + count + " number(s) needed: " + string.Join(" ", args));
			return false;
		}

		public static void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FRAME));
			for (int i = 0; i < frames; i++) EngineHost.Step(FRAME);
		}

		static GameObject Find(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go == null) Console.WriteLine("[error] no active object " + path);
			return go;
		}

		// 指が届くか: 映すカメラが切れておらず、触れる覆い (コライダーのある有効な子) が上にない
		static bool Reachable(GameObject go)
		{
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeSelf && child.GetComponent<BoxCollider>() != null) return false;
			}
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				Camera camera = t.GetComponent<Camera>();
				if (camera != null) return camera.enabled;
			}
			return true;
		}

		// 押して (動かして) 離す
		static void Drag(float x1, float y1, float x2, float y2, int moves)
		{
			Input.SetMouse(x1, y1, true);
			EngineHost.Step(FRAME);
			for (int i = 1; i <= moves; i++)
			{
				Input.SetMouse(x1 + (x2 - x1) * i / moves, y1 + (y2 - y1) * i / moves, true);
				EngineHost.Step(FRAME);
			}
			Input.SetMouse(x2, y2, false);
			EngineHost.Step(FRAME);
		}

		// 見えているもの: 有効なオブジェクトのパスと、ラベルの文字、スプライト、動いているトゥイーン、ボタン
		public static string Show(string path)
		{
			StringBuilder sb = new StringBuilder();
			List<GameObject> roots = new List<GameObject>();
			if (path.Length > 0)
			{
				GameObject go = Find(path);
				if (go != null) roots.Add(go);
			}
			else
			{
				roots.AddRange(EngineHost.roots);
			}
			foreach (GameObject go in roots) Show(go, sb);
			return sb.ToString();
		}

		static void Show(GameObject go, StringBuilder sb)
		{
			if (!go.activeInHierarchy) return;
			List<string> parts = new List<string>();
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is UILabel l) parts.Add("label \"" + l.text.Replace("\n", "\\n") + "\"");
				else if (c is UISprite s) parts.Add("sprite " + s.spriteName + (s.fillAmount < 1f ? " fill " + s.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "") + (s.alpha < 1f ? " alpha " + s.alpha.ToString("0.00", CultureInfo.InvariantCulture) : ""));
				else if (c is UITweener t) { if (t.enabled) parts.Add(t.GetType().Name + " playing"); }
				else if (c is UIButtonMessage b) { if (b.enabled) parts.Add("button -> " + (b.target != null ? b.target.name : go.name) + "." + b.functionName); }
				else if (c is UICheckbox box) parts.Add("checkbox " + (box.isChecked ? "on" : "off"));
				else if (c is UIPolyhedronSprite picture) parts.Add("picture " + picture.spriteName);
				else if (c is MeshFilter f) parts.Add("grid centre " + CentreOffset(f).ToString("0.0", CultureInfo.InvariantCulture) + " px from rest");
				else if (c is MonoBehaviour && !(c is Cue)) parts.Add(c.GetType().Name);
			}
			sb.Append(PathOf(go.transform));
			if (parts.Count > 0) sb.Append(": ").Append(string.Join(", ", parts));
			sb.Append('\n');
			foreach (Transform child in go.transform) Show(child.gameObject, sb);
		}

		// 揺れる絵のグリッドの中心の頂点が、止まった位置 (メッシュの原点) からどれだけ離れているか (画面の点で)
		public static float CentreOffset(MeshFilter filter)
		{
			Vector3[] vertices = filter.mesh.vertices;
			Vector3 scale = filter.transform.localScale;
			Vector3 centre = vertices[vertices.Length / 2];
			return new Vector3(centre.x * scale.x, centre.y * scale.y, 0f).magnitude;
		}

		public static string PathOf(Transform t)
		{
			return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
		}
	}
}
