// Stand-in for Unity's Instantiate: a deep copy of a GameObject hierarchy with its components,
// references inside the hierarchy pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Prefab
	{
		internal static GameObject Clone(GameObject src)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (object copy in new List<object>(map.Values))
			{
				if (copy is Component c && !(c is Transform)) Remap(c, map);
			}
			EngineHost.Instantiated(root);
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.mActiveSelf = src.mActiveSelf;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localScale = src.transform.localScale;
			dst.transform.localRotation = src.transform.localRotation;
			if (parent != null)
			{
				parent.mChildren.Add(dst.transform);
				SetParentField(dst.transform, parent);
			}
			foreach (Component c in src.mComponents)
			{
				if (c is Transform) continue;
				Component copy = (Component)c.CloneShallow();
				copy.mGameObject = dst;
				copy.mAwoken = false;
				copy.mStarted = false;
				dst.mComponents.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform) CloneTree(child.gameObject, dst.transform, map);
			return dst;
		}

		static readonly FieldInfo sParentField = typeof(Transform).GetField("mParent", BindingFlags.Instance | BindingFlags.NonPublic);

		static void SetParentField(Transform t, Transform parent) { sParentField.SetValue(t, parent); }

		// コピーの中の参照をコピー側に付け替える (リストと配列は作り直す)
		static void Remap(object obj, Dictionary<object, object> map)
		{
			for (Type t = obj.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(obj);
					if (v == null) continue;
					object mapped;
					if (v is Object && map.TryGetValue(v, out mapped)) f.SetValue(obj, mapped);
					else if (v is Array a) f.SetValue(obj, CopyList(a, (IList)a.Clone(), map));
					else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						IList copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object item in list) copy.Add(item);
						f.SetValue(obj, CopyList(list, copy, map));
					}
				}
			}
		}

		static IList CopyList(IList src, IList copy, Dictionary<object, object> map)
		{
			for (int i = 0; i < copy.Count; i++)
			{
				object mapped;
				if (copy[i] is Object && map.TryGetValue(copy[i], out mapped)) copy[i] = mapped;
			}
			return copy;
		}
	}
}
