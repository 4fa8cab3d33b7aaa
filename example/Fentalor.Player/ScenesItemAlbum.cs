// Host: the builders of MainMenu's item and album sub scenes (Item, Klap, Stroke, Album), in place of
// their Unity scene files. Each makes one root named like the sub scene, with only what the scripts
// look up or bind; prefabs are objects outside the scene.
using UnityEngine;

namespace Fentalor.Host
{
	public static partial class Scenes
	{
		static partial void RegisterItemAlbum()
		{
			EngineHost.RegisterScene("Item", Item);
			EngineHost.RegisterScene("Klap", () => ItemList<MenusEquipKlapManager, InterfaceMenusEquipKlap>("Klap", "mPrefabKlapItem", "OnClickKlapItem", "Stroke"));
			EngineHost.RegisterScene("Stroke", () => ItemList<MenusEquipStrokeManager, InterfaceMenusEquipStroke>("Stroke", "mPrefabStrokeItem", "OnClickStrokeItem", "Klap"));
			EngineHost.RegisterScene("Album", Album);
		}

		// アイテム 1 つ (名前はアイテム ID になる): アイコン (幅 100) と背景
		static GameObject ItemIcon(string name, string functionName)
		{
			return EngineHost.MakeAsset(() =>
			{
				GameObject item = new GameObject(name);
				Build.Add<UIButtonMessage>(item, "functionName", functionName);
				Build.Sprite("ItemBG", item).transform.localScale = new Vector3(100f, 100f, 1f);
				Build.Sprite("Sprite", item).transform.localScale = new Vector3(100f, 100f, 1f);
				return item;
			});
		}

		// 名前と説明のラベル、選んだアイテムの大きな絵
		static GameObject ItemLabels(GameObject root, out GameObject selected)
		{
			GameObject labels = Build.Obj("LabelPanel", root);
			Build.Label("LabelName", labels);
			Build.Label("LabelComment", labels);
			selected = Build.Sprite("SelectedItem", root).gameObject;
			return labels;
		}

		// 横に流れるリスト: 3 つ (幅 400) 見せるクリッピング、ばね、矢印で隠れるスクロールバー
		static GameObject ScrollList<T>(GameObject root, GameObject target, float x, out UIScrollBar bar) where T : Component
		{
			GameObject panel = Build.Obj("Panel", root);
			panel.transform.localPosition = new Vector3(x, 0f, 0f);
			Build.Add<UIPanel>(panel, "clipRange", new Vector4(150f, 0f, 400f, 150f));
			Build.Add<SpringPanel>(panel, "target", new Vector3(x, 0f, 0f));
			GameObject scrollBar = Build.Obj("ScrollBar", root);
			bar = Build.Add<UIScrollBar>(scrollBar);
			Build.Add<UIDraggablePanel>(panel, "horizontalScrollBar", bar);
			GameObject left = Build.Button("LeftArrow", root, target, "OnClickLeftArrow");
			Build.Sprite("LeftArrow", root, "Arrow_Left");
			GameObject right = Build.Button("RightArrow", root, target, "OnClickRightArrow");
			Build.Sprite("RightArrow", root, "Arrow_Right");
			Build.Add<T>(scrollBar, "mRightArrow", right, "mLeftArrow", left);
			return panel;
		}

		// 道具: クラップとストロークのタブ、持っているアイテムのリスト
		static void Item()
		{
			GameObject root = Build.Obj("Item");
			GameObject manager = Build.Obj("Manager", root);
			GameObject selected;
			GameObject labels = ItemLabels(root, out selected);
			UIScrollBar bar;
			GameObject panel = ScrollList<MenusEquipScrollManager>(root, manager, 0f, out bar);
			Build.Button("TabKlap", root, manager, "OnClickKlapChange");
			Build.Button("TabStroke", root, manager, "OnClickStrokeChange");
			Build.Add<MenusEquipManager>(manager, "mClippingPanel", panel, "mLabelPanel", labels,
				"mPrefabKlapItem", ItemIcon("KlapItem", ""), "mPrefabStrokeItem", ItemIcon("StrokeItem", ""),
				"mSpriteSelectedItem", selected, "mInterface", manager, "mItemInfoKlap", Build.Sprite("TabKlap", root, "Item_Tab_Klap"),
				"mItemInfoStroke", Build.Sprite("TabStroke", root, "Item_Tab_Stroke"), "mItemIconBG", Build.Sprite("IconBG", root));
			Build.Add<InterfaceMenusEquip>(manager, "mManager", manager, "mLabelPanel", labels, "mSpriteSelectedItem", selected,
				"mClippingPanel", panel, "mScrollBar", bar);
		}

		// 古い道具画面 (Klap / Stroke): アイテムのリストと、もう一方への切り替え
		static void ItemList<TManager, TInterface>(string name, string prefabField, string itemFunction, string other)
			where TManager : Component where TInterface : Component
		{
			GameObject root = Build.Obj(name);
			GameObject manager = Build.Obj("Manager", root);
			GameObject selected;
			GameObject labels = ItemLabels(root, out selected);
			Build.Button("Button" + other, root, manager, "OnClickButton" + other);
			Build.Sprite("Button" + other, root, "Item_Button_" + other);
			Build.Add<TManager>(manager, "mClippingPanel", Build.Obj("Panel", root), "mLabelPanel", labels,
				prefabField, ItemIcon(name + "Item", itemFunction), "mInterface", manager, "mSpriteSelectedItem", selected);
			Build.Add<TInterface>(manager, "mLabelPanel", labels, "mSpriteSelectedItem", selected);
		}

		// アルバム: チュートリアルと全ステージのサムネイル、選んだ絵、揺れる絵のプレイエリア
		static void Album()
		{
			GameObject root = Build.Obj("Album");
			GameObject manager = Build.Obj("Manager", root);
			UIScrollBar bar;
			GameObject panel = ScrollList<MenusAlbumScrollManager>(root, manager, -150f, out bar);
			UISprite image = Build.Sprite("GalleryImage", root, "MainImage_00");
			image.atlas = (UIAtlas)Resources.Load("Atlases/Tutorial", typeof(UIAtlas));
			GameObject header1 = Build.Sprite("Header1", root, "Gallery_header1").gameObject;
			GameObject header3 = Build.Hidden("Header3", root);
			Build.Sprite("Header3", root, "Gallery_header3");
			GameObject button = Build.Button("HeaderButton", root, manager, "OnClickButton");
			Build.Sprite("HeaderButton", root, "Gallery_headerbutton_start_off");
			UIAtlas gallery = EngineHost.MakeAsset(() => new GameObject("Gallery").AddComponent<UIAtlas>());
			GameObject thumb = EngineHost.MakeAsset(() =>
			{
				GameObject item = new GameObject("AlbumImage");
				Build.Add<UIButtonMessage>(item, "functionName", "OnClickImage");
				Build.Sprite("FaceIcon", item).transform.localScale = new Vector3(100f, 100f, 1f);
				Build.Hidden("SelectOn", item);
				Build.Sprite("SelectOn", item, "Gallery_select");
				return item;
			});

			// 最初に選ばれているチュートリアルの絵: 画面の中心の "PlayArea" (タッチの基準) の下の "Picture"。有効なまま置き、Start が savedata_0 を読む (絵を選ぶとスクリプトが隠す)
			Camera camera = Build.Add<Camera>(Build.Obj("Camera", root));
			GameObject area = Build.Obj("PlayArea", root);
			area.transform.localPosition = new Vector3(320f, 480f, 0f);
			GameObject picture = Build.Grid("Picture", area, 4, 400f);
			Build.Add<UIPolyhedronSprite>(picture, "mWidthSegment", 4, "mHeightSegment", 4);
			Build.Add<AlbumSpringGridVertex>(picture, "mGameCamera", camera, "mPlayArea", area,
				"mInterfaceAlbumManager", manager, "mTouchEffect", TouchEffect("TouchEffect"), "mTouchEffectPink", TouchEffect("TouchEffectPink"),
				"mTouchEffectBlue", TouchEffect("TouchEffectBlue"), "mMaxTouchFlagTime", 0.5f, "mStrokeAddForceX", 0.01f, "mStrokeAddForceY", 0.01f);

			Build.Add<MenusAlbumManager>(manager, "mClippingPanel", panel, "mPrefabAlbumImage", thumb, "mInterface", manager,
				"mAlbumImage", image.gameObject, "mAlbumAtlas", gallery, "mPlayArea", picture);
			Build.Add<InterfaceMenusAlbum>(manager, "mAlbumAtlas", gallery, "mSpriteGalleryImage", image.gameObject, "mSpriteHeader1", header1,
				"mSpriteHeader3", header3, "mSpriteHeaderButton", button, "mPlayArea", picture, "mClippingPanel", panel, "mScrollBar", bar,
				"mPlayAreaSprite", picture);
		}

		// タッチの光 (プレイエリアの下に作られる)
		static GameObject TouchEffect(string name)
		{
			return EngineHost.MakeAsset(() =>
			{
				GameObject effect = new GameObject(name);
				Build.Add<UISprite>(effect).spriteName = name;
				return effect;
			});
		}
	}
}
