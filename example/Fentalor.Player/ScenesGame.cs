// Host: the builders of Game and Result, in place of Unity's scene files. The cut-ins' animation
// events are cues (Build.Cue); the klap and stroke panels are buttons, as the scene's were.
using UnityEngine;

namespace Fentalor.Host
{
	public static partial class Scenes
	{
		static partial void RegisterGame()
		{
			EngineHost.RegisterScene("Game", Game);
			EngineHost.RegisterScene("Result", Result);
		}

		// ゲーム: ゲージ、タイマー、叩き・なでパネル、カットイン、ポップアップ、揺れる絵
		static void Game()
		{
			GameObject manager = Build.Obj("GameManager");
			GameObject panel = Build.Obj("UI Root (2D)/GUIPanel");

			// 揺れる絵 (カットインの SetPlayArea で表示)
			GameObject picture = PlayArea("Game");
			Build.Add<UIPolyhedronSprite>(picture, "mWidthSegment", 4, "mHeightSegment", 4);
			picture.SetActive(false);

			GameObject bg = Build.Sprite("BG", panel, "BG").gameObject;
			Build.Add<GameAlphaBG>(bg);
			GameObject mainImage = Build.Sprite("MainImage", panel).gameObject;
			UISprite chara = Build.Sprite("CharaImage", panel);
			UILabel comment = Build.Label("Comment", panel);

			// ターゲット: 表示されてからスタートのカットインへ
			GameObject target = Build.Sprite("Target", panel, "Target").gameObject;
			TweenAlpha targetAlpha = Build.Tween<TweenAlpha>(target, 0.5f, 1f, 0f);
			Build.Cue(target, 0.5f, manager, "GameStartCutin");

			// タイマー、時計の針、経過時間、フィーバーのタイマー
			GameObject hand = Build.Obj("Timer/Hand", panel);
			UISprite timerSprite = Build.Sprite("Timer", panel, "Timer");
			timerSprite.fillAmount = 0f;
			GameObject timer = timerSprite.gameObject;
			GameObject timeManager = Build.Sprite("TimeManager", panel).gameObject;
			Build.Add<TimeManager>(timeManager, "gameManager", manager);
			GameObject fever = Build.Hidden("FeverTimer", panel);
			Build.Sprite("FeverTimer", panel, "FeverTimer").fillAmount = 0f;
			Build.Add<FeverTimer>(fever);
			Build.Add<GameFeverPPLavel>(Build.Label("FeverPP", fever, "+10P").gameObject);

			GameObject kaikan = Gauge<GaugeKaikan>("GaugeKaikan", panel, manager);
			GameObject oshioki = Gauge<GaugeOshioki>("GaugeOshioki", panel, manager);

			// 叩き (klap) となで (stroke) のパネル: TopCamera が映す (切れているとタップが届かない)
			Camera topCamera = Build.Add<Camera>(Build.Obj("UI Root (2D)/TopCamera"));
			GameObject items = Build.Obj("ItemSelect", topCamera.gameObject);
			Build.Add<ItemPanelSelect>(items);
			GameObject klap = Build.Button("Klap", items, manager, "SetKlapGauge");
			GameObject stroke = Build.Button("Stroke", items, manager, "SetStrokeGauge");

			// カットイン: アニメーションイベントの代わりのキュー
			GameObject cutIn = Build.Obj("CutIn", panel);
			GameObject gameStart = Build.Hidden("GameStart", cutIn);
			Build.Tween<TweenPosition>(Build.Sprite("GameStart/Top", cutIn, "GameStart_1").gameObject, 0.5f, new Vector3(-640f, 0f, 0f), Vector3.zero, false);
			Build.Tween<TweenPosition>(Build.Sprite("GameStart/Bottom", cutIn, "GameStart_2").gameObject, 0.5f, new Vector3(640f, 0f, 0f), Vector3.zero, false);
			Build.Cue(gameStart, 0.5f, manager, "SetPlayArea");
			Build.Cue(gameStart, 1f, manager, "TimerOn");
			GameObject normalClear = CutIn("NormalClear", cutIn, 0.5f, manager, "NormalClear");
			GameObject gameOver = CutIn("GameOver", cutIn, 0.5f, manager, "GameOver");
			GameObject timeUp = CutIn("TimeUp", cutIn, 0.5f, manager, "TimeOver");
			GameObject feverStart = CutIn("FeverStart", cutIn, 1f, manager, "DeletePinkBG");
			Build.Cue(feverStart, 1f, manager, "SetCommentFeverTime");
			GameObject feverEnd = CutIn("FeverEnd", cutIn, 0.5f, manager, "SetCharaImageOn");
			Build.Cue(feverEnd, 1f, manager, "PerfectClear");
			GameObject nextStart = CutIn("NextStart", cutIn, 0.5f, manager, "CutInNextStart1");
			Build.Cue(nextStart, 1f, manager, "CutInNextStart2");
			Build.Cue(nextStart, 1.5f, manager, "GameStartCutin");

			// ポーズ、チュートリアル、チュートリアル終了のポップアップ
			GameObject pause = Build.Button("Pause", panel, manager, "PushRestartButton");
			GameObject pausePopUp = Build.Hidden("PausePopUp", panel);
			Build.Tween<TweenScale>(pausePopUp, 0.2f, new Vector3(0.8f, 0.8f, 1f), Vector3.one, false);
			Build.Button("Resume", pausePopUp, manager, "PushPauseButton");
			Build.Button("StageSelect", pausePopUp, manager, "SetStageSelect");
			Build.Button("Tutorial", panel, manager, "PushTutorial");
			GameObject tutorialPopUp = Build.Hidden("TutorialPopUp", panel);
			Build.Button("Close", tutorialPopUp, manager, "PushTutorialCancel");
			GameObject tutorialEnd = Build.Hidden("TutorialEndPopup", panel);
			Build.Button("Restart", tutorialEnd, manager, "OnClickTutorialRestart");
			Build.Button("Download", tutorialEnd, manager, "OnClickGoDownload");

			Build.Add<GameTimer>(timer, "timeUpCutin", timeUp, "timeManager", timeManager, "gameManager", manager, "mTimeGauge", hand, "gameMaxTime", 20f);
			Build.Add<GameManager>(manager, "mPlayAreaSprite", picture, "mTimer", timer, "gaugeKaikan", kaikan, "gaugeOshioki", oshioki,
				"normalClear", normalClear, "gameStart", gameStart, "nextStart", nextStart, "gameOver", gameOver, "feverStart", feverStart, "feverEnd", feverEnd,
				"mCommonBG", bg, "mPausePopUp", pausePopUp, "mTutorialPopUp", tutorialPopUp, "mFeverTimerObject", fever, "mTimeManagerObject", timeManager,
				"mMainImage", mainImage, "mCharaImage", chara, "mComment", comment,
				"mKlapItemSprite", Build.Sprite("Item", klap), "mKlapPanelBackSprite", Build.Sprite("Back", klap),
				"mStrokeItemSprite", Build.Sprite("Item", stroke), "mStrokePanelBackSprite", Build.Sprite("Back", stroke),
				"BlurCamera", Build.Add<Camera>(Build.Obj("BlurCamera")), "TopCamera", topCamera,
				"mTarget", target, "mTargetAlpha", targetAlpha, "mTimeGauge", hand,
				"mKlapPanelBlackBG", Build.Obj("BlackBG", klap), "mStrokePanelBlackBG", Build.Obj("BlackBG", stroke),
				"mKlapItemScale", Bounce(Build.Obj("Item", klap)), "mStrokeItemScale", Bounce(Build.Obj("Item", stroke)),
				"mKlapPanelBackScale", Bounce(Build.Obj("Back", klap)), "mStrokePanelBackScale", Bounce(Build.Obj("Back", stroke)),
				"mKlapPanelGlayScale", Bounce(Build.Sprite("Glay", klap).gameObject), "mStrokePanelGlayScale", Bounce(Build.Sprite("Glay", stroke).gameObject),
				"mTutorialEndPopup", tutorialEnd, "mPause", pause, "mFeverBorder", 0.75f, "mMaxFeverTime", 5f);
		}

		static GameObject Gauge<T>(string name, GameObject panel, GameObject manager) where T : Component
		{
			UISprite sprite = Build.Sprite(name, panel, name);
			sprite.fillAmount = 0f;
			GameObject gauge = sprite.gameObject;
			Build.Tween<TweenAlpha>(gauge, 0.5f, 1f, 0.3f, false);
			Build.Add<T>(gauge, "gameManager", manager);
			return gauge;
		}

		// 隠れたカットイン: 表示されて delay 秒でアニメーションイベントを送る
		static GameObject CutIn(string name, GameObject parent, float delay, GameObject manager, string message)
		{
			GameObject go = Build.Hidden(name, parent);
			Build.Sprite(name, parent, name);
			Build.Cue(go, delay, manager, message);
			return go;
		}

		// リザルト: 失敗・成功の表示、ポイントと従順度、チュートリアル、ボタン
		static void Result()
		{
			GameObject manager = Build.Obj("ResultManager");
			GameObject panel = Build.Obj("UI Root (2D)/GUIPanel");
			GameObject labelFaile = Build.Hidden("LabelFaile", panel);
			Build.Label("Comment", labelFaile);
			Build.Label("Name", labelFaile);
			GameObject labelSuccess = Build.Hidden("LabelSuccess", panel);
			foreach (string name in new[] { "OldProgress", "NewProgress", "GetPP", "FeverPP", "TotalPP", "Result", "Name" }) Build.Label(name, labelSuccess);
			GameObject progress = Build.Obj("Progress", labelSuccess);
			for (int i = 1; i <= 3; i++) Build.Sprite("Sprite" + i, progress);
			Build.Add<InterfaceResultProgress>(progress);
			Build.Add<ResultManager>(manager, "mGuiFaile", ResultButtons("GuiFaile", panel, manager), "mGuiSuccess", ResultButtons("GuiSuccess", panel, manager),
				"mStaticFaile", Build.Hidden("StaticFaile", panel), "mStaticSuccess", Build.Hidden("StaticSuccess", panel),
				"mTutorial", Build.Hidden("Tutorial", panel), "mLabelSuccess", labelSuccess, "mLabelFaile", labelFaile,
				"mClearFaceIcon", Build.Sprite("StaticSuccess/Face", panel), "mNoClearFaceIcon", Build.Sprite("StaticFaile/Face", panel),
				"mFlame", Build.Sprite("Flame", labelSuccess, "Flame"));
			Build.Sprite("Tutorial", panel, "ResultTutorial");
		}

		static GameObject ResultButtons(string name, GameObject panel, GameObject manager)
		{
			GameObject gui = Build.Hidden(name, panel);
			Build.Button("Retry", gui, manager, "SetRetry");
			Build.Button("Shop", gui, manager, "SetShop");
			Build.Button("StageSelect", gui, manager, "SetStageSelect");
			return gui;
		}
	}
}
