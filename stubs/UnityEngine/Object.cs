// Stand-in for the Unity engine's object model (UnityEngine.Object, Component, Behaviour,
// MonoBehaviour, GameObject): plain objects kept in a list by EngineHost, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool mDestroyed;
		string mName = "";

		// Component の名前は GameObject の名前
		public string name
		{
			get { Component c = this as Component; return c != null && c.mGameObject != null ? c.mGameObject.name : mName; }
			set { Component c = this as Component; if (c != null && c.mGameObject != null) c.mGameObject.name = value; else mName = value; }
		}

		internal Object CloneShallow() { return (Object)MemberwiseClone(); }

		// Unity: a destroyed object compares equal to null
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.mDestroyed;
			bool bNull = (object)b == null || b.mDestroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return this == (other as Object); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return Prefab.Clone(go);
			if (original is Component c) return Prefab.Clone(c.gameObject).GetComponent(c.GetType());
			Object copy = original.CloneShallow();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
			if (t != null)
			{
				t.localPosition = position;
				t.localRotation = rotation;
			}
			return copy;
		}

		public static void Destroy(Object obj) { EngineHost.Destroy(obj); }
		public static void DestroyObject(Object obj) { EngineHost.Destroy(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.mKeep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineHost.sceneObjects)
			{
				if (!go.activeInHierarchy) continue;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;
		internal bool mAwoken;
		internal bool mStarted;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
		public T GetComponent<T>() where T : Component { return mGameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return mGameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { mGameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { mGameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (mGameObject != null && mAwoken && mGameObject.activeInHierarchy)
				{
					EngineHost.Call(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : new object[0];
			return StartCoroutine((IEnumerator)m.Invoke(this, args));
		}

		public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mKeep;
		internal bool mAsset;
		Transform mTransform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			mAsset = EngineHost.sMakingAsset;
			if (mAsset) return;
			EngineHost.sceneObjects.Add(this);
			EngineHost.Created(this);
		}

		public Transform transform { get { return mTransform; } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (mDestroyed || mAsset || !mActiveSelf) return false;
				Transform p = mTransform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			bool was = activeInHierarchy;
			mActiveSelf = value;
			EngineHost.ActiveChanged(this, was);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in mComponents)
			{
				if (c is T t) list.Add(t);
			}
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list) where T : Component
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.mComponents)
			{
				if (c is T t) list.Add(t);
			}
			foreach (Transform child in go.transform) Collect(child.gameObject, list);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.type) == null) AddComponent(r.type);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = this;
			mComponents.Add(c);
			EngineHost.Added(c);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in mComponents.ToArray())
				{
					if (c is MonoBehaviour && EngineHost.Send((MonoBehaviour)c, methodName, value)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in EngineHost.sceneObjects)
			{
				if (go.name != path[0] || go.mDestroyed) continue;
				if (name.StartsWith("/") && go.transform.parent != null) continue;
				GameObject found = FindActive(go.transform, path, 1);
				if (found != null) return found;
			}
			return null;
		}

		// 同じ名前の子をそれぞれ試し、有効なものを返す
		static GameObject FindActive(Transform t, string[] path, int i)
		{
			if (i == path.Length) return t.gameObject.activeInHierarchy ? t.gameObject : null;
			foreach (Transform child in t.mChildren)
			{
				if (child.gameObject.name != path[i] || child.mDestroyed) continue;
				GameObject found = FindActive(child, path, i + 1);
				if (found != null) return found;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineHost.sceneObjects)
			{
				if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			}
			return list.ToArray();
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();
		Vector3 mLocalPosition;
		Vector3 mLocalScale = new Vector3(1f, 1f, 1f);
		Quaternion mLocalRotation = Quaternion.identity;

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localEulerAngles { get { return mLocalRotation.eulerAngles; } set { mLocalRotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Quaternion rotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 eulerAngles { get { return mLocalRotation.eulerAngles; } set { localEulerAngles = value; } }
		public int childCount { get { return mChildren.Count; } }
		public Transform root { get { return mParent == null ? this : mParent.root; } }

		// 位置: 回転は無視し、移動と拡大だけを親から辿る
		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = new Vector3(p.x * mLocalScale.x + mLocalPosition.x, p.y * mLocalScale.y + mLocalPosition.y, p.z * mLocalScale.z + mLocalPosition.z);
			return mParent == null ? v : mParent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (mParent != null) p = mParent.InverseTransformPoint(p);
			return new Vector3(Div(p.x - mLocalPosition.x, mLocalScale.x), Div(p.y - mLocalPosition.y, mLocalScale.y), Div(p.z - mLocalPosition.z, mLocalScale.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform parent
		{
			get { return mParent; }
			set
			{
				bool was = gameObject.activeInHierarchy;
				if (mParent != null) mParent.mChildren.Remove(this);
				mParent = value;
				if (value != null) value.mChildren.Add(this);
				EngineHost.ActiveChanged(gameObject, was);
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			mLocalRotation = mLocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public Transform Find(string name) { return FindChild(name); }

		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in t.mChildren)
				{
					if (child.gameObject.name == part && !child.mDestroyed) { found = child; break; }
				}
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(mChildren).GetEnumerator(); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal object mWait;
		internal float mWaitUntil;
		internal int mFrame;
		internal bool mDone;
	}

	public sealed class WaitForSeconds
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}
}
