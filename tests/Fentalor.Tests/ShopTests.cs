using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Fentalor.Tests
{
	// 仕事 16, 17: ショップ (ガチャ、Extra ステージ) とポイント購入 (払えない課金、年齢と月の上限)
	public class ShopTests : GameTest
	{
		const string TUTORIAL = "UI Root (2D)/GUIPanel/Tutorial(Clone)/ShopTutorial";

		// ポイントを持ってショップを開く (結果画面のショップボタンと同じく ResultSubMenu で)
		string Shop(int points, string birthday = null, string subMenu = "Shop")
		{
			SaveDataPoint point = Reload<SaveDataPoint>();
			point.items[0].getPoint = points;
			point.Save();
			PlayerPrefs.SetString("ResultSubMenu", subMenu);
			if (birthday != null) PlayerPrefs.SetString("BIRTHDAY", birthday);
			return Start("MainMenu", "wait 0.2");
		}

		static int Points() { return Reload<SaveDataPoint>().items[0].point; }

		// 持っている道具の名前
		static List<string> Owned()
		{
			KlapItemAsset klap = (KlapItemAsset)Resources.Load("Assets/KlapItem", typeof(KlapItemAsset));
			StrokeItemAsset stroke = (StrokeItemAsset)Resources.Load("Assets/StrokeItem", typeof(StrokeItemAsset));
			List<SaveDataKlapItem.Item> klapGot = Reload<SaveDataKlapItem>().items;
			List<SaveDataStrokeItem.Item> strokeGot = Reload<SaveDataStrokeItem>().items;
			return klap.item.Where((k, i) => klapGot[i].isGet).Select(k => k.itemName)
				.Concat(stroke.item.Where((s, i) => strokeGot[i].isGet).Select(s => s.itemName)).ToList();
		}

		static string Age(int years) { return DateTime.Now.AddYears(-years).ToString("yyyy/MM/dd"); }

		// ストアの値段 (GoogleIABEventListener は逆順に受け取る: 004 .. 001)
		static void TestStore(bool purchaseSucceeds)
		{
			GoogleIABManager.SetTestStore(new List<GoogleSkuInfo>
			{
				new GoogleSkuInfo { productId = "jp.co.brivolio.fentalor.004", price = "¥4,000" },
				new GoogleSkuInfo { productId = "jp.co.brivolio.fentalor.003", price = "¥2,000" },
				new GoogleSkuInfo { productId = "jp.co.brivolio.fentalor.002", price = "¥800" },
				new GoogleSkuInfo { productId = "jp.co.brivolio.fentalor.001", price = "¥360" },
			}, purchaseSucceeds);
		}

		[Fact]
		public void ShopShowsItsTutorialDrawsAnItemAndSendsTooFewPointsToTheBirthday()
		{
			// 初めて: ステージ一覧の説明 (Tutorial(Clone)) の後にショップの説明が並ぶ
			Shop(600, null, "Normal");
			Run("click UI Root (2D)/GUIPanel/Footer/Shop", "wait 0.5");
			Assert.True(Active(TUTORIAL));
			Run("click " + TUTORIAL);
			Assert.False(Active(TUTORIAL));
			Assert.Equal("500PP", Text("Shop/Item/Point"));
			List<string> before = Owned();

			Run("click Shop/Item", "click Shop/ConfirmPopup/Ok");
			Assert.True(Active("Shop/GashaponEffect/Equip"));
			Assert.Equal(100, Points());
			Run("click Shop/CancelWall", "wait 0.1");
			string got = Assert.Single(Owned().Except(before));
			Assert.Equal(got, Text("Shop/ItemDetailPopup/Equip_Name"));
			Assert.NotEqual("", Text("Shop/ItemDetailPopup/Equip_Detail"));
			// 道具は出てから 1 秒回って止まる
			Assert.InRange(Find<Transform>("Shop/ItemDetailPopup/Equip").localEulerAngles.y, 1f, 359f);
			Run("wait 1");
			Assert.Equal(0f, Find<Transform>("Shop/ItemDetailPopup/Equip").localEulerAngles.y, 1);
			// 壁のタップで閉じても、次の画面へ行ける
			Run("click Shop/CancelWall");

			// 100 PP では足りない: 購入へ、誕生日がなければ誕生日の画面が先
			Run("click Shop/Item");
			Assert.True(Active("Shop/NotPointPopup"));
			Assert.Contains("Birthday", Run("click Shop/NotPointPopup/Buy", "wait 0.1"));
			Assert.Equal(1, PlayerPrefs.GetInt("PRE_SCENE_SHOP"));
		}

		[Fact]
		public void PurchaseIsUnpaidAndShowsTheFailPopupHistoryAndLegalTexts()
		{
			Shop(1200, Age(30));
			string output = Run("click Shop/PointBuy", "wait 0.1");
			Assert.Contains("[iab] queryInventory", output);
			Assert.True(Active("PurchasePoint/PopUpPurchaseFail"));
			Assert.Contains("[iab] purchaseProduct jp.co.brivolio.fentalor.001", Run("click PurchasePoint/Item1"));
			Assert.True(Active("PurchasePoint/PopUpPurchaseFail"));
			Assert.Equal(1200, Points());

			Run("click PurchasePoint/History");
			Assert.Equal("1200", Text("PurchasePoint/PopUpPurchaseHistory/GetPP"));
			Assert.Equal("0", Text("PurchasePoint/PopUpPurchaseHistory/BuyPP"));
			Run("click PurchasePoint/PopUpPurchaseHistory/Ok", "click PurchasePoint/CommercialTransact", "wait 0.1");
			Assert.Contains(((TextAsset)Resources.Load("Texts/CommercialTransact", typeof(TextAsset))).text.Split('\n')[0], Text("CommercialTransact/ClippingItem/Label"));
			Run("click CommercialTransact/Back", "wait 0.1", "click PurchasePoint/PopUpPurchaseFail/Ok", "wait 0.1");
			Assert.True(Active("Shop/PointBuy"));
		}

		[Fact]
		public void GachaNeverGivesAnOwnedItemAndGreysTheBannerWhenAllAreOwned()
		{
			SaveDataKlapItem klap = Reload<SaveDataKlapItem>();
			klap.items.ForEach(i => i.isGet = true);
			klap.Save();
			SaveDataStrokeItem stroke = Reload<SaveDataStrokeItem>();
			stroke.items.ForEach(i => i.isGet = true);
			stroke.items[3].isGet = false;
			stroke.Save();
			SaveDataExtra bought = Reload<SaveDataExtra>();
			bought.items[0].extra = 2;
			bought.Save();
			Shop(500);
			Run("click Shop/Item", "click Shop/ConfirmPopup/Ok", "click Shop/CancelWall");
			StrokeItemAsset asset = (StrokeItemAsset)Resources.Load("Assets/StrokeItem", typeof(StrokeItemAsset));
			Assert.Equal(asset.item[3].itemName, Text("Shop/ItemDetailPopup/Equip_Name"));
			Assert.True(Reload<SaveDataStrokeItem>().items[3].isGet);
			Assert.True(Active("Shop/Item/Glay"));
			Assert.Equal("Complete!!!", Text("Shop/Item/Point"));
			// 灰色の覆いがタップを止める: ガチャもポイント購入も開かない
			Run("click Shop/ItemDetailPopup/Ok", "click Shop/Item", "click Shop/PointBuy", "wait 0.2");
			Assert.False(Active("Shop/ConfirmPopup"));
			Assert.True(Active("Shop/PointBuy/Glay") && Active("Shop"));
		}

		[Fact]
		public void ExtraStagesCostTheirOpenPointsOneAfterAnother()
		{
			ExtraStageAsset extra = (ExtraStageAsset)Resources.Load("Assets/ExtraStage", typeof(ExtraStageAsset));
			int first = extra.item[0].openPoint, second = extra.item[1].openPoint;
			Shop(first + second - 1);
			Assert.Equal(first + "PP", Text("Shop/ExStage/Point"));
			Run("click Shop/ExStage", "click Shop/ExtraConfirmPopup/Ok");
			Assert.Equal(1, Reload<SaveDataExtra>().items[0].extra);
			Assert.Equal(second - 1, Points());
			Assert.Equal(second + "PP", Text("Shop/ExStage/Point"));
			Run("click Shop/CompletePopup/Close", "click Shop/ExStage");
			Assert.True(Active("Shop/NotPointPopup"));
			// 壁のタップで閉じても、ガチャのボタンは効く
			Run("click Shop/CancelWall", "click Shop/Item");
			Assert.True(Active("Shop/ConfirmPopup"));
			Run("click Shop/ConfirmPopup/Cancel");

			SaveDataPoint point = Reload<SaveDataPoint>();
			point.items[0].getPoint += 1;
			point.Save();
			Run("click Shop/ExStage", "click Shop/ExtraConfirmPopup/Ok");
			Assert.Equal(2, Reload<SaveDataExtra>().items[0].extra);
			Assert.Equal(0, Points());
			Assert.True(Active("Shop/ExStage/Glay"));
			// 買ったステージへ
			Assert.Contains("Extra", Run("click Shop/CompletePopup/Go", "wait 0.1"));
			Assert.Equal("Extra", PlayerPrefs.GetString("ResultSubMenu"));
		}

		[Fact]
		public void AgeAndMonthlyLimitsAndThePointCeilingStopAPurchase()
		{
			TestStore(true);
			Shop(0, Age(10));
			Run("click Shop/PointBuy", "wait 0.1");
			string thisMonth = DateTime.Now.ToString("yyyy/MM/dd");
			// 誕生日, 今月の合計, 前回の購入日, 取得ポイント → 上限か
			(string, int, string, int, bool)[] cases =
			{
				(Age(10), 4700, thisMonth, 0, true),
				(Age(10), 4600, thisMonth, 0, false),
				(Age(15), 29700, thisMonth, 0, true),
				(Age(15), 4700, thisMonth, 0, false),
				(Age(30), 100000, thisMonth, 0, false),
				(Age(10), 4700, DateTime.Now.AddMonths(-1).ToString("yyyy/MM/dd"), 0, false),
				(Age(30), 0, thisMonth, 999700, true),
			};
			foreach ((string birthday, int total, string last, int got, bool limit) in cases)
			{
				PlayerPrefs.SetString("BIRTHDAY", birthday);
				PlayerPrefs.SetInt("MONTHLY_PURCHASE", total);
				PlayerPrefs.SetString("LAST_PURCHASE_DATE", last);
				SaveDataPoint point = Reload<SaveDataPoint>();
				point.items[0].getPoint = got;
				point.Save();
				Run("click PurchasePoint/Item1");
				Assert.Equal(limit, Active("PurchasePoint/PopUpLimitOver"));
				Assert.Equal(!limit, Active("PurchasePoint/PopUpPurchaseSuccess"));
				Run("click PurchasePoint/" + (limit ? "PopUpLimitOver" : "PopUpPurchaseSuccess") + "/Ok");
			}
		}

		[Fact]
		public void ATestSetPurchaseAddsItsPointsAndTheMonthlyTotal()
		{
			TestStore(true);
			Shop(0, Age(30));
			Run("click Shop/PointBuy", "wait 0.1");
			Assert.Equal("¥360", Text("PurchasePoint/Item1/Yen"));
			Assert.Equal("¥4,000", Text("PurchasePoint/Item4/Yen"));
			Assert.False(Active("PurchasePoint/PopUpPurchaseFail"));
			Run("click PurchasePoint/Item2", "click PurchasePoint/PopUpPurchaseSuccess/Ok", "click PurchasePoint/Item1");
			Assert.True(Active("PurchasePoint/PopUpPurchaseSuccess"));
			Assert.Equal(10000, Reload<SaveDataPoint>().items[0].purchasePoint);
			Assert.Equal(1160, PlayerPrefs.GetInt("MONTHLY_PURCHASE"));
			Assert.Equal(DateTime.Now.ToString("yyyy/MM/dd"), PlayerPrefs.GetString("LAST_PURCHASE_DATE"));
		}
	}
}
