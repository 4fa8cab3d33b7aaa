using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Fentalor.Tests
{
	// 仕事 3 (スタートの行き先), 4, 5, 7, 27 (タイトルとプロローグ): 初回の流れ
	public class FirstRunTests : GameTest
	{
		const string PANEL = "UI Root (2D)/GUIPanel/";
		const string DOWNLOADER = "UI Root (2D)/DownloaderPanel/";
		const string KLAP_URL = "/public-gm/Resource/fentalor/unity/release/FENTALOR/Android/{0}/Item/Klap.unity3d";

		static float Fill(string path) { return Find<UISprite>(path).fillAmount; }

		[Fact]
		public void TitleStartLeadsToTutorialDownloaderOrMainMenuByTheFlags()
		{
			Start("Attention");
			string Route(int tutorial, int download)
			{
				PlayerPrefs.SetInt("EXISTS_TUTORIAL", tutorial);
				PlayerPrefs.SetInt("EXISTS_RESOURCE_DOWNLOAD", download);
				return Run("load Title", "wait 0.2", "click " + PANEL + "Start", "wait 1.1");
			}
			Assert.Contains("[scene] Tutorial", Route(0, 0));
			Assert.Contains("[scene] Downloader", Route(1, 0));
			string output = Route(1, 1);
			Assert.Contains("[scene] MainMenu", output);
			Assert.DoesNotContain("[scene] Downloader", output);
		}

		[Fact]
		public void TutorialPagesStepToThreeThenGame()
		{
			Start("Tutorial");
			Assert.Equal("page1", Find<UISprite>(PANEL + "Count").spriteName);
			Run("click " + PANEL + "Explanation");
			Assert.Equal("Tutorial_01_Game02", Find<UISprite>(PANEL + "Explanation").spriteName);
			Assert.Equal("page2", Find<UISprite>(PANEL + "Count").spriteName);
			Run("click " + PANEL + "Explanation");
			Assert.Equal("page3", Find<UISprite>(PANEL + "Count").spriteName);
			// 3 ページで終わり: 次はゲーム
			Assert.Contains("[scene] Game", Run("click " + PANEL + "Explanation"));
			Assert.False(Active(PANEL + "Count"));
		}

		[Fact]
		public void TheTutorialResetsTheTutorialFlags()
		{
			foreach (string key in new[] { "EXISTS_TUTORIAL", "STAGESELECT_TUTORIAL", "RESULT_TUTORIAL", "SHOP_TUTORIAL" }) PlayerPrefs.SetInt(key, 1);
			Start("Tutorial");
			foreach (string key in new[] { "EXISTS_TUTORIAL", "STAGESELECT_TUTORIAL", "RESULT_TUTORIAL", "SHOP_TUTORIAL" }) Assert.Equal(0, PlayerPrefs.GetInt(key));
		}

		[Fact]
		public void TutorialGameKlapsStrokesPausesAndGoesToTheDownload()
		{
			Start("TutorialGame", "wait 0.2");
			Assert.Equal("チュートリアル スタート", Text(PANEL + "Comment"));
			Assert.False(Active("PlayArea/Picture"));
			// 最初のタップで説明が消えて絵が出る
			Run("tap 320 480", "wait 0.2");
			Assert.False(Active(PANEL + "Tutorial"));
			Assert.True(Active("PlayArea/Picture"));
			Run("tap 320 480", "wait 0.1");
			Assert.InRange(Jiggle("PlayArea/Picture"), 2f, 20f);
			Assert.True(Fill(PANEL + "GaugeOshioki") > 0f);
			Assert.Equal("CharaImage_00_klap", Find<UISprite>(PANEL + "Chara").spriteName);
			Assert.StartsWith("チュートリアル 叩き", Text(PANEL + "Comment"));
			Run("wait 3");
			Assert.True(Jiggle("PlayArea/Picture") < 0.1f);
			// 短いドラッグはなでにならない
			Run("drag 300 480 330 480");
			Assert.Equal(0f, Fill(PANEL + "GaugeKaikan"));
			Run("drag 220 480 420 480");
			Assert.True(Fill(PANEL + "GaugeKaikan") > 0f);
			Assert.Equal("CharaImage_00_stroke", Find<UISprite>(PANEL + "Chara").spriteName);
			// 一時停止の間はゲージが下がらない
			Run("click " + PANEL + "Pause");
			float kaikan = Fill(PANEL + "GaugeKaikan");
			Run("wait 0.5");
			Assert.Equal(kaikan, Fill(PANEL + "GaugeKaikan"));
			Run("click " + PANEL + "PausePopUp/Resume", "wait 0.5");
			Assert.False(Active(PANEL + "PausePopUp"));
			Assert.True(Fill(PANEL + "GaugeKaikan") < kaikan);
			Assert.Contains("[scene] Downloader", Run("click " + PANEL + "Pause", "click " + PANEL + "PausePopUp/Download"));
		}

		[Fact]
		public void DownloaderShowsCountsAndProgressThenMainMenu()
		{
			Start("Downloader", "wait 0.1");
			Assert.Equal("9", Text(DOWNLOADER + "LeftContainer/DownloaderLabelNum"));
			Assert.Equal("2", Text(DOWNLOADER + "RightContainer/DownloadingLabelNum"));
			Assert.InRange(Fill(DOWNLOADER + "Progress"), 0.2f, 0.3f);
			Assert.Contains("[scene] MainMenu", Run("wait 0.5"));
			Assert.Equal(1, PlayerPrefs.GetInt("EXISTS_RESOURCE_DOWNLOAD"));
		}

		[Fact]
		public void AFailedDownloadShowsRetryWhichResumesOnceTheServerIsBack()
		{
			Start("Downloader", "wait 0.1");
			PointServerAt(ClosedHost());
			Assert.Contains("[error]", Run("wait 0.1"));
			Assert.True(Active(DOWNLOADER + "PopUp"));
			string done = Text(DOWNLOADER + "RightContainer/DownloadingLabelNum");
			// まだつながらない: ポップアップは残る
			Run("click " + DOWNLOADER + "PopUp/Retry", "wait 0.1");
			Assert.True(Active(DOWNLOADER + "PopUp"));
			Assert.Equal(done, Text(DOWNLOADER + "RightContainer/DownloadingLabelNum"));
			PointServerAt(serverHost);
			Run("click " + DOWNLOADER + "PopUp/Retry", "wait 0.1");
			Assert.False(Active(DOWNLOADER + "PopUp"));
			Assert.True(int.Parse(Text(DOWNLOADER + "RightContainer/DownloadingLabelNum")) > int.Parse(done));
			Assert.Contains("[scene] MainMenu", Run("wait 0.5"));
			Assert.Equal(1, PlayerPrefs.GetInt("EXISTS_RESOURCE_DOWNLOAD"));
		}

		[Fact]
		public void TheBundleUrlFollowsTheScreenWidth()
		{
			PointServerAt(ClosedHost());
			Start("Attention");
			try
			{
				foreach ((int width, string device) in new[] { (479, "hdpi"), (480, "xhdpi"), (640, "7inch"), (720, "10inch") })
				{
					Screen.width = width;
					Assert.Contains(string.Format(KLAP_URL, device), Run("load Downloader", "wait 0.1"));
				}
			}
			finally
			{
				Screen.width = 640;
			}
		}

		[Fact]
		public void DebugButtonsOfTitleAndPrologue()
		{
			Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", "1");
			Assert.Contains("[scene] Tutorial", Start("Title", "wait 0.2", "gui Restart Tutorial"));
			Assert.Contains("[scene] MainMenu", Run("load Title", "wait 0.2", "gui Skip Tutorial", "wait 0.5"));
			string cache = Path.Combine(Application.persistentDataPath, "Cache");
			Assert.True(Directory.Exists(cache));
			Run("load Title", "wait 0.2", "gui 外部リソース削除！");
			Assert.Equal(0, PlayerPrefs.GetInt("EXISTS_RESOURCE_DOWNLOAD"));
			Assert.False(Directory.Exists(cache));

			Run("load Prologue", "wait 0.2", "gui クロスフェード");
			Assert.Equal("Prologue_fgchara_1", Find<UISprite>(PANEL + "Chara1").spriteName);
			Assert.Contains("[scene] Title", Run("gui Tutorialなし"));
			Assert.Equal(1, PlayerPrefs.GetInt("SHOP_TUTORIAL"));
			Run("load Prologue", "wait 0.2", "gui Tutorialあり");
			Assert.Equal(0, PlayerPrefs.GetInt("EXISTS_TUTORIAL"));
			Assert.Equal("Title", Application.loadedLevelName);
		}
	}
}
