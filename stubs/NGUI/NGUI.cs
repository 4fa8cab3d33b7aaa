// Stand-in for NGUI (the UI library, global namespace as NGUI is): widgets, sprites, labels,
// atlases, tweens, button messages, checkboxes, scroll bar, spring panel, draggable panel and input,
// written from the scripts' calls. Nothing is drawn: the player's `show` prints their state.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;
	int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public GameObject cachedGameObject { get { return gameObject; } }
}

public class UISprite : UIWidget
{
	UIAtlas mAtlas;
	string mSpriteName = "";
	float mFillAmount = 1f;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// 文字数と行数 (フォントの大きさを 1 とする)
	public Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			int width = 0;
			foreach (string line in lines) width = Math.Max(width, line.Length);
			return new Vector2(width, lines.Length);
		}
	}
}

public class UIAtlas : MonoBehaviour
{
	public enum Coordinates { Pixels, TexCoords }

	[Serializable]
	public class Sprite
	{
		public string name;
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}

	// 本物のアトラスは空ではない: 空の絵 1 枚から始める
	List<Sprite> mSprites = new List<Sprite> { new Sprite { name = "blank" } };
	Material mMaterial = new Material();

	public Material spriteMaterial { get { return mMaterial; } }
	public List<Sprite> spriteList { get { return mSprites; } }
	public Coordinates coordinates { get { return Coordinates.Pixels; } }

	// 絵は空: 名前を聞かれた絵はその場で空の絵として作る
	public Sprite GetSprite(string name)
	{
		foreach (Sprite s in mSprites)
		{
			if (s.name == name) return s;
		}
		Sprite blank = new Sprite();
		blank.name = name;
		mSprites.Add(blank);
		return blank;
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float mFactor;
	bool mForward = true;

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor = Mathf.Clamp01(mFactor + (mForward ? step : -step));
		Sample(mFactor);
		if (mForward ? mFactor >= 1f : mFactor <= 0f) enabled = false;
	}

	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	public void Reset()
	{
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor);
	}

	protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : 1f; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; }
	}

	protected override void Sample(float factor) { alpha = Mathf.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		Vector3 v = Vector3.Lerp(from, to, factor);
		transform.localRotation = Quaternion.Euler(v.x, v.y, v.z);
	}
}

public class UIScrollBar : MonoBehaviour
{
	float mScrollValue;

	public float scrollValue { get { return mScrollValue; } set { mScrollValue = Mathf.Clamp01(value); } }
}

// クリックで target (なければ自分) に functionName を自分の GameObject 付きで送る
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

// チェックボックス: 始まりに 1 度、押されるたびに 1 度 eventReceiver へ functionName を送る (押したものが入り、同じ親の他は切れる)
public class UICheckbox : MonoBehaviour
{
	public bool startsChecked;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	bool mChecked;

	public bool isChecked { get { return mChecked; } }

	void Start()
	{
		mChecked = startsChecked;
		Notify();
	}

	void OnClick()
	{
		foreach (UICheckbox other in transform.parent.GetComponentsInChildren<UICheckbox>()) other.mChecked = false;
		mChecked = true;
		Notify();
	}

	void Notify()
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
	}
}

// target へばねのように近づき、着いたら止まる (パネルのクリッピング範囲は画面上に残し、スクロールバーを合わせる)
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	void Update()
	{
		Vector3 before = transform.localPosition;
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, strength * Time.deltaTime);
		if (Vector3.Distance(transform.localPosition, target) < 0.01f)
		{
			transform.localPosition = target;
			enabled = false;
		}
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 clip = panel.clipRange;
			clip.x -= transform.localPosition.x - before.x;
			clip.y -= transform.localPosition.y - before.y;
			panel.clipRange = clip;
		}
		UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
		if (drag != null) drag.UpdateScrollbars(false);
	}
}

// クリッピング範囲: 中心 x, y と幅 z, 高さ w (パネルのローカル座標)
public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

// 横のスクロールバーの値は、中身 (子のウィジェット) のどこをクリッピング範囲が見せているか
public class UIDraggablePanel : MonoBehaviour
{
	public UIScrollBar horizontalScrollBar;

	public void UpdateScrollbars(bool recalculateBounds)
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel == null || horizontalScrollBar == null) return;
		float min = float.MaxValue, max = float.MinValue;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			// NGUI 2: ウィジェットの大きさは localScale、ピボットは中心
			for (float side = -0.5f; side <= 0.5f; side += 1f)
			{
				float x = transform.InverseTransformPoint(w.transform.TransformPoint(new Vector3(side, 0f, 0f))).x;
				min = Math.Min(min, x);
				max = Math.Max(max, x);
			}
		}
		if (max <= min) return;
		float extents = panel.clipRange.z * 0.5f;
		float before = Mathf.Clamp01((panel.clipRange.x - extents - min) / (max - min));
		float after = Mathf.Clamp01((max - extents - panel.clipRange.x) / (max - min));
		horizontalScrollBar.scrollValue = before + after > 0.001f ? before / (before + after) : 0f;
	}
}

// 入力欄: 文字はラベルに出し、確定で eventReceiver に functionName を送る
public class UIInput : MonoBehaviour
{
	public UILabel label;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (label != null) label.text = mText;
		}
	}

	public void Submit(string value)
	{
		text = value;
		(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
	}
}

public static class NGUIMath
{
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0) return rect;
		return new Rect(rect.xMin / width, 1f - rect.yMax / height, rect.width / width, rect.height / height);
	}
}
