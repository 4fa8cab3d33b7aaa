/*
 * Runs one play session of a stage. Start picks the stage data (tutorial, normal or extra), the
 * saved klap and stroke item numbers and the images. Update then drives two gauges from hidden
 * real values that decay every frame and rise on each SetKlapGauge or SetStrokeGauge tap.
 * mStopFlag gates all of Update: pause popups, cut-ins and result states stop play by setting it,
 * and the resume handlers clear it. When both gauges pass mFeverBorder, the stage either enters a
 * timed fever or, for items with continueCheck set, keeps the game time and reruns Start for the
 * next item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameManager : MonoBehaviour {
	//ゲームアイテムのアセット
	private NormalGameAsset.Item mGameItem;	
	//私撫でアイテムのアセット
	private KlapItemAsset itemKlapAsset;
	//激しくなでアイテムのアセット
	private StrokeItemAsset itemStrokeAsset;

	//SEナンバー 叩き
	private int mSEStrokeNumber;
	//SEナンバー なで
	private int mSEKlapNumber;

	protected UIPolyhedronSprite mSprite;
	//プレイする多面体
	[SerializeField] private GameObject mPlayAreaSprite;
	//信頼センサー(タイムディスプレイ)
	[SerializeField] private GameObject mTimer;
	//励ますアイテム
	[SerializeField] private GameObject mStrokeItem;
	//快感ゲージ
	[SerializeField] private GameObject gaugeKaikan;
	//おしおきゲージ
	[SerializeField] private GameObject gaugeOshioki;
	//ノーマルクリア
	[SerializeField] private GameObject normalClear;
	//ゲームスタート
	[SerializeField] private GameObject gameStart;
	//ネクストスタート
	[SerializeField] private GameObject nextStart;
	//ゲームオーバー
	[SerializeField] private GameObject gameOver;
	//フィーバースタート
	[SerializeField] private GameObject feverStart;
	//フィーバー終了
	[SerializeField] private GameObject feverEnd;
	//ゲームアイテム選択画面
	[SerializeField] private GameObject mItemSelect;
	//黒板
	[SerializeField] private GameObject mCommonBG;
	//黒板sprite
	private UISprite mCommonBGSprite;
	//ポーズポップアップ
	[SerializeField] private GameObject mPausePopUp;
	//チュートリアルポップアップ
	[SerializeField] private GameObject mTutorialPopUp;
	//フィーバーのタイマー
	[SerializeField] private GameObject mFeverTimerObject;
	//フィーバーのタイマーscript
	private FeverTimer mFeverTimer;
	//フィーバーのタイマーsprite
	private UISprite mFeverTimerSprite;
	//時間管理オブジェクト
	[SerializeField] private GameObject mTimeManagerObject;
	//時間管理スクリプト
	private TimeManager mTimeManager;
	//時間管理sprite
	private UISprite mTimeManagerSprite;
	//メインイメージ
	[SerializeField] private GameObject mMainImage;
	//キャラクターイメージ
	[SerializeField] private UISprite mCharaImage;
	//ゲームコメント
	[SerializeField] private UILabel mComment;

	//なでアイテム
	[SerializeField] private UISprite mKlapItemSprite;
	//なでパネル錨
	[SerializeField] private UISprite mKlapPanelBackSprite;
	//激しくなでアイテム
	[SerializeField] private UISprite mStrokeItemSprite;
	//激しくなでパネル
	[SerializeField] private UISprite mStrokePanelBackSprite;
	/// <summary>
	/// Which panel was tapped last. ACTION_NONE means no tap highlight is waiting for Update to
	/// undo it.
	/// </summary>
	private ACTION mActionType;

	//キャラクター
	[SerializeField] private UISprite mCharacterSprite;

	//ゲームスタートのカットイン演出
	[SerializeField] private TweenPosition mCutInGameStartSprite;

	/// <summary>
	/// Fill sprites of the two gauges. Update writes their fillAmount from mStrokeRealValue
	/// (kaikan) and mKlapRealValue (oshioki), and reads it for the clear, game over and fever
	/// checks.
	/// </summary>
	private UISprite mGaugeKaikanSprite;
	private UISprite mGaugeOshiokiSprite;
	private TweenAlpha mKaikanTweenAlpha;
	private TweenAlpha mOshiokiTweenAlpha;

	[SerializeField] private Camera BlurCamera;
	[SerializeField] private Camera TopCamera;

	private GaugeKaikan mGaugeKaikan;
	private GaugeOshioki mGaugeOshioki;
	private GameAlphaBG mGameAlphaBG;

	/// <summary>
	/// Seconds left before Update moves the tapped panel's black background back to z -6. Each tap
	/// sets it to MAX_ACTION_AFTER_COUNT.
	/// </summary>
	private float mActionAfterCount;

	//ターゲットのオブジェクト
	[SerializeField] private GameObject mTarget;
	//ターゲットのアルファ
	[SerializeField] private TweenAlpha mTargetAlpha;
	//ターゲットの元のスケール
	private Vector3 mTargetBaseScale;

	/// <summary>
	/// Starts true, so Update does nothing until TimerOn clears it. Every pause, result and cut-in
	/// state sets it back to true.
	/// </summary>
	private bool mStopFlag = true;
	private bool mNormalClear;
	private bool mGameOver;

	/// <summary>
	/// mFeverFlag selects the fever branch of Update. mFeverPreparationFlag is set only by
	/// DeletePinkBG and lets the fever timer run once the pink overlay is gone.
	/// </summary>
	private bool mFeverFlag;
	private bool mFeverPreparationFlag;

	//フィーバーできる値
	public float mFeverBorder;
	
	//フィーバーゲージの最大値
	public float mMaxFeverTime = 5f;
	//フィーバー用に取っておく時間の値
	private float mFeverTime;

	/// <summary>
	/// Stage type read from KeepToNormalDetail. Start and the character sprite names treat any
	/// value other than NORMAL as an extra stage.
	/// </summary>
	private int mStageTypeNormal = KeepToNormalDetail.NORMAL;
	/// <summary>
	/// 1-based stage id. Only tutorial mode sets it to 0, where it selects item 0 of the normal
	/// game asset.
	/// </summary>
	private int mStageNumber     = 1;

	//ゲージ本体
	[SerializeField] private GameObject mTimeGauge;

	[SerializeField] private GameObject mGameTimer;

	//なでゲージ黒色背景
	[SerializeField] private GameObject mKlapPanelBlackBG;
	//なで増減値
	[SerializeField] private GameObject mStroke;
	//激しくなでゲージ黒色背景
	[SerializeField] private GameObject mStrokePanelBlackBG;
	//激しくなで増減値
	[SerializeField] private GameObject mKlap;

	//なでスケール
	[SerializeField] private TweenScale mKlapItemScale;
	[SerializeField] private TweenScale mStrokeItemScale;
	[SerializeField] private TweenScale mKlapPanelBackScale;
	[SerializeField] private TweenScale mStrokePanelBackScale;
	[SerializeField] private TweenScale mKlapPanelGlayScale;
	[SerializeField] private TweenScale mStrokePanelGlayScale;

	//チュートリアル終了ポップアップ
	[SerializeField] private GameObject mTutorialEndPopup;
	//ポーズボタン
	[SerializeField] private GameObject mPause;

	/// <summary>
	/// Game time saved when a continue item is cleared, then handed to TimeManager by the next
	/// Start call. On the first call it still holds its default 0.
	/// </summary>
	private float mKeptGameTime;

	/// <summary>
	/// Counts Start calls in this scene. It offsets the asset item id so each rerun loads the next
	/// item, and its parity picks the extra-stage upper image.
	/// </summary>
	private int mStartCount = 0;
	private int mStrokeNumber;
	private int mKlapNumber;

	private UIAtlas mStageAtlas;

	/// <summary>
	/// Hidden gauge values: mKlapRealValue feeds the oshioki gauge and mStrokeRealValue the kaikan
	/// gauge. Update clamps them at 0 but not at 1 and maps them to fillAmount piecewise.
	/// </summary>
	private float mKlapRealValue;
	private float mStrokeRealValue;

	/// <summary>
	/// Added to the chosen item number to get the SE_NUM for each tap sound, e.g. stroke item 2
	/// gives 15 + 2 = 17.
	/// </summary>
	private const int				SE_BASE_STROKE					= 15;
	private const int				SE_BASE_KLAP					= 8;
	/// <summary>
	/// Scales item values and per-second decay rates to gauge units, e.g. an item value of 10
	/// becomes 0.1.
	/// </summary>
	private const float				BASE_STROKE_VALUE_SCALE			= 1 / 100.0f;
	private const float				BASE_KLAP_VALUE_SCALE			= 1 / 100.0f;
	/// <summary>
	/// Seconds of unstopped play the tap highlight lasts before Update resets it.
	/// </summary>
	private const float				MAX_ACTION_AFTER_COUNT			= 0.1f;
	
	/// <summary>
	/// Real value at which the visible gauge reaches 0.75. Below it the gauge shows 0.75/0.8 of the
	/// real value; above it the last 0.2 of the real range is stretched over the last 0.25 of the
	/// gauge.
	/// </summary>
	private const float				REAL_VALUE_BOADER = 0.8f;
	private const float				VISION_VALUE_BOADER = 0.75f;

	public NormalGameAsset.Item gameItem {
		get { return mGameItem; }
		set { mGameItem = value; }
	}

	public int SEKlapNumber {
		get { return mSEKlapNumber; }
		set { mSEKlapNumber = value; }
	}

	public bool feverPreparationFlag {
		get { return mFeverPreparationFlag; }
		set { mFeverPreparationFlag = value; }
	}

	public bool normalClearFlag {
		get { return mNormalClear; }
		set { mNormalClear = value; }
	}

	public bool gameOverFlag {
		get { return mGameOver; }
		set { mGameOver = value; }
	}

	public bool stopFlag {
		get { return mStopFlag; }
		set { mStopFlag = value; }
	}

	public bool feverFlag {
		get { return mFeverFlag; }
		set { mFeverFlag = value; }
	}

	private void Start () {
		SoundManager.Instance.PlayBGM(SoundManager.BGM_NUM.GAME, true);

		//快感用ゲージ
		mGaugeKaikan = gaugeKaikan.GetComponent<GaugeKaikan>();
		mGaugeKaikanSprite = mGaugeKaikan.GetComponent<UISprite>();
		mKaikanTweenAlpha = mGaugeKaikan.GetComponent<TweenAlpha>();
		//おしおきゲージ
		mGaugeOshioki = gaugeOshioki.GetComponent<GaugeOshioki>();
		mGaugeOshiokiSprite = mGaugeOshioki.GetComponent<UISprite>();
		mOshiokiTweenAlpha = mGaugeOshioki.GetComponent<TweenAlpha>();
		//黒板ゲージ
		mGameAlphaBG = mCommonBG.GetComponent<GameAlphaBG>();
		mCommonBGSprite = mGameAlphaBG.GetComponent<UISprite>();
		//フィーバータイマーゲージ
		mFeverTimer = mFeverTimerObject.GetComponent<FeverTimer>();
		mFeverTimerSprite = mFeverTimer.GetComponent<UISprite>();
		//時間減少ゲージ
		mTimeManager = mTimeManagerObject.GetComponent<TimeManager>();
		mTimeManagerSprite = mTimeManager.GetComponent<UISprite>();
		//イメージ用の画像
		UISprite mesh = mMainImage.GetComponent<UISprite>();
		// The keep prefab is instantiated only to read its KeepToNormalDetail values. Unity's
		// Destroy takes effect at the end of the frame, so keep stays readable for the rest of
		// Start.
		GameObject tempInstance = (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToNormalDetail"));
		KeepToNormalDetail keep = tempInstance.GetComponent<KeepToNormalDetail>();
		Destroy(tempInstance);
		keep.feverKlapCount = 0;

		this.mStageNumber = keep.stageId;
		// A stored stageId of 0 is treated as stage 1.
		if(this.mStageNumber == 0) {
			this.mStageNumber = 1;
		}
		//チュートリアル(数字をかえるだけで４ボタンが基本動作のゲームの変更可能)
		if(PlayerPrefs.GetInt("EXISTS_TUTORIAL") == 0) {
			// PlayerPrefs.GetInt returns 0 for an absent key, so tutorial mode holds until
			// OnClickGoDownload stores 1. The pause button is hidden in tutorial mode.
			this.mStageNumber = 0;
			mPause.SetActive(false);
		}
		//プレイするステージを取得
		mStageTypeNormal = keep.stageTypeNormal;
		if(PlayerPrefs.GetInt("EXISTS_TUTORIAL") == 0) {
			NormalGameAsset mDataAsset = (NormalGameAsset)Resources.Load("Assets/NormalGame", typeof(NormalGameAsset));

			mGameItem = mDataAsset.GetGameItemFromStageId(this.mStageNumber);

			// The tutorial uses fixed item numbers of 1 for both klap and stroke.
			this.mKlapNumber = 1;
			this.mStrokeNumber = 1;
		}
		//ノーマルゲームなら
		else if(mStageTypeNormal == KeepToNormalDetail.NORMAL) {
			NormalGameAsset mDataAsset = (NormalGameAsset)Resources.Load("Assets/NormalGame", typeof(NormalGameAsset));

			// On a rerun mStartCount is already incremented, so stage 4 loads item 4 on the first
			// Start and item 5 on the next.
			mGameItem = mDataAsset.GetGameItemFromStageId(this.mStageNumber + mStartCount);
			
			SaveData.Load<SaveDataNormalStage>();
			SaveDataNormalStage normalSaveData = SaveData.GetContentsInstance<SaveDataNormalStage>();
			
			// Save slots are 0-based by stage, so stage 1 reads items[0]. A stored id of 0 falls
			// back to item 1.
			this.mKlapNumber = (normalSaveData.items[this.mStageNumber - 1].klapId == 0) ? 1 : normalSaveData.items[this.mStageNumber - 1].klapId;
			this.mStrokeNumber = (normalSaveData.items[this.mStageNumber - 1].strokeId == 0) ? 1 : normalSaveData.items[this.mStageNumber - 1].strokeId;
		}
		//エクストラゲームを取得
		else {
			NormalGameAsset mDataAssetEx = (NormalGameAsset)Resources.Load("Assets/ExtraGame", typeof(NormalGameAsset));
			
			// Each extra stage owns two consecutive asset items: stage 3 gives 3*2-1 = 5 on the
			// first Start and 6 on the second.
			int assetId = (this.mStageNumber * 2) - 1 + mStartCount;
			
			this.mGameItem = mDataAssetEx.GetGameItemFromStageId(assetId);
			SaveData.Load<SaveDataExtraStage>();
			SaveDataExtraStage extraSaveData = SaveData.GetContentsInstance<SaveDataExtraStage>();
			this.mKlapNumber = (extraSaveData.items[this.mStageNumber - 1].klapId == 0) ? 1 : extraSaveData.items[this.mStageNumber - 1].klapId;
			this.mStrokeNumber = (extraSaveData.items[this.mStageNumber - 1].strokeId == 0) ? 1 : extraSaveData.items[this.mStageNumber - 1].strokeId;
		}
		mTarget.transform.localPosition = new Vector3((float)this.mGameItem.targetPosX, (float)this.mGameItem.targetPosY, -1);
		// The base scale is captured on the first Start only, so reruns multiply the original
		// scale by targetScale instead of compounding it.
		if(mStartCount == 0) mTargetBaseScale = mTarget.transform.localScale;
		mTarget.transform.localScale = mTargetBaseScale * this.mGameItem.targetScale;
		mComment.text = this.mGameItem.commentStart;
		
		//私なでアイテムの切り替え
		if(PlayerPrefs.GetInt("EXISTS_TUTORIAL") == 0) {
			mKlapItemSprite.atlas = (UIAtlas)Resources.Load("Atlases/Tutorial", typeof(UIAtlas));
			mKlapItemSprite.spriteName = string.Format("Itemicon_01");
			mStrokeItemSprite.atlas = (UIAtlas)Resources.Load("Atlases/Tutorial", typeof(UIAtlas));
			mStrokeItemSprite.spriteName = string.Format("Itemicon_02");
		} else {
			// Outside the tutorial, item icons come from the Klap and Stroke asset bundles, with
			// sprite names built from the item numbers, e.g. small_3.
			GameObject klapInstance = FENTALORAssetBundleManager.Load<GameObject>("Klap", "/Item/Klap.unity3d");
			UIAtlas klapAtla = klapInstance.GetComponent<UIAtlas>();
			GameObject strokeInstance = FENTALORAssetBundleManager.Load<GameObject>("Stroke", "/Item/Stroke.unity3d");
			UIAtlas strokeAtla = strokeInstance.GetComponent<UIAtlas>();
			
			mKlapItemSprite.atlas = klapAtla;
			mKlapItemSprite.spriteName = string.Format("small_{0}", mKlapNumber);
			mStrokeItemSprite.atlas = strokeAtla;
			mStrokeItemSprite.spriteName = string.Format("small_{0}", mStrokeNumber);
		}
		
		itemKlapAsset = (KlapItemAsset)Resources.Load("Assets/KlapItem", typeof(KlapItemAsset));
		itemStrokeAsset = (StrokeItemAsset)Resources.Load("Assets/StrokeItem", typeof(StrokeItemAsset));
	
		// These SE numbers are cast to SoundManager.SE_NUM when a tap sound plays.
		mSEStrokeNumber = SE_BASE_STROKE + mStrokeNumber;
		mSEKlapNumber = SE_BASE_KLAP + mKlapNumber;
		UIPolyhedronSprite geometry = mPlayAreaSprite.GetComponent<UIPolyhedronSprite>();
		
		// In tutorial mode the play area, main image and character sprites are left as set in the
		// scene.
		if(PlayerPrefs.GetInt("EXISTS_TUTORIAL") == 0) {
			
		} else if(mStageTypeNormal == KeepToNormalDetail.NORMAL) {
			// Normal stage N loads bundle N and uses two-digit sprite names, e.g. stage 7 gives
			// MainImage_up_07 and CharaImage_07_default.
			string mPackName = (this.mStageNumber).ToString();	// 導出メニューで作成したパック名
			string mFilePath = "/Stage/" + (this.mStageNumber).ToString() +".unity3d";	// Packsフォルダ直下のパス
			GameObject Instance = FENTALORAssetBundleManager.Load<GameObject>(mPackName, mFilePath);
			mStageAtlas = Instance.GetComponent<UIAtlas>();
			geometry.atlas = mStageAtlas;
			geometry.spriteName = string.Format("MainImage_up_{0:00}",this.mStageNumber);
			geometry.segmentChanged = true;
			
			UISprite image = mMainImage.GetComponent<UISprite>();
			image.atlas = mStageAtlas;
			image.spriteName = string.Format("MainImage_{0:00}",this.mStageNumber);
			
			mCharaImage.atlas = mStageAtlas;
			mCharaImage.spriteName = string.Format("CharaImage_{0:00}_default",this.mStageNumber);
		} else {
			string mPackName = "ex" +(this.mStageNumber).ToString();	// 導出メニューで作成したパック名
			string mFilePath = "/Stage/" + mPackName +".unity3d";	// Packsフォルダ直下のパス
			GameObject Instance = FENTALORAssetBundleManager.Load<GameObject>(mPackName,mFilePath);
			mStageAtlas = Instance.GetComponent<UIAtlas>();
			
			// Even Start counts set the stage atlas and the first upper image. Odd counts switch
			// to the _2 image and keep the atlas set on the previous run.
			if(mStartCount % 2 == 0) {
				geometry.atlas = mStageAtlas;
				geometry.spriteName = string.Format("ExMainImage_up_{0:00}",this.mStageNumber);
				geometry.segmentChanged = true;
			} else {
				geometry.spriteName = string.Format("ExMainImage_up_{0:00}_2",this.mStageNumber);
				geometry.segmentChanged = true;
			}	
			
			UISprite image = mMainImage.GetComponent<UISprite>();
			image.atlas = mStageAtlas;
			image.spriteName = string.Format("ExMainImage_{0:00}",this.mStageNumber);
			
			mCharaImage.atlas = mStageAtlas;
			mCharaImage.spriteName = string.Format("ExCharaImage_{0:00}_default",this.mStageNumber);
		}

		// Incrementing here makes the next Start, run from CutInNextStart2, load the following
		// item.
		mStartCount ++;
		mTimeManager.gameTime = mKeptGameTime;
		//カウントをインクリメントして次回のゲームに呼び出される値を変更させる
		keep.extraStageCount = mStartCount;
	}

	/// <summary>
	/// Swaps the main image for the playable polyhedron area and turns the blur camera off.
	/// CutInNextStart1 and SetCharaImageOn swap them back.
	/// </summary>
	void SetPlayArea (){
		SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CUTIN);
		mPlayAreaSprite.SetActive(true);
		BlurCamera.enabled = false;
		mMainImage.SetActive(false);
	}

	/// <summary>
	/// Starts play: it tells the timer object to run via SendMessage, hides the overlay and clears
	/// mStopFlag, so Update begins moving the gauges.
	/// </summary>
	void TimerOn(){
		mTimer.SendMessage ("SetTimer",true);
		mCommonBG.SetActive(false);
		mStopFlag = false;
		gameStart.SetActive(false);
	}

	/// <summary>
	/// Acts only while playing. It darkens the overlay to 0.8 alpha, disables the top camera and
	/// shows the tutorial popup, and PushTutorialCancel reverses each step.
	/// </summary>
	void PushTutorial(){
		if(this.mStopFlag == false) {
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
			SoundManager.Instance.PauseBGM();
			mCommonBG.SetActive(true);
			mCommonBGSprite.color = new Color(0,0,0,0.8f);
			mStopFlag = true;
			TopCamera.enabled = false;
			mTutorialPopUp.SetActive(true);
		}
	}

	void PushTutorialCancel(){
		if(mStopFlag == true) {
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CANCEL);
			SoundManager.Instance.RestartBGM();
			mCommonBGSprite.color = new Color(0,0,0,1);
			mStopFlag = false;
			mCommonBG.SetActive(false);
			TopCamera.enabled = true;
			mTutorialPopUp.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the pause popup and stops play; PushPauseButton closes it. Each checks mStopFlag, so a
	/// repeated tap in the same state does nothing.
	/// </summary>
	void PushRestartButton() {
		if(this.mStopFlag == false) {
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CANCEL);
			SoundManager.Instance.PauseBGM();
			mCommonBG.SetActive(true);
			mCommonBGSprite.color = new Color(0,0,0,0.8f);
			mStopFlag = true;
			TopCamera.enabled = false;
			mPausePopUp.SetActive(true);
		}
	}

	void PushPauseButton(){
		if(mStopFlag == true) {
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
			SoundManager.Instance.RestartBGM();
			mCommonBGSprite.color = new Color(0,0,0,1);
			mStopFlag = false;
			mCommonBG.SetActive(false);
			TopCamera.enabled = true;
			mPausePopUp.SetActive(false);
			// The popup's scale tween is reset and enabled again after the popup is hidden.
			TweenScale popTween = mPausePopUp.GetComponent<TweenScale>();
			popTween.Reset();
			popTween.enabled = true;
		}		
	}

	/// <summary>
	/// Coroutine: shows the timeup comment, waits 2 s, then either opens the tutorial end popup or
	/// stores FAILE in StageStatus and switches to Result. The BGM fades over 1 s in both cases.
	/// </summary>
	IEnumerator TimeOver() {
		SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TIMEUP);
		mComment.text = mGameItem.commentTimeup;
		yield return new WaitForSeconds(2);
		TopCamera.enabled = false;
		//チュートリアル時
		if(PlayerPrefs.GetInt("EXISTS_TUTORIAL") == 0) {
			mTutorialEndPopup.SetActive(true);
		} else {
			PlayerPrefs.SetString("StageStatus", "FAILE");
			SceneLoader.instance.SendMessage("SwitchScene", "Result");
		}
		SoundManager.Instance.StopFadeOutBGM(1f);
	}

	/// <summary>
	/// Same flow as TimeOver without the comment, for the game over state set in Update.
	/// </summary>
	IEnumerator GameOver() {
		SoundManager.Instance.PlaySE(SoundManager.SE_NUM.GAMEOVER);
		yield return new WaitForSeconds(2);
		TopCamera.enabled = false;
		//チュートリアル時
		if(PlayerPrefs.GetInt("EXISTS_TUTORIAL") == 0) {
			mTutorialEndPopup.SetActive(true);
		} else {
			PlayerPrefs.SetString("StageStatus", "FAILE");
			SceneLoader.instance.SendMessage("SwitchScene", "Result");
		}
		SoundManager.Instance.StopFadeOutBGM(1f);
	}

	IEnumerator NormalClear () {
		SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CLEAR);
		// mStopFlag is set before the 1 s wait, so the gauges stop while the clear sound plays.
		mStopFlag = true;
		yield return new WaitForSeconds(1);
		TopCamera.enabled = false;
		//チュートリアル時
		if(PlayerPrefs.GetInt("EXISTS_TUTORIAL") == 0) {
			mTutorialEndPopup.SetActive(true);
		} else {
			PlayerPrefs.SetString("StageStatus", "SUCCESS");
			SceneLoader.instance.SendMessage("SwitchScene", "Result");
		}
		SoundManager.Instance.StopFadeOutBGM(1f);
	}

	/// <summary>
	/// Unlike the other endings, this hides the overlay and leaves the top camera on before the 2 s
	/// wait, then stores PERFECT.
	/// </summary>
	IEnumerator PerfectClear() {
		mStopFlag = true;
		mCommonBG.SetActive(false);
		yield return new WaitForSeconds(2);
		//チュートリアル時
		if(PlayerPrefs.GetInt("EXISTS_TUTORIAL") == 0) {
			mTutorialEndPopup.SetActive(true);
		} else {
			PlayerPrefs.SetString("StageStatus", "PERFECT");
			SceneLoader.instance.SendMessage("SwitchScene", "Result");
		}
		SoundManager.Instance.StopFadeOutBGM(1f);
	}

	/// <summary>
	/// Leaves for the main menu and records in ResultSubMenu whether the Normal or Extra sub menu
	/// should show.
	/// </summary>
	void SetStageSelect (){
		SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
		SceneLoader.instance.SendMessage("SwitchScene", "MainMenu");
		if(mStageTypeNormal == KeepToNormalDetail.NORMAL) {
			PlayerPrefs.SetString("ResultSubMenu", "Normal");
		} else {
			PlayerPrefs.SetString("ResultSubMenu", "Extra");
		}
		mPausePopUp.SetActive(false);
		SoundManager.Instance.StopFadeOutBGM(1f);
	}

	private void Update () {
		if(mStopFlag == false) {
			// A tap highlight is pending; count it down and, once it expires, push the tapped
			// panel's black background back to z -6.
			if(mActionType != ACTION.ACTION_NONE) {
				mActionAfterCount -= Time.deltaTime;
				
				if(mActionAfterCount < 0) {
					Vector3 tempVector;
					
					if(mActionType == ACTION.ACTION_KLAP) {
						tempVector = mKlapPanelBlackBG.transform.localPosition;
						tempVector.z = -6;
						mKlapPanelBlackBG.transform.localPosition = tempVector;
					} else if(mActionType == ACTION.ACTION_STROKE) {
						tempVector = mStrokePanelBlackBG.transform.localPosition;
						tempVector.z = -6;
						mStrokePanelBlackBG.transform.localPosition = tempVector;
					}
					
					mActionType = ACTION.ACTION_NONE;
				}
			}
			
			// The end checks below read the fillAmount left by the previous frame, or set by
			// OnGUI, because the new values are computed after them.
			if(mFeverFlag == false) {
				//クリア条件用
				if(mGaugeKaikanSprite.fillAmount < mFeverBorder 
				   && mGaugeOshiokiSprite.fillAmount >= 1) {
					// Normal clear: the oshioki gauge is full while the kaikan gauge is still
					// under mFeverBorder. Game over is the mirror case.
					normalClear.SetActive(true);
					mNormalClear = true;
					mStopFlag = true;
					
					SetPinkBG();
					mComment.text = mGameItem.commentBeat;
				}
				//ゲームオーバー条件
				if(mGaugeOshiokiSprite.fillAmount < mFeverBorder 
				   && mGaugeKaikanSprite.fillAmount >= 1) {
					gameOver.SetActive(true);
					mGameOver = true;
					mStopFlag = true;
					
					SetPinkBG();
					mComment.text = mGameItem.commentGameover;
				}

				// Decay and mapping for the oshioki gauge. Real 0.4 shows 0.4*0.75/0.8 = 0.375;
				// real 0.9 shows 0.75 + 0.1*0.25/0.2 = 0.875; real 1 shows exactly 1.
				if(mKlapRealValue <= REAL_VALUE_BOADER) {
					mKlapRealValue -= mGameItem.publicEffectOshioki * BASE_KLAP_VALUE_SCALE * Time.deltaTime;
					if(mKlapRealValue < 0) {
						mKlapRealValue = 0;
					}
					mGaugeOshiokiSprite.fillAmount = mKlapRealValue * VISION_VALUE_BOADER / REAL_VALUE_BOADER;
				} else {
					mKlapRealValue -= mGameItem.publicEffectOshioki * BASE_KLAP_VALUE_SCALE * Time.deltaTime;
					mGaugeOshiokiSprite.fillAmount = VISION_VALUE_BOADER + (mKlapRealValue - REAL_VALUE_BOADER) * (1.0f - VISION_VALUE_BOADER) / (1.0f - REAL_VALUE_BOADER);
				}
				
				// The same decay and mapping for the kaikan gauge, using publicEffectKaikan as its
				// rate.
				if(mStrokeRealValue <= REAL_VALUE_BOADER) {
					mStrokeRealValue -= mGameItem.publicEffectKaikan * BASE_STROKE_VALUE_SCALE * Time.deltaTime;
					if(mStrokeRealValue < 0) {
						mStrokeRealValue = 0;
					}
					mGaugeKaikanSprite.fillAmount = mStrokeRealValue * VISION_VALUE_BOADER / REAL_VALUE_BOADER;
				} else {
					mStrokeRealValue -= mGameItem.publicEffectKaikan * BASE_STROKE_VALUE_SCALE * Time.deltaTime;
					mGaugeKaikanSprite.fillAmount = VISION_VALUE_BOADER + (mStrokeRealValue - REAL_VALUE_BOADER) * (1.0f - VISION_VALUE_BOADER) / (1.0f - REAL_VALUE_BOADER); 
				}
				// Both gauges at or above mFeverBorder end the normal phase of this item.
				if(mGaugeOshiokiSprite.fillAmount >= mFeverBorder 
				   && mGaugeKaikanSprite.fillAmount >= mFeverBorder) {
					// A continueCheck of 0 enters fever. Any other value ends this item, keeps the
					// game time and zeroes both gauges before the next Start.
					if(mGameItem.continueCheck == 0) {
						SoundManager.Instance.PlaySE(SoundManager.SE_NUM.FEVER);
						SoundManager.Instance.PlayBGM(SoundManager.BGM_NUM.GAMEFEVER, false);
						feverStart.SetActive(true);
						mFeverFlag = true;
						mFeverTime = 0;
						mTimeGauge.transform.localRotation = Quaternion.identity;
						
						SetPinkBG();
						
						// Both gauges show full during fever; the fever branch of Update does not
						// recompute them.
						mGaugeOshiokiSprite.fillAmount = 1;
						mGaugeKaikanSprite.fillAmount = 1;
						
						mKaikanTweenAlpha.enabled = true;
						mOshiokiTweenAlpha.enabled = true;
						mTimer.SetActive(false);
						mFeverTimerObject.SetActive(true);
						
						mComment.text = mGameItem.commentFeverStart;
						
						// Play stays stopped until DeletePinkBG clears mStopFlag and sets
						// mFeverPreparationFlag, which starts the fever timer.
						mStopFlag = true;
						
						if(mStageTypeNormal == KeepToNormalDetail.NORMAL) {
							mCharaImage.spriteName = string.Format("CharaImage_{0:00}_klap",this.mStageNumber);
						} else {
							mCharaImage.spriteName = string.Format("ExCharaImage_{0:00}_klap",this.mStageNumber);
						}
						
					} else {
						mKeptGameTime = mTimeManager.gameTime;
						nextStart.SetActive(true);
						mGaugeOshiokiSprite.fillAmount = 0;
						mGaugeKaikanSprite.fillAmount = 0;
						mStrokeRealValue = 0;
						mKlapRealValue = 0;
						SetPinkBG();
						mStopFlag = true;
					}
				}
												
			} else {
				//フィーバー中の処理
				if(mFeverPreparationFlag == true) {
					// With mMaxFeverTime 5, after 2.5 s the fill is 0.5 and the time gauge is
					// turned -180 degrees about z. The fever ends when the fill reaches 1.
					mFeverTime = mFeverTime + Time.deltaTime;
					mFeverTimerSprite.fillAmount = mFeverTime / mMaxFeverTime;
					mTimeGauge.transform.rotation = Quaternion.Euler(0, 0, 360 * -mFeverTimerSprite.fillAmount);
					if(mFeverTimerSprite.fillAmount >= 1) {
						mFeverFlag = false;
						feverEnd.SetActive(true);
						
						SetPinkBG();
						
						mStopFlag = true;
						mFeverPreparationFlag = false;
						mComment.text = mGameItem.commentFeverBeat;
					}
				}
			}
		}
   	}

	/// <summary>
	/// Shows the overlay tinted pink at 0.4 alpha. It does not touch mStopFlag; callers set that
	/// themselves.
	/// </summary>
	void SetPinkBG(){
		mCommonBG.SetActive(true);
		mCommonBGSprite.color = new Color(1.0f,0.6f,1.0f,0.4f);
	}

	/// <summary>
	/// Hides the overlay, resumes play and arms the fever timer. The arming only takes effect while
	/// mFeverFlag is true.
	/// </summary>
	void DeletePinkBG(){
		mCommonBG.SetActive(false);
		mStopFlag = false;
		mFeverPreparationFlag = true;
	}

	void SetKaikanComment(){
		// Random.Range with ints excludes the upper bound, giving 0 to 2, so commentStroke needs
		// at least three entries.
		int commentPattern = UnityEngine.Random.Range(0, 3);
		mComment.text = mGameItem.commentStroke[commentPattern];
	}

	void SetOshiokiComment() {
		// Same pick as SetKaikanComment but from commentKlap.
		int commentPattern = UnityEngine.Random.Range(0, 3);
		mComment.text = mGameItem.commentKlap[commentPattern];
	}

	void SetCommentFeverTime() {
		mComment.text = mGameItem.commentFeverTime;
	}

	/// <summary>
	/// Shows the main image in place of the play area and turns the top camera off.
	/// </summary>
	void SetCharaImageOn() {
		mMainImage.SetActive(true);
		mPlayAreaSprite.SetActive(false);
		TopCamera.enabled = false;
	}

	/// <summary>
	/// A klap tap raises both hidden values by the item's values times the stage's klap effects,
	/// with ±1% jitter. For example, itemKlapValue 20 with stageEffectKlapOshioki 1.5 adds
	/// 0.01*20*1.5 = 0.3 to mKlapRealValue. It does not check mStopFlag.
	/// </summary>
	void SetKlapGauge(){
		SoundManager.Instance.PlaySE((SoundManager.SE_NUM)mSEKlapNumber);
			
		mKlapRealValue += BASE_KLAP_VALUE_SCALE * itemKlapAsset.item[mKlapNumber - 1].itemKlapValue * mGameItem.stageEffectKlapOshioki * UnityEngine.Random.Range(0.99f, 1.01f);
		mStrokeRealValue += BASE_STROKE_VALUE_SCALE * itemKlapAsset.item[mKlapNumber - 1].itemStrokeValue * mGameItem.stageEffectKlapKaikan * UnityEngine.Random.Range(0.99f, 1.01f);
		if(mFeverFlag) {
			GameObject keepInstance = (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToNormalDetail"));
			keepInstance.GetComponent<KeepToNormalDetail>().feverKlapCount++;
			Destroy(keepInstance);
		}
		
		int commentPattern = UnityEngine.Random.Range(0, 3);
		mComment.text = mGameItem.commentKlap[commentPattern];

		// The z values order the sprites: the tapped panel at -4 and -5, both black backgrounds at
		// -3, and the other panel at -1 and -2.
		Vector3 tempVector;
		tempVector = mKlapPanelBackSprite.transform.localPosition;
		tempVector.z = -4;
		mKlapPanelBackSprite.transform.localPosition = tempVector;

		tempVector = mKlapItemSprite.transform.localPosition;
		tempVector.z = -5;
		mKlapItemSprite.transform.localPosition = tempVector;

		tempVector = mStrokeItemSprite.transform.localPosition;
		tempVector.z = - 2;
		mStrokeItemSprite.transform.localPosition = tempVector;

		tempVector = mStrokePanelBackSprite.transform.localPosition;
		tempVector.z = - 1;
		mStrokePanelBackSprite.transform.localPosition = tempVector;

		mActionType = ACTION.ACTION_KLAP;

		tempVector = mKlapPanelBlackBG.transform.localPosition;
		tempVector.z = - 3;
		mKlapPanelBlackBG.transform.localPosition = tempVector;
		// Update counts this down and restores only the klap black background once it passes 0.
		mActionAfterCount = MAX_ACTION_AFTER_COUNT;
		
		tempVector = mStrokePanelBlackBG.transform.localPosition;
		tempVector.z = - 3;
		mStrokePanelBlackBG.transform.localPosition = tempVector;

		// Reset before Play, so each tap restarts the scale tween from its start even if the last
		// one is still running.
		mKlapItemScale.Reset();
		mKlapItemScale.Play(true);

		mKlapPanelBackScale.Reset();
		mKlapPanelBackScale.Play(true);

		mKlapPanelGlayScale.Reset();
		mKlapPanelGlayScale.Play(true);
		
		// Shows the character's klap pose for this stage, e.g. CharaImage_07_klap.
		if(mStageTypeNormal == KeepToNormalDetail.NORMAL) {
			mCharaImage.spriteName = string.Format("CharaImage_{0:00}_klap",this.mStageNumber);
		} else {
			mCharaImage.spriteName = string.Format("ExCharaImage_{0:00}_klap",this.mStageNumber);
		}
	}

	/// <summary>
	/// Mirror of SetKlapGauge, using the stroke item's values and the stage's stroke effects, with
	/// no fever count.
	/// </summary>
	void SetStrokeGauge(){
		SoundManager.Instance.PlaySE((SoundManager.SE_NUM)mSEStrokeNumber);
		
		mKlapRealValue += BASE_KLAP_VALUE_SCALE * itemStrokeAsset.item[mStrokeNumber - 1].itemKlapValue * mGameItem.stageEffectStrokeOshioki * UnityEngine.Random.Range(0.99f, 1.01f);
		mStrokeRealValue += BASE_STROKE_VALUE_SCALE * itemStrokeAsset.item[mStrokeNumber - 1].itemStrokeValue * mGameItem.stageEffectStrokeKaikan * UnityEngine.Random.Range(0.99f, 1.01f);
		
		int commentPattern = UnityEngine.Random.Range(0, 3);
		mComment.text = mGameItem.commentStroke[commentPattern];
		
		// The z order is swapped so that the stroke panel sits at -4 and -5 and the klap panel at
		// -1 and -2.
		Vector3 tempVector;
		tempVector = mKlapPanelBackSprite.transform.localPosition;
		tempVector.z = -1;
		mKlapPanelBackSprite.transform.localPosition = tempVector;
		
		tempVector = mKlapItemSprite.transform.localPosition;
		tempVector.z = - 2;
		mKlapItemSprite.transform.localPosition = tempVector;
		
		tempVector = mStrokeItemSprite.transform.localPosition;
		tempVector.z = - 5;
		mStrokeItemSprite.transform.localPosition = tempVector;
		
		tempVector = mStrokePanelBackSprite.transform.localPosition;
		tempVector.z = - 4;
		mStrokePanelBackSprite.transform.localPosition = tempVector;
		
		mActionType = ACTION.ACTION_STROKE;
		
		tempVector = mStrokePanelBlackBG.transform.localPosition;
		tempVector.z = - 3;
		mStrokePanelBlackBG.transform.localPosition = tempVector;
		mActionAfterCount = MAX_ACTION_AFTER_COUNT;
		
		tempVector = mKlapPanelBlackBG.transform.localPosition;
		tempVector.z = - 3;
		mKlapPanelBlackBG.transform.localPosition = tempVector;
		
		mStrokeItemScale.Reset();
		mStrokeItemScale.Play(true);
		
		mStrokePanelBackScale.Reset();
		mStrokePanelBackScale.Play(true);
		
		mStrokePanelGlayScale.Reset();
		mStrokePanelGlayScale.Play(true);
		
		if(mStageTypeNormal == KeepToNormalDetail.NORMAL) {
			mCharaImage.spriteName = string.Format("CharaImage_{0:00}_stroke",this.mStageNumber);
		} else {
			mCharaImage.spriteName = string.Format("ExCharaImage_{0:00}_stroke",this.mStageNumber);
		}
	}

	/// <summary>
	/// Shows the start cut-in and the overlay, restarts its two position tweens, clears the fever
	/// timer flag and makes both gauges fully opaque again.
	/// </summary>
	void GameStartCutin(){
		gameStart.SetActive(true);
		InitTweenPosition(gameStart);
		mCommonBG.SetActive(true);
		mFeverPreparationFlag = false;
		mGaugeOshiokiSprite.alpha = 1;
		mGaugeKaikanSprite.alpha = 1;	
	}

	/// <summary>
	/// First half of the next-item cut-in: brings back the main image and blur camera and hides the
	/// play area.
	/// </summary>
	private void CutInNextStart1() {
		mMainImage.SetActive(true);
		BlurCamera.enabled = true;
		mPlayAreaSprite.SetActive(false);
	}
	
	/// <summary>
	/// Second half: fades the target in again and reruns Start, which loads the next item because
	/// mStartCount was already incremented.
	/// </summary>
	private void CutInNextStart2() {
		mTarget.SetActive(true);
		mTargetAlpha.Reset();
		mTargetAlpha.enabled = true;
		Start();
	}
		
	/// <summary>
	/// Requires at least two TweenPosition components in the object or its children; only the first
	/// two are reset and enabled.
	/// </summary>
	void InitTweenPosition(GameObject objectTweenPositon) {
		TweenPosition[] tweenPosition = objectTweenPositon.GetComponentsInChildren<TweenPosition>();
		tweenPosition[0].Reset();
		tweenPosition[1].Reset();
		tweenPosition[0].enabled = true;
		tweenPosition[1].enabled = true;
	}

	/// <summary>
	/// Reloads the tutorial scene from the tutorial end popup.
	/// </summary>
	void OnClickTutorialRestart() {
		SceneLoader.instance.SendMessage("SwitchScene", "Tutorial");
		mTutorialEndPopup.SetActive(false);
	}

	/// <summary>
	/// Storing 1 in EXISTS_TUTORIAL makes later Start calls use normal or extra stages instead of
	/// the tutorial.
	/// </summary>
	void OnClickGoDownload() {
		SceneLoader.instance.SendMessage("SwitchScene", "Downloader");
		mTutorialEndPopup.SetActive(false);
		SoundManager.Instance.StopFadeOutBGM(1f);
		PlayerPrefs.SetInt("EXISTS_TUTORIAL", 1);
	}
	
	/// <summary>
	/// Last tapped panel, used by Update to time and undo the tap highlight.
	/// </summary>
	enum ACTION
	{
		ACTION_NONE = 0,
		ACTION_KLAP,
		ACTION_STROKE,
	};

	/// <summary>
	/// Debug-build buttons that force the end conditions on the next Update. A real value of 1 maps
	/// to a fillAmount of 1 before decay.
	/// </summary>
	void OnGUI() {
		if(Debug.isDebugBuild) {
			if(GUILayout.Button("Fever", GUILayout.Width(100), GUILayout.Height(50))) {
				mGaugeOshiokiSprite.fillAmount = 1;
				mGaugeKaikanSprite.fillAmount = 1;
				mKlapRealValue = 1;
				mStrokeRealValue = 1;
			}
			if(GUILayout.Button("NormalClear", GUILayout.Width(100), GUILayout.Height(50))) {
				mGaugeOshiokiSprite.fillAmount = 1;
				mKlapRealValue = 1;
			}
			if(GUILayout.Button("Failure", GUILayout.Height(50))) {
				mGaugeKaikanSprite.fillAmount = 1;
				mStrokeRealValue = 1;
			}
		}
	}
}
