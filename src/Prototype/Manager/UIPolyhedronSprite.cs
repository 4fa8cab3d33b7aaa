/*
 * Maps one sprite of an NGUI atlas evenly across a mesh that is already in the MeshFilter, and
 * tints every vertex with one color. It builds no vertices: UpdateGeometry only rewrites the uv
 * and colors32 arrays of the existing sharedMesh. The setters store values, set mChanged and
 * refresh the cached UV rectangles through UpdateUVs. Update redraws only after segmentChanged has
 * been set true, and the same flag gates all of UpdateUVs. GetAtlasSprite resolves the sprite
 * lazily, by name or else from the atlas's first sprite.
 */
using UnityEngine;

/// <summary>
/// Start and Update also run in the editor, so the mesh is recolored while editing.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/PolyhedronSprite")]
public class UIPolyhedronSprite : MonoBehaviour
{
	/// <summary>
	/// スプライト色
	/// </summary>
	[SerializeField]
	private Color mColor = Color.white;

	/// <summary>
	/// 横方向分割数
	/// </summary>
	[SerializeField]
	private int mWidthSegment = 1;

	/// <summary>
	/// 縦方向分割数
	/// </summary>
	[SerializeField]
	private int mHeightSegment = 1;

	/// <summary>
	/// テクスチャ画像
	/// </summary>
	[SerializeField]
	private UIAtlas mAtlas;

	/// <summary>
	/// スプライト名
	/// </summary>
	[SerializeField]
	private string mSpriteName;

	/// <summary>
	/// 画像内での中心矩形
	/// </summary>
	private Rect mInner;

	/// <summary>
	/// 画像内での中心UV矩形
	/// </summary>
	private Rect mInnerUV;

	/// <summary>
	/// 画像内での外側矩形
	/// </summary>
	private Rect mOuter;

	/// <summary>
	/// 画像内での外側UV矩形
	/// </summary>
	private Rect mOuterUV;

	/// <summary>
	/// スプライト情報
	/// </summary>
	private UIAtlas.Sprite mSprite;

	/// <summary>
	/// マテリアル
	/// </summary>
	private Material mMaterial;

	/// <summary>
	/// メッシュフィルタ
	/// </summary>
	private MeshFilter mFilter;

	/// <summary>
	/// メッシュレンダラ
	/// </summary>
	private MeshRenderer mRenderer;

	/// <summary>
	/// セグメント設定数が変更されたらtrue
	/// </summary>
	private bool mInitialSegmentChanged = false;

	/// <summary>
	/// 再描画が必要ならtrue
	/// </summary>
	private bool mChanged = true;

	/// <summary>
	/// スタート処理
	/// </summary>
	private void Start()
	{
		// ポリゴンフィルタ
		mFilter = gameObject.GetComponent<MeshFilter>();
		if (mFilter == null)
		{
			mFilter = gameObject.AddComponent<MeshFilter>();
		}

		// メッシュレンダラ
		mRenderer = gameObject.GetComponent<MeshRenderer>();
		if (mRenderer == null)
		{
			mRenderer = gameObject.AddComponent<MeshRenderer>();
		}

		// マテリアル
		if (mMaterial == null)
		{
			if (mAtlas != null)
			{
				mRenderer.sharedMaterial = mAtlas.spriteMaterial;
			}
			// mMaterial mirrors the renderer's material even when no atlas is assigned.
			mMaterial = mRenderer.sharedMaterial;
		}

		// スプライト情報
		if (mSprite == null && mAtlas != null && mAtlas.spriteList.Count > 0)
		{
			// mSprite is not serialized, so it is normally null here; the atlas's first sprite is
			// then chosen and its name replaces the stored mSpriteName.
			UIAtlas.Sprite sp = mAtlas.spriteList[0];

			if (sp != null)
			{
				mSprite = sp;
				mSpriteName = mSprite.name;
			}
		}

		// Clamping keeps the divisions in UpdateGeometry from dividing by zero; a stored 0 becomes
		// 1, giving a 2×2 vertex grid.
		if (mWidthSegment <= 0)
		{
			mWidthSegment = 1;
		}

		if (mHeightSegment <= 0)
		{
			mHeightSegment = 1;
		}

		if (mAtlas != null)
		{
			UpdateUVs();
		}
	}

	/// <summary>
	/// 表示色
	/// </summary>
	public Color color
	{
		get
		{
			return mColor;
		}
		set
		{
			if (!mColor.Equals(value))
			{
				mColor = value;
				mChanged = true;
			}
		}
	}

	/// <summary>
	/// 透明度
	/// </summary>
	public float alpha
	{
		get
		{
			return	mColor.a;
		}
		set
		{
			// Unlike color, alpha flags a redraw even when the value is the same.
			Color col	= mColor;
			col.a		= value;
			mColor		= col;
			mChanged	= true;
		}
	}
	
	/// <summary>
	/// 横方向のセグメント値
	/// </summary>
	public int widthSegment
	{
		get
		{
			return mWidthSegment;
		}
		set
		{
			// Zero or negative counts are logged and ignored, and the old count is kept.
			if (value <= 0)
			{
				Debug.LogError("Please input one or more numbers.");
				return;
			}

			mWidthSegment = value;
			mChanged = true; 
			UpdateUVs();
		}
	}

	/// <summary>
	/// 縦方向のセグメント値
	/// </summary>
	public int heightSegment
	{
		get
		{
			return mHeightSegment;
		}
		set
		{
			if (value <= 0)
			{
				Debug.LogError("Please input one or more numbers.");
				return;
			}

			mHeightSegment = value;
			mChanged = true; 
			UpdateUVs();
		}
	}

	/// <summary>
	/// セグメント変更フラグ
	/// </summary>
	public bool segmentChanged
	{
		get
		{
			return mInitialSegmentChanged;
		}
		set
		{
			// Either value recomputes and writes the mesh at once; true is also what lets
			// UpdateUVs and Update do any work.
			mInitialSegmentChanged = value;
			mChanged = true; 
			UpdateUVs();

			UpdateGeometry();
		}
	}
	
	/// <summary>
	/// テクスチャ画像
	/// </summary>
	public UIAtlas atlas
	{
		get
		{
			return mAtlas;
		}
		set
		{
			if (mAtlas != value)
			{
				// 設定
				mAtlas = value;
				// Clearing mSprite makes the next GetAtlasSprite look the name up again in the new
				// atlas.
				mSprite = null;
				mChanged = true;

				// マテリアルの差し替え
				if (mAtlas != null)
				{
					if (mRenderer == null)
					{
						mRenderer = gameObject.GetComponent<MeshRenderer>();
					}

					if (mRenderer == null)
					{
						mRenderer = gameObject.AddComponent<MeshRenderer>();
					}

					mRenderer.sharedMaterial = mAtlas.spriteMaterial;
					mMaterial = mAtlas.spriteMaterial;
				}
				else
				{
					// マテリアルの参照を消す
					mMaterial = null;
				}

				// スプライト名
				if ( string.IsNullOrEmpty(mSpriteName) && mAtlas != null && mAtlas.spriteList.Count > 0 )
				{
					// The first sprite is adopted only when no name is stored yet.
					SetAtlasSprite( mAtlas.spriteList[0] );
					mSpriteName = mSprite.name;
				}

				// スプライト変更
				if ( !string.IsNullOrEmpty( mSpriteName ) )
				{
					UpdateUVs();
				}
			}
		}
	}

	/// <summary>
	/// 表示したいスプライト名
	/// </summary>
	public string spriteName
	{
		get
		{
			return mSpriteName;
		}
		set
		{
			// An empty value clears the sprite; clearing again returns early without flagging a
			// redraw.
			if (string.IsNullOrEmpty(value))
			{
				if (string.IsNullOrEmpty(mSpriteName))
				{
					return;
				}
				mSpriteName = string.Empty;
				mSprite = null;
				mChanged = true;
				
			}
			else if (mSpriteName != value)
			{
				mSpriteName = value;
				if (mAtlas != null)
				{
					mSprite = null;
					mChanged = true;
					UIAtlas.Sprite sp = mAtlas.GetSprite(mSpriteName);
					// If the name is not in the atlas, mSprite stays null while the new name is
					// kept, and GetAtlasSprite will then return null.
					if (sp == null) return;
					SetAtlasSprite(sp);
					UpdateUVs();
				}
			}
		}
	}

	/// <summary>
	/// マテリアル
	/// </summary>
	public Material material
	{
		get
		{
			if (mRenderer == null)
			{
				mRenderer = gameObject.GetComponent<MeshRenderer>();
			}
			if (mRenderer == null)
			{
				mRenderer = gameObject.AddComponent<MeshRenderer>();
			}

			Material mat = mMaterial;

			// A missing material is filled lazily from the atlas; mSprite is cleared so the sprite
			// is resolved again against it.
			if (mat == null)
			{
				if (mAtlas != null)
				{
					mat = mAtlas.spriteMaterial;
				}
				else
				{
					mat = null;
				}

				mSprite					= null;
				mMaterial				= mat;
				mRenderer.sharedMaterial= mat;
				
				if (mat != null)
				{
					UpdateUVs();
				}
			}

			return mat;
		}
	}
	
	/// <summary>
	/// 画像内での矩形UV
	/// </summary>
	public Rect innerUV
	{
		get
		{
			// With segmentChanged false this returns the last cached rectangle unchanged.
			UpdateUVs();
			return mInnerUV;
		}
	}

	/// <summary>
	/// 画像内での矩形UV
	/// </summary>
	public Rect outerUV
	{
		get
		{
			UpdateUVs();
			return mOuterUV;
		}
	}

	/// <summary>
	/// スプライト情報
	/// </summary>
	public UIAtlas.Sprite GetAtlasSprite()
	{
		// Resolution order: cached mSprite, then a name lookup, then the first sprite only when
		// the name is empty; a name with no match returns null with no fallback.
		if (mSprite == null && mAtlas != null)
		{
			if ( !string.IsNullOrEmpty(mSpriteName) )
			{
				// スプライト照合
				UIAtlas.Sprite sp = mAtlas.GetSprite(mSpriteName);

				// どのスプライトも見つからなかった
				if (sp == null)
				{
					return null;
				}

				// スプライト情報を外部から設定している場合、mSpriteNameには次のスプライト情報の名前が入っている
				SetAtlasSprite(sp);
			}
			
			if (mSprite == null && mAtlas.spriteList.Count > 0)
			{
				UIAtlas.Sprite sp		= mAtlas.spriteList[0];
				
				// どのスプライトも見つからなかった
				if (sp == null)
				{
					return null;
				}

				// スプライト情報を外部から設定している場合、mSpriteNameには次のスプライト情報の名前が入っている
				SetAtlasSprite(sp);
				if (mSprite == null)
				{
					Debug.LogError(mAtlas.name + " seems to have a null sprite!");
					return null;
				}
			}

			if (mSprite != null)
			{
				mMaterial		= mAtlas.spriteMaterial;
				// UpdateUVs calls back into GetAtlasSprite, which now returns the cached mSprite
				// at once, so the recursion stops after one level.
				UpdateUVs();
			}
		}
		return mSprite;
	}
	
	/// <summary>
	/// アトラスのスプライトを設定
	/// </summary>
	protected void SetAtlasSprite(UIAtlas.Sprite sp)
	{
		mChanged = true;

		if (sp != null)
		{
			mSprite		= sp;
			mSpriteName = mSprite.name;
		}
		else
		{
			// Given null, the name falls back to the previous sprite's name, or to empty.
			mSpriteName = (mSprite != null) ? mSprite.name : "";
			mSprite		= sp;
		}
	}

	/// <summary>
	/// UVの更新
	/// </summary>
	public virtual void UpdateUVs()
	{
		if( mInitialSegmentChanged == true )
		{
			Texture tex = (mMaterial != null) ? mMaterial.mainTexture : null;

			if (tex != null)
			{
				// 名前のスプライトがなければUVはそのまま
				if (GetAtlasSprite() == null)
				{
					return;
				}

				mInner	= mSprite.inner;
				mOuter	= mSprite.outer;

				// Pixel rectangles are divided by the texture size; a 64-pixel-wide outer
				// rectangle on a 256-wide texture spans 0.25 in U. Otherwise the rectangles are
				// used as UVs directly.
				if( atlas.coordinates == UIAtlas.Coordinates.Pixels )
				{
					mOuterUV	= NGUIMath.ConvertToTexCoords(mOuter, tex.width, tex.height);
					mInnerUV	= NGUIMath.ConvertToTexCoords(mInner, tex.width, tex.height);
				}
				else
				{
					mOuterUV	= mOuter;
					mInnerUV	= mInner;
				}
			}
		}
	}

	/// <summary>
	/// メッシュデータの更新
	/// </summary>
	private void UpdateGeometry()
	{
		// ポリゴンフィルタ
		if (mFilter == null)
		{
			mFilter = gameObject.GetComponent<MeshFilter>();
		}
		if (mFilter == null)
		{
			mFilter = gameObject.AddComponent<MeshFilter>();
		}

		// メッシュレンダラ
		if (mRenderer == null)
		{
			mRenderer = gameObject.GetComponent<MeshRenderer>();
		}
		if (mRenderer == null)
		{
			mRenderer = gameObject.AddComponent<MeshRenderer>();
		}

		Mesh mesh = mFilter.sharedMesh;
		// With no mesh assigned nothing is written; this component never creates one.
		if (mesh == null)
		{
			return;
		}

		// uv変更
		Vector2[] newUV 	= new Vector2[mesh.vertexCount];
		Color32[] newColor	= new Color32[mesh.vertexCount];

		// 四角
		int index			= 0;
		// For widthSegment 2 and heightSegment 1 there are 3×2 points; an outer U range of 0 to
		// 0.5 gives a step of 0.25, so each row gets U of 0, 0.25 and 0.5. Points are filled row
		// by row with X running fastest. The mesh's vertex order must match, and vertices beyond
		// the grid keep UV (0,0).
		int widthNumPoints	= mWidthSegment + 1;
		int heightNumPoints	= mHeightSegment + 1;
		float uvRectWidth	= (mOuterUV.xMax - mOuterUV.xMin) / mWidthSegment;
		float uvRectHeight	= (mOuterUV.yMax - mOuterUV.yMin) / mHeightSegment;
		for (float i = 0; i < heightNumPoints; ++i)
		{
			for (float j = 0; j < widthNumPoints; ++j)
			{
				// UV
				newUV[index] = new Vector2(mOuterUV.xMin + j * uvRectWidth, mOuterUV.yMin + i * uvRectHeight);
				++index;
			}
		}

		// 色変更
		for (int i = 0; i < mesh.vertexCount; ++i)
		{
			// Set the color of the vertice
			newColor[i] = color;
		}

		// メッシュにuvを設定
		mesh.uv			= newUV;
		mesh.colors32	= newColor;
		mFilter.sharedMesh = mesh;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	private void Update()
	{
		// Both flags are needed; mChanged is cleared first so that a change made during the
		// rebuild is picked up on the next frame.
		if( mChanged == true && 
			mInitialSegmentChanged == true )
		{
			mChanged = false;

			UpdateUVs();
			UpdateGeometry();
		}
	}
}
