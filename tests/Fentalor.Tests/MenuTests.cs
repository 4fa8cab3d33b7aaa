using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Fentalor.Tests
{
	// 仕事 8 から 13 と 30: メインメニュー、ステージ選択 (ノーマル、エクストラ)、ステージ詳細、装備、ブラインドとポップアップ
	public class MenuTests : GameTest
	{
		const string Footer = "UI Root (2D)/GUIPanel/Footer/";
		const string Clear = "/Panel/DetailClear(Clone)/";
		const string NonClear = "/Panel/DetailNonClear(Clone)/";

		static void Save<T>(Action<T> change) where T : ISaveData, new()
		{
			T data = Reload<T>();
			change(data);
			data.Save();
		}

		// ステージの状態と従順度: (status, progress) の組を 1 から順に
		static void Normal(params int[] statusProgress)
		{
			Save<SaveDataNormalStage>(d => { for (int i = 0; i < statusProgress.Length / 2; i++) { d.items[i].status = statusProgress[2 * i]; d.items[i].progress = statusProgress[2 * i + 1]; } });
		}

		static void Extra(int bought, params int[] statusProgress)
		{
			Save<SaveDataExtra>(d => d.items[0].extra = bought);
			Save<SaveDataExtraStage>(d => { for (int i = 0; i < statusProgress.Length / 2; i++) { d.items[i].status = statusProgress[2 * i]; d.items[i].progress = statusProgress[2 * i + 1]; } });
		}

		static string Sprite(string path) { return Find<UISprite>(path).spriteName; }

		// 並んでいるステージ: "1 2 3x" (x は鍵付き)
		static string Stages(string scene)
		{
			List<string> list = new List<string>();
			foreach (Transform item in GameObject.Find(scene + "/Panel").transform)
			{
				list.Add(item.name + (item.FindChild("StageSelect_Button_off").GetComponent<UISprite>().enabled ? "x" : ""));
			}
			return string.Join(" ", list);
		}

		static NormalStageAsset.Item NormalStage(int id) { return ((NormalStageAsset)Resources.Load("Assets/NormalStage", typeof(NormalStageAsset))).GetStageItemFromStageId(id); }
		static ExtraStageAsset.Item ExtraStage(int id) { return ((ExtraStageAsset)Resources.Load("Assets/ExtraStage", typeof(ExtraStageAsset))).GetStageItemFromStageId(id); }

		[Fact]
		public void MainMenuOpensTheAskedSubMenuShowsPointsAndFooterSwitches()
		{
			Save<SaveDataPoint>(d => d.items[0].getPoint = 1234);
			PlayerPrefs.SetString("ResultSubMenu", "Extra");
			Assert.Contains("[scene] Extra (additive)", Start("MainMenu", "wait 0.1"));
			Assert.Equal("FooterButton_Stage_on", Sprite(Footer + "Stage/Sprite"));
			const string point = "UI Root (2D)/GUIPanel/Header/Point/Sprite";
			Assert.False(Active(point + "1") || Active(point + "2"));
			Assert.Equal("1234", Sprite(point + "3") + Sprite(point + "4") + Sprite(point + "5") + Sprite(point + "6"));

			Assert.Contains("[scene] Shop (additive)", Run("click " + Footer + "Shop", "wait 0.1"));
			Assert.False(Active("Extra"));
			Assert.Equal("FooterButton_Shop_on", Sprite(Footer + "Shop/Sprite"));
			Assert.Equal("FooterButton_Stage_off", Sprite(Footer + "Stage/Sprite"));
		}

		[Fact]
		public void AMenuPressedWhileASubSceneLoadsIsReplayedAfterTheLoad()
		{
			Start("MainMenu", "click " + Footer + "Album");
			Assert.Equal(3, SceneLoader.instance.sceneLoaderTemp);
			Assert.Equal("FooterButton_Album_off", Sprite(Footer + "Album/Sprite"));
			Run("wait 0.1");
			Assert.Equal(0, SceneLoader.instance.sceneLoaderTemp);
			Assert.Equal("FooterButton_Album_on", Sprite(Footer + "Album/Sprite"));
			Assert.Equal("FooterButton_Stage_off", Sprite(Footer + "Stage/Sprite"));
		}

		[Fact]
		public void BlindAndPopUpShowAndHideTheirPartsAndCancelSwitchesSubScene()
		{
			const string blind = "UI Root (2D)/GUIPanel/Blind", popUp = "UI Root (2D)/GUIPanel/PopUp";
			PlayerPrefs.SetString("ResultSubMenu", "Extra");
			Start("MainMenu", "wait 0.1");
			Assert.False(Active(blind + "/Sprite") || Active(blind + "/LabelConnecting") || Active(popUp + "/SpriteBg") || Active(popUp + "/SpriteButton"));
			Find<MenusPanelBlindManager>(blind).OnBlind();
			Run("wait 2");
			Assert.Equal("通信中", Text(blind + "/LabelConnecting"));
			Assert.Equal("..", Text(blind + "/LabelConnectingDot"));

			Find<MenusPanelPopUpManager>(popUp).DispPopUp();
			Assert.False(Active(blind + "/LabelConnecting") || Active(blind + "/LabelConnectingDot"));
			Assert.True(Active(blind + "/Sprite") && Active(popUp + "/SpriteBg") && Active(popUp + "/SpriteText"));
			Assert.Contains("[scene] Normal (additive)", Run("click " + popUp + "/SpriteButton", "wait 0.1"));
			Assert.False(Active(blind + "/Sprite") || Active(popUp + "/SpriteBg") || Active(popUp + "/SpriteButton"));
		}

		[Fact]
		public void NormalShowsTheTutorialOncePaysInviteRewardsAndLeadsToDetailAndExtra()
		{
			PlayerPrefs.SetInt("INVITE_COUNT", 2);
			PlayerPrefs.SetInt("INVITE_POINT", 1000);
			const string tutorial = "UI Root (2D)/GUIPanel/Tutorial(Clone)";
			Start("MainMenu", "wait 0.1");
			Assert.Equal("1", Stages("Normal"));
			Assert.True(Active(tutorial));
			Assert.Equal("2", Text("Normal/PopUp/InviteSuccess/LabelCount"));
			Assert.Equal("1000", Text("Normal/PopUp/InviteSuccess/LabelPoint"));
			Assert.Equal(1000, Reload<SaveDataPoint>().items[0].getPoint);
			Assert.Equal(0, PlayerPrefs.GetInt("INVITE_POINT"));
			Run("click " + tutorial + "/StageTutorial", "click Normal/PopUp/ButtonOK");
			Assert.False(Active(tutorial) || Active("Normal/PopUp"));

			Run("click Normal/Panel/1", "wait 0.1");
			Assert.Equal(NormalStage(1).characterName, Text("NormalDetail/LabelCharacterName"));
			Run("click NormalDetail/ButtonBack", "wait 0.1");
			Assert.True(Active("Normal/Panel/1"));
			Assert.False(Active(tutorial) || Active("Normal/PopUp"));
			Run("click Normal/ButtonExtra", "wait 0.1");
			Assert.True(Active("Extra/Panel"));
			Assert.Equal("footerfont_StageSelect_Ex", Sprite("UI Root (2D)/GUIPanel/Footer"));
		}

		[Fact]
		public void NormalOpensTheNextStageOnceTheOneBeforeIsFullyClearedAndItsConditionStageIsAtMax()
		{
			Start("MainMenu", "wait 0.1");
			Normal(1, 40);
			Run("click " + Footer + "Stage");
			Assert.Equal("1 2x", Stages("Normal"));
			Normal(2, 40, 0, 0);
			Run("click " + Footer + "Stage");
			Assert.Equal("1 2", Stages("Normal"));
			Assert.NotEqual(0, NormalStage(3).conditionStageId);
			Normal(2, 40, 2, 40);
			Run("click " + Footer + "Stage");
			Assert.Equal("1 2 3x", Stages("Normal"));
			Normal(2, 100, 2, 100);
			Run("click " + Footer + "Stage");
			Assert.Equal("1 2 3", Stages("Normal"));
		}

		[Fact]
		public void ExtraListsTheBoughtStagesAndTheNextOneLockedOnceTheyAreCleared()
		{
			PlayerPrefs.SetString("ResultSubMenu", "Extra");
			Start("MainMenu", "wait 0.1");
			Assert.Equal("1x", Stages("Extra"));
			Extra(1);
			Run("click " + Footer + "Stage");
			Assert.Equal("1", Stages("Extra"));
			Extra(1, 1, 30);
			Run("click " + Footer + "Stage");
			Assert.Equal("1 2x", Stages("Extra"));
			Extra(2);
			Run("click " + Footer + "Stage");
			Assert.Equal("1 2", Stages("Extra"));
		}

		[Fact]
		public void ExtraLeadsABoughtStageToItsDetailAnUnboughtOneToTheShopAndBackToNormal()
		{
			Extra(1, 1, 30);
			PlayerPrefs.SetString("ResultSubMenu", "Extra");
			Start("MainMenu", "wait 0.1", "click Extra/Panel/2");
			Assert.True(Active("Extra/PopUp"));
			Run("click Extra/PopUp/ButtonClose");
			Assert.False(Active("Extra/PopUp"));
			Run("click Extra/Panel/2");
			Assert.Contains("[scene] Shop (additive)", Run("click Extra/PopUp/ButtonShop", "wait 0.1"));
			Assert.Equal("FooterButton_Shop_on", Sprite(Footer + "Shop/Sprite"));

			Run("click " + Footer + "Stage", "click Extra/Panel/1", "wait 0.1");
			Assert.Equal(ExtraStage(1).characterName, Text("ExtraDetail/LabelCharacterName"));
			Run("click ExtraDetail/ButtonBack", "click Extra/ButtonNormal", "wait 0.1");
			Assert.True(Active("Normal/Panel/1"));
		}

		[Fact]
		public void NormalDetailShowsTheStageItsEquipAndHintAndLeadsToEquipAndGame()
		{
			Save<SaveDataNormalStage>(d => { d.items[0].status = 1; d.items[0].progress = 45; d.items[0].hint = 1; d.items[0].klapId = 3; d.items[0].strokeId = 2; });
			Start("MainMenu", "wait 0.1", "click Normal/Panel/1", "wait 0.1");
			NormalStageAsset.Item stage = NormalStage(1);
			Assert.Equal("クリア", Text("NormalDetail/LabelStageStatus"));
			Assert.Equal(stage.openComment, Text("NormalDetail/LabelStageComment"));
			Assert.Equal("FaceImage_01_Open", Sprite("NormalDetail/FaceIcon"));
			Assert.Equal("footerfont_Open", Sprite("UI Root (2D)/GUIPanel/Footer"));
			Assert.Equal(0.45f, Find<UISprite>("NormalDetail/Panel/DetailClearHint(Clone)/SpriteProgress").fillAmount, 3);
			Assert.Equal("StageSelect_number_4StageSelect_number_5", Sprite("NormalDetail/Progress/Sprite2") + Sprite("NormalDetail/Progress/Sprite3"));
			Assert.Equal("small_3", Sprite("NormalDetail/Panel/DetailClearHint(Clone)/SpriteKlap"));
			Assert.Equal("small_2", Sprite("NormalDetail/Panel/DetailClearHint(Clone)/SpriteStroke"));
			Run("click NormalDetail/Panel/DetailClearHint(Clone)/SpriteHint");
			Assert.Equal(stage.hint, Text("NormalDetail/HintPopup/Label"));
			Run("click NormalDetail/HintPopup/ButtonOK");
			Assert.False(Active("NormalDetail/HintPopup") || Active("NormalDetail/CancelWall"));

			Run("click NormalDetail/Panel/DetailClearHint(Clone)/SpriteStroke", "wait 0.1");
			Assert.Equal("Item_IconBg_Stroke_Large", Sprite("Equip/ItemIconBG"));
			Run("click Equip/ButtonBack", "click NormalDetail/Panel/DetailClearHint(Clone)/SpriteKlap", "wait 0.1");
			Assert.Equal("Item_IconBg_Klap_Large", Sprite("Equip/ItemIconBG"));
			Run("click Equip/ButtonBack", "wait 0.1");
			Assert.Contains("[scene] Game", Run("click NormalDetail/Panel/DetailClearHint(Clone)/SpriteStart"));
			Assert.Equal(0, SceneCache.instance.count);
		}

		[Fact]
		public void DetailsShowTheOpenConditionsOfAClosedStage()
		{
			Normal(1, 0);
			Start("MainMenu", "wait 0.1", "click Normal/Panel/2", "wait 0.1");
			Assert.Equal(NormalStage(2).closeComment, Text("NormalDetail/LabelStageComment"));
			Assert.Equal("footerfont_NoOpen", Sprite("UI Root (2D)/GUIPanel/Footer"));
			Assert.Equal("FaceImage_02_NoOpen", Sprite("NormalDetail/FaceIcon"));
			Assert.Equal(NormalStage(1).stageName + "を完全クリア", Text("NormalDetail" + NonClear + "LabelCondition1"));
			Assert.False(Active("NormalDetail" + NonClear + "SpriteCondition1Clear"));
			Assert.False(Active("NormalDetail" + NonClear + "LabelCondition2") || Active("NormalDetail/Panel/DetailClear(Clone)"));

			// 前のステージは完全クリア、条件のステージの従順度は MAX でない
			int condition = NormalStage(3).conditionStageId;
			Normal(2, 50, 2, 50);
			Run("click NormalDetail/ButtonBack", "click Normal/Panel/3", "wait 0.1");
			Assert.True(Active("NormalDetail" + NonClear + "SpriteCondition1Clear"));
			Assert.Equal(NormalStage(condition).stageName + "で従順度をMAXにする", Text("NormalDetail" + NonClear + "LabelCondition2"));
			Assert.False(Active("NormalDetail" + NonClear + "SpriteCondition2Clear"));
			Normal(2, 100, 2, 100);
			Run("click NormalDetail/ButtonBack", "click Normal/Panel/3", "wait 0.1");
			Assert.True(Active("NormalDetail" + Clear + "SpriteStart"));

			// エクストラ: 買ったステージ 2 は、ステージ 1 が完全クリアになるまで閉じている
			Extra(2, 1, 0);
			Run("click NormalDetail/ButtonBack", "click Normal/ButtonExtra", "click Extra/Panel/2", "wait 0.1");
			Assert.Equal("ExFaceImage_02_NoOpen", Sprite("ExtraDetail/FaceIcon"));
			Assert.Equal(ExtraStage(1).stageName + "を完全クリア", Text("ExtraDetail" + NonClear + "LabelCondition1"));
			Assert.False(Active("ExtraDetail" + NonClear + "SpriteCondition1Clear"));
		}

		[Fact]
		public void ExtraDetailShowsTheStageWithItsDefaultEquipAndLeadsToEquipAndGame()
		{
			Extra(2, 2, 100, 0, 0);
			PlayerPrefs.SetString("ResultSubMenu", "Extra");
			Start("MainMenu", "wait 0.1", "click Extra/Panel/2", "wait 0.1");
			Assert.Equal(ExtraStage(2).characterName, Text("ExtraDetail/LabelCharacterName"));
			Assert.Equal("未クリア", Text("ExtraDetail/LabelStageStatus"));
			Assert.Equal(ExtraStage(2).openComment, Text("ExtraDetail/LabelStageComment"));
			Assert.Equal("ExFaceImage_02_Open", Sprite("ExtraDetail/FaceIcon"));
			Assert.Equal("small_1", Sprite("ExtraDetail" + Clear + "SpriteKlap"));
			Assert.Equal("small_1", Sprite("ExtraDetail" + Clear + "SpriteStroke"));
			Assert.Equal("0", Sprite("ExtraDetail/Progress/Sprite3"));
			Assert.False(Active("ExtraDetail" + Clear + "SpriteHint"));
			Run("click ExtraDetail" + Clear + "SpriteKlap", "wait 0.1");
			Assert.Equal("Item_IconBg_Klap_Large", Sprite("Equip/ItemIconBG"));
			Run("click Equip/ButtonBack", "wait 0.1");
			Assert.Contains("[scene] Game", Run("click ExtraDetail" + Clear + "SpriteStart"));
		}

		[Fact]
		public void EquipListsOwnedItemsShowsTheChosenOneScrollsAndSavesIt()
		{
			Save<SaveDataKlapItem>(d => d.items[2].isGet = true);
			Save<SaveDataStrokeItem>(d => d.items[3].isGet = true);
			Start("MainMenu", "wait 0.1", "click Normal/Panel/1", "click NormalDetail" + Clear + "SpriteKlap", "wait 0.1");
			KlapItemAsset klaps = (KlapItemAsset)Resources.Load("Assets/KlapItem", typeof(KlapItemAsset));
			Assert.Equal(klaps.item[0].itemName, Text("Equip/Labels/LabelName"));
			Assert.Equal("large_1", Sprite("Equip/SpriteSelectedItem"));
			Assert.Equal("small_3", Sprite("Equip/Panel/3/Sprite"));
			Assert.Equal("gray_1", Sprite("Equip/Panel/2/Sprite"));
			Run("click Equip/Panel/2");
			Assert.Equal("large_1", Sprite("Equip/SpriteSelectedItem"));
			Run("click Equip/Panel/3");
			Assert.Equal(klaps.item[2].itemName, Text("Equip/Labels/LabelName"));
			Assert.Equal(klaps.item[2].itemComment, Text("Equip/Labels/LabelComment"));
			Assert.Equal("large_3", Sprite("Equip/SpriteSelectedItem"));

			Run("click Equip/ArrowRight", "click Equip/ArrowRight", "click Equip/ArrowLeft", "wait 1");
			Assert.Equal(-150f, GameObject.Find("Equip/Panel").transform.localPosition.x, 1);
			Run("click Equip/ArrowLeft", "wait 1");
			Assert.Equal(0f, GameObject.Find("Equip/Panel").transform.localPosition.x, 1);
			Run("click Equip/TabStroke");
			Assert.Equal("Item_IconBg_Stroke", Sprite("Equip/Panel/1/ItemBG"));
			Assert.Equal("small_4", Sprite("Equip/Panel/4/Sprite"));
			Run("click Equip/Panel/4", "click Equip/ButtonEquip", "wait 0.1");
			Assert.Equal("small_3", Sprite("NormalDetail" + Clear + "SpriteKlap"));
			Assert.Equal("small_4", Sprite("NormalDetail" + Clear + "SpriteStroke"));
		}

		[Fact]
		public void EquipIsSavedToItsOwnStageOfItsOwnType()
		{
			Save<SaveDataKlapItem>(d => d.items[4].isGet = true);
			Normal(2, 0);
			Extra(1);
			Start("MainMenu", "wait 0.1", "click Normal/Panel/2", "click NormalDetail" + Clear + "SpriteKlap", "click Equip/Panel/5", "click Equip/ButtonEquip");
			Run("click NormalDetail/ButtonBack", "click Normal/ButtonExtra", "click Extra/Panel/1", "click ExtraDetail" + Clear + "SpriteKlap", "click Equip/Panel/5", "click Equip/ButtonEquip", "wait 0.1");
			Assert.Equal("small_5", Sprite("ExtraDetail" + Clear + "SpriteKlap"));
			SaveDataNormalStage normal = Reload<SaveDataNormalStage>();
			Assert.Equal(new[] { 1, 5, 1 }, new[] { normal.items[0].klapId, normal.items[1].klapId, normal.items[2].klapId });
			SaveDataExtraStage extra = Reload<SaveDataExtraStage>();
			Assert.Equal(new[] { 5, 0 }, new[] { extra.items[0].klapId, extra.items[1].klapId });
		}
	}
}
