using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Fentalor.Tests
{
	// 仕事 6, 24, 25, 26: チュートリアルのゲーム、ノーマルとエクストラのステージ、リザルト
	public class GameTests : GameTest
	{
		const string PANEL = "UI Root (2D)/GUIPanel/";
		const string ITEMS = "UI Root (2D)/TopCamera/ItemSelect/";

		// ステージを選ぶ (スクリプトと同じく Keeps のプレハブで)
		static void Choose(int stageId, int stageTypeNormal = 1, int feverKlapCount = 0)
		{
			GameObject keep = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Keeps/ToNormalDetail"));
			keep.GetComponent<KeepToNormalDetail>().stageId = stageId;
			keep.GetComponent<KeepToNormalDetail>().stageTypeNormal = stageTypeNormal;
			keep.GetComponent<KeepToNormalDetail>().feverKlapCount = feverKlapCount;
			UnityEngine.Object.Destroy(keep);
		}

		// チュートリアルもリザルトの説明も済んだ人が、ステージを始める (スタートのカットインの後)
		string Play(int stageId, int stageTypeNormal = 1)
		{
			PlayerPrefs.SetInt("EXISTS_TUTORIAL", 1);
			PlayerPrefs.SetInt("RESULT_TUTORIAL", 1);
			PlayerPrefs.SetInt("CONFIGURE_SE", 1);
			Choose(stageId, stageTypeNormal);
			return Start("Game", "wait 2");
		}

		static string[] Taps(int klaps, int strokes = 0)
		{
			return Enumerable.Repeat("click " + ITEMS + "Klap", klaps).Concat(Enumerable.Repeat("click " + ITEMS + "Stroke", strokes)).ToArray();
		}

		// 叩きとなでを交互に
		static string[] Both(int pairs)
		{
			return Enumerable.Range(0, pairs).SelectMany(i => Taps(1, 1)).ToArray();
		}

		static float Fill(string name) { return Find<UISprite>(PANEL + name).fillAmount; }
		static int Points() { return Reload<SaveDataPoint>().items[0].point; }
		static SaveDataNormalStage.Item Normal(int stageId) { return Reload<SaveDataNormalStage>().items[stageId - 1]; }

		[Fact]
		public void TutorialGameEndsInThePopupThatRestartsOrGoesToTheDownload()
		{
			Start("Game", "wait 2");
			Assert.Equal("Itemicon_01", Find<UISprite>(ITEMS + "Klap/Item").spriteName);
			Assert.False(Active(PANEL + "Pause"));
			Run(Taps(11));
			Run("wait 2");
			Assert.True(Active(PANEL + "TutorialEndPopup"));
			Assert.Contains("[scene] Tutorial", Run("click " + PANEL + "TutorialEndPopup/Restart"));

			Run("load Game", "wait 2");
			Run(Taps(0, 11));
			Run("wait 3");
			Assert.Contains("[scene] Downloader", Run("click " + PANEL + "TutorialEndPopup/Download"));
			Assert.Equal(1, PlayerPrefs.GetInt("EXISTS_TUTORIAL"));
		}

		[Fact]
		public void KlapsClearANormalStageAndResultPaysItsReward()
		{
			Play(1);
			Assert.Equal("ステージ1 スタート", Text(PANEL + "Comment"));
			Assert.Equal("small_1", Find<UISprite>(ITEMS + "Klap/Item").spriteName);
			Assert.Contains("[audio] KLAPHAND", Run(Taps(12)));
			Assert.StartsWith("ステージ1 叩き", Text(PANEL + "Comment"));
			Assert.Equal("CharaImage_01_klap", Find<UISprite>(PANEL + "CharaImage").spriteName);
			Assert.Contains("[scene] Result", Run(Taps(1).Append("wait 2").ToArray()));
			Assert.Equal("クリア", Text(PANEL + "LabelSuccess/Result"));
			Assert.Equal(100, Points());
			Assert.Equal(1, Normal(1).status);
			Assert.Equal(1, Normal(1).hint);
		}

		[Fact]
		public void TheSecondExtraStagePlaysItsTwoHalvesKeepingTheTime()
		{
			Play(2, 0);
			Assert.Equal("エクストラ2 前半 スタート", Text(PANEL + "Comment"));
			Assert.Equal(0.8f, Find<Transform>(PANEL + "Target").localScale.x, 3);
			Run("wait 3");
			Run(Both(6));
			Assert.False(Active(PANEL + "CutIn/NextStart"));
			Run(Both(1));
			float used = Find<TimeManager>(PANEL + "TimeManager").gameTime;
			Assert.True(Active(PANEL + "CutIn/NextStart"));
			Assert.Equal(0f, Fill("GaugeOshioki"));
			Run("wait 3.5");
			Assert.Equal("エクストラ2 後半 スタート", Text(PANEL + "Comment"));
			Assert.Equal("ExMainImage_up_02_2", Find<UIPolyhedronSprite>("PlayArea/Picture").spriteName);
			Assert.Equal(1.2f, Find<Transform>(PANEL + "Target").localScale.x, 3);
			Assert.True(Find<TimeManager>(PANEL + "TimeManager").gameTime > used);
			Assert.Contains("[scene] Result", Run(Taps(14).Append("wait 2").ToArray()));
			Assert.Equal(400, Points());
		}

		[Fact]
		public void ResultShowsTheTutorialOnceThenItsButtonsSwitchToTheMenu()
		{
			PlayerPrefs.SetString("StageStatus", "PERFECT");
			Choose(3, 1, 3);
			Start("Result", "wait 0.1");
			Assert.True(Active(PANEL + "Tutorial"));
			Run("tap 320 480");
			Assert.False(Active(PANEL + "Tutorial"));
			Assert.Equal("完全クリア！", Text(PANEL + "LabelSuccess/Result"));
			Assert.Equal("30", Text(PANEL + "LabelSuccess/FeverPP"));
			Assert.Equal("StageSelect_number_5", Find<UISprite>(PANEL + "LabelSuccess/Progress/Sprite2").spriteName);
			Assert.Equal(1, PlayerPrefs.GetInt("PIN2_FLAG"));
			Assert.Contains("[scene] MainMenu", Run("click " + PANEL + "GuiSuccess/Retry"));
			Assert.Equal("NormalDetail", PlayerPrefs.GetString("ResultSubMenu"));
		}

		[Fact]
		public void AFirstClearUnderTheResultTutorialIsSavedAndStage0CountsAsStage1()
		{
			PlayerPrefs.SetString("StageStatus", "SUCCESS");
			Choose(0);
			Start("Result", "wait 0.1");
			Assert.True(Active(PANEL + "Tutorial"));
			Assert.Equal("クリア", Text(PANEL + "LabelSuccess/Result"));
			Assert.Equal(1, Normal(1).status);
			Assert.Equal(1, Normal(1).hint);
		}

		[Fact]
		public void StrokesAreAGameOverAndTheEndOfTheTimerATimeUp()
		{
			Play(1);
			Run(Taps(0, 13).Append("wait 0.1").ToArray());
			Assert.True(Active(PANEL + "CutIn/GameOver"));
			Assert.Equal("ステージ1 ゲームオーバー", Text(PANEL + "Comment"));
			Assert.Contains("[scene] Result", Run("wait 3"));
			Assert.Equal("FAILE", PlayerPrefs.GetString("StageStatus"));

			Run("load Game", "wait 22");
			Assert.True(Active(PANEL + "CutIn/TimeUp"));
			Assert.Contains("[scene] Result", Run("wait 3"));
			Assert.Equal("ステージ1の失敗コメント（仮）", Text(PANEL + "LabelFaile/Comment"));
			Assert.Equal(0, Points());
			Assert.Equal(0, Normal(1).status);
		}

		[Fact]
		public void TheGaugeRisesSlowerPastTheRealValue08()
		{
			Play(1);
			Run(Taps(5));
			Run("wait 0.1");
			Assert.InRange(Fill("GaugeOshioki"), 0.36f, 0.385f);
			Run(Taps(7));
			Run("wait 0.1");
			Assert.InRange(Fill("GaugeOshioki"), 0.92f, 0.97f);
		}

		[Fact]
		public void TheFeverEndsInAPerfectClearPayingTenPointsAFeverKlap()
		{
			Play(1);
			Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", "1");
			Run("gui Fever", "wait 0.1");
			Assert.True(Active(PANEL + "FeverTimer"));
			Run("wait 1.5");
			Run(Taps(4));
			Assert.Contains("[scene] Result", Run("wait 8.5"));
			Assert.Equal("PERFECT", PlayerPrefs.GetString("StageStatus"));
			Assert.Equal(100 + 40, Points());
			Assert.Equal(2, Normal(1).status);
			Assert.Equal(50, Normal(1).progress);
		}

		[Fact]
		public void PauseStopsTheTimerAndTheTutorialPopupAndStageSelectWork()
		{
			Play(1);
			Run("click " + PANEL + "Pause", "wait 1");
			float time = Find<TimeManager>(PANEL + "TimeManager").gameTime;
			Assert.True(Active(PANEL + "PausePopUp"));
			// 止めている間は TopCamera が切れていて、パネルにタップが届かない
			Run(Taps(13, 13));
			Run("wait 1");
			Assert.Equal(time, Find<TimeManager>(PANEL + "TimeManager").gameTime);
			Run("click " + PANEL + "PausePopUp/Resume", "wait 1");
			Assert.True(Find<TimeManager>(PANEL + "TimeManager").gameTime > time);
			Assert.Equal(0f, Fill("GaugeOshioki") + Fill("GaugeKaikan"));
			Run("click " + PANEL + "Tutorial");
			Assert.True(Active(PANEL + "TutorialPopUp"));
			Run(Taps(13, 13));
			Run("click " + PANEL + "TutorialPopUp/Close", "wait 0.5");
			Assert.Equal(0f, Fill("GaugeOshioki") + Fill("GaugeKaikan"));
			Assert.Contains("[audio] KLAPHAND", Run(Taps(1)));
			Run("click " + PANEL + "Pause");
			Assert.Contains("[scene] MainMenu", Run("click " + PANEL + "PausePopUp/StageSelect"));
			Assert.Equal("Normal", PlayerPrefs.GetString("ResultSubMenu"));
		}

		[Fact]
		public void ResultPaysByStatusCapsTheProgressAndNeverLowersTheStatus()
		{
			SaveDataNormalStage stages = Reload<SaveDataNormalStage>();
			stages.items[1].status = 2;
			stages.items[1].progress = 80;
			stages.Save();
			PlayerPrefs.SetInt("RESULT_TUTORIAL", 1);
			foreach (string status in new[] { "FAILE", "SUCCESS", "PERFECT" })
			{
				PlayerPrefs.SetString("StageStatus", status);
				Choose(2, 1, 2);
				if (status == "FAILE") Start("Result", "wait 0.1");
				else Run("load Result", "wait 0.1");
			}
			Assert.Equal(150 + 20 + 150 + 20, Points());
			Assert.Equal(2, Normal(2).status);
			Assert.Equal(100, Normal(2).progress);
			Assert.Equal("80", Text(PANEL + "LabelSuccess/OldProgress"));
			Assert.Equal("100", Text(PANEL + "LabelSuccess/NewProgress"));
		}
	}
}
