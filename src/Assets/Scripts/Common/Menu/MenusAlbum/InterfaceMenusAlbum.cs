/*
 * Drives the album screen, which has a scrolling strip of numbered gallery chips, a large preview
 * with a header, and a play area that shows a stage image through AlbumSpringGridVertex. Tapping a
 * chip moves the selection highlight, and UpdateAlbumImage maps the chip number to the tutorial
 * (0), a normal stage (1 to the normal count) or an extra stage (above that). It loads each
 * stage's atlas from an asset bundle once and caches it. The header button's sprite name acts as
 * its state: start opens the play area and loads the matching save data, off closes it, and next
 * shows an extra stage's second image. Start must run first to load both save files and size the
 * atlas caches.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// メニュー画面：Album
/// </summary>
public class InterfaceMenusAlbum : MonoBehaviour
{
	/// <summary>アルバム（Gallery）のアトラス</summary>
	[SerializeField] UIAtlas mAlbumAtlas;

	/// <summary>ギャラリー画像(chip_00) //BIGにして通常背景</summary>
	[SerializeField] GameObject mSpriteGalleryImage;

	/// <summary>ヘッダー表示1 BIGにして通常ヘッダー</summary>
	[SerializeField] GameObject mSpriteHeader1;		
	/// <summary>ヘッダー表示3 BIGにして未クリアヘッダー</summary>
	[SerializeField] GameObject mSpriteHeader3;		
	/// <summary>ヘッダーボタン表示</summary>
	[SerializeField] GameObject mSpriteHeaderButton;
	
	/// <summary>プレイエリア</summary>
	[SerializeField] GameObject mPlayArea;
	/// <summary>クリッピングパネル</summary>
	[SerializeField] GameObject mClippingPanel;
	/// <summary>アルバム用スクロールバー</summary>
	[SerializeField] UIScrollBar mScrollBar;	

	/// <summary>プレイエリアのスプライト</summary>
	[SerializeField] GameObject mPlayAreaSprite;

	/// <summary>
	/// Number of the selected chip, equal to the chip GameObject's name. It is 0 (the tutorial)
	/// after Start, and every later step indexes stages from it.
	/// </summary>
	int mOldSelectNumber;

	// 定数
	const float width = 150f;
	/// <summary>
	/// A small nudge to the scroll bar value on each arrow tap; the visible scroll comes from the
	/// SpringPanel target moving by one chip width.
	/// </summary>
	const float ARROW_MOVE  = 0.001f;
	/// <summary>
	/// z values used by ChangeFrontBack to put one object in front of another.
	/// </summary>
	const float FRONT_Z = -1.0f;
	const float BACK_Z = 0.0f;

	float mTapArrowTime = 2f;

	SaveDataNormalStage saveNormalStage; // データロード用
	SaveDataExtraStage saveExtraStage;   // データロード用
	/// <summary>
	/// Atlas caches filled lazily and sized in Start from the save data item counts. A normal stage
	/// n uses slot n-1, and an extra selection s uses slot s-normalCount-1.
	/// </summary>
	UIAtlas[] normalAtlas;				 // 通常ゲーム画面表示用
	UIAtlas[] extraAtlas;				 // 高難易度ゲーム画面表示用
	string mSaveDataName;				// 選択したギャラリーのセーブデータ名

	// SE(効果音
	const int SE_BASE_STROKE = 15;
	/// <summary>
	/// Sound ids are the base plus the equipped item id, so stroke id 1 gives 16 and klap id 1
	/// gives 9.
	/// </summary>
	const int SE_BASE_KLAP = 8;
	int mStrokeNumber;
	int mKlapNumber;
	/// <summary>
	/// Public fields backing the seStrokeNumber and seKlapNumber properties; they are recomputed
	/// each time the play area is opened.
	/// </summary>
	public int mSEStrokeNumber;
	public int mSEKlapNumber;

	int count;
	
	// プロパティ
	public string saveDataName { get { return mSaveDataName; } set { mSaveDataName = value; } }
	/// <summary>
	/// Read and write access to the sound ids computed in OnClickButton.
	/// </summary>
	public int seStrokeNumber { get { return mSEStrokeNumber; } set { mSEStrokeNumber = value; } }
	public int seKlapNumber { get { return mSEKlapNumber; } set { mSEKlapNumber = value; } }

	/// <summary>
	/// Click image 
	/// </summary>
	/// <param name="go">Go.</param>
	void OnClickImage(GameObject go)
	{
		//　タッチしたギャラリー情報取得
		NormalStageAsset normalStage = (NormalStageAsset)Resources.Load( "Assets/NormalStage", typeof(NormalStageAsset) );

		// SE 効果音
		SoundManager.Instance.PlaySE (SoundManager.SE_NUM.TAP);

		// 現在選択中の数値を取得
		int selectNumber = int.Parse (go.name);
		
		// 前回選択した数値と異なっていたら処理実行
		if(mOldSelectNumber != selectNumber){
			// 今回タッチしたオブジェクトの処理
			// 点滅エフェクトON
			GameObject selectGalleryChip = mClippingPanel.transform.FindChild(go.name).gameObject;
			// Chips are found as children named by their number. Tapping the chip that is already
			// selected skips this whole block, so only the tap sound plays.
			GameObject SelectOn_G = selectGalleryChip.transform.FindChild("SelectOn").gameObject;
			SelectOn_G.SetActive(true);

			// 前回選択したオブジェクトの処理
			// 点滅エフェクトOFF
			GameObject oldSelectGalleryChip = mClippingPanel.transform.FindChild(mOldSelectNumber.ToString()).gameObject;
			// Turns off the previous chip's highlight; on the first tap after Start that is chip
			// 0.
			GameObject oldSelectOn_G = oldSelectGalleryChip.transform.FindChild("SelectOn").gameObject;
			oldSelectOn_G.SetActive(false);

			// 今回選択したオブジェクトで差し替え
			mOldSelectNumber = selectNumber;
			
			// 左の画像差し替え
			UpdateAlbumImage(selectNumber,normalStage.item.Count);
			
			return;
		}
	}
	
	
	// アルバム画像更新
	void UpdateAlbumImage(int itemId, int normalStageCount) {
		
		// アルバムアイテムの情報取得
		UISprite header1Sprite =  mSpriteHeader1.GetComponent<UISprite>();
		// Every branch that changes the view hides the play area, so a newly selected stage always
		// starts closed.
		UISprite headerButtonSprite =  mSpriteHeaderButton.GetComponent<UISprite>();
		
		// チュートリアル
		if (itemId == 0) {
			// The tutorial needs no save data check; it always shows the normal header and the
			// start button, with its image taken from the Tutorial atlas in Resources.
			mSpriteHeader1.SetActive(true);						// 通常ヘッダー表示
			mSpriteHeader3.SetActive(false);					// クリアしてないヘッダー非表示
			mSpriteHeaderButton.SetActive(true);				// ボタン表示
			headerButtonSprite.spriteName = "Gallery_headerbutton_start_off";	// ボタンスプライト変更
			mPlayArea.SetActive(false);							// プレイエリア非表示
			
			UISprite tSpriteGalleryImage = mSpriteGalleryImage.GetComponent<UISprite>();
			tSpriteGalleryImage.atlas = (UIAtlas)Resources.Load( "Atlases/Tutorial", typeof(UIAtlas) );
									
			tSpriteGalleryImage.spriteName = "MainImage_00";
		}
		// 通常ステージをタッチした場合
		else if (itemId <= normalStageCount) {
			
			// 開放されているか
			if(saveNormalStage.items[itemId - 1].status == (int)SaveDataEnum.StageStatus.OPEN) {
				// Only reached for an unlocked stage. For a locked one nothing changes, so the
				// previous image and header stay on screen. The atlas bundle /Stage/<n>.unity3d is
				// loaded only the first time.
				if(normalAtlas[itemId - 1] == null){
					// ファイル名指定
					string tryLoadAtlasName = itemId.ToString();
					string assetName = "/Stage/" + tryLoadAtlasName + ".unity3d";
					GameObject atlasObject = FENTALORAssetBundleManager.Load<GameObject>(tryLoadAtlasName,assetName);
					normalAtlas[itemId - 1] = atlasObject.GetComponent<UIAtlas>();
				}		
							
				UISprite tSpriteGalleryImage = mSpriteGalleryImage.GetComponent<UISprite>();
				tSpriteGalleryImage.atlas = normalAtlas[itemId - 1];
				// {0:00} pads to two digits, so stage 3 gives MainImage_03.
				tSpriteGalleryImage.spriteName =  string.Format("MainImage_{0:00}",itemId);

				// 全てクリアしたか
				if(saveNormalStage.items[itemId - 1].progress >= NormalStageAsset.STAGEPROGRESS_MAX){
					// A fully progressed stage shows the normal header with the start button;
					// otherwise the uncleared header shows and the button is hidden, so that
					// stage's play area cannot be opened.
					mSpriteHeader1.SetActive(true);						// 通常ヘッダー表示
					mSpriteHeader3.SetActive(false);					// クリアしてないヘッダー非表示
					mSpriteHeaderButton.SetActive(true);				// ボタン表示
					headerButtonSprite.spriteName = "Gallery_headerbutton_start_off";	// ボタンスプライト変更
					mPlayArea.SetActive(false);							// プレイエリア非表示
				}
				else{
					mSpriteHeader1.SetActive(false);					// 通常ヘッダー非表示
					mSpriteHeader3.SetActive(true);						// クリアしてないヘッダー表示
					headerButtonSprite.spriteName = "Gallery_headerbutton_start_off";		// ボタンスプライト変更
					mSpriteHeaderButton.SetActive(false);				// ボタン非表示
					mPlayArea.SetActive(false);							// プレイエリア非表示
				}
			}
		}
		// 上記以外はHard・OMAKE
		else{
			// 開放されているか
			if(saveExtraStage.items[itemId - 1 - normalStageCount].status == (int)SaveDataEnum.StageStatus.OPEN) {
				// Extra stages are counted after the normal ones. With 10 normal stages, chip 12
				// is extra stage 2, which uses cache slot 1, bundle ex2 and sprite ExMainImage_02.
				if(extraAtlas[itemId - normalStageCount - 1] == null){
					// ファイル名指定
					string tryLoadAtlasName = "ex"+ (itemId - normalStageCount).ToString();
					string assetName = "/Stage/" + tryLoadAtlasName + ".unity3d";
					GameObject atlasObject = FENTALORAssetBundleManager.Load<GameObject>(tryLoadAtlasName,assetName);
					extraAtlas[itemId - normalStageCount - 1] = atlasObject.GetComponent<UIAtlas>();
				}		

				UISprite tSpriteGalleryImage = mSpriteGalleryImage.GetComponent<UISprite>();
				tSpriteGalleryImage.atlas = extraAtlas[itemId - normalStageCount - 1];
				tSpriteGalleryImage.spriteName =  string.Format("ExMainImage_{0:00}",(itemId - normalStageCount));
				
				// 全てクリアしたか
				if(saveExtraStage.items[itemId-1-normalStageCount].progress >= ExtraStageAsset.STAGEPROGRESS_MAX){
					mSpriteHeader1.SetActive(true);						// 通常ヘッダー表示
					mSpriteHeader3.SetActive(false);					// クリアしてないヘッダー非表示
					mSpriteHeaderButton.SetActive(true);				// ボタン表示
					headerButtonSprite.spriteName = "Gallery_headerbutton_start_off";	// ボタンスプライト変更
					mPlayArea.SetActive(false);							// プレイエリア非表示
				}
				else{
					mSpriteHeader1.SetActive(false);					// 通常ヘッダー非表示
					mSpriteHeader3.SetActive(true);						// クリアしてないヘッダー表示
					headerButtonSprite.spriteName = "Gallery_headerbutton_start_off";		// ボタンスプライト変更
					mSpriteHeaderButton.SetActive(false);				// ボタン非表示
					mPlayArea.SetActive(false);							// プレイエリア非表示
				}
			}
		}
	}

	/// <summary>
	/// ギャラリーボタン クリック処理
	/// </summary>
	void OnClickButton()
	{
		// 「PLAY」 ボタン
		UISprite buttonSprite = mSpriteHeaderButton.GetComponent<UISprite>();
		// The button sprite name is the state. start_off opens the play area, headerbutton_off
		// closes it, and next_off shows an extra stage's second image.
		if(buttonSprite.spriteName == "Gallery_headerbutton_start_off"){
			// SE 効果音
			SoundManager.Instance.PlaySE (SoundManager.SE_NUM.TAP);

			// プレイエリア表示
			mPlayArea.SetActive(true);
			// After opening, the button shows the close sprite unless the extra stage check below
			// replaces it with next.
			buttonSprite.spriteName = "Gallery_headerbutton_off";

			//ギャラリー　Id の確認
			NormalStageAsset normalStageData = (NormalStageAsset)Resources.Load("Assets/NormalStage", typeof(NormalStageAsset));
			NormalGameAsset extraStageData = (NormalGameAsset)Resources.Load("Assets/ExtraGame", typeof(NormalGameAsset));

			// 通常ステージの段階か
			if(mOldSelectNumber > normalStageData.item.Count){

				// Each extra stage takes two entries in the ExtraGame list, so its first entry
				// sits at (selection - normalCount - 1) * 2. For example, with 10 normal stages,
				// selection 12 reads entry 2.
				int tempNumber = (mOldSelectNumber - normalStageData.item.Count -1 )*2;
			
				// 続きあるか
				if(extraStageData.item[tempNumber].continueCheck == 1){
					// With a continuation, the next tap goes to the next_off branch instead of
					// closing the play area.
					buttonSprite.spriteName = "Gallery_headerbutton_next_off";	
				}

			}
			// セーブデータを入れ替え＋プレイ画面のスプライト入れ替え
			if (mOldSelectNumber == 0) {
				// プレイ画面のスプライト入れ替え
				UIPolyhedronSprite tPlayAreaSprite = mPlayArea.GetComponent<UIPolyhedronSprite>();
				tPlayAreaSprite.atlas = (UIAtlas)Resources.Load("Atlases/Tutorial", typeof(UIAtlas));	// 表示画像初期化（背景のセットをつける為
				tPlayAreaSprite.spriteName = "MainImage_up_00";
				tPlayAreaSprite.segmentChanged = true;
				
				// セーブデータをチュートリアルのセーブデータ名に変更
				mSaveDataName = "savedata_0.bin";
				// Hands the save file name to AlbumSpringGridVertex and waits until it reports the
				// data as loaded.
				StartCoroutine (ChangeSaveData (mSaveDataName));
				
				// SE(効果音
				mKlapNumber = 1;
				// The tutorial always plays klap and stroke sound 1.
				mStrokeNumber = 1;

			} else if (mOldSelectNumber <= normalStageData.item.Count) {
				
				// プレイ画面のスプライト入れ替え
				if(normalAtlas[mOldSelectNumber - 1] == null){
					// ファイル名指定
					string tryLoadAtlasName = mOldSelectNumber.ToString();
					string assetName = "/Stage/" + tryLoadAtlasName + ".unity3d";
					GameObject atlasObject = FENTALORAssetBundleManager.Load<GameObject>(tryLoadAtlasName,assetName);
					// Uses the same lazy atlas cache as UpdateAlbumImage, so the bundle is loaded
					// only if the preview never loaded it.
					normalAtlas[mOldSelectNumber - 1 ] = atlasObject.GetComponent<UIAtlas>();
				}		

				UIPolyhedronSprite tPlayAreaSprite = mPlayArea.GetComponent<UIPolyhedronSprite>();
				tPlayAreaSprite.atlas = normalAtlas[mOldSelectNumber - 1];
				tPlayAreaSprite.spriteName = string.Format("MainImage_up_{0:00}",mOldSelectNumber);
				tPlayAreaSprite.segmentChanged = true;

				// セーブデータを入れ替え
				mSaveDataName = string.Format ("savedata_{0}.bin", mOldSelectNumber);
				StartCoroutine (ChangeSaveData (mSaveDataName));


				// SE(効果音
				mKlapNumber = (saveNormalStage.items[mOldSelectNumber-1].klapId == 0) ? 1 : saveNormalStage.items[mOldSelectNumber-1].klapId;
				mStrokeNumber = (saveNormalStage.items[mOldSelectNumber-1].strokeId == 0) ? 1 : saveNormalStage.items[mOldSelectNumber-1].strokeId;

			}else{

				// プレイ画面のスプライト入れ替え
				if(extraAtlas[mOldSelectNumber - normalStageData.item.Count - 1] == null){
					// ファイル名指定
					string tryLoadAtlasName = "ex" + (mOldSelectNumber - normalStageData.item.Count).ToString();
					string assetName = "/Stage/" + tryLoadAtlasName + ".unity3d";
					GameObject atlasObject = FENTALORAssetBundleManager.Load<GameObject>(tryLoadAtlasName,assetName);
					extraAtlas[mOldSelectNumber - normalStageData.item.Count - 1] = atlasObject.GetComponent<UIAtlas>();
				}						

				UIPolyhedronSprite playAreaSprite = mPlayArea.GetComponent<UIPolyhedronSprite>();
				playAreaSprite.atlas = extraAtlas[mOldSelectNumber - normalStageData.item.Count - 1];
				playAreaSprite.spriteName =  string.Format("ExMainImage_up_{0:00}",(mOldSelectNumber - normalStageData.item.Count));
				playAreaSprite.segmentChanged = true;

				// セーブデータを入れ替え
				mSaveDataName = string.Format ("savedata_ex{0}.bin", mOldSelectNumber - normalStageData.item.Count);
				StartCoroutine(ChangeSaveData (mSaveDataName));

				// SE(効果音
				mKlapNumber = (saveExtraStage.items[mOldSelectNumber-normalStageData.item.Count-1].klapId == 0)? 1 : saveExtraStage.items[mOldSelectNumber-normalStageData.item.Count-1].klapId;
				mStrokeNumber = (saveExtraStage.items[mOldSelectNumber-normalStageData.item.Count-1].strokeId == 0)? 1 : saveExtraStage.items[mOldSelectNumber-normalStageData.item.Count-1].strokeId;
			}
			
			// SE(効果音
			mSEStrokeNumber = SE_BASE_STROKE + mStrokeNumber;
			mSEKlapNumber = SE_BASE_KLAP + mKlapNumber;
			
		}else if(buttonSprite.spriteName == "Gallery_headerbutton_off"){
			
			// SE 効果音
			SoundManager.Instance.PlaySE (SoundManager.SE_NUM.TAP);
			
			// Closing only hides the play area and returns the button to start; the loaded save
			// data and sound ids are left as they are.
			mPlayArea.SetActive(false);
			
			buttonSprite.spriteName = "Gallery_headerbutton_start_off";
		}
		// ここからエキストラステージ用の処理
		else if(buttonSprite.spriteName == "Gallery_headerbutton_next_off"){
			
			// SE 効果音
			SoundManager.Instance.PlaySE (SoundManager.SE_NUM.TAP);

			// After the second image, the button shows close, so the following tap hides the play
			// area.
			buttonSprite.spriteName = "Gallery_headerbutton_off";

			{
				//ギャラリー　Id の確認
				NormalStageAsset normalStage = (NormalStageAsset)Resources.Load("Assets/NormalStage", typeof(NormalStageAsset));
				int normalStageCount = normalStage.item.Count;

				// プレイ画面のスプライト入れ替え
				if(mOldSelectNumber == 0){
					// チュートリアルで【つづく】ボタンが出現する場合はおかしい
					Debug.Log("チュートリアルで【つづく】ボタンが出るのはおかしい");
				}else if(mOldSelectNumber <= normalStageCount){
					// 通常ステージで【つづく】ボタンが出現する場合はおかしい
					Debug.Log("通常ステージで【つづく】ボタンが出るのはおかしい");					
				}else{
					// エキストラステージの場合
					string tryLoadAtlasName = "ex" + (mOldSelectNumber - normalStageCount).ToString();
					string assetName = "/Stage/" + tryLoadAtlasName + ".unity3d";
					// Uses the same ex<n> bundle but the _2 sprite and _2 save file. Selection 12
					// with 10 normal stages gives ExMainImage_up_02_2 and savedata_ex2_2.bin.
					GameObject atlasObject = FENTALORAssetBundleManager.Load<GameObject>(tryLoadAtlasName,assetName);
					UIAtlas atlasScript = atlasObject.GetComponent<UIAtlas>();
					UIPolyhedronSprite playAreaSprite = mPlayArea.GetComponent<UIPolyhedronSprite>();
					playAreaSprite.atlas = atlasScript;
					playAreaSprite.spriteName = string.Format ("ExMainImage_up_{0:00}_2", (mOldSelectNumber - normalStageCount));
					playAreaSprite.segmentChanged = true;

					// セーブデータを入れ替え
					mSaveDataName = string.Format ("savedata_ex{0}_2.bin", mOldSelectNumber - normalStageCount);
					StartCoroutine(ChangeSaveData (mSaveDataName));
				}
			}
		}
	}


	/// <summary>
	/// 送りボタン クリック
	/// </summary>
	void OnClickLeftArrow()
	{
		// sceanLoaderStart doubles as a tap lock. It is set here and cleared by WaitSec after 0.5
		// s, and meanwhile further arrow taps are ignored while footer menu taps are queued by
		// InterfaceMenus.
		if (SceneLoader.instance.sceanLoaderStart == false) {
			SceneLoader.instance.sceanLoaderStart = true;

			StartCoroutine ("WaitSec", 0.5f);

			mScrollBar.scrollValue -= ARROW_MOVE;
		
			SpringPanel panel = mClippingPanel.GetComponent<SpringPanel>();
			if (panel != null) {
				panel.enabled = true;
				// The left arrow moves the content right by one chip width, and the target x is
				// never allowed above -150.
				Vector3 target = new Vector3 (panel.target.x + width, panel.target.y, panel.target.z);
			
				if (target.x > -150f) {
					target.x = -150f;
					panel.target = target;
				} else {
					panel.target = target;
				}
			}
		}
	}


	/// <summary>
	/// 戻しボタン クリック
	/// </summary>
	void OnClickRightArrow()
	{
		if (SceneLoader.instance.sceanLoaderStart == false) {
			SceneLoader.instance.sceanLoaderStart = true;

			StartCoroutine ("WaitSec", 0.5f);

			mScrollBar.scrollValue += ARROW_MOVE;
		
			SpringPanel panel = mClippingPanel.GetComponent<SpringPanel>();
		
			if (panel != null) {
				panel.enabled = true;
				Vector3 target = new Vector3 (panel.target.x - width, panel.target.y, panel.target.z);
				// Limit for scrolling right: with N normal and M extra items, xMax = -150 * (N + M
				// - 1). For example, 10 + 5 items give -2100.
				float xMax = -1f * width * (saveNormalStage.items.Count + saveExtraStage.items.Count - 1);
			
				if (target.x <= xMax) {
					target.x = xMax;
					panel.target = target;
				} else {
					panel.target = target;
				}
			}
		}
	}

	IEnumerator WaitSec(float sec)
	{
		yield return new WaitForSeconds (sec);
		// Releases the tap lock taken by the arrow buttons.
		SceneLoader.instance.sceanLoaderStart = false;
	}

	void ChangeFrontBack(GameObject frontGameObject, GameObject backGameObject)
	{
		Vector3 position = Vector3.zero;

		position = frontGameObject.transform.localPosition;
		position.z = FRONT_Z;
		frontGameObject.transform.localPosition = position;

		position = backGameObject.transform.localPosition;
		position.z = BACK_Z;
		backGameObject.transform.localPosition = position;

		// 書き換えた時にUV（プレイ画面で）が正しくセットされない問題の対処法として 
		mPlayArea.SetActive(false);
		mPlayArea.SetActive(true);
	}

	/// <summary>
	/// ギャラリーのセーブデータ名変更
	/// </summary>
	/// <returns>The save data.</returns>
	/// <param name="saveDataName">Save data name.</param>
	IEnumerator ChangeSaveData(string saveDataName){
		// Starts the loader coroutine on AlbumSpringGridVertex, then polls its IsSavedataLoaded
		// flag once per frame. The flag is reset to false as soon as it is seen so that the next
		// change waits again, and if it never becomes true this coroutine keeps polling.
		StartCoroutine (mPlayArea.GetComponent<AlbumSpringGridVertex> ().ChangeSaveData (saveDataName));
		while (true) {
			// true になるまで待
			if (mPlayArea.GetComponent<AlbumSpringGridVertex> ().IsSavedataLoaded) {

				// 速攻 false に戻す
				mPlayArea.GetComponent<AlbumSpringGridVertex> ().IsSavedataLoaded = false;
				break;
			}
			                                    
			// 1 フレーム待つ
			yield return 0;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// mOldSelectNumber and the caches are set here, and OnClickImage and OnClickButton both
		// rely on them.
		FlurryManager.logEvent(string.Format("{0}.{1}",GetType().Name ,"Start"));

		// メニュー表示されて１回目は0初期化
		mOldSelectNumber = 0;

		// データロード
		SaveData.Load<SaveDataNormalStage>();
		saveNormalStage = SaveData.GetContentsInstance<SaveDataNormalStage>();
		SaveData.Load<SaveDataExtraStage>();
		// Both save files are loaded before use; their item counts size the atlas caches and also
		// set the right arrow scroll limit.
		saveExtraStage = SaveData.GetContentsInstance<SaveDataExtraStage>();			
		normalAtlas = new UIAtlas[saveNormalStage.items.Count];
		extraAtlas = new UIAtlas[saveExtraStage.items.Count];
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
	}
}
