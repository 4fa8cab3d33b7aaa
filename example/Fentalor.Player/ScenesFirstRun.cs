// Host: the first run's scene builders (Tutorial, TutorialGame, Downloader), in place of Unity's
// scene files. Each makes only what the scripts look up or bind, with the values the Inspector would have set.
using UnityEngine;

namespace Fentalor.Host
{
	public static partial class Scenes
	{
		static partial void RegisterFirstRun()
		{
			EngineHost.RegisterScene("Tutorial", Tutorial);
			EngineHost.RegisterScene("TutorialGame", TutorialGame);
			EngineHost.RegisterScene("Downloader", Downloader);
		}

		// チュートリアルの説明: タップでページ送り
		static void Tutorial()
		{
			GameObject manager = Build.Obj("DebugTutorial");
			GameObject panel = Build.Obj("UI Root (2D)/GUIPanel");
			GameObject explanation = Build.Button("Explanation", panel, manager, "ChangeExplanation");
			Build.Sprite("Explanation", panel, "Tutorial_01_Game01");
			Build.Add<Explanation>(explanation);
			Build.Add<DebugTutorial>(manager, "mSceneManager", GameObject.Find("SceneManager"), "mExplanation", explanation,
				"mCountSprite", Build.Sprite("Count", panel, "page1"));
		}

		// チュートリアルのゲーム: 最初のタップで説明を消して絵を出す
		static void TutorialGame()
		{
			GameObject manager = Build.Obj("TutorialGameManager");
			GameObject panel = Build.Obj("UI Root (2D)/GUIPanel");
			UISprite oshioki = Build.Sprite("GaugeOshioki", panel, "GaugeOshioki");
			oshioki.fillAmount = 0f;
			Build.Add<TutorialGaugeOshioki>(oshioki.gameObject, "gameManager", manager, "oshiokiMinus", 0.0005f);
			UISprite kaikan = Build.Sprite("GaugeKaikan", panel, "GaugeKaikan");
			kaikan.fillAmount = 0f;
			Build.Add<TutorialGaugeKaikan>(kaikan.gameObject, "gameManager", manager, "kaikanMinus", 0.0005f);

			// 叩く・なでるのパネル: 使った方が手前に出て弾む
			GameObject klap = Build.Obj("KlapPanel", panel);
			GameObject stroke = Build.Obj("StrokePanel", panel);
			UISprite klapItem = Build.Sprite("Item", klap, "KlapItem");
			UISprite klapBack = Build.Sprite("Back", klap, "PanelBack");
			UISprite strokeItem = Build.Sprite("Item", stroke, "StrokeItem");
			UISprite strokeBack = Build.Sprite("Back", stroke, "PanelBack");
			GameObject klapBlack = Build.Sprite("BlackBG", klap, "PanelBlack").gameObject;
			GameObject strokeBlack = Build.Sprite("BlackBG", stroke, "PanelBlack").gameObject;
			GameObject klapGlay = Build.Sprite("Glay", klap, "PanelGlay").gameObject;
			GameObject strokeGlay = Build.Sprite("Glay", stroke, "PanelGlay").gameObject;

			GameObject bg = Build.Sprite("AlphaBG", panel, "AlphaBG").gameObject;
			Build.Add<GameAlphaBG>(bg);
			GameObject tutorial = Build.Sprite("Tutorial", panel, "Tutorial_00_Start").gameObject;
			GameObject pause = Build.Button("Pause", panel, manager, "PushPauseButton");
			Build.Sprite("Pause", panel, "Pause");
			pause.SetActive(false);
			GameObject popUp = Build.Hidden("PausePopUp", panel);
			Build.Tween<TweenScale>(popUp, 0.2f, new Vector3(0.5f, 0.5f, 1f), Vector3.one, false);
			Build.Button("Resume", popUp, manager, "PushPauseButton");
			Build.Button("Download", popUp, manager, "SetDownloader");

			GameObject picture = PlayArea("TutorialSpringGridVertex");
			Build.Add<TutorialSpringGridVertex>(picture, "mGameCamera", GameObject.Find("Camera").GetComponent<Camera>(), "mPlayArea", GameObject.Find("PlayArea"),
				"gameManager", manager, "gaugeKaikan", kaikan.gameObject, "gaugeOshioki", oshioki.gameObject,
				"mMaxTouchFlagTime", 0.5f, "mOshiokiAddGauge", 0.1f, "mKaikanAddGauge", 0.1f, "mStrokeAddForceX", 0.01f, "mStrokeAddForceY", 0.01f);
			picture.SetActive(false);

			Build.Add<TutorialGameManager>(manager, "mPlayAreaSprite", picture, "gaugeKaikan", kaikan.gameObject, "gaugeOshioki", oshioki.gameObject,
				"mCommonBG", bg, "mPausePopUp", popUp, "mTutorial", tutorial, "mPuaseBottunOff", pause,
				"mComment", Build.Label("Comment", panel), "mCharaImage", Build.Sprite("Chara", panel, "CharaImage_00_default"),
				"mKlapItemSprite", klapItem, "mStrokeItemSprite", strokeItem, "mKlapPanelBackSprite", klapBack, "mStrokePanelBackSprite", strokeBack,
				"mKlapPanelBlackBG", klapBlack, "mStrokePanelBlackBG", strokeBlack,
				"mKlapItemScale", Bounce(klapItem.gameObject), "mStrokeItemScale", Bounce(strokeItem.gameObject),
				"mKlapPanelBackScale", Bounce(klapBack.gameObject), "mStrokePanelBackScale", Bounce(strokeBack.gameObject),
				"mKlapPanelGlayScale", Bounce(klapGlay), "mStrokePanelGlayScale", Bounce(strokeGlay));
		}

		static TweenScale Bounce(GameObject go)
		{
			return Build.Tween<TweenScale>(go, 0.3f, new Vector3(1.2f, 1.2f, 1f), Vector3.one, false);
		}

		// リソースのダウンロード: 件数と進み具合、失敗したらリトライのポップアップ
		static void Downloader()
		{
			GameObject manager = Build.Obj("DownloaderManager");
			GameObject panel = Build.Obj("UI Root (2D)/DownloaderPanel");
			GameObject popUp = Build.Hidden("PopUp", panel);
			Build.Add<DownloaderManager>(manager, "mPopup", popUp);
			Build.Add<InterfaceDownloader>(panel, "mDownloaderManager", manager, "mPopup", popUp);
			Build.Button("Retry", popUp, panel, "OnClickRetry");
			Build.Add<InterfaceDownloaderNowDownloadNum>(Build.Label("RightContainer/DownloadingLabelNum", panel).gameObject, "mDownloaderManager", manager);
			Build.Add<InterfaceDownloaderTotalDownloadNum>(Build.Label("LeftContainer/DownloaderLabelNum", panel).gameObject, "mDownloaderManager", manager);
			UISprite progress = Build.Sprite("Progress", panel, "Progress");
			progress.fillAmount = 0f;
			Build.Add<InterfaceDownloaderProgress>(progress.gameObject, "mDownloaderManager", manager);
		}
	}
}
