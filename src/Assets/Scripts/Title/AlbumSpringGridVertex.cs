/*
 * Simulates a springy, touchable mesh grid. Start, or ChangeSaveData for another file, loads
 * per-vertex stiffness and response time from a binary file in StreamingAssets, wraps each mesh
 * vertex in a SpringVertex and links interior vertices to their four neighbours. Each frame Update
 * reads the mouse as either a stroke (a drag past a set length) or a tap on release, stores a
 * force for nearby vertices, steps every SpringVertex and writes the positions back into the mesh.
 * Vertices are indexed row by row with mWidthSegment + 1 per row, and isSavedataLoaded is the
 * handshake between the loader coroutine and its callers.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// エリマキを構成するクラス。
/// </summary>
public class AlbumSpringGridVertex : MonoBehaviour
{
	MeshFilter mMeshFilter;										//MeshFilter
	MeshRenderer mMeshRenderer;								//MeshRenderer
	SpringVertex[] mSpringVertices;							//エリマキを構成する上のSpringVertexクラス
	/// <summary>
	/// Indexed like the mesh vertices; a vertex whose stiffness and response time are both 0 is
	/// treated as static.
	/// </summary>
	float[] mStiffnessArray;									//硬さを色格納する場所(16*16(もちろん変更可能))
	float[] mIotaTimeArray;										//Vertexの反応スピードを格納する場所
	/// <summary>
	/// Pending force per vertex, applied for one simulation step and then cleared by
	/// CalculationVertex.
	/// </summary>
	Vector2[] mAddForceArray;									//Vertexのタッチしたときの加速度格納
	bool mKlapTouch = false;									//フィールドをタッチしたときだけ動くようにしているやつ
	bool mStrokeTouch = false;								//StrokeTouchをやめたかどうか
	float mStrokeLength = 0.0f;								//StrokeTouchの移動距離
	float mStrokeLengthX = 0.0f;								//X方向の移動距離
	float mStrokeLengthY = 0.0f;								//Y方向の移動距離
	float mTotalStrokeLength = 0.0f;						//Stroke移動距離格納
	public bool isSavedataLoaded = false;						//バイナリファイルから硬さと反応スピードの配列を生成することの判定
	//WorldをタッチしたときのRayを送る場所
	[SerializeField]
	private Camera mGameCamera;

	//タッチ座標の基準となるPlayArea
	[SerializeField]
	private GameObject mPlayArea;

	//InterfaceMenusAlbumがついているオブジェクト
	[SerializeField]
	private GameObject mInterfaceAlbumManager;

	int mWidthSegment = 16;										//豆腐の横の画像は16分割
	int mHeightSegment = 16;									//豆腐の縦の画像は16分割
	/// <summary>
	/// Radius within which a tap pushes vertices; the push falls off linearly to zero at this
	/// distance.
	/// </summary>
	public float mKlapTouchRadius = 70.0f;						//タッチされた点から質量分移動する数値
	public float mStrokeTouchRadius = 70.0f;					//タッチされた点から質量分移動する数値
	bool mUseFile = true;										//バイナリファイルを使用するかどうか
	public float mKlapAddForceX = -0.01f;						//Klapタッチの時のX方向の加速度
	public float mKlapAddForceY = -0.01f;						//Klapタッチの時のY方向の加速度
	/// <summary>
	/// Total drag distance, in PlayArea units, that must build up before a drag counts as a stroke.
	/// </summary>
	public float mMaxStrokeLength = 100.0f;					//Strokeと判定する移動距離
	public float mStrokeAddForceX = 0.0001f;					//Strokeタッチの時のX方向の加速度
	public float mStrokeAddForceY = 0.0001f;					//Strokeタッチの時のY方向の加速度
	Vector3 mOldTouchPosition = Vector3.zero;					//前回のタッチ地点
	Vector3 mFirstOldTouchPosition = Vector3.zero;				//Stroke開始時のタッチ地点
	float mTouchFlagTime = 0.0f;								//TouchFlagTime
	/// <summary>
	/// Seconds a stroke stays locked while the button is held; at the default 0 the lock lifts on
	/// the next held frame.
	/// </summary>
	public float mMaxTouchFlagTime = 0.0f;						//TouchFlagTimeMax
	/// <summary>
	/// Once a stroke sets this, taps are blocked until the button is released, so ending a drag
	/// does not also fire a tap.
	/// </summary>
	bool mTouchFlag = false;									//StrokeTouchしたあと光ることを判定するフラグ
	/// <summary>
	/// Set at the end of Start; until then Update does nothing.
	/// </summary>
	bool isFinished;
	//Klapタッチの時のプレハブ
	[SerializeField]
	private GameObject mTouchEffect = null;

	//Strokeタッチの時のプレハブ(ピンク)
	[SerializeField]
	private GameObject mTouchEffectPink = null;

	//Klapタッチの時のプレハブ(あお)
	[SerializeField]
	private GameObject mTouchEffectBlue = null;

	//バイナリファイルから硬さと反応スピードの配列を生成することの判定
	public bool IsSavedataLoaded
	{
		get{ return isSavedataLoaded;		}
		set{ isSavedataLoaded = value;  }
	}

	//横縦のSegmentプロパティ
	public int widthSegment
	{
		get { return mWidthSegment; }
		set { mWidthSegment = value; }
	}
	public int heightSegment
	{
		get { return mHeightSegment; }
		set { mHeightSegment = value; }
	}
	public bool useFile
	{
		get { return mUseFile; }
		set { mUseFile = value; }
	}
	public float[] stiffnessArray
	{
		get { return mStiffnessArray; }
		set { mStiffnessArray = value; }
	}
	public float[] iotaTimeArray
	{
		get { return mIotaTimeArray; }
		set { mIotaTimeArray = value; }
	}
	public float touchRadius
	{
		get { return mKlapTouchRadius; }
		set { mKlapTouchRadius = value; }
	}

	//WorldをタッチしたときのRayを送る場所
	public Camera gameCamera
	{
		get{	return mGameCamera; } 
		set{ 	mGameCamera = value; }
	}

	//エリマキの形をリセットさせる
	public void Reset()
	{
		// Before the first load there are no SpringVertex objects, so there is nothing to reset.
		if(mSpringVertices == null)
		{
			return;
		}
		for(int loop=0; loop<mSpringVertices.Length; loop++)
		{
			mSpringVertices[loop].Reset();
		}
		UpdateGeometry();
	}

	//SpringVertexに力を与える
	public void AddForce(int vertexIndex, Vector2 addForce)
	{
		// Overwrites rather than adds, so if several writes reach one vertex in a frame only the
		// last one counts.
		mAddForceArray[vertexIndex] = addForce;
	}

	//バイナリファイルから硬さと反応スピードの配列を生成する処理
	private IEnumerator
	LoadVertexProperty(string saveDataName = "savedata_0.bin")
	{
		// When mUseFile is false nothing is read and the flag is still set, leaving the arrays as
		// assigned through stiffnessArray and iotaTimeArray.
		if(mUseFile)
		{
			//AndroidもiOSもStreamingAssetsはいろいろ隠されていて、見れなくなっているので
			//一度、ローカルのメモリ上の展開してからファイルを読み込みます。
			string path = Application.streamingAssetsPath + "/" + saveDataName;

			WWW www = new WWW(path);			//urlから指定する
			yield return www;
			byte[] saveFile = www.bytes;		

			//エリマキプレハブで使用する硬さ配列は16*16固定です。
			int vertexCount = (int)Mathf.Floor((saveFile.Length - 8) / 8);  
			// Layout: an 8-byte header holding the width and height segment counts as 32-bit ints,
			// then 8 bytes per vertex, stiffness then response time as 32-bit floats. Example: a
			// 2320-byte file gives (2320 - 8) / 8 = 289 entries, one per vertex of a 17 by 17
			// grid.
			mStiffnessArray = new float[vertexCount];
			mIotaTimeArray = new float[vertexCount];

			byte[] widthSegmentArray = new byte[4]; //intの大きさ
			byte[] heightSegmentArray = new byte[4];//同上
			for(int loop = 0; loop < 4; loop++)
			{
				widthSegmentArray[loop] = saveFile[loop];
			}
			for(int loop = 0; loop < 4; loop++)
			{
				heightSegmentArray[loop] = saveFile[4 + loop];
			}
			// The file is read as little-endian; on a big-endian machine each 4-byte group is
			// reversed before conversion, so the values come out the same.
			if(BitConverter.IsLittleEndian)
			{
				// The header replaces the inspector segment counts, and IsEdge and SetVertexGrid
				// then use these values.
				mWidthSegment = BitConverter.ToInt32(widthSegmentArray, 0);
				mHeightSegment = BitConverter.ToInt32(heightSegmentArray, 0);
			} else {
				Array.Reverse(widthSegmentArray);
				Array.Reverse(heightSegmentArray);
				mWidthSegment = BitConverter.ToInt32(widthSegmentArray, 0);
				mHeightSegment = BitConverter.ToInt32(heightSegmentArray, 0);
			}

			int nowVertexCount = 0;
			for(int loop = 0; loop < vertexCount; loop++, nowVertexCount ++)
			{
				byte[] stiffnessByte = new byte[4];	//floatの大きさ
				byte[] iotaTimeByte = new byte[4];	//同上
				// Entry n starts at byte 8 + 8n: stiffness at that offset and response time 4
				// bytes after it.
				Array.Copy(saveFile, loop * 8 + 8, stiffnessByte, 0, 4);
				Array.Copy(saveFile, loop * 8 + 4 + 8, iotaTimeByte, 0, 4);
				if(BitConverter.IsLittleEndian)
				{
					mStiffnessArray[nowVertexCount] = BitConverter.ToSingle(stiffnessByte, 0);
					mIotaTimeArray[nowVertexCount] = BitConverter.ToSingle(iotaTimeByte, 0);
				} else {
					Array.Reverse(stiffnessByte);
					Array.Reverse(iotaTimeByte);
					mStiffnessArray[nowVertexCount] = BitConverter.ToSingle(stiffnessByte, 0);
					mIotaTimeArray[nowVertexCount] = BitConverter.ToSingle(iotaTimeByte, 0);
				}
			}
		}
		// Start or ChangeSaveData polls this flag each frame and clears it again after seeing it.
		isSavedataLoaded = true;
		yield return null;
	}

	//頂点ごとに硬さと反応スピードを設定する処理
	private void 
	SetVertexProperty()
	{
		Mesh mesh = mMeshFilter.mesh;
		// One SpringVertex per mesh vertex; the loaded arrays are indexed by the same vertex
		// index.
		mSpringVertices = new SpringVertex[mesh.vertexCount];

		for(int loop = 0; loop < mesh.vertexCount; loop++)
		{
			SpringVertex springVertex = new SpringVertex();
			springVertex.vector = mesh.vertices[loop];
			springVertex.baseVector = mesh.vertices[loop];

			//もし端だったら値が入らない
			if(IsEdge(loop) == false && IsMoveVertex(loop) == true)
			{
				springVertex.moved = true;
				springVertex.stiffness = mStiffnessArray[loop];
				springVertex.iotaTime = mIotaTimeArray[loop];
			}
			mSpringVertices[loop] = springVertex;
		}
	}

	//エリマキを構成するクラスをプロパティに入れる
	private void 
	SetVertexGrid()
	{
		for(int loop = 0; loop < mSpringVertices.Length; loop++)
		{
			// Only interior vertices get neighbours, which keeps loop ± 1 and loop ±
			// (mWidthSegment + 1) inside the array.
			if(IsEdge(loop) == false)
			{
				//真隣の左右と上下の参照を格納してくれる
				SpringVertex[] siblings = new SpringVertex[4]
				{	mSpringVertices[loop - 1],
					mSpringVertices[loop + 1],
					mSpringVertices[loop - (mWidthSegment + 1)],
					mSpringVertices[loop + (mWidthSegment + 1)]
				};
				// Neighbours are passed in the order left, right, previous row, next row of the
				// row-major layout.
				mSpringVertices[loop].SetVertexGrid(siblings);
			}
		}
	}

	//端かどうかを判定する処理
	private bool
	IsEdge(int vertexIndex)
	{
		// The row is index / (mWidthSegment + 1) and the column is index % (mWidthSegment + 1); a
		// vertex is an edge in row 0, row mHeightSegment, column 0 or column mWidthSegment.
		// Example with 16 segments: index 17 is row 1, column 0, an edge, while index 18 is
		// interior.
		bool flag = false;
		//Y軸の一番下
		if(Mathf.Floor(vertexIndex / (mWidthSegment + 1)) == 0)
		{
			flag = true;
		}
		//Y軸の一番上
		else if (vertexIndex >= (mWidthSegment + 1) * mHeightSegment)	
		{
			flag = true;
		}
		//X軸の一番左
		else if (Mathf.Floor(vertexIndex % (mWidthSegment + 1)) == 0)	
		{
			flag = true;
		}
		//X軸の一番右
		else if (Mathf.Floor(vertexIndex % (mWidthSegment + 1)) == mWidthSegment)	
		{
			flag = true;
		}
		return flag;
	}

	//動く点だったら判定し、配列のやつを取ってくる
	private bool
	IsMoveVertex(int vertexIndex)
	{
		if(mStiffnessArray[vertexIndex] == 0 && mIotaTimeArray[vertexIndex] == 0)
		{
			return false;
		}
		return true;
	}

	//エリマキを波うたせる処理
	private void
	CalculationVertex()
	{
		for(int loop = 0; loop < mSpringVertices.Length; loop++)
		{
			// Acceleration is computed for every vertex, and the pending force is added and
			// cleared only for interior movable ones before the position is integrated. Forces
			// stored for other vertices stay in the array unused.
			mSpringVertices[loop].CalculateAcceleration();
			if(IsEdge(loop) == false && IsMoveVertex(loop) == true)
			{
				mSpringVertices[loop].accelerationX += mAddForceArray[loop].x;
				mSpringVertices[loop].accelerationY += mAddForceArray[loop].y;
				mAddForceArray[loop] = Vector2.zero;
			}
			mSpringVertices[loop].CalculatePosition();
		}
	}

	//最終的な描画処理
	private void
	UpdateGeometry()
	{
		Mesh mesh = mMeshFilter.mesh;
		Vector3[] vertices = mesh.vertices;

		for(int loop = 0; loop < mSpringVertices.Length; loop++)
		{
			vertices[loop] = mSpringVertices[loop].vector;
		}

		// Mesh.vertices returns a copy, so the edited array must be assigned back for the mesh to
		// change.
		mesh.vertices = vertices;
		mMeshFilter.mesh = mesh;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize();
	}

	//池子専用(KlapTouch)
	private void KlapTouch()
	{
		//StrokeTouch中以外
		if(mStrokeTouch == false)
		{
			//マウスクリックをしたとき
			if(Input.GetMouseButtonUp(0))
			{
				//ここにタッチした場合の処理を記述
				//PlayArea基準の座標に変換して反転する
				Vector3 mousePosition = mPlayArea.transform.InverseTransformPoint(mGameCamera.ScreenToWorldPoint(Input.mousePosition));
				// Both the mouse point and, below, the scaled vertex positions are negated, so
				// distances are measured in the same flipped space.
				mousePosition.x *= -1.0f;
				mousePosition.y *= -1.0f;
				MeshFilter filter = GetComponent <MeshFilter>();
				Mesh mesh = filter.mesh; 

				for(int loop = 0; loop < mesh.vertexCount; loop++)
				{
					float x = this.transform.localScale.x * mesh.vertices[loop].x * -1.0f;
					float y = this.transform.localScale.y * mesh.vertices[loop].y * -1.0f;

					//points take in the X and Y coordinates from the vertices in the Mesh
					//These coords will be used to detect range from the clicked point
					float rangeX = 0.0f;
					if(mousePosition.x < x)
					{
						rangeX = x - mousePosition.x;
					}else{
						rangeX = mousePosition.x - x;
					}

					float rangeY = 0.0f;
					if(mousePosition.y < y)
					{
						rangeY = y - mousePosition.y;
					}else{
						rangeY = mousePosition.y - y;
					}
					
					//distance of the clicked point and the selected vertex is calculated
					float distance = Mathf.Sqrt(Mathf.Pow(Mathf.Abs(rangeX), 2) + Mathf.Pow(Mathf.Abs(rangeY), 2));//get distance from the clicked point and point on the grid

					//if the distance is within the proper range, the force is added t the vert which enable spring effects
					if(distance < mKlapTouchRadius && IsEdge(loop) == false)									//タッチ地点が豆腐の中より小さく原点のx座標よりも小さいとき
					{
						// The force falls off linearly as F * (1 - d / R). Example: with the
						// defaults F = -0.01 and R = 70, a vertex 35 away gets -0.005 on each
						// axis, and one at 70 or beyond gets nothing.
						float klapAddForceX = mKlapAddForceX - mKlapAddForceX * (distance / mKlapTouchRadius);
						float klapAddForceY = mKlapAddForceY - mKlapAddForceY * (distance / mKlapTouchRadius);
						AddForce(loop, new Vector2(klapAddForceX, klapAddForceY));	//加速度を与える処理

						//移動する点だったら
						if(IsMoveVertex(loop) == true)
						{
							// Any movable vertex in range counts as a hit for the sound and
							// effect; static interior vertices still get a stored force that is
							// never applied.
							mKlapTouch = true;																	//touchしたあになるからtrueにする
						}
					}
				}
				if(mKlapTouch == true)																										//もしもklapTouchしたら
				{
					InterfaceMenusAlbum interfaceMenusAlb = mInterfaceAlbumManager.GetComponent<InterfaceMenusAlbum>();
					SoundManager.Instance.PlaySE((SoundManager.SE_NUM)interfaceMenusAlb.seKlapNumber);
					mKlapTouch = false;
					// The blue effect is parented to the object named PlayArea and placed at the
					// un-negated touch point, in front at z -5.
					GameObject obj = (GameObject)Instantiate(mTouchEffectBlue,Vector3.zero,Quaternion.identity);
					obj.transform.parent = GameObject.Find("PlayArea").transform;
					obj.transform.localPosition = new Vector3(-mousePosition.x,-mousePosition.y,-5);
				}
			}
		}
	}

	//池子専用(StrokeTouch)
	private void StrokeTouch()
	{
		//もしもストローク中でなければ
		if(mStrokeTouch == false)
		{
			if(Input.GetMouseButton(0))																//マウスを押してる間
			{
				//PlayArea基準の座標に変換して反転する
				Vector3 mousePosition = mPlayArea.transform.InverseTransformPoint(mGameCamera.ScreenToWorldPoint(Input.mousePosition));
				mousePosition.x *= -1.0f;
				mousePosition.y *= -1.0f;

				// A zero old position marks the start of a drag, so the first held frame records
				// both the previous point and the stroke start point.
				if(mOldTouchPosition == Vector3.zero)												//最初は0なので入ることになる
				{
					mOldTouchPosition = mousePosition;												//処理後に新タッチ地点をoldTouchPositionに入れる。
					mFirstOldTouchPosition = mousePosition;
				}
				//ここにタッチした場合の処理を記述
				MeshFilter filter = GetComponent <MeshFilter>();
				Mesh mesh = filter.mesh; 

				// The distance moved since last frame is added to the total only after the
				// threshold test below, so a stroke fires on the frame after the total reaches
				// mMaxStrokeLength.
				mStrokeLength = Vector3.Distance(mousePosition, mOldTouchPosition);
				mOldTouchPosition = mousePosition;												//次のフレームはここからの移動距離

				//ある程度の距離をフリックしていて且つストローク中でなければ
				if(mTotalStrokeLength >= mMaxStrokeLength && mStrokeTouch == false)			//もしもStrokeLengthの合計がmMaxStrokeLength以上だったら
				{
					// Direction is start minus current in the negated space; only its sign is
					// used, choosing +mStrokeAddForce or -mStrokeAddForce per axis.
					mStrokeLengthX = mFirstOldTouchPosition.x - mousePosition.x;			//X軸の移動距離を格納
					mStrokeLengthY = mFirstOldTouchPosition.y - mousePosition.y;			//Y軸の移動距離を格納

					for(int loop = 0; loop < mesh.vertexCount; loop++)
					{
						float x = this.transform.localScale.x * mesh.vertices[loop].x * -1.0f;
						float y = this.transform.localScale.y * mesh.vertices[loop].y * -1.0f;

						//points take in the X and Y coordinates from the vertices in the Mesh
						//These coords will be used to detect range from the clicked point
						float rangeX = 0.0f;
						if(mousePosition.x < x)
						{
							rangeX = x - mousePosition.x;
						}else{
							rangeX = mousePosition.x - x;
						}

						float rangeY = 0.0f;
						if(mousePosition.y < y)
						{
							rangeY = y - mousePosition.y;
						}else{
							rangeY = mousePosition.y - y;
						}
					
						//distance of the clicked point and the selected vertex is calculated
						float distance = Mathf.Sqrt(Mathf.Pow(Mathf.Abs(rangeX), 2) + Mathf.Pow(Mathf.Abs(rangeY), 2));//get distance from the clicked point and point on the grid

						//if the distance is within the proper range, the force is added t the vert which enable spring effects
						if(distance < mStrokeTouchRadius && IsEdge(loop) == false)										//タッチ地点が豆腐の中より小さく原点のx座標よりも小さいとき
						{
							float strokeAddForceX = 0.0f;
							float strokeAddForceY = 0.0f;
							if(mStrokeLengthX >= 0.0f)																//もしもStrokeをしたXの移動距離が0以上だったら
							{
								// This is the same linear falloff as a tap: with 0.0001 and radius
								// 70, a vertex 35 away gets 0.00005 in the chosen direction.
								strokeAddForceX = mStrokeAddForceX - mStrokeAddForceX * (distance / mStrokeTouchRadius);
							}else{
								strokeAddForceX = -mStrokeAddForceX - -mStrokeAddForceX * (distance / mStrokeTouchRadius);
							}
							if(mStrokeLengthY >= 0.0f)																//もしもStrokeをしたYの移動距離が0以上だったら
							{
								strokeAddForceY = mStrokeAddForceY - mStrokeAddForceY * (distance / mStrokeTouchRadius);
							}else{
								strokeAddForceY = -mStrokeAddForceY - -mStrokeAddForceY * (distance / mStrokeTouchRadius);
							}
							AddForce(loop, new Vector2(strokeAddForceX, strokeAddForceY));		//上で計算した加速度を与える処理

							//移動する点で且つストローク中でなければ
							if(IsMoveVertex(loop) == true && mStrokeTouch == false)
							{
								// The first movable vertex hit resets drag tracking and sets
								// mStrokeTouch, so the sound and effect fire once per stroke;
								// later vertices in this loop still receive forces.
								InterfaceMenusAlbum interfaceMenusAlb = mInterfaceAlbumManager.GetComponent<InterfaceMenusAlbum>();
								SoundManager.Instance.PlaySE((SoundManager.SE_NUM)interfaceMenusAlb.seStrokeNumber);
								mOldTouchPosition = Vector3.zero;
								mFirstOldTouchPosition = Vector3.zero;
								mTotalStrokeLength = 0.0f;
								mStrokeLength = 0.0f;
								mStrokeTouch = true;													//どこかをStrokeしたのでこれを入れて他の点の処理を飛ばす
								GameObject obj = (GameObject)Instantiate(mTouchEffectPink,Vector3.zero,Quaternion.identity);
								obj.transform.parent = GameObject.Find("PlayArea").transform;
								obj.transform.localPosition = new Vector3(-mousePosition.x,-mousePosition.y,-5);
								mTouchFlag = true;														//Vertexの当たり判定を行ったあとにTouchFlagを入れる。
							}
						}
					}
				}
				// After a stroke mStrokeLength was reset to 0, so this adds nothing and the next
				// stroke starts from a fresh total.
				mTotalStrokeLength += Mathf.Abs(mStrokeLength);		//Mathf.Absはfloatやintやlongやdoubleの絶対値を返してくれる
			}
		}else{
			if(Input.GetMouseButton(0))					//フィールド上をクリックしているあいだ
			{
				// While the button is still held after a stroke, the lock lasts mMaxTouchFlagTime
				// seconds; then tracking resets so another stroke can build up in the same press.
				mTouchFlagTime += Time.deltaTime;		//タッチしている間にmTouchFlagTimeは経過時間分増えていく
				if(mTouchFlagTime >= mMaxTouchFlagTime)	//mTouchFlagTimeがmMaxTouchFlagTime以上だったら
				{
					mStrokeTouch = false;
					mTouchFlagTime = 0.0f;
					mTotalStrokeLength = 0.0f;
					mStrokeLength = 0.0f;
					mOldTouchPosition = Vector3.zero;
				}
			}
		}
	}

	//保存データを変更するメソッド
	public IEnumerator ChangeSaveData(string saveDataName)
	{
		// Repeats Start's setup with the given file name, then calls Reset so the mesh returns to
		// its rest shape with the new properties. It yields until the loader sets
		// isSavedataLoaded, then clears the flag for the next load.
		mMeshFilter = gameObject.GetComponent<MeshFilter>();
		if(mMeshFilter == null)
		{
			mMeshFilter = gameObject.AddComponent<MeshFilter>();                                    
		}
		mMeshRenderer = gameObject.GetComponent<MeshRenderer>();
		if(mMeshRenderer == null)
		{
			mMeshRenderer = gameObject.AddComponent<MeshRenderer>();
		}
		Mesh mesh = mMeshFilter.mesh;
		mAddForceArray = new Vector2[mesh.vertexCount];
		for(int loop = 0; loop < mAddForceArray.Length; loop++)
		{
			mAddForceArray[loop] = Vector2.zero;
		}

		StartCoroutine(LoadVertexProperty(saveDataName));
		while (true)
		{
			if (isSavedataLoaded == true)
			{
				isSavedataLoaded = false;
				break;
			}
			yield return 0;
		}

		SetVertexProperty();
		SetVertexGrid();
		mStrokeTouch = false;
		Reset();
	}
		


	// Use this for initialization
	IEnumerator Start ()
	{
		// Unity runs this Start as a coroutine, so Update keeps being called during loading;
		// isFinished, set last, holds Update off until the grid is built.
		mMeshFilter = gameObject.GetComponent<MeshFilter>();
		if(mMeshFilter == null)
		{
			mMeshFilter = gameObject.AddComponent<MeshFilter>();                                    
		}
		mMeshRenderer = gameObject.GetComponent<MeshRenderer>();
		if(mMeshRenderer == null)
		{
			mMeshRenderer = gameObject.AddComponent<MeshRenderer>();
		}
		Mesh mesh = mMeshFilter.mesh;
		mAddForceArray = new Vector2[mesh.vertexCount];
		for(int loop = 0; loop < mAddForceArray.Length; loop++)
		{
			mAddForceArray[loop] = Vector2.zero;
		}

		StartCoroutine(LoadVertexProperty());
		while (true)
		{
			if (isSavedataLoaded == true)
			{
				isSavedataLoaded = false;
				break;
			}
			yield return 0;
		}
		SetVertexProperty();
		SetVertexGrid();
		mStrokeTouch = false;
		isFinished = true;
	}

	// Update is called once per frame
	void Update ()
	{
		if(!isFinished)
		{
			return;
		}
		//StrokeTouchしてないときにKlapTouch
		StrokeTouch();
		// StrokeTouch runs first, so a stroke in this press has already set mTouchFlag; the tap,
		// which fires on release, is then skipped.
		if(mTouchFlag == false)
		{
			KlapTouch();
		}
		//マウスクリックを離したとき
		if(Input.GetMouseButtonUp(0))
		{
			// Release clears both flags and the drag start only after KlapTouch has seen this
			// frame's release.
			mTouchFlag = false;
			mStrokeTouch = false;
			mOldTouchPosition = Vector3.zero;
		}
		//池の処理
		CalculationVertex();
		// The simulation step and mesh update run every frame, so the motion continues after the
		// touch ends.
		UpdateGeometry();
	}
}
