// Host: the builders of MainMenu's stage sub scenes (Normal, Extra, NormalDetail, ExtraDetail, Equip),
// in place of their Unity scene files. Each makes one root named like the sub scene, with only what
// the scripts look up or bind; prefabs are objects outside the scene.
using System;
using UnityEngine;

namespace Fentalor.Host
{
	public static partial class Scenes
	{
		static partial void RegisterMenu()
		{
			EngineHost.RegisterScene("Normal", Normal);
			EngineHost.RegisterScene("Extra", Extra);
			EngineHost.RegisterScene("NormalDetail", NormalDetail);
			EngineHost.RegisterScene("ExtraDetail", ExtraDetail);
			EngineHost.RegisterScene("Equip", Equip);
		}

		// プレハブ: シーンの外のオブジェクト (Instantiate でシーンに入る)
		static GameObject Prefab(string name, Action<GameObject> make)
		{
			return EngineHost.MakeAsset(() =>
			{
				GameObject go = new GameObject(name);
				make(go);
				return go;
			});
		}

		// ステージのリスト: ばねで戻るクリッピングパネル
		static GameObject ClippingPanel(GameObject root)
		{
			GameObject panel = Build.Obj("Panel", root);
			Build.Add<SpringPanel>(panel);
			Build.Add<UIDraggablePanel>(panel);
			return panel;
		}

		// ステージ 1 行 (名前はステージ ID になる): 鍵、名前、難易度、従順度
		static GameObject StageItem()
		{
			return Prefab("StageItem", item =>
			{
				Build.Add<UIButtonMessage>(item, "functionName", "OnClickStageItem");
				Build.Sprite("Sprite", item, "StageSelect_Button").transform.localScale = new Vector3(560f, 120f, 1f);
				Build.Sprite("StageSelect_Button_off", item);
				Build.Sprite("StageSelect_Name", item);
				Build.Hidden("SpriteLevel", item);
				Build.Sprite("SpriteLevel", item);
				Build.Label("LabelPliability", item);
				GameObject point = Build.Obj("Point", item);
				for (int i = 1; i <= 3; i++) Build.Sprite("Sprite" + i, point);
				Build.Add<StageSelectProgress>(point);
			});
		}

		// ノーマルのステージ選択: 初回のチュートリアル、招待報酬のポップアップ、Extra へ
		static void Normal()
		{
			GameObject root = Build.Obj("Normal");
			GameObject panel = ClippingPanel(root);
			GameObject select = Build.Obj("StageSelect", root);
			Build.Add<InterfaceMenusStageSelectNormal>(select, "mClippingPanel", panel);
			Build.Add<MenusStageSelectNormalManager>(select, "mClippingPanel", panel, "mPrefabStageItem", StageItem(), "mInterface", select);
			Build.Button("ButtonExtra", root, select, "OnClickExtra");

			GameObject manager = Build.Obj("NormalManager", root);
			GameObject tutorial = Prefab("Tutorial", t => Build.Button("StageTutorial", t, null, "OnClickTutorial"));
			GameObject popUp = Build.Obj("PopUp", root);
			GameObject invite = Build.Hidden("InviteSuccess", popUp);
			Build.Add<NormalManager>(manager, "mTutorialPrefab", tutorial, "mPopUp", popUp,
				"mButtonPopUpOK", Build.Button("ButtonOK", popUp, manager, "OnClickOK"), "mObjectPopUpInviteSuccess", invite,
				"mLabelPopUpInviteSuccessCount", Build.Label("LabelCount", invite).gameObject, "mLabelPopUpInviteSuccessPoint", Build.Label("LabelPoint", invite).gameObject);
		}

		// エクストラのステージ選択: 未購入のステージはポップアップ (ショップへ)、ノーマルへ
		static void Extra()
		{
			GameObject root = Build.Obj("Extra");
			GameObject panel = ClippingPanel(root);
			GameObject select = Build.Obj("StageSelect", root);
			GameObject popUp = Build.Hidden("PopUp", root);
			Build.Button("ButtonShop", popUp, select, "OnClickShop");
			Build.Button("ButtonClose", popUp, select, "OnClickClose");
			Build.Add<InterfaceMenusStageSelectExtra>(select, "mPopUp", popUp, "mClippingPanel", panel);
			Build.Add<MenusStageSelectExtraManager>(select, "mClippingPanel", panel, "mPrefabStageItem", StageItem(), "mInterface", select);
			Build.Button("ButtonNormal", root, select, "OnClickNormal");
		}

		static void NormalDetail()
		{
			GameObject progress = StageDetail<MenusStageSelectNormalDetailManager, InterfaceMenusStageSelectNormalDetail>("Normal");
			Build.Add<INterfaceMenusStageSelectProgress>(progress, "mPercent", Build.Sprite("Percent", progress, "StageSelect_number_percent").gameObject);
		}

		static void ExtraDetail()
		{
			Build.Add<INterfaceMenusStageSelectExtraProgress>(StageDetail<MenusStageSelectExtraDetailManager, InterfaceMenusStageSelectExtraDetail>("Extra"));
		}

		// ステージ詳細: 名前、状態、コメント、顔、開いていれば装備とスタート (ヒント)、でなければ開放条件; 従順度の数字を返す
		static GameObject StageDetail<TManager, TInterface>(string type) where TManager : Component where TInterface : Component
		{
			GameObject root = Build.Obj(type + "Detail");
			GameObject detail = Build.Obj("StageDetail", root);
			GameObject hint = Build.Hidden("HintPopup", root);
			UILabel hintLabel = Build.Label("Label", hint);
			Build.Button("ButtonOK", hint, detail, "OnClickHintOk");
			Build.Add<TInterface>(detail, "mHintPopup", hint, "mCancelWall", Build.Hidden("CancelWall", root));
			Build.Button("ButtonBack", root, detail, "OnClickBack");
			Build.Add<TManager>(detail, "mGUIPanel", Build.Obj("Panel", root), "mInterface", detail, "mHintLabel", hintLabel,
				"mLabelCharacterName", Build.Label("LabelCharacterName", root).gameObject, "mLabelStageStatus", Build.Label("LabelStageStatus", root).gameObject,
				"mLabelStageComment", Build.Label("LabelStageComment", root).gameObject, "mFaceIcon", Build.Sprite("FaceIcon", root).gameObject,
				"mPrefab" + type + "DetailClear", DetailClear("DetailClear", false), "mPrefab" + type + "DetailClearHint", DetailClear("DetailClearHint", true),
				"mPrefab" + type + "DetailNonClear", Prefab("DetailNonClear", block =>
				{
					Build.Label("LabelCondition1", block);
					Build.Sprite("SpriteCondition1Clear", block, "Clear");
					Build.Label("LabelCondition2", block);
					Build.Sprite("SpriteCondition2Clear", block, "Clear");
				}));
			GameObject progress = Build.Obj("Progress", root);
			for (int i = 1; i <= 3; i++) Build.Sprite("Sprite" + i, progress);
			return progress;
		}

		// 開いたステージ: 従順度のゲージ、クラップとストローク (装備へ)、スタート、ヒント
		static GameObject DetailClear(string name, bool hint)
		{
			return Prefab(name, block =>
			{
				Build.Sprite("SpriteProgress", block, "Gauge");
				Build.Sprite("SpriteKlap", block);
				Build.Button("SpriteKlap", block, null, "OnClickKlap");
				Build.Sprite("SpriteStroke", block);
				Build.Button("SpriteStroke", block, null, "OnClickStroke");
				Build.Sprite("SpriteStart", block, "Start");
				Build.Button("SpriteStart", block, null, "OnClickStart");
				if (!hint) return;
				Build.Sprite("SpriteHint", block, "Hint");
				Build.Button("SpriteHint", block, null, "OnClickHint");
			});
		}

		// ステージの装備: クラップとストロークのタブ、持っている道具、選んだ道具の名前と説明、矢印、装備
		static void Equip()
		{
			GameObject root = Build.Obj("Equip");
			GameObject panel = Build.Obj("Panel", root);
			Build.Add<SpringPanel>(panel);
			GameObject labels = Build.Obj("Labels", root);
			Build.Label("LabelName", labels);
			Build.Label("LabelComment", labels);
			GameObject selected = Build.Sprite("SpriteSelectedItem", root).gameObject;
			GameObject manager = Build.Obj("EquipManager", root);
			GameObject equip = Build.Obj("StageEquip", root);
			Build.Add<MenusStageSelectEquipManager>(manager, "mClippingPanel", panel, "mLabelPanel", labels, "mSpriteSelectedItem", selected, "mInterface", equip,
				"mPrefabKlapItem", EquipItem("KlapItem"), "mPrefabStrokeItem", EquipItem("StrokeItem"), "mItemIconBG", Build.Sprite("ItemIconBG", root),
				"mItemInfoKlap", Build.Sprite("TabKlap", root, "Item_Tab_Klap"), "mItemInfoStroke", Build.Sprite("TabStroke", root, "Item_Tab_Stroke"));
			Build.Button("TabKlap", root, manager, "OnClickKlapChange");
			Build.Button("TabStroke", root, manager, "OnClickStrokeChange");
			Build.Add<InterfaceMenusStageSelectEquip>(equip, "mManager", manager, "mLabelPanel", labels, "mSpriteSelectedItem", selected,
				"mClippingPanel", panel, "mScrollBar", Build.Add<UIScrollBar>(Build.Obj("ScrollBar", root)));
			Build.Button("ButtonBack", root, equip, "OnClickBack");
			Build.Button("ButtonEquip", root, equip, "OnClickEquip");
			Build.Button("ArrowLeft", root, equip, "OnClickLeftArrow");
			Build.Button("ArrowRight", root, equip, "OnClickRightArrow");
		}

		// 道具 1 つ (名前は道具 ID になる): 幅 100 の絵と背景
		static GameObject EquipItem(string name)
		{
			return Prefab(name, item =>
			{
				Build.Add<UIButtonMessage>(item);
				Build.Sprite("Sprite", item).transform.localScale = new Vector3(100f, 100f, 1f);
				Build.Sprite("ItemBG", item);
			});
		}
	}
}
