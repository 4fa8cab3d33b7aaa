// Host: helpers for the scene builders, in place of the scenes that Unity's editor would have saved.
using System;
using System.Reflection;
using UnityEngine;

namespace Fentalor.Host
{
	public static class Build
	{
		// path "a/b/c": makes what is missing, returns the last
		public static GameObject Obj(string path, GameObject parent = null)
		{
			Transform t = parent != null ? parent.transform : null;
			foreach (string part in path.Split('/'))
			{
				Transform child = t != null ? t.FindChild(part) : Root(part);
				if (child == null)
				{
					GameObject go = new GameObject(part);
					go.transform.parent = t;
					child = go.transform;
				}
				t = child;
			}
			return t.gameObject;
		}

		static Transform Root(string name)
		{
			GameObject go = GameObject.Find("/" + name);
			return go != null ? go.transform : null;
		}

		public static GameObject Hidden(string path, GameObject parent = null)
		{
			GameObject go = Obj(path, parent);
			go.SetActive(false);
			return go;
		}

		public static T Add<T>(GameObject go, params object[] fields) where T : Component
		{
			T c = go.GetComponent<T>() ?? go.AddComponent<T>();
			for (int i = 0; i + 1 < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
			return c;
		}

		// Inspector で設定される値 (private の [SerializeField] も)
		public static void Set(object target, string field, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(target, value);
					return;
				}
				PropertyInfo p = t.GetProperty(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite)
				{
					p.SetValue(target, value);
					return;
				}
			}
			throw new ArgumentException(target.GetType().Name + " has no field " + field);
		}

		public static UILabel Label(string path, GameObject parent, string text = "")
		{
			UILabel label = Add<UILabel>(Obj(path, parent));
			label.text = text;
			return label;
		}

		public static UISprite Sprite(string path, GameObject parent, string spriteName = "")
		{
			UISprite sprite = Add<UISprite>(Obj(path, parent));
			sprite.spriteName = spriteName;
			return sprite;
		}

		public static GameObject Button(string path, GameObject parent, GameObject target, string functionName)
		{
			GameObject go = Obj(path, parent);
			UIButtonMessage b = go.AddComponent<UIButtonMessage>();
			b.target = target;
			b.functionName = functionName;
			return go;
		}

		public static T Tween<T>(GameObject go, float duration, object from, object to, bool enabled = true) where T : UITweener
		{
			T tween = Add<T>(go, "duration", duration, "from", from, "to", to);
			tween.enabled = enabled;
			return tween;
		}

		// 揺れる絵: 幅と高さの分割数のグリッドの 1 辺 1 のメッシュ (-0.5 .. 0.5) を size 倍に拡大する
		public static GameObject Grid(string path, GameObject parent, int segments, float size)
		{
			GameObject go = Obj(path, parent);
			go.transform.localScale = new Vector3(size, size, 1f);
			Mesh mesh = Add<MeshFilter>(go).mesh;
			Add<MeshRenderer>(go);
			Vector3[] vertices = new Vector3[(segments + 1) * (segments + 1)];
			for (int y = 0; y <= segments; y++)
			{
				for (int x = 0; x <= segments; x++)
				{
					vertices[y * (segments + 1) + x] = new Vector3((float)x / segments - 0.5f, (float)y / segments - 0.5f, 0f);
				}
			}
			mesh.vertices = vertices;
			return go;
		}

		// シーンのアニメーションイベントやトゥイーンの終わりの代わり: 有効になってから delay 秒後に送る
		public static Cue Cue(GameObject go, float delay, GameObject target, string message, object value = null)
		{
			Cue cue = go.AddComponent<Cue>();
			cue.delay = delay;
			cue.target = target;
			cue.message = message;
			cue.value = value;
			return cue;
		}
	}

	public class Cue : MonoBehaviour
	{
		public float delay;
		public GameObject target;
		public string message;
		public object value;
		float mTime;

		void OnEnable() { mTime = 0f; }

		void Update()
		{
			if (mTime < 0f) return;
			mTime += Time.deltaTime;
			if (mTime < delay) return;
			mTime = -1f;
			target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
