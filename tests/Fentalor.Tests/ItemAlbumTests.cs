using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Fentalor.Tests
{
	// 仕事 14, 15: 道具の画面 (Item, Klap, Stroke) とアルバム
	public class ItemAlbumTests : GameTest
	{
		static void Own(int klapId, int strokeId)
		{
			SaveDataKlapItem klap = Reload<SaveDataKlapItem>();
			klap.items[klapId - 1].isGet = true;
			klap.Save();
			SaveDataStrokeItem stroke = Reload<SaveDataStrokeItem>();
			stroke.items[strokeId - 1].isGet = true;
			stroke.Save();
		}

		// ステージ (1 から) をクリア状態 status で保存する
		static void Clear(int stageId, int status, int progress = 100, int klapId = 1, int strokeId = 1)
		{
			SaveDataNormalStage normal = Reload<SaveDataNormalStage>();
			normal.items[stageId - 1].status = status;
			normal.items[stageId - 1].progress = progress;
			normal.items[stageId - 1].klapId = klapId;
			normal.items[stageId - 1].strokeId = strokeId;
			normal.Save();
		}

		static void ClearExtra(int stageId, int status)
		{
			SaveDataExtra bought = Reload<SaveDataExtra>();
			bought.items[0].extra = stageId;
			bought.Save();
			SaveDataExtraStage extra = Reload<SaveDataExtraStage>();
			extra.items[stageId - 1].status = status;
			extra.items[stageId - 1].progress = 100;
			extra.Save();
		}

		// メインメニューから、前の画面が頼んだサブメニューへ (SE オン)
		string Menu(string subMenu, params string[] commands)
		{
			PlayerPrefs.SetString("ResultSubMenu", subMenu);
			PlayerPrefs.SetInt("CONFIGURE_SE", 1);
			return Start("MainMenu", commands);
		}

		static string Sprite(string path) { return Find<UISprite>(path).spriteName; }

		// 選んだ絵のバネのファイルが頂点に入ったか: 中心の頂点の硬さとファイルの値
		static void AssertSpringFile(string fileName)
		{
			byte[] file = File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, fileName));
			SpringVertex[] vertices = (SpringVertex[])typeof(AlbumSpringGridVertex).GetField("mSpringVertices", BindingFlags.NonPublic | BindingFlags.Instance)
				.GetValue(Find<AlbumSpringGridVertex>("Album/PlayArea/Picture"));
			Assert.Equal(BitConverter.ToSingle(file, 8 + 12 * 8), vertices[12].stiffness);
		}
		static KlapItemAsset.Item KlapItem(int id) { return ((KlapItemAsset)Resources.Load("Assets/KlapItem", typeof(KlapItemAsset))).item[id - 1]; }
		static StrokeItemAsset.Item StrokeItem(int id) { return ((StrokeItemAsset)Resources.Load("Assets/StrokeItem", typeof(StrokeItemAsset))).item[id - 1]; }

		[Fact]
		public void ItemMenuListsTheItemsAndShowsTheChosenOne()
		{
			Own(3, 2);
			Menu("Equip", "wait 0.5");
			Assert.Equal(7, Find<Transform>("Item/Panel").childCount);
			Assert.Equal("small_3", Sprite("Item/Panel/3/Sprite"));
			Assert.Equal(KlapItem(1).itemName, Text("Item/LabelPanel/LabelName"));
			Run("click Item/Panel/3");
			Assert.Equal(KlapItem(3).itemComment, Text("Item/LabelPanel/LabelComment"));
			Assert.Equal("large_3", Sprite("Item/SelectedItem"));

			Run("click Item/TabStroke", "click Item/Panel/2");
			Assert.Equal("Item_IconBg_Stroke_Large", Sprite("Item/IconBG"));
			Assert.Equal(StrokeItem(2).itemName, Text("Item/LabelPanel/LabelName"));

			// 矢印: 端では隠れる
			Assert.False(Active("Item/LeftArrow"));
			for (int i = 0; i < 4; i++) Run("click Item/RightArrow", "wait 1");
			Assert.False(Active("Item/RightArrow"));
			Assert.Equal(-600f, Find<Transform>("Item/Panel").localPosition.x);
			Run("click Item/LeftArrow", "wait 1");
			Assert.True(Active("Item/RightArrow"));
		}

		[Fact]
		public void AlbumPlaysAFullyClearedStageWithItsItemsSounds()
		{
			Clear(1, NormalStageAsset.STAGESTATUS_FULLCLEAR, 100, 3, 2);
			Menu("Album", "wait 0.5");
			Assert.Equal("Thumb_01", Sprite("Album/Panel/1/FaceIcon"));
			Run("click Album/Panel/1");
			Assert.True(Active("Album/Panel/1/SelectOn"));
			Assert.False(Active("Album/Panel/0/SelectOn"));
			Assert.Equal("MainImage_01", Sprite("Album/GalleryImage"));
			Assert.False(Active("Album/PlayArea/Picture"));

			Run("click Album/HeaderButton", "wait 0.2");
			Assert.Equal("Gallery_headerbutton_off", Sprite("Album/HeaderButton"));
			Assert.Equal("savedata_1.bin", Find<InterfaceMenusAlbum>("Album/Manager").saveDataName);
			AssertSpringFile("savedata_1.bin");
			Assert.Contains("[audio] KLAPHAMMER", Run("tap 320 480"));
			Assert.True(Active("Album/PlayArea/TouchEffectBlue(Clone)"));
			Run("wait 0.1");
			Assert.InRange(Jiggle("Album/PlayArea/Picture"), 2f, 20f);
			Run("wait 3");
			Assert.True(Jiggle("Album/PlayArea/Picture") < 0.1f);
			// 短いドラッグはなでにならない
			Assert.DoesNotContain("[audio] STROKEWING", Run("drag 300 480 330 480"));
			Assert.Contains("[audio] STROKEWING", Run("drag 220 480 420 480"));
			Assert.True(Active("Album/PlayArea/TouchEffectPink(Clone)"));

			Run("click Album/HeaderButton");
			Assert.False(Active("Album/PlayArea/Picture"));
			for (int i = 0; i < 3; i++) Run("click Album/RightArrow", "wait 1");
			Assert.False(Active("Album/RightArrow"));
			Assert.True(Active("Album/LeftArrow"));
		}

		[Fact]
		public void OnlyOwnedItemsCanBeChosen()
		{
			Own(3, 2);
			Menu("Equip", "wait 0.5", "click Item/Panel/2");
			Assert.Equal("gray_1", Sprite("Item/Panel/2/Sprite"));
			Assert.Equal(KlapItem(1).itemName, Text("Item/LabelPanel/LabelName"));

			// 古い画面 (Klap, Stroke: メニューから行けないので sub で開く): 持っていないアイテムにはボタンがない; 互いに行き来する
			Run("sub Klap", "wait 0.5");
			Assert.Null(Find<UIButtonMessage>("Klap/Panel/2"));
			Run("click Klap/Panel/3");
			Assert.Equal(KlapItem(3).itemName, Text("Klap/LabelPanel/LabelName"));
			Run("click Klap/ButtonStroke", "wait 0.5");
			Assert.False(Active("Klap"));
			Assert.Equal("small_2", Sprite("Stroke/Panel/2/Sprite"));
			Assert.Null(Find<UIButtonMessage>("Stroke/Panel/3"));
			Run("click Stroke/Panel/2");
			Assert.Equal(StrokeItem(2).itemComment, Text("Stroke/LabelPanel/LabelComment"));
			Run("click Stroke/ButtonKlap", "wait 0.5");
			Assert.True(Active("Klap/Panel/1"));
		}

		[Fact]
		public void DebugButtonsOwnAndResetEveryItem()
		{
			System.Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", "1");
			Menu("Equip", "wait 0.5");
			Run("sub Klap", "wait 0.5", "gui 全開放！");
			SaveDataKlapItem klap = Reload<SaveDataKlapItem>();
			Assert.True(klap.items.TrueForAll(item => item.isGet));
			Run("click Klap/ButtonStroke", "wait 0.5", "gui 全開放！", "gui 全リセット！");
			SaveDataStrokeItem stroke = Reload<SaveDataStrokeItem>();
			Assert.Equal(new[] { true, false, false, false, false, false, false }, stroke.items.ConvertAll(item => item.isGet).ToArray());
		}

		[Fact]
		public void AlbumOpensOnlyFullyClearedStages()
		{
			Clear(1, NormalStageAsset.STAGESTATUS_CLEAR);
			Clear(2, NormalStageAsset.STAGESTATUS_FULLCLEAR, 50);
			ClearExtra(2, NormalStageAsset.STAGESTATUS_FULLCLEAR);
			Menu("Album", "wait 0.5");
			Assert.Equal("Thumb_00", Sprite("Album/Panel/0/FaceIcon"));
			Assert.Equal("Gallery_faceicon_dis", Sprite("Album/Panel/1/FaceIcon"));
			Assert.Null(Find<UIButtonMessage>("Album/Panel/1"));
			Assert.Equal("Thumb_02", Sprite("Album/Panel/2/FaceIcon"));
			Assert.Equal("Gallery_faceicon_dis", Sprite("Album/Panel/4/FaceIcon"));
			Assert.Equal("ExThumb_02", Sprite("Album/Panel/5/FaceIcon"));

			// 開いていても進行度が 100 未満なら、未クリアのヘッダーでスタートボタンはない
			Run("click Album/Panel/2");
			Assert.True(Active("Album/Header3"));
			Assert.False(Active("Album/HeaderButton"));
			Run("click Album/Panel/5");
			Assert.Equal("ExMainImage_02", Sprite("Album/GalleryImage"));
			Assert.True(Active("Album/HeaderButton"));
		}

		[Fact]
		public void AnExtraStageWithASecondHalfShowsTheNextPicture()
		{
			ClearExtra(1, NormalStageAsset.STAGESTATUS_FULLCLEAR);
			Menu("Album", "wait 0.5", "click Album/Panel/4", "click Album/HeaderButton", "wait 0.2");
			Assert.Equal("Gallery_headerbutton_next_off", Sprite("Album/HeaderButton"));
			Assert.Equal("savedata_ex1.bin", Find<InterfaceMenusAlbum>("Album/Manager").saveDataName);
			Run("click Album/HeaderButton", "wait 0.2");
			Assert.Equal("ExMainImage_up_01_2", Find<UIPolyhedronSprite>("Album/PlayArea/Picture").spriteName);
			Assert.Equal("savedata_ex1_2.bin", Find<InterfaceMenusAlbum>("Album/Manager").saveDataName);
			AssertSpringFile("savedata_ex1_2.bin");
			Assert.Equal("Gallery_headerbutton_off", Sprite("Album/HeaderButton"));
			Run("click Album/HeaderButton");
			Assert.False(Active("Album/PlayArea/Picture"));
		}
	}
}
