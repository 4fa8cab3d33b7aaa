// Host: the scene builders, in place of Unity's scene files. Each makes only what the scripts look
// up or bind, with the values the Inspector would have set.
using System.Collections.Generic;
using UnityEngine;

namespace Fentalor.Host
{
	public static partial class Scenes
	{
		public static void Register()
		{
			EngineHost.RegisterScene("Logo", Logo);
			EngineHost.RegisterScene("Attention", () => { });
			EngineHost.RegisterScene("Prologue", Prologue);
			EngineHost.RegisterScene("Title", Title);
			EngineHost.RegisterScene("MainMenu", MainMenu);
			RegisterFirstRun();
			RegisterMenu();
			RegisterGame();
			RegisterItemAlbum();
			RegisterShop();
			RegisterOptions();
		}

		static partial void RegisterFirstRun();
		static partial void RegisterMenu();
		static partial void RegisterGame();
		static partial void RegisterItemAlbum();
		static partial void RegisterShop();
		static partial void RegisterOptions();

		// 最初のシーンにあって消えないもの
		public static void Persistent()
		{
			GameObject manager = Build.Obj("SceneManager");
			Build.Add<SceneLoader>(manager);
			Build.Add<SceneCache>(manager);
			Object.DontDestroyOnLoad(manager);

			GameObject sound = Build.Obj("SoundManager");
			sound.tag = "SoundManager";
			Build.Add<SoundManager>(sound, "BGM", Clips(typeof(SoundManager.BGM_NUM), 60f), "SE", Clips(typeof(SoundManager.SE_NUM), 0.5f));

			Build.Add<GoogleIABEventListener>(Build.Obj("GoogleIABEventListener"));
			Build.Add<StoreKitEventListener>(Build.Obj("StoreKitEventListener"));
		}

		static AudioClip[] Clips(System.Type names, float length)
		{
			List<AudioClip> clips = new List<AudioClip>();
			foreach (string name in System.Enum.GetNames(names)) clips.Add(new AudioClip { name = name, length = length });
			return clips.ToArray();
		}

		static void Logo()
		{
			GameObject logo = Build.Obj("UI Root (2D)/Logo");
			Build.Add<LogoBrivolio>(logo);
			Build.Add<UISprite>(logo).alpha = 0f;
			Build.Tween<TweenAlpha>(logo, 3f, 0f, 1f);
			Build.Add<LogoManager>(Build.Obj("LogoManager"), "mLogoObject", logo);
		}

		static void Prologue()
		{
			GameObject panel = Build.Obj("UI Root (2D)/GUIPanel");
			GameObject char1 = Build.Sprite("Chara1", panel).gameObject;
			Build.Tween<TweenAlpha>(char1, 1f, 0f, 1f, false);
			GameObject char2 = Build.Sprite("Chara2", panel).gameObject;
			Build.Tween<TweenAlpha>(char2, 1f, 1f, 0f, false);
			UILabel message = Build.Label("Message/Label", panel);
			GameObject name = Build.Sprite("Message/Name", panel).gameObject;
			name.SetActive(false);
			Build.Add<PrologueManager>(Build.Obj("PrologueManager"), "mChar1", char1, "mChar2", char2, "mMessageLabel", message, "mMessageName", name,
				"mAutoTimeMax", 0.05f, "mRestartTimeMax", 1.5f, "mSceneTimeMax", 1f);
		}

		static void Title()
		{
			GameObject manager = Build.Obj("TitleManager");
			GameObject panel = Build.Obj("UI Root (2D)/GUIPanel");
			GameObject invitation = Build.Button("Invitation", panel, manager, "OnClickButton");
			Build.Sprite("Invitation", panel, "Invitation");
			Build.Add<TitleManager>(manager, "mInvitation", invitation);

			GameObject input = Build.Obj("InputTitle");
			Build.Add<InputTitle>(input, "mSceneManager", GameObject.Find("SceneManager"), "ObjectTitleManager", manager);
			GameObject start = Build.Button("Start", panel, input, "OnClickStart");
			Build.Sprite("Start", panel, "StartOff");
			GameObject startOn = Build.Hidden("On", start);
			Build.Sprite("On", start, "StartOn");
			Build.Add<TitleButtonOn>(startOn);
			Build.Add<TitleButtonOff>(start, "mTitleButtonOn", startOn);

			PlayArea("TitleSpringGridVertex");
			Build.Add<TitleSpringGridVertex>(GameObject.Find("PlayArea/Picture"), "mGameCamera", GameObject.Find("Camera").GetComponent<Camera>(),
				"mPlayArea", GameObject.Find("PlayArea"), "mMaxTouchFlagTime", 0.5f, "mStrokeAddForceX", 0.01f, "mStrokeAddForceY", 0.01f);
		}

		// メインメニュー: フッターのボタン、ポイント、ブラインドとポップアップ (サブシーンはその上に追加で読み込む)
		static void MainMenu()
		{
			GameObject manager = Build.Obj("MenuManager");
			GameObject panel = Build.Obj("UI Root (2D)/GUIPanel");
			GameObject footer = Build.Obj("Footer", panel);
			Build.Add<MenuManager>(manager, "mFooterSprite", Build.Sprite("Footer", panel, "Footer"));
			Build.Add<InterfaceMenus>(footer, "mMenuManager", manager);
			FooterButton<InterfaceMenusButtonStage>(footer, "Stage", manager);
			FooterButton<InterfaceMenusButtonEquip>(footer, "Equip", manager);
			FooterButton<InterfaceMenusButtonAlbum>(footer, "Album", manager);
			FooterButton<InterfaceMenusButtonShop>(footer, "Shop", manager);
			FooterButton<InterfaceMenusButtonOption>(footer, "Option", manager);

			GameObject point = Build.Obj("Header/Point", panel);
			for (int i = 1; i <= 6; i++) Build.Sprite("Sprite" + i, point, "0");
			Build.Add<InterfaceMenusPoint>(point);

			GameObject blind = Build.Obj("Blind", panel);
			Build.Add<UILabel>(Build.Obj("LabelConnectingDot", blind));
			Build.Add<MenusPanelBlindDotManager>(GameObject.Find("LabelConnectingDot"));
			Build.Add<MenusPanelBlindManager>(blind, "mSprite", Build.Sprite("Sprite", blind, "Blind").gameObject,
				"mLabelConnecting", Build.Label("LabelConnecting", blind, "通信中").gameObject, "mLabelConnectingDot", GameObject.Find("LabelConnectingDot"));
			GameObject popUp = Build.Obj("PopUp", panel);
			Build.Add<MenusPanelPopUpManager>(popUp, "mBlindManager", blind, "mSpriteBg", Build.Sprite("SpriteBg", popUp, "PopUpBg").gameObject,
				"mSpriteButton", Build.Button("SpriteButton", popUp, popUp, "OnClickCancel"), "mSpriteText", Build.Label("SpriteText", popUp, "通信に失敗しました").gameObject);
		}

		static void FooterButton<T>(GameObject footer, string name, GameObject manager) where T : Component
		{
			GameObject button = Build.Button(name, footer, footer, "OnClick" + name);
			Build.Sprite("Sprite", button);
			Build.Add<T>(button, "mMenuManager", manager);
		}

		// 揺れる絵: 画面の中心の "PlayArea" (タッチの基準) と、その下の 4x4 のグリッドの "Picture" (400 点四方)
		public static GameObject PlayArea(string name)
		{
			Build.Add<Camera>(Build.Obj("Camera"));
			GameObject area = Build.Obj("PlayArea");
			area.transform.localPosition = new Vector3(320f, 480f, 0f);
			return Build.Grid("Picture", area, 4, 400f);
		}
	}
}
