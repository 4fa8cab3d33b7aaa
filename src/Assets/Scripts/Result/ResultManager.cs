/*
 * Builds the result screen for a finished stage and writes its rewards to save data. Start reads
 * the stage type and stage id from the ToNormalDetail prefab's KeepToNormalDetail component and
 * reads the outcome from the StageStatus pref. It loads the point, normal-stage and extra-stage
 * saves, and loads the stage's face atlas from an asset bundle. A switch on FAILE, SUCCESS or
 * PERFECT fills the labels, adds points, and updates stage status or progress. Update dismisses a
 * first-time tutorial on tap. SetRetry, SetShop and SetStageSelect go back to MainMenu, leaving
 * the sub-menu to open in the ResultSubMenu pref.
 */
using UnityEngine;
using System.Collections;

public class ResultManager : MonoBehaviour {
	private string						mStatus;							// 状態
	private int							mRewardPoint;						// 報酬ポイント
	private int mStageTypeNormal = KeepToNormalDetail.NORMAL;
	private KeepToNormalDetail keepNormalDetail;

	//		failed
	[SerializeField()]
	private GameObject					mGuiFaile;							// GUI
	
	// 		success and perfect
	[SerializeField()]
	private GameObject					mGuiSuccess;						// GUI
	[SerializeField()]
	private GameObject					mStaticFaile;						// Text
	[SerializeField()]
	private GameObject					mStaticSuccess;						// Text
	[SerializeField()]
	private GameObject					mTutorial;							// チュートリアル
	private bool						mTutorialFlag;

	[SerializeField()]
	private GameObject					mLabelSuccess;
	[SerializeField()]
	private GameObject					mLabelFaile;
	[SerializeField()]
	private UISprite					mClearFaceIcon;
	[SerializeField()]
	private UISprite					mNoClearFaceIcon;
	[SerializeField()]
	private UISprite					mFlame;

	private const int					mFailePoint						= 0;	// 失敗時に取得するポイント
	
	private int							mGetFeverPP;
	
	private const int					FEVER_KLAP_POINT				= 10;	// 自分で設定したフィーバーポイントの1kalap当たりの値
	
	private void Start () {
		SoundManager.Instance.PlayBGM(SoundManager.BGM_NUM.MENU,true);
		
	
		// The prefab is instantiated only to read its KeepToNormalDetail values; Destroy takes
		// effect at the end of the frame, so the reads below still work.
		GameObject obj = (GameObject) Instantiate (Resources.Load ("Prefabs/Keeps/ToNormalDetail"));
		keepNormalDetail = obj.GetComponent<KeepToNormalDetail> ();
		Destroy (obj);

		mStageTypeNormal = keepNormalDetail.stageTypeNormal;
		mStatus			= PlayerPrefs.GetString("StageStatus");
		// A stage id of 0 is treated as stage 1, since stage items are indexed as stageId - 1 and
		// index -1 would be out of range.
		if (keepNormalDetail.stageId == 0) keepNormalDetail.stageId = 1;
		
		// ポイント
		SaveData.Load<SaveDataPoint>();
		SaveDataPoint pointData			= SaveData.GetContentsInstance<SaveDataPoint>();
		SaveData.Load<SaveDataNormalStage>();
		SaveDataNormalStage normalStage	= SaveData.GetContentsInstance<SaveDataNormalStage>();
		SaveData.Load<SaveDataExtraStage>();
		SaveDataExtraStage extraStage	= SaveData.GetContentsInstance<SaveDataExtraStage>();
		NormalStageAsset.Item NormalstageItem = null;
		ExtraStageAsset.Item ExtrastageItem = null;

		// The hint flag is set and saved before the outcome is checked, so it is written for
		// failures as well as clears.
		if(mStageTypeNormal == KeepToNormalDetail.NORMAL)
		{
			NormalStageAsset stageAsset	= (NormalStageAsset)Resources.Load("Assets/NormalStage", typeof(NormalStageAsset));
			NormalstageItem = stageAsset.GetStageItemFromStageId(keepNormalDetail.stageId);
			mRewardPoint	= NormalstageItem.rewardPoint;
			
			//		ステージ１クリア後にヒント表示
			normalStage.items[keepNormalDetail.stageId - 1].hint = 1;
			normalStage.Save();
		}else
		{
			ExtraStageAsset stageAsset	= (ExtraStageAsset)Resources.Load("Assets/ExtraStage", typeof(ExtraStageAsset));
			ExtrastageItem = stageAsset.GetStageItemFromStageId(keepNormalDetail.stageId);
			mRewardPoint	= ExtrastageItem.rewardPoint;
			
			//		ステージ１クリア後にヒント表示
			extraStage.items[keepNormalDetail.stageId - 1].hint = 1;
			extraStage.Save();
		}
		
		// フィーバー
		mGetFeverPP			= keepNormalDetail.feverKlapCount * FEVER_KLAP_POINT;
		// --------- read Texture Atlas
		
		UIAtlas atlas = null;

		if(mStageTypeNormal == KeepToNormalDetail.NORMAL)
		{
			// Normal stages use the id as the bundle name and extra stages prefix it with "ex":
			// stage 3 loads "3" from /Stage/3.unity3d or "ex3" from /Stage/ex3.unity3d.
			string atlasBundleName = keepNormalDetail.stageId.ToString ();
			string atlasUrl = "/Stage/"+keepNormalDetail.stageId.ToString ()+".unity3d";
			GameObject mAtlasObj = FENTALORAssetBundleManager.Load <GameObject>(atlasBundleName, atlasUrl);
			atlas = mAtlasObj.GetComponent<UIAtlas> ();
		}else
		{		
			string atlasBundleName = "ex" + keepNormalDetail.stageId.ToString ();
			string atlasUrl = "/Stage/"+atlasBundleName+".unity3d";
			GameObject mAtlasObj = FENTALORAssetBundleManager.Load <GameObject>(atlasBundleName, atlasUrl);
			atlas = mAtlasObj.GetComponent<UIAtlas> ();
		}

			// The outcome is logged with the status as a parameter before the screen is built.
			System.Collections.Hashtable param = new System.Collections.Hashtable ();
			param.Add ("status", mStatus);
			FlurryManager.logEvent (string.Format ("{0}.{1}", GetType ().Name, "Start"), param);
			
			// Any status other than the three handled cases falls to default and shows none of the
			// result GUI.
			switch (mStatus) {
			case "FAILE":
				SoundManager.Instance.PlaySE(SoundManager.SE_NUM.RESULTFAILED);
				if(mStageTypeNormal == KeepToNormalDetail.NORMAL)
				{
					NormalStageAsset stageAsset	= (NormalStageAsset)Resources.Load("Assets/NormalStage", typeof(NormalStageAsset));
					NormalStageAsset.Item stageItem = stageAsset.GetStageItemFromStageId(keepNormalDetail.stageId);
					mLabelFaile.SetActive(true);
					UILabel comment	= mLabelFaile.transform.FindChild("Comment").gameObject.GetComponent<UILabel>();
					comment.text	= stageItem.failedComment;
					UILabel name	= mLabelFaile.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
					name.text		= stageItem.characterName;
					mNoClearFaceIcon.atlas			= atlas;
					// The {0:00} format pads the id to two digits, so stage 3 uses the sprite
					// FaceImage_03_NoClear from the atlas loaded above.
					mNoClearFaceIcon.spriteName		= string.Format("FaceImage_{0:00}_NoClear", keepNormalDetail.stageId);
				}else
				{
					ExtraStageAsset stageAsset	= (ExtraStageAsset)Resources.Load("Assets/ExtraStage", typeof(ExtraStageAsset));
					ExtraStageAsset.Item stageItem = stageAsset.GetStageItemFromStageId(keepNormalDetail.stageId);
					mLabelFaile.SetActive(true);
					UILabel comment	= mLabelFaile.transform.FindChild("Comment").gameObject.GetComponent<UILabel>();
					comment.text	= stageItem.failedComment;
					UILabel name	= mLabelFaile.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
					name.text		= stageItem.characterName;
					mNoClearFaceIcon.atlas			= atlas;
					mNoClearFaceIcon.spriteName		= string.Format("ExFaceImage_{0:00}_NoClear", keepNormalDetail.stageId);

				}
				//	フィーバープレイポイント失敗
				SaveDataPoint.Item item = pointData.items[0];
				// getPoint is assigned its own value, so a failed run saves the point data without
				// adding anything to it.
				item.getPoint		= item.getPoint;
				pointData.Save();
				mGuiFaile.SetActive(true);		// GUI表示
				mStaticFaile.SetActive(true);	// 静止画表示
				break;
			case "SUCCESS":
				SoundManager.Instance.PlaySE(SoundManager.SE_NUM.RESULTCLEAR);
				// Reward and fever points are added together; with a reward of 100 and 7 fever
				// claps (7 * FEVER_KLAP_POINT = 70), getPoint grows by 170.
				pointData.items[0].getPoint += mRewardPoint;
				pointData.items[0].getPoint += mGetFeverPP;
				SaveData.Save<SaveDataPoint>();
				if(mStageTypeNormal == KeepToNormalDetail.NORMAL)
				{
					mLabelSuccess.SetActive(true);
					UILabel newProgress = mLabelSuccess.transform.FindChild("NewProgress").gameObject.GetComponent<UILabel>();
					UILabel oldProgress = mLabelSuccess.transform.FindChild("OldProgress").gameObject.GetComponent<UILabel>();
					UILabel getPP		= mLabelSuccess.transform.FindChild("GetPP").gameObject.GetComponent<UILabel>();
					UILabel feverPP		= mLabelSuccess.transform.FindChild("FeverPP").gameObject.GetComponent<UILabel>();
					UILabel totalPP		= mLabelSuccess.transform.FindChild("TotalPP").gameObject.GetComponent<UILabel>();
					UILabel result		= mLabelSuccess.transform.FindChild("Result").gameObject.GetComponent<UILabel>();
					UILabel charaName	= mLabelSuccess.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
					// Plain success does not change progress, so the old and new progress labels
					// show the same stored value.
					oldProgress.text	= normalStage.items[keepNormalDetail.stageId-1].progress.ToString();
					newProgress.text	= normalStage.items[keepNormalDetail.stageId-1].progress.ToString();
					getPP.text			= mRewardPoint.ToString();
					feverPP.text		= mGetFeverPP.ToString();
					// The total label reads the point field, not the getPoint field that was just
					// increased.
					totalPP.text		= pointData.items[0].point.ToString();
					result.text			= "クリア";
					charaName.text		= NormalstageItem.characterName;
					// Progress is divided by 100 to give the frame's fill, so progress 40 fills it
					// to 0.4.
					mFlame.fillAmount 	= normalStage.items[keepNormalDetail.stageId-1].progress / 100f;
				
					// The first time this screen is cleared, the tutorial is shown in place of the
					// GUI, and Update brings the GUI up after the tutorial is dismissed.
					if (PlayerPrefs.GetInt ("RESULT_TUTORIAL") == 0) {
						PlayerPrefs.SetInt ("RESULT_TUTORIAL", 1);
						mTutorial.SetActive(true);	// チュートリアル表示
						mTutorialFlag = true;		// チュートリアル表示中フラグ
					}else {
						mGuiSuccess.SetActive(true);		// GUI表示
					}
					// Clearing normal stage 3 sets PIN2_FLAG; the extra branch below has no such
					// flag.
					if (keepNormalDetail.stageId == 3) PlayerPrefs.SetInt ("PIN2_FLAG", 1);
					if (keepNormalDetail.stageId != 0) {
						// Only a NONCLEAR stage is promoted to CLEAR, so a stage already marked
						// full clear is not lowered by a plain success.
						if(normalStage.items[keepNormalDetail.stageId-1].status == NormalStageAsset.STAGESTATUS_NONCLEAR) {
							normalStage.items[keepNormalDetail.stageId-1].status = NormalStageAsset.STAGESTATUS_CLEAR;
							normalStage.Save();
						}
					}
					mClearFaceIcon.atlas			= atlas;
					mClearFaceIcon.spriteName		= string.Format("FaceImage_{0:00}_Clear", keepNormalDetail.stageId);
				}else
				{
					mLabelSuccess.SetActive(true);
					UILabel newProgress = mLabelSuccess.transform.FindChild("NewProgress").gameObject.GetComponent<UILabel>();
					UILabel oldProgress = mLabelSuccess.transform.FindChild("OldProgress").gameObject.GetComponent<UILabel>();
					UILabel getPP		= mLabelSuccess.transform.FindChild("GetPP").gameObject.GetComponent<UILabel>();
					UILabel feverPP		= mLabelSuccess.transform.FindChild("FeverPP").gameObject.GetComponent<UILabel>();
					UILabel totalPP		= mLabelSuccess.transform.FindChild("TotalPP").gameObject.GetComponent<UILabel>();
					UILabel result		= mLabelSuccess.transform.FindChild("Result").gameObject.GetComponent<UILabel>();
					UILabel charaName	= mLabelSuccess.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
					// Same steps as the normal branch, but read from the extra-stage save and
					// asset and using the ExFaceImage sprite prefix.
					oldProgress.text	= extraStage.items[keepNormalDetail.stageId-1].progress.ToString();
					newProgress.text	= extraStage.items[keepNormalDetail.stageId-1].progress.ToString();
					getPP.text			= mRewardPoint.ToString();
					feverPP.text		= mGetFeverPP.ToString();
					totalPP.text		= pointData.items[0].point.ToString();
					result.text			= "クリア";
					charaName.text		= ExtrastageItem.characterName;
					mFlame.fillAmount 	= extraStage.items[keepNormalDetail.stageId-1].progress / 100f;
					
					if (PlayerPrefs.GetInt ("RESULT_TUTORIAL") == 0) {
						PlayerPrefs.SetInt ("RESULT_TUTORIAL", 1);
						mTutorial.SetActive(true);	// チュートリアル表示
						mTutorialFlag = true;		// チュートリアル表示中フラグ
					}else {
						mGuiSuccess.SetActive(true);		// GUI表示
					}
					if (keepNormalDetail.stageId != 0) {
						if(extraStage.items[keepNormalDetail.stageId-1].status == ExtraStageAsset.STAGESTATUS_NONCLEAR) {
							extraStage.items[keepNormalDetail.stageId-1].status = ExtraStageAsset.STAGESTATUS_CLEAR;
							extraStage.Save();
						}
					}
					mClearFaceIcon.atlas			= atlas;
					mClearFaceIcon.spriteName		= string.Format("ExFaceImage_{0:00}_Clear", keepNormalDetail.stageId);
				}
				mStaticSuccess.SetActive(true);	// 静止画表示
				break;
			case "PERFECT": {
				SoundManager.Instance.PlaySE(SoundManager.SE_NUM.RESULTPERFECT);
				pointData.items[0].getPoint += mRewardPoint;
				// The fever bonus is recomputed here with the same formula as mGetFeverPP, so the
				// label and the added points agree.
				pointData.items[0].getPoint += keepNormalDetail.feverKlapCount * FEVER_KLAP_POINT;
				pointData.Save();
				mLabelSuccess.SetActive(true);
				UILabel newProgress = mLabelSuccess.transform.FindChild("NewProgress").gameObject.GetComponent<UILabel>();
				UILabel oldProgress = mLabelSuccess.transform.FindChild("OldProgress").gameObject.GetComponent<UILabel>();
				UILabel getPP		= mLabelSuccess.transform.FindChild("GetPP").gameObject.GetComponent<UILabel>();
				UILabel feverPP		= mLabelSuccess.transform.FindChild("FeverPP").gameObject.GetComponent<UILabel>();
				UILabel totalPP		= mLabelSuccess.transform.FindChild("TotalPP").gameObject.GetComponent<UILabel>();
				UILabel result		= mLabelSuccess.transform.FindChild("Result").gameObject.GetComponent<UILabel>();
				UILabel charaName	= mLabelSuccess.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
				getPP.text			= mRewardPoint.ToString();
				feverPP.text		= mGetFeverPP.ToString();
				totalPP.text		= pointData.items[0].point.ToString();
				result.text			= "完全クリア！";
				// On a perfect clear the GUI is shown at once; on a normal stage's first result
				// the tutorial is shown over it, and dismissing it re-enables the GUI.
				mGuiSuccess.SetActive(true);		// GUI表示
				if(mStageTypeNormal == KeepToNormalDetail.NORMAL)
				{
					if (PlayerPrefs.GetInt ("RESULT_TUTORIAL") == 0) {
						PlayerPrefs.SetInt ("RESULT_TUTORIAL", 1);
						mTutorial.SetActive(true);	// チュートリアル表示
						mTutorialFlag = true;		// チュートリアル表示中フラグ
					}
					if (keepNormalDetail.stageId != 0) {
						charaName.text 		= NormalstageItem.characterName;
						oldProgress.text	= normalStage.items[keepNormalDetail.stageId-1].progress.ToString();
						// The old progress is shown before the update; progress then grows by the
						// stage's rewardProgress and is capped at STAGEPROGRESS_MAX, for example
						// 60 plus 30 shows 90 and fills the frame to 0.9 when that is within the
						// cap.
						normalStage.items[keepNormalDetail.stageId-1].status = NormalStageAsset.STAGESTATUS_FULLCLEAR;
						normalStage.items[keepNormalDetail.stageId-1].progress += NormalstageItem.rewardProgress;
						if(normalStage.items[keepNormalDetail.stageId-1].progress > NormalStageAsset.STAGEPROGRESS_MAX)
							normalStage.items[keepNormalDetail.stageId-1].progress = NormalStageAsset.STAGEPROGRESS_MAX;
						mFlame.fillAmount 	= normalStage.items[keepNormalDetail.stageId-1].progress / 100f;
						newProgress.text = normalStage.items[keepNormalDetail.stageId-1].progress.ToString();
						
						//		完全クリア時でキャラ３に出現する青色鳩吹き出しの表示
						if (keepNormalDetail.stageId == 3) PlayerPrefs.SetInt ("PIN2_FLAG", 1);
					}
					mClearFaceIcon.atlas			= atlas;
					mClearFaceIcon.spriteName		= string.Format("FaceImage_{0:00}_Clear", keepNormalDetail.stageId);
					normalStage.Save();
				}else
				{
					// Extra stages get no result tutorial here, only the status, progress and
					// label updates.
					if (keepNormalDetail.stageId != 0) {
						charaName.text 		= ExtrastageItem.characterName;
						oldProgress.text	= extraStage.items[keepNormalDetail.stageId-1].progress.ToString();
						extraStage.items[keepNormalDetail.stageId-1].status = ExtraStageAsset.STAGESTATUS_FULLCLEAR;
						extraStage.items[keepNormalDetail.stageId-1].progress += ExtrastageItem.rewardProgress;
						if(extraStage.items[keepNormalDetail.stageId-1].progress > ExtraStageAsset.STAGEPROGRESS_MAX)
							extraStage.items[keepNormalDetail.stageId-1].progress = ExtraStageAsset.STAGEPROGRESS_MAX;
						mFlame.fillAmount 	= extraStage.items[keepNormalDetail.stageId-1].progress / 100f;
						newProgress.text = extraStage.items[keepNormalDetail.stageId-1].progress.ToString();
					}
					mClearFaceIcon.atlas			= atlas;
					mClearFaceIcon.spriteName		= string.Format("ExFaceImage_{0:00}_Clear", keepNormalDetail.stageId);
					extraStage.Save();
				}

				mStaticSuccess.SetActive(true);	// 静止画表示
				break; }
			default:
				break;
			}
	}
	private void Update () {
		// Taps are ignored once a scene load has started; the tutorial closes on mouse button
		// release, and the success GUI appears.
		if (!SceneLoader.instance.sceanLoaderStart) {
			if(mTutorialFlag) {
					if(Input.GetMouseButtonUp(0)) {
						mTutorial.SetActive(false);	// チュートリアル非表示
						mTutorialFlag = false;		// チュートリアル表示中フラグをOFF
						mGuiSuccess.SetActive(true);		// GUI表示
					}
			}
		}
	}

	//--- ボタンイベント以下
	// 各ボタン押下時の処理

	private void SetRetry() {
		// The loader flag blocks repeated taps, and it is set before the switch so a second button
		// pressed in the same moment does nothing.
		if (!SceneLoader.instance.sceanLoaderStart) {
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
			SceneLoader.instance.sceanLoaderStart = true;
			SceneLoader.instance.SendMessage("SwitchScene","MainMenu");	// メニューシーンへ
			if(mStageTypeNormal == KeepToNormalDetail.NORMAL)
			{
				// The stored sub-menu key tells the menu scene which detail page to return to,
				// depending on whether this was a normal or an extra stage.
				PlayerPrefs.SetString("ResultSubMenu", "NormalDetail");
			}else 
			{
				PlayerPrefs.SetString("ResultSubMenu", "ExtraDetail");
			}
		}
	}
	
	private void SetShop() {
		if (!SceneLoader.instance.sceanLoaderStart) {
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
			SceneLoader.instance.sceanLoaderStart= true;
			SceneLoader.instance.SendMessage("SwitchScene","MainMenu");	// メニューシーンへ
			// The shop button always returns to the Shop sub-menu, whatever the stage type.
			PlayerPrefs.SetString("ResultSubMenu", "Shop");
		}
	}
	
	private void SetStageSelect() {
		if (!SceneLoader.instance.sceanLoaderStart) {
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
			SceneLoader.instance.sceanLoaderStart = true;
			SceneLoader.instance.SendMessage("SwitchScene","MainMenu");	// メニューシーンへ
			if(mStageTypeNormal == KeepToNormalDetail.NORMAL)
			{
				// Stage select returns to the Normal or Extra list to match the stage just played.
				PlayerPrefs.SetString("ResultSubMenu", "Normal");
			}else
			{
				PlayerPrefs.SetString("ResultSubMenu", "Extra");
			}
		}
	}
}
