/*
 * Fills the detail screen for one extra stage: character name, clear status, and whether the stage
 * is unlocked. It reads the stage id from an instantiated ToNormalDetail keep. It takes static
 * stage data from the ExtraStage asset and progress from the extra-stage save. Start loads that
 * save and then calls GenerateStageDetail once. That call instantiates either the open-stage block
 * (with progress gauge, equipped Klap/Stroke sprites and start button) or the locked block listing
 * unlock conditions. In debug builds OnGUI adds buttons that rewrite the current stage's saved
 * status or progress.
 */
using UnityEngine;

public class MenusStageSelectExtraDetailManager : MonoBehaviour {

	// UIオブジェクト
	[SerializeField]
	private GameObject mGUIPanel;
	
	[SerializeField]
	private GameObject mLabelCharacterName;
	
	[SerializeField]
	private GameObject mLabelStageStatus;
	
	[SerializeField]
	private GameObject mLabelStageComment;
	
	/// <summary>
	/// Three block prefabs: the open block and its hint variant are chosen by the saved hint flag,
	/// the locked one when the stage is not open.
	/// </summary>
	[SerializeField]
	private GameObject mPrefabExtraDetailClear;
	
	[SerializeField]
	private GameObject mPrefabExtraDetailClearHint;

	[SerializeField]
	private GameObject mPrefabExtraDetailNonClear;
	
	/// <summary>
	/// Target for the hint, Klap, Stroke and start buttons of the open block.
	/// </summary>
	[SerializeField]
	private GameObject mInterface;
	
	[SerializeField]
	private GameObject mFaceIcon;
	
	/// <summary>
	/// Written only when the stage is open; a locked stage leaves it untouched.
	/// </summary>
	[SerializeField]
	private UILabel mHintLabel;
	// UIオブジェクト

	// ステージデータ一覧生成
	private void GenerateStageDetail () {

		// Item atlases are loaded on each call and used only for the two small equipment sprites
		// in the open block.
		GameObject atlasObjectKlap = FENTALORAssetBundleManager.Load<GameObject>("Klap", "/Item/Klap.unity3d");
		GameObject atlasObjectStroke = FENTALORAssetBundleManager.Load<GameObject>("Stroke", "/Item/Stroke.unity3d");
		UIAtlas atlasKlap = atlasObjectKlap.GetComponent<UIAtlas>();
		UIAtlas atlasStroke = atlasObjectStroke.GetComponent<UIAtlas>();
		
		// Klap Stroke ID取得
		GameObject ToNormalDetail = Instantiate( Resources.Load("Prefabs/Keeps/ToNormalDetail") ) as GameObject;
		// Destroy runs at frame end, so this keep still gives its stageId and item ids to the rest
		// of the method.
		KeepToNormalDetail keep = ToNormalDetail.GetComponent<KeepToNormalDetail>();
		Destroy(ToNormalDetail);
		
		// ExtraStageAsset読み込み
		ExtraStageAsset extraStageAsset = (ExtraStageAsset)Resources.Load("Assets/ExtraStage" ,typeof(ExtraStageAsset));
		// The asset entry is fetched by id, and its 1-based stageId then indexes the save, so
		// stage 5 reads items[4].
		ExtraStageAsset.Item stageItem = extraStageAsset.GetStageItemFromStageId(keep.stageId);
		
		// セーブデータ読み込み
		SaveDataExtraStage  saveDataExtralStage = SaveData.GetContentsInstance<SaveDataExtraStage>();
		
		// キャラクター名
		UILabel labelCharacterName = mLabelCharacterName.GetComponent<UILabel>();
		// ステージステータス
		UILabel labelStageStatus = mLabelStageStatus.GetComponent<UILabel>();
		// ステージコメント
		UILabel labelStageComment = mLabelStageComment.GetComponent<UILabel>();

		// キャラクター名
		labelCharacterName.text = stageItem.characterName;
		
		// ステージクリア状況
		if (saveDataExtralStage.items[stageItem.stageId-1].status == ExtraStageAsset.STAGESTATUS_NONCLEAR)
			labelStageStatus.text = "未クリア";
		else if (saveDataExtralStage.items[stageItem.stageId-1].status == ExtraStageAsset.STAGESTATUS_CLEAR)
			labelStageStatus.text = "クリア";
		else
			labelStageStatus.text = "完全クリア";
		
		// 開放状況
		bool openCondition = false;
		
		// Stage 1 is always open. Any later stage needs the previous stage fully cleared, and if
		// conditionStageId is set, that stage's progress must also equal STAGEPROGRESS_MAX. Stage
		// 4 with conditionStageId 2 checks items[2].status and items[1].progress.
		if (stageItem.stageId != 1) {
			// 前ステージ完全クリア必須
			if (saveDataExtralStage.items[stageItem.stageId-2].status != ExtraStageAsset.STAGESTATUS_FULLCLEAR)
				openCondition = false;
			
			// 先攻ステージ
			else if (stageItem.conditionStageId != 0) {
				// Only an exact match with the maximum counts; any lower progress keeps the stage
				// closed.
				if (saveDataExtralStage.items[stageItem.conditionStageId-1].progress != ExtraStageAsset.STAGEPROGRESS_MAX)
					openCondition = false;
				
				else
					openCondition = true;
			}
			else
				openCondition = true;
		}
		else
			openCondition = true;
		
		
		// 開放条件
		if (openCondition) {
			// ステージコメント
			labelStageComment.text = stageItem.openComment;
			// フッター
			UISprite footer = GameObject.Find ("UI Root (2D)/GUIPanel/Footer").transform.gameObject.GetComponent<UISprite>();
			// Open stages get the "Open" footer and show their hint text.
			footer.spriteName = "footerfont_Open";
			// ヒント			
			mHintLabel.text = stageItem.hint;
		}
		else {
			// ステージコメント
			labelStageComment.text = stageItem.closeComment;
			// フッター
			UISprite footer = GameObject.Find ("UI Root (2D)/GUIPanel/Footer").transform.gameObject.GetComponent<UISprite>();
			// Locked stages get the "NoOpen" footer and the close comment.
			footer.spriteName = "footerfont_NoOpen";
		}
		
		// クリアブロック生成
		if (openCondition) {
			// A hint value of 0 selects the plain open block; any other value selects the variant
			// whose extra hint button is wired below.
			GameObject extraDetailClearBlock;
			// ヒント参照してない場合
			if (saveDataExtralStage.items[stageItem.stageId-1].hint == 0) {
				// ステージベースのプレハブを生成
				extraDetailClearBlock = (GameObject)Instantiate(mPrefabExtraDetailClear, Vector3.zero, Quaternion.identity);
				// ペアレント
				extraDetailClearBlock.transform.parent = mGUIPanel.transform;
				// スケールリセット
				extraDetailClearBlock.transform.localScale = mPrefabExtraDetailClear.transform.localScale;
			}
			// ヒント参照した場合
			else {
				// ステージベースのプレハブを生成
				extraDetailClearBlock = (GameObject)Instantiate(mPrefabExtraDetailClearHint, Vector3.zero, Quaternion.identity);
				// ペアレント
				extraDetailClearBlock.transform.parent = mGUIPanel.transform;
				// スケールリセット
				extraDetailClearBlock.transform.localScale = mPrefabExtraDetailClearHint.transform.localScale;
				
				UIButtonMessage hintButton = extraDetailClearBlock.transform.FindChild("SpriteHint").gameObject.GetComponent<UIButtonMessage>();
				hintButton.target = mInterface;
			}

			// ゲージ表示変更
			UISprite spriteProgress = extraDetailClearBlock.transform.FindChild("SpriteProgress").gameObject.GetComponent<UISprite>();
			// Progress is divided by 100 for the gauge fill, so a saved progress of 40 fills 0.4
			// of it.
			spriteProgress.fillAmount = (float)saveDataExtralStage.items[stageItem.stageId-1].progress / 100f;

			// 装飾物表示変更
			UISprite spriteKlap = extraDetailClearBlock.transform.FindChild("SpriteKlap").gameObject.GetComponent<UISprite>();
			spriteKlap.atlas = atlasKlap;
			UISprite spriteStroke = extraDetailClearBlock.transform.FindChild("SpriteStroke").gameObject.GetComponent<UISprite>();
			spriteStroke.atlas = atlasStroke;
			// stageId優先で表示、次にSaveData、どっちも無い場合は1番を表示
			if (keep.klapItemId == 0)
				spriteKlap.spriteName = string.Format("small_{0}",(saveDataExtralStage.items[stageItem.stageId-1].klapId==0)?1:saveDataExtralStage.items[stageItem.stageId-1].klapId);
			else
				spriteKlap.spriteName = string.Format("small_{0}",keep.klapItemId);
			// The keep's item id wins, then the saved id, then 1: keep 0 with saved 0 gives
			// "small_1", keep 0 with saved 5 gives "small_5".
			if (keep.strokeItemId == 0)
				spriteStroke.spriteName = string.Format("small_{0}",(saveDataExtralStage.items[stageItem.stageId-1].strokeId==0)?1:saveDataExtralStage.items[stageItem.stageId-1].strokeId);
			else
				spriteStroke.spriteName = string.Format("small_{0}",keep.strokeItemId);
			
			// ボタンメッセージ追加
			UIButtonMessage klapButton = extraDetailClearBlock.transform.FindChild("SpriteKlap").gameObject.GetComponent<UIButtonMessage>();
			// All three buttons send their messages to mInterface.
			klapButton.target = mInterface;
			UIButtonMessage strokeButton = extraDetailClearBlock.transform.FindChild("SpriteStroke").gameObject.GetComponent<UIButtonMessage>();
			strokeButton.target = mInterface;
			UIButtonMessage startButton = extraDetailClearBlock.transform.FindChild("SpriteStart").gameObject.GetComponent<UIButtonMessage>();
			startButton.target = mInterface;
			
			// Sprite表示
			string assetKey = "ex"+stageItem.stageId.ToString();
			// The face icon atlas has its own bundle per stage: stage 7 loads key "ex7" from
			// "/Stage/ex7.unity3d".
			string assetURI = "/Stage/"+assetKey+".unity3d";
			GameObject atlasObject = FENTALORAssetBundleManager.Load<GameObject>(assetKey, assetURI);
			UISprite stageIcon = mFaceIcon.GetComponent<UISprite>();
			stageIcon.atlas = atlasObject.GetComponent<UIAtlas>();
			// The id is zero-padded to two digits, so stage 7 uses "ExFaceImage_07_Open".
			stageIcon.spriteName = string.Format("ExFaceImage_{0:00}_Open",stageItem.stageId);
			
		}
		else {
			// Stage 1 is always open, so this branch only runs for stageId 2 or higher, which
			// keeps the stageId-2 index below at zero or more.
			GameObject extraDetailNonClearBlock;

			// ステージベースのプレハブを生成
			extraDetailNonClearBlock = (GameObject)Instantiate(mPrefabExtraDetailNonClear, Vector3.zero, Quaternion.identity);
			// ペアレント
			extraDetailNonClearBlock.transform.parent = mGUIPanel.transform;
			// スケールリセット
			extraDetailNonClearBlock.transform.localScale = mPrefabExtraDetailNonClear.transform.localScale;

			// 開示条件Label
			ExtraStageAsset.Item stageParentItem = extraStageAsset.GetStageItemFromStageId(stageItem.stageId-1);
			UILabel labelCondition1 = extraDetailNonClearBlock.transform.FindChild("LabelCondition1").gameObject.GetComponent<UILabel>();
			// The first condition names the previous stage, whose tick is hidden unless its saved
			// status is full clear.
			labelCondition1.text=string.Format("{0}を完全クリア",stageParentItem.stageName);
			// クリア確認
			if (saveDataExtralStage.items[stageItem.stageId-2].status != ExtraStageAsset.STAGESTATUS_FULLCLEAR)
				extraDetailNonClearBlock.transform.FindChild("SpriteCondition1Clear").gameObject.SetActive(false);

			// クリアステージがあるか確認
			if (stageItem.conditionStageId != 0) {
				// The second condition names the stage whose progress must reach the maximum; its
				// tick is hidden until it does.
				ExtraStageAsset.Item stageConditionItem = extraStageAsset.GetStageItemFromStageId(stageItem.conditionStageId);
				UILabel labelCondition2 = extraDetailNonClearBlock.transform.FindChild("LabelCondition2").gameObject.GetComponent<UILabel>();
				labelCondition2.text=string.Format("{0}で従順度をMAXにする",stageConditionItem.stageName);
				if (saveDataExtralStage.items[stageConditionItem.stageId-1].progress != ExtraStageAsset.STAGEPROGRESS_MAX)
					extraDetailNonClearBlock.transform.FindChild("SpriteCondition2Clear").gameObject.SetActive(false);
			}
			else {
				// With no condition stage, the second label and tick are both hidden.
				extraDetailNonClearBlock.transform.FindChild("LabelCondition2").gameObject.SetActive(false);
				extraDetailNonClearBlock.transform.FindChild("SpriteCondition2Clear").gameObject.SetActive(false);
			}

			// Sprite表示
			string assetKey = "ex"+stageItem.stageId.ToString();
			string assetURI = "/Stage/"+assetKey+".unity3d";
			GameObject atlasObject = FENTALORAssetBundleManager.Load<GameObject>(assetKey, assetURI);
			UISprite stageIcon = mFaceIcon.GetComponent<UISprite>();
			stageIcon.atlas = atlasObject.GetComponent<UIAtlas>();
			// Locked stages use the "_NoOpen" variant of the same padded face sprite.
			stageIcon.spriteName = string.Format("ExFaceImage_{0:00}_NoOpen",stageItem.stageId);
		}
		
	}  // end GenerateStageDetail
	
	// 初期化
	private void Start () {

		
		// 現在設定中の装飾物を読み込む
		SaveData.Load<SaveDataExtraStage>();
				
		// The extra-stage save must be loaded first, because GenerateStageDetail reads it through
		// GetContentsInstance.
		GenerateStageDetail();
		
	}  // end Start

	void OnGUI(){
		
		// Debug builds only: buttons that overwrite the current stage's save entry.
		if(Debug.isDebugBuild){

			// Shifts the buttons 500 pixels down the screen.
			GUILayout.Space(500);

			GameObject ToNormalDetail = Instantiate( Resources.Load("Prefabs/Keeps/ToNormalDetail") ) as GameObject;
			KeepToNormalDetail keep = ToNormalDetail.GetComponent<KeepToNormalDetail>();
			Destroy(ToNormalDetail);

			SaveData.Load<SaveDataExtraStage>();
			SaveDataExtraStage saveDataExtraStage = SaveData.GetContentsInstance<SaveDataExtraStage>();

			if (GUILayout.Button("このステージをクリアする", GUILayout.Height(50))) {
				// Each button writes one field and saves at once. GenerateStageDetail runs only
				// from Start, so the panel already built is not redrawn by these buttons.
				saveDataExtraStage.items[keep.stageId-1].status = ExtraStageAsset.STAGESTATUS_CLEAR;
				SaveData.Save<SaveDataExtraStage>();
			}
			
			if (GUILayout.Button("このステージを完全クリアする", GUILayout.Height(50))) {
				saveDataExtraStage.items[keep.stageId-1].status = ExtraStageAsset.STAGESTATUS_FULLCLEAR;
				SaveData.Save<SaveDataExtraStage>();
			}
			
			if (GUILayout.Button("このステージの従順度を0％にする", GUILayout.Height(50))) {
				// Progress is set to 0 or to STAGEPROGRESS_MAX, the value the unlock check
				// compares against.
				saveDataExtraStage.items[keep.stageId-1].progress = 0;
				SaveData.Save<SaveDataExtraStage>();
			}
			
			if (GUILayout.Button("このステージの従順度を100％にする", GUILayout.Height(50))) {
				saveDataExtraStage.items[keep.stageId-1].progress = ExtraStageAsset.STAGEPROGRESS_MAX;
				SaveData.Save<SaveDataExtraStage>();
			}
		}
	}
	
}
