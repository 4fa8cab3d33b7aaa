// Host: the builders of MainMenu's shop sub scenes (Shop, PurchasePoint, CommercialTransact,
// FundsTransact), in place of their Unity scene files.
using UnityEngine;

namespace Fentalor.Host
{
	public static partial class Scenes
	{
		static partial void RegisterShop()
		{
			EngineHost.RegisterScene("Shop", Shop);
			EngineHost.RegisterScene("PurchasePoint", PurchasePoint);
			EngineHost.RegisterScene("CommercialTransact", () => TransactText<InterfaceMenusShopCommercialTransact>("CommercialTransact"));
			EngineHost.RegisterScene("FundsTransact", () => TransactText<InterfaceMenusShopFundsTransact>("FundsTransact"));
		}

		// ショップ: 3 つのバナー (Extra、アイテムのガチャ、ポイント購入)、確認のポップアップ、ガチャの演出
		static void Shop()
		{
			GameObject shop = Build.Obj("Shop");
			GameObject extra = Build.Button("ExStage", shop, shop, "OnClickExtra");
			UISprite exNumber = Build.Sprite("Number", extra);
			UILabel exPoint = Build.Label("Point", extra);
			GameObject exGlay = Build.Hidden("Glay", extra);
			Build.Add<BoxCollider>(exGlay);
			Build.Sprite("Glay", extra, "BannerGlay");
			GameObject item = Build.Button("Item", shop, shop, "OnClickItem");
			UILabel itemPoint = Build.Label("Point", item);
			GameObject itemGlay = Build.Hidden("Glay", item);
			Build.Add<BoxCollider>(itemGlay);
			Build.Sprite("Glay", item, "BannerGlay");
			GameObject pointBuy = Build.Button("PointBuy", shop, shop, "OnClickPurchasePoint");
			GameObject pointGlay = Build.Hidden("Glay", pointBuy);
			Build.Add<BoxCollider>(pointGlay);
			Build.Sprite("Glay", pointBuy, "BannerGlay");

			// 後ろを押せなくする壁 (ガチャの演出中に押すと結果へ)
			GameObject wall = Build.Button("CancelWall", shop, shop, "OnClickCancelWall");
			GameObject confirm = Popup(shop, "ConfirmPopup", "500PPで道具を引きますか？", "Ok", "OnClickConfirmOk", "Cancel", "OnClickConfirmCancel");
			GameObject exConfirm = Popup(shop, "ExtraConfirmPopup", "Extraステージを購入しますか？", "Ok", "OnClickExtraConfirmOk", "Cancel", "OnClickExtraConfirmCancel");
			GameObject notPoint = Popup(shop, "NotPointPopup", "PPが足りません", "Buy", "OnClickBuyPoints", "Back", "OnClickBuyPointsBack");
			GameObject complete = Popup(shop, "CompletePopup", "Extraステージを購入しました", "Go", "OnClickCompletGoStage", "Close", "OnClickCompleteClose");
			UILabel buyNumber = Build.Label("Number", complete);
			// 確認のポップアップは大きくなって開く
			Build.Tween<TweenScale>(confirm, 0.2f, new Vector3(0.5f, 0.5f, 1f), Vector3.one, false);
			Build.Tween<TweenScale>(exConfirm, 0.2f, new Vector3(0.5f, 0.5f, 1f), Vector3.one, false);
			GameObject detail = Popup(shop, "ItemDetailPopup", null, "Ok", "OnClickItemDetail");
			Build.Add<InterfaceMenusShopItemEffect>(Build.Sprite("Equip", detail).gameObject);
			Build.Label("Equip_Name", detail);
			Build.Label("Equip_Detail", detail);

			GameObject gashapon = Build.Hidden("GashaponEffect", shop);
			Build.Add<GashaponEffect>(gashapon);
			GameObject equip = Build.Sprite("Equip", gashapon).gameObject;
			Build.Tween<TweenAlpha>(equip, 0.5f, 0f, 1f, false);
			Build.Tween<TweenRotation>(equip, 1f, Vector3.zero, new Vector3(0f, 1080f, 0f), false);

			GameObject tutorial = EngineHost.MakeAsset(() =>
			{
				GameObject prefab = Build.Obj("Tutorial");
				Build.Add<UIButtonMessage>(Build.Sprite("ShopTutorial", prefab, "ShopTutorial").gameObject, "functionName", "OnClickTutorialClose");
				return prefab;
			});
			GameObject gacha = EngineHost.MakeAsset(() =>
			{
				GameObject prefab = Build.Obj("GachaEffect");
				Build.Add<UISprite>(prefab).spriteName = "GachaEffect";
				Build.Tween<TweenAlpha>(prefab, 1.5f, 1f, 0f);
				return prefab;
			});

			Build.Add<ShopManager>(shop, "mTutorialPrefab", tutorial, "mPointBuyGlay", pointGlay, "mShopBannerExStageGlay", exGlay,
				"mShopBannerItemGlay", itemGlay, "mItemDetailPopup", detail, "mCancelWall", wall,
				"mExtraRequirePointLabel", exPoint, "mItemRequirePointLabel", itemPoint, "mExStageNumber", exNumber);
			Build.Add<InterfaceMenusShop>(shop, "mConfirmPopup", confirm, "mExtraConfirmPopup", exConfirm, "mPointBuyGlay", pointGlay,
				"mShopBannerExStageGlay", exGlay, "mShopBannerItemGlay", itemGlay, "mExtraNotPointPopup", notPoint,
				"mExtraCompletePopup", complete, "mItemDetailPopup", detail, "mCancelWall", wall,
				"mExtraRequirePointLabel", exPoint, "mItemRequirePointLabel", itemPoint, "mGashaponEffect", gashapon,
				"mExStageNumber", exNumber, "mExtraBuyNumber", buyNumber, "mGachaEffect", gacha);
		}

		// 隠れたポップアップ: 文とボタン (名前、関数の組)
		static GameObject Popup(GameObject parent, string name, string text, params string[] buttons)
		{
			GameObject popup = Build.Hidden(name, parent);
			if (text != null) Build.Label("Label", popup, text);
			for (int i = 0; i + 1 < buttons.Length; i += 2) Build.Button(buttons[i], popup, parent, buttons[i + 1]);
			return popup;
		}

		// ポイント購入: 4 つの商品 (円はストアの値段から)、履歴、法の表記、待ち画面とポップアップ
		static void PurchasePoint()
		{
			GameObject root = Build.Obj("PurchasePoint");
			GameObject[] yen = new GameObject[4], pp = new GameObject[4];
			int[] points = { 3000, 7000, 18000, 38000 };
			for (int i = 0; i < 4; i++)
			{
				GameObject item = Build.Button("Item" + (i + 1), root, root, "OnClickPurchase" + (i + 1));
				yen[i] = Build.Label("Yen", item).gameObject;
				pp[i] = Build.Label("PP", item, points[i] + "PP").gameObject;
			}
			Build.Button("History", root, root, "OnClickHistory");
			Build.Button("CommercialTransact", root, root, "OnClickCommercialTransact");
			Build.Button("FundsTransact", root, root, "OnClickFundsTransact");
			Build.Button("Back", root, root, "OnClickBack");
			GameObject history = Popup(root, "PopUpPurchaseHistory", "PPの履歴", "Ok", "OnClickPopUpOK");
			Build.Add<InterfaceMenusShopPurchasePoint>(root, "mLabelItem01Yen", yen[0], "mLabelItem02Yen", yen[1], "mLabelItem03Yen", yen[2],
				"mLabelItem04Yen", yen[3], "mLabelItem01PP", pp[0], "mLabelItem02PP", pp[1], "mLabelItem03PP", pp[2], "mLabelItem04PP", pp[3],
				"mBrindObject", Build.Sprite("Blind", root, "Blind").gameObject,
				"mPopUpLimitOver", Popup(root, "PopUpLimitOver", "今月の購入の上限を超えます", "Ok", "OnClickPopUpOK"),
				"mPopUpPurchaseSuccess", Popup(root, "PopUpPurchaseSuccess", "購入しました", "Ok", "OnClickPopUpOK"),
				"mPopUpPurchaseFail", Popup(root, "PopUpPurchaseFail", "購入できませんでした", "Ok", "OnClickPopUpFailOK"),
				"mPopUpPurchaseHistroy", history, "mLabelGetPP", Build.Label("GetPP", history).gameObject,
				"mLabelBuyPP", Build.Label("BuyPP", history).gameObject);
		}

		// 特定商取引法・資金決済法の表記: スクロールする文と戻るボタン
		static void TransactText<T>(string name) where T : Component
		{
			GameObject root = Build.Obj(name);
			GameObject clipping = Build.Obj("ClippingItem", root);
			Build.Add<BoxCollider>(clipping);
			Build.Button("Back", root, root, "OnClickBack");
			Build.Add<T>(root, "mLabel", Build.Label("Label", clipping).gameObject, "mClippingItem", clipping);
		}
	}
}
