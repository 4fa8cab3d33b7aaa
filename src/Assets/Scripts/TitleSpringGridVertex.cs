/*
 * Deforms a grid mesh like a sheet held by springs, driven by the mouse. At start a coroutine
 * reads the grid's width and height segment counts and per-vertex stiffness and iota-time values
 * from a binary file in StreamingAssets. It then builds one SpringVertex per mesh vertex and links
 * each interior vertex to its four neighbours. Each frame, a held drag (stroke) and a button
 * release (tap) queue forces on interior vertices near the pointer. The springs are then stepped
 * with those forces and their positions are written back into the mesh. Input and simulation are
 * skipped until loading and linking have finished.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class TitleSpringGridVertex : MonoBehaviour 
{
	private MeshFilter mMeshFilter;
	private MeshRenderer mMeshRenderer;

	[SerializeField]
	private Camera mGameCamera = null;

	[SerializeField]
	private GameObject mPlayArea = null;
	/// <summary>
	/// Default grid size, replaced by the counts read from the file. IsEdge treats the vertices as
	/// rows of width+1, so 16 by 16 gives rows of 17 vertices.
	/// </summary>
	private int mWidthSegment = 16;
	private int mHeightSegment = 16;

	/// <summary>
	/// One spring per mesh vertex, at the same index as the mesh vertex. It stays null until
	/// SetVertexProperty runs, and Reset checks for that.
	/// </summary>
	private SpringVertex[] mSpringVertices;

	/// <summary>
	/// Per-vertex spring parameters, indexed by mesh vertex index. A vertex whose two values are
	/// both zero never moves.
	/// </summary>
	private float[] mStiffnessArray;
	private float[] mIotaTimeArray;


	/// <summary>
	/// Distance from the pointer within which a tap or stroke pushes vertices. The force fades
	/// linearly to zero at this distance.
	/// </summary>
	public float mKlapTouchRadius = 70;
	public float mStrokeTouchRadius = 70;

	private bool mUseFile = true;

	/// <summary>
	/// Force queued for each vertex until the next CalculationVertex step. AddForce overwrites any
	/// earlier entry instead of adding to it.
	/// </summary>
	private Vector2[] mAddForceArray;

	private bool mKlapTouch = false;
	/// <summary>
	/// Set once a stroke has covered mMaxStrokeLength. It blocks both stroke and tap handling until
	/// the button is released or has been held for mMaxTouchFlagTime seconds.
	/// </summary>
	private bool mStrokeTouch = false;
	public float mKlapAddForceX = -0.01f;
	public float mKlapAddForceY = -0.01f;
	public float mMaxStrokeLength = 100;
	public float mStrokeAddForceX = 0.0001f;
	public float mStrokeAddForceY = 0.0001f;

	/// <summary>
	/// Pointer position from the previous drag frame. Vector3.zero marks that there is no previous
	/// sample yet.
	/// </summary>
	private Vector3 mOldTouchPosition = Vector3.zero;
	private float mStrokeLength = 0.0f;
	private float mStrokeLengthX = 0.0f;
	private float mStrokeLengthY = 0.0f;
	private float mTotalStrokeLength = 0.0f;

	/// <summary>
	/// Set by LoadVertexProperty and polled by Start.
	/// </summary>
	private bool isSavedataLoaded = false;

	private float mTouchFlagTime = 0f;
	public float mMaxTouchFlagTime;
	private bool isFinishStart = false;
	public int widthSegment
	{
		get
		{
			return mWidthSegment;
		}
		set
		{
			mWidthSegment = value;
		}
	}

	public int heightSegment
	{
		get
		{
			return mHeightSegment;
		}
		set
		{
			mHeightSegment = value;
		}
	}

	public bool useFile
	{
		get
		{
			return mUseFile;
		}
		set
		{
			mUseFile = value;
		}
	}

	public float[] stiffnessArray
	{
		get
		{
			return mStiffnessArray;
		}
		set
		{
			mStiffnessArray = value;
		}
	}

	public float[] iotaTimeArray
	{
		get
		{
			return mIotaTimeArray;
		}
		set
		{
			mIotaTimeArray = value;
		}
	}

	/// <summary>
	/// Exposes only the tap radius; the stroke radius is set only through its public field.
	/// </summary>
	public float touchRadius
	{
		get
		{
			return mKlapTouchRadius;
		}
		set
		{
			mKlapTouchRadius = value;
		}
	}

	public Camera gameCamera
	{
		get
		{
			return mGameCamera;
		}
		set
		{
			mGameCamera = value;
		}
	}
	
	public void Reset()
	{
		// Before the springs exist there is nothing to restore. Otherwise each spring is reset and
		// the positions are pushed to the mesh at once.
		if(mSpringVertices == null)return;
		for(int i = 0; i< mSpringVertices.Length; ++i)
		{
			mSpringVertices[i].Reset();
		}
		
		UpdateGeometry();
	}
	
	public void AddForce(int vertexIndex, Vector2 addForce)
	{
		// A later call in the same frame replaces an earlier one. Update runs StrokeTouch before
		// KlapTouch, so a tap's force replaces a stroke's force on a shared vertex.
		mAddForceArray[vertexIndex] = addForce;
	}

	/// <summary>
	/// The file holds two 4-byte little-endian ints (width and height segments), then 8 bytes per
	/// vertex: a stiffness float followed by an iota float. For example, 289 vertices take 8 + 289
	/// × 8 = 2320 bytes. When mUseFile is false nothing is read, so the arrays must already be set
	/// through the properties. The loaded flag is set either way.
	/// </summary>
	private IEnumerator LoadVertexProperty()
	{

		if(mUseFile == true)
		{
			//StreamingAssetsからデータ読み込み
			string path = Application.streamingAssetsPath + "/savedataTitle.bin";
			WWW www = new WWW(path);
			yield return www;
			byte[] saveFile = www.bytes;
			// Integer division drops a partial trailing record, so 2323 bytes still gives (2323 −
			// 8) / 8 = 289 vertices.
			int vertexCount = (int)Mathf.Floor ((saveFile.Length - 8) / 8);



			//配列を初期化
			mStiffnessArray = new float[vertexCount];
			mIotaTimeArray = new float[vertexCount];

			//width height のデータ
			byte[] widthSegmentArray = new byte[4];
			byte[] heightSegmentArray = new byte[4];
			for (int j = 0; j < 4; j++)
			{
				widthSegmentArray [j] = saveFile [j];
			}
			for (int j = 0; j < 4; j++)
			{
				heightSegmentArray [j] = saveFile [j + 4];
			}

			//viertex データ
			if (System.BitConverter.IsLittleEndian)
			{
				// BitConverter reads in host byte order, so on a big-endian host the bytes are
				// reversed first to read them as little-endian.
				mWidthSegment = System.BitConverter.ToInt32 (widthSegmentArray, 0);
				mHeightSegment = System.BitConverter.ToInt32 (heightSegmentArray, 0);
			}
			else
			{
				System.Array.Reverse (widthSegmentArray);
				System.Array.Reverse (heightSegmentArray);
				mWidthSegment = System.BitConverter.ToInt32 (widthSegmentArray, 0);
				mHeightSegment = System.BitConverter.ToInt32 (heightSegmentArray, 0);
			}

			int nowVertexCount = 0;
			for (int i = 0; i < vertexCount; i++)
			{
				//頂点データ分の配列
				byte[] stiffnessByte = new byte[4];
				byte[] iotaTimeByte = new byte[4];

				//頂点ごとにバイト配列を取り出す
				System.Array.Copy (saveFile, (i * 8) + 8, stiffnessByte, 0, 4);
				// Record i starts at byte 8 + i × 8. For example, vertex 2 reads its stiffness
				// from bytes 24–27 and its iota time from bytes 28–31.
				System.Array.Copy (saveFile, (i * 8) + 4 + 8, iotaTimeByte, 0, 4);

				//配列に入れる
				if (System.BitConverter.IsLittleEndian)
				{
					mStiffnessArray [nowVertexCount] = System.BitConverter.ToSingle (stiffnessByte, 0);
					mIotaTimeArray [nowVertexCount] = System.BitConverter.ToSingle (iotaTimeByte, 0);
				}
				else
				{
					System.Array.Reverse (stiffnessByte);
					System.Array.Reverse (iotaTimeByte);					
					mStiffnessArray [nowVertexCount] = System.BitConverter.ToSingle (stiffnessByte, 0);
					mIotaTimeArray [nowVertexCount] = System.BitConverter.ToSingle (iotaTimeByte, 0);				
				}

				nowVertexCount++;
			}
		}	

		//データ読み込み完了
		isSavedataLoaded = true;

		yield return null;
	} 

	//頂点のプロパティ情報を保存
	private void SetVertexProperty()
	{
		// Each spring starts with both its current and its base position at the mesh's vertex
		// position. Only interior vertices with a nonzero parameter get moved set and receive file
		// values; the rest keep SpringVertex's defaults. Both arrays must be at least as long as
		// the mesh vertex count.
		Mesh mesh = mMeshFilter.mesh;
		mSpringVertices = new SpringVertex[mesh.vertexCount];
		for (int i = 0; i < mesh.vertexCount; ++i)
		{
			SpringVertex springVertex = new SpringVertex();
			springVertex.vector = mesh.vertices[i];
			springVertex.baseVector = mesh.vertices[i];
			//バネ定数 イオタ時間 0でないかつ 端っこ以外 ならばバネ挙動有
			if (IsEdge(i) == false && IsMoveVertex(i) == true)
			{
				springVertex.moved = true;
				springVertex.stiffness = mStiffnessArray[i];
				springVertex.iotaTime = mIotaTimeArray[i];
			}
			
			mSpringVertices[i] = springVertex;
		}
	}

	/// <summary>
	/// Links each interior vertex to its left, right, upper and lower neighbours at index ±1 and
	/// ±(width+1). Edge vertices are skipped because those indices would leave the row or the
	/// array. With width 16, vertex 18 links to 17, 19, 1 and 35. This must run after
	/// SetVertexProperty has created the springs.
	/// </summary>
	private void SetVertexGrid()
	{
		for (int i = 0; i < mSpringVertices.Length; i++)
		{
			//端っこ以外
			if (IsEdge(i) == false)
			{
				SpringVertex[] gridVertices = new SpringVertex[4];
				gridVertices [0] = mSpringVertices [i - 1];
				gridVertices [1] = mSpringVertices [i + 1];
				gridVertices [2] = mSpringVertices [i - (mWidthSegment + 1)];
				gridVertices [3] = mSpringVertices [i + (mWidthSegment + 1)];				
				
				mSpringVertices [i].SetVertexGrid (gridVertices);
			}
		}		
	}

	/// <summary>
	/// The row is index / (width+1) and the column is index % (width+1). A vertex is an edge if it
	/// sits in row 0, in row height or beyond, in column 0 or in column width. With 16 × 16: 17 is
	/// an edge (row 1, column 0), 18 is interior, 33 is an edge (column 16) and 272 is an edge
	/// (last row).
	/// </summary>
	private bool IsEdge(int vertexIndex)
	{
		bool isEdge = false;		
		//上下左右いずれかの辺の座標
		if (Mathf.Floor (vertexIndex / (mWidthSegment + 1)) == 0)
		{
			isEdge = true;
		}
		else if (vertexIndex >= ((mWidthSegment + 1) * mHeightSegment))
		{
			isEdge = true;
		}
		else if (Mathf.Floor (vertexIndex % (mWidthSegment + 1)) == 0)
		{
			isEdge = true;
		}
		else if (Mathf.Floor (vertexIndex % (mWidthSegment + 1)) == mWidthSegment)
		{
			isEdge = true;
		}

		return isEdge;
	}

	//バネ定数、イオタ時間が共に0ならば動かない
	private bool IsMoveVertex(int vertexIndex)
	{
		// A vertex is fixed only when both values are exactly zero; one nonzero value is enough to
		// let it move.
		if (mStiffnessArray [vertexIndex] == 0.0f && mIotaTimeArray [vertexIndex] == 0.0f)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Every spring, edges included, has its acceleration computed and its position stepped. Only
	/// movable interior vertices get the queued force added between those two calls. The force is
	/// then cleared, so it acts for one step.
	/// </summary>
	private void CalculationVertex()
	{
		//各頂点の計算
		for (int i = 0; i < mSpringVertices.Length; ++i)
		{
			mSpringVertices[i].CalculateAcceleration();

			//端っこ以外 かつ 動かす 頂点ならば
			if (IsEdge (i) == false && IsMoveVertex (i) == true)
			{
				mSpringVertices[i].accelerationX += mAddForceArray[i].x;
				mSpringVertices[i].accelerationY += mAddForceArray[i].y;

				//加速度をゼロに
				mAddForceArray [i] = Vector2.zero;
			}

			mSpringVertices[i].CalculatePosition();
		}
	}
	
	/// <summary>
	/// Copies the spring positions into the mesh by index. Normals and bounds are recalculated so
	/// that lighting and culling follow the deformed shape.
	/// </summary>
	private void UpdateGeometry()
	{
		Mesh mesh = mMeshFilter.mesh;
		Vector3[] vertices = mesh.vertices;
		for (int i = 0; i < mSpringVertices.Length; ++i)
		{
			vertices[i] = mSpringVertices[i].vector;
		}
		
		mesh.vertices = vertices;
		mMeshFilter.mesh = mesh;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize();	
	}

	//タップ検出
	void KlapTouch()
	{
		//押したことを識別し 1回だけ呼び出せるようにする
		if(mStrokeTouch == false&&Input.GetMouseButtonUp(0))
		{
			//タップした位置( プレイエリアの親からのローカル座標 , -1かける )
			Vector3 touchPosition = mPlayArea.transform.InverseTransformPoint(mGameCamera.ScreenToWorldPoint(Input.mousePosition));
			// KlapTouch acts only on the frame the left button is released, and only when no
			// completed stroke is pending. The pointer goes through the game camera to world
			// space, then into the play area's local space. Its x and y are negated, and so are
			// the scaled vertex positions, so the negations cancel in the distance.
			touchPosition.x *= -1;
			touchPosition.y *= -1;
			
			//メッシュ
			MeshFilter meshFilter = GetComponent<MeshFilter>();
			// The mesh holds the positions written by the last UpdateGeometry, so the distance is
			// measured to the deformed shape.
			Mesh mesh = meshFilter.mesh;
			
			//頂点総数分ループ
			for(int i = 0; i < mesh.vertexCount; ++i)
			{
				//頂点の位置 ( X , -1かける)
				float vertexPositionX = this.transform.localScale.x * mesh.vertices[i].x * -1;
				// Only this object's localScale is applied to the vertex; its position and
				// rotation are not.
				float vertexPositionY = this.transform.localScale.y * mesh.vertices[i].y * -1;
				
				//タップ位置と頂点の位置の横幅 差分
				float width = 0.0f;
				if(touchPosition.x < vertexPositionX)
				{
					width = vertexPositionX - touchPosition.x;
				}
				else
				{
					width = touchPosition.x - vertexPositionX;
				}
				
				//タップ位置と頂点の位置の縦幅 差分
				float height = 0.0f;
				if(touchPosition.y < vertexPositionY)
				{
					height = vertexPositionY - touchPosition.y;
				}
				else
				{
					height = touchPosition.y - vertexPositionY;
				}
				
				//三平方の定理より
				float touchDistance = Mathf.Sqrt(Mathf.Pow(Mathf.Abs(width),2) + Mathf.Pow(Mathf.Abs (height),2));
				
				//半径内なら頂点変化
				if(touchDistance < mKlapTouchRadius)
				{
					//タップ位置に近い頂点に大きな力 離れるほど小さな力
					float powerX = mKlapAddForceX-mKlapAddForceX*(touchDistance/mKlapTouchRadius);
					// The force is F × (1 − d / r). With F = −0.01 and r = 70, d = 35 gives −0.005
					// and d = 0 gives −0.01. Vertices at d ≥ r are skipped.
					float powerY = mKlapAddForceY-mKlapAddForceY*(touchDistance/mKlapTouchRadius);
					
					//端っこでないならば頂点を移動させる
					if (IsEdge(i) == false)
					{
						AddForce(i,new Vector2(powerX,powerY));
						
						//動く頂点ならば
						if(IsMoveVertex(i) == true)
						{
							mKlapTouch = true;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// While the button is held, each in-range interior vertex gets a force that grows with the
	/// pointer's movement since the last frame and fades with distance. When mTotalStrokeLength
	/// reaches mMaxStrokeLength the stroke counts as complete. The totals are reset and
	/// mStrokeTouch is set.
	/// </summary>
	void StrokeTouch()
	{
		//ストロークバー下がってないなら
		if(mStrokeTouch == false)
		{
			//マウスが押されているとき(ドラッグ中)
			if(Input.GetMouseButton(0))
			{		
				//タップした位置( プレイエリアの親からのローカル座標 , -1かける )
				Vector3 touchPosition = mPlayArea.transform.InverseTransformPoint(mGameCamera.ScreenToWorldPoint(Input.mousePosition));
				touchPosition.x *= -1;
				touchPosition.y *= -1;
				
				//メッシュ
				MeshFilter meshFilter = GetComponent<MeshFilter>();
				Mesh mesh = meshFilter.mesh;
				
				//頂点総数分ループ
				for(int i = 0; i < mesh.vertexCount; ++i)
				{
					//頂点の位置 ( X , -1かける)
					float vertexPositionX = this.transform.localScale.x * mesh.vertices[i].x * -1;
					float vertexPositionY = this.transform.localScale.y * mesh.vertices[i].y * -1;
					
					//タップ位置と頂点の位置の横幅 差分
					float width = 0.0f;
					if(touchPosition.x < vertexPositionX)
					{
						width = vertexPositionX - touchPosition.x;
					}
					else
					{
						width = touchPosition.x - vertexPositionX;
					}
					
					//タップ位置と頂点の位置の縦幅 差分
					float height = 0.0f;
					if(touchPosition.y < vertexPositionY)
					{
						height = vertexPositionY - touchPosition.y;
					}
					else
					{
						height = touchPosition.y - vertexPositionY;
					}
					
					//三平方の定理より
					float touchDistance = Mathf.Sqrt(Mathf.Pow(Mathf.Abs(width),2) + Mathf.Pow(Mathf.Abs (height),2));
					
					//半径内なら頂点変化
					if(touchDistance < mStrokeTouchRadius)
					{
						//ドラッグした距離を求める
						if(mOldTouchPosition == Vector3.zero)
						{
							// The first in-range sample of a drag becomes its own previous
							// position, so the drag starts with zero movement.
							mOldTouchPosition = touchPosition;
						}

						mStrokeLengthX = mOldTouchPosition.x - touchPosition.x;
						mStrokeLengthY = mOldTouchPosition.y - touchPosition.y;
						mStrokeLength = Vector3.Distance(touchPosition,mOldTouchPosition);
					
						//タップ位置に近い頂点に大きな力 離れるほど小さな力
						float powerX = (mStrokeLengthX*mStrokeAddForceX*0.01f);
						float powerY = (mStrokeLengthY*mStrokeAddForceY*0.01f);
						// A 10-unit move with F = 0.0001 gives 10 × 0.0001 × 0.01 = 0.00001. At
						// half the radius that halves to 0.000005.
						float addForceX = powerX-powerX*(touchDistance/mStrokeTouchRadius);
						float addForceY = powerY-powerY*(touchDistance/mStrokeTouchRadius);
					
						//端っこでないならば頂点を移動させる
						if (IsEdge(i) == false)
						{
							// The total is compared before this frame's movement is added, so
							// completion shows up on a later frame. Once mStrokeTouch is set, the
							// check cannot fire again in this loop.
							AddForce(i,new Vector2(addForceX,addForceY));
						
							//ドラッグした距離が所定の値を超えたら戻す、ゲージを返す
							if(mTotalStrokeLength >= mMaxStrokeLength && mStrokeTouch == false)
							{
								//合計距離初期化
								mTotalStrokeLength = 0;
								//距離初期化
								mStrokeLength = 0;
								//フラグ変更
								mStrokeTouch = true;
							}
						}
					}
				}
				// This adds the length last computed in the loop, or the length kept from an
				// earlier frame if no vertex was in range. With a maximum of 100 and moves of 40,
				// 40 and 30, the total reaches 110. Completion then fires on the next frame that
				// has an in-range vertex.
				mTotalStrokeLength += Mathf.Abs(mStrokeLength);
				//次のフレームはこの位置からの距離を求める
				mOldTouchPosition = touchPosition;
			}
		}
		else
		{
			//スライドが終わり クリック押したままにするとバグ防止
			if(Input.GetMouseButton(0))
			{
				// While a completed stroke is pending and the button stays held, time accumulates.
				// After mMaxTouchFlagTime seconds stroking is re-enabled without a release.
				mTouchFlagTime += Time.deltaTime;
				if(mTouchFlagTime >= mMaxTouchFlagTime)
				{
					//フラグを戻す
					mStrokeTouch = false;
					//時間と値の初期化
					mTouchFlagTime = 0.0f;
					mTotalStrokeLength = 0;
					mStrokeLength = 0;
					mOldTouchPosition = Vector3.zero;
				}
			}
		}
	}

	// Use this for initialization
	private IEnumerator Start ()
	{
		//Meshフィルターがない頂点操作できない
		mMeshFilter = gameObject.GetComponent<MeshFilter>();
		// RequireComponent normally guarantees both components; these calls add them if they are
		// missing. The force array is sized to the mesh's vertex count.
		if(mMeshFilter == null)
		{
			//もしなかったら付け足す
			mMeshFilter = gameObject.AddComponent<MeshFilter>();
		}
		mMeshRenderer = gameObject.GetComponent<MeshRenderer>();
		if(mMeshRenderer == null)
		{
			mMeshRenderer = gameObject.AddComponent<MeshRenderer>();
		}
		
		//頂点情報 取得
		Mesh mesh = mMeshFilter.mesh;
		
		//配列を初期化
		mAddForceArray = new Vector2[mesh.vertexCount];
		for (int i = 0; i < mAddForceArray.Length; ++i)
		{
			mAddForceArray[i] = Vector2.zero;
		}

		//バネ情報詰める
		StartCoroutine(LoadVertexProperty());				

		//セーブデータ読み込み終了まで待つ
		while(true)
		{
			// Polled once per frame until the coroutine reports that loading is done.
			if(isSavedataLoaded == true)
			{
				break;
			}
			yield return 0;
		}

		//頂点の計算
		SetVertexProperty();
		// Linking needs the springs from SetVertexProperty, and both steps need the segment counts
		// read from the file. isFinishStart then lets Update run.
		SetVertexGrid ();
		isFinishStart = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		//初期化が終わったら
		if(!isFinishStart)return;
		// Stroke handling runs before tap handling, and the release reset comes after both. So a
		// release that ends a completed stroke is not also counted as a tap, and the next drag
		// starts fresh. The springs are stepped and the mesh updated every frame, so motion
		// continues after input stops.
		StrokeTouch();
		KlapTouch();
		if(Input.GetMouseButtonUp(0))
		{
			mStrokeTouch = false;
			mOldTouchPosition = Vector3.zero;
		}
		//Mapの変形
		CalculationVertex();
		
		//ジオメトリ計算
		UpdateGeometry();
	}
}
