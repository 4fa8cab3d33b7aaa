using System.IO;
using UnityEngine;
using Xunit;

namespace Fentalor.Tests
{
	// 仕事 28: セーブデータは暗号化して保存され、読み戻せる; ファイルがなければ初期値
	public class SaveDataTests : GameTest
	{
		[Fact]
		public void EachKindSavesEncryptedAndLoadsBack()
		{
			SaveDataPoint point = Reload<SaveDataPoint>();
			point.items[0].getPoint = 1234;
			point.items[0].purchasePoint = 56;
			Assert.True(point.Save());
			SaveDataAccount account = Reload<SaveDataAccount>();
			account.items[0].account = "ABCDE1234";
			Assert.True(account.Save());
			SaveDataPin pin = Reload<SaveDataPin>();
			pin.items[0].pin1 = "12345678901234567890";
			pin.items[0].pin2 = "09876543210987654321";
			Assert.True(pin.Save());
			SaveDataInvited invited = Reload<SaveDataInvited>();
			invited.items[0].isInvied = true;
			Assert.True(invited.Save());
			SaveDataExtra extra = Reload<SaveDataExtra>();
			extra.items[0].extra = 2;
			Assert.True(extra.Save());

			Assert.Equal(1234, Reload<SaveDataPoint>().items[0].getPoint);
			Assert.Equal(1290, Reload<SaveDataPoint>().items[0].point);
			Assert.Equal("ABCDE1234", Reload<SaveDataAccount>().items[0].account);
			Assert.Equal("09876543210987654321", Reload<SaveDataPin>().items[0].pin2);
			Assert.True(Reload<SaveDataInvited>().items[0].isInvied);
			Assert.Equal(2, Reload<SaveDataExtra>().items[0].extra);

			// 暗号化: ファイルに平文の ID はない
			byte[] raw = File.ReadAllBytes(Application.persistentDataPath + "/Save/ta.fentalor");
			Assert.DoesNotContain("ABCDE1234", System.Text.Encoding.Unicode.GetString(raw));
		}

		[Fact]
		public void EmptyShortAndLongSavesLoadBack()
		{
			SaveDataAccount account = Reload<SaveDataAccount>();
			Assert.True(account.Save());
			Assert.Equal("", Reload<SaveDataAccount>().items[0].account);
			account.items[0].account = "AB12";
			Assert.True(account.Save());
			Assert.Equal("AB12", Reload<SaveDataAccount>().items[0].account);
			// 1024 バイトを超えるセーブ (60 ステージ)
			SaveDataNormalStage normal = Reload<SaveDataNormalStage>();
			while (normal.items.Count < 60) normal.items.Add(new SaveDataNormalStage.Item());
			normal.items[59].progress = 100;
			Assert.True(normal.Save());
			Assert.Equal(100, Reload<SaveDataNormalStage>().items[59].progress);
		}

		[Fact]
		public void DefaultsWhenThereIsNoFile()
		{
			Assert.Equal(0, Reload<SaveDataPoint>().items[0].point);
			Assert.Equal("", Reload<SaveDataAccount>().items[0].account);
			Assert.Equal("00000000000000000000", Reload<SaveDataPin>().items[0].pin1);
			Assert.False(Reload<SaveDataInvited>().items[0].isInvied);
			Assert.Equal(0, Reload<SaveDataExtra>().items[0].extra);
		}

		[Fact]
		public void SubtractPointUsesGotPointsThenBoughtOnesThenFails()
		{
			SaveDataPoint.Item item = new SaveDataPoint.Item { getPoint = 500, purchasePoint = 300 };
			Assert.Equal(1, item.SubtractPoint(400));
			Assert.Equal(100, item.getPoint);
			Assert.Equal(0, item.SubtractPoint(200));
			Assert.Equal(0, item.getPoint);
			Assert.Equal(200, item.purchasePoint);
			Assert.Equal(-1, item.SubtractPoint(500));
			Assert.Equal(0, item.point);
		}

		[Fact]
		public void ItemAndStageDefaultsComeFromTheAssets()
		{
			SaveDataKlapItem klap = Reload<SaveDataKlapItem>();
			Assert.Equal(new[] { true, false, false, false, false, false, false }, klap.items.ConvertAll(i => i.isGet));
			Assert.Equal(7, Reload<SaveDataStrokeItem>().items.FindAll(i => !i.isGet).Count + 1);
			SaveDataNormalStage normal = Reload<SaveDataNormalStage>();
			Assert.Equal(3, normal.items.Count);
			Assert.All(normal.items, i => Assert.Equal((0, 0, 1, 1), (i.status, i.progress, i.klapId, i.strokeId)));
			SaveDataExtraStage extra = Reload<SaveDataExtraStage>();
			Assert.Equal(2, extra.items.Count);
			Assert.All(extra.items, i => Assert.Equal((0, 0), (i.klapId, i.strokeId)));

			normal.items[2].status = 2;
			normal.items[2].progress = 100;
			normal.items[2].klapId = 5;
			Assert.True(normal.Save());
			Assert.Equal((2, 100, 5), (Reload<SaveDataNormalStage>().items[2].status, Reload<SaveDataNormalStage>().items[2].progress, Reload<SaveDataNormalStage>().items[2].klapId));
		}
	}
}
