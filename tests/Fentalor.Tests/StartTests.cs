using System.Net.Http;
using Fentalor.Host;
using UnityEngine;
using Xunit;

namespace Fentalor.Tests
{
	// 仕事 1, 2, 3, 29: ロゴとログイン、プロローグ、タイトル、音
	public class StartTests : GameTest
	{
		static string Account()
		{
			return Reload<SaveDataAccount>().items[0].account;
		}

		[Fact]
		public void LogoLogsInAndATapWhileItFadesInLeadsToAttention()
		{
			string output = Start("Logo", "wait 0.2");
			Assert.Contains("type=new", output);
			Assert.Matches("^[A-Z0-9]{9}$", Account());
			Assert.DoesNotContain("[scene] Attention", Run("tap 320 480", "wait 1.5"));
			Assert.Contains("[scene] Attention", Run("wait 0.6"));
		}

		[Fact]
		public void LoginKeepsAKnownAccountAndNotesItsInviteRewards()
		{
			Start("Logo", "wait 0.2");
			string id = Account();
			// 友だちが招待 ID を使う
			using (HttpClient http = new HttpClient())
			{
				string friend = http.GetStringAsync("http://" + serverHost + "/fentalor/login.php?account_id=").Result.Split(',')[0];
				Assert.Equal("1", http.GetStringAsync("http://" + serverHost + "/fentalor/invite.php?account_id=" + friend + "&invite_id=" + id).Result);
			}
			PlayerPrefs.SetInt("INVITE_POINT", 100);
			PlayerPrefs.Save();
			Player.Reset();
			Assert.Contains("type=exist", Start("Logo", "wait 0.2"));
			Assert.Equal(id, Account());
			Assert.Equal(600, PlayerPrefs.GetInt("INVITE_POINT"));
			Assert.Equal(1, PlayerPrefs.GetInt("INVITE_COUNT"));
		}

		[Fact]
		public void AFailedLoginStillLetsATapLeadToAttention()
		{
			PointServerAt(ClosedHost());
			Assert.Contains("[flurry] error ERR_001", Start("Logo", "wait 0.2"));
			Assert.Contains("[scene] Attention", Run("tap 320 480", "wait 2.1"));
		}

		[Fact]
		public void ATapDoesNothingWhileTheLogoIsNotFadingIn()
		{
			Assert.DoesNotContain("[scene] Attention", Start("Logo", "wait 3.5", "tap 320 480", "wait 2.5"));
		}
	

		[Fact]
		public void ProloguePlaysLineByLineWithCharactersAndNamesThenTitle()
		{
			Assert.Contains("[audio] TITLE", Start("Prologue", "wait 0.5"));
			Assert.Equal(1, PlayerPrefs.GetInt("CONFIGURE_BGM"));
			Assert.StartsWith("（これは", Text("UI Root (2D)/GUIPanel/Message/Label"));
			Assert.False(Active("UI Root (2D)/GUIPanel/Message/Name"));
			// '@' でキャラクター、'#' で名前
			Run("wait 5.5");
			Assert.Equal("Prologue_fgchara_1", Find<UISprite>("UI Root (2D)/GUIPanel/Chara1").spriteName);
			Assert.Equal("Prologue_name_1", Find<UISprite>("UI Root (2D)/GUIPanel/Message/Name").spriteName);
			// タップでメッセージ全体
			Run("tap 320 480");
			Assert.Equal("わたくしはこの国の姫。\nお城の毎日は退屈ですわ。\n", Text("UI Root (2D)/GUIPanel/Message/Label"));
			Assert.Contains("[scene] Title", Run("wait 40"));
		}

		[Fact]
		public void TitleHidesTheInvitationBeforeTheTutorialAndItsPictureJiggles()
		{
			Start("Title", "wait 0.2");
			Assert.False(Active("UI Root (2D)/GUIPanel/Invitation"));
			// 絵の中心を叩くと数点揺れ、数秒で止まる (端は動かない)
			Assert.DoesNotContain("[error]", Run("tap 320 480", "wait 0.1"));
			Assert.InRange(Jiggle("PlayArea/Picture"), 2f, 20f);
			Assert.Equal(new Vector3(-0.5f, -0.5f, 0f), Find<MeshFilter>("PlayArea/Picture").mesh.vertices[0]);
			Run("wait 3");
			Assert.True(Jiggle("PlayArea/Picture") < 0.1f);
			// 短いドラッグは叩き、次のドラッグは押した所から測り、なでた後も叩ける
			Run("drag 300 480 330 480", "wait 0.1");
			Assert.InRange(Jiggle("PlayArea/Picture"), 2f, 20f);
			Run("wait 3", "drag 380 480 350 480", "wait 0.1");
			Assert.InRange(Jiggle("PlayArea/Picture"), 2f, 20f);
			Run("wait 3", "drag 220 480 420 480", "wait 3", "tap 320 480", "wait 0.1");
			Assert.InRange(Jiggle("PlayArea/Picture"), 2f, 20f);
		}

		[Fact]
		public void TheInvitationLeadsToMainMenusInvite()
		{
			PlayerPrefs.SetInt("EXISTS_TUTORIAL", 1);
			Start("Title", "wait 0.2");
			Assert.Contains("[scene] MainMenu", Run("click UI Root (2D)/GUIPanel/Invitation"));
			Assert.Equal("Invite", PlayerPrefs.GetString("ResultSubMenu"));
		}

		[Fact]
		public void SoundPlaysAsTheOptionsAllowAndTheBgmFadesOut()
		{
			PlayerPrefs.SetInt("EXISTS_TUTORIAL", 1);
			PlayerPrefs.SetInt("CONFIGURE_BGM", 1);
			PlayerPrefs.SetInt("CONFIGURE_SE", 1);
			Assert.Contains("[audio] START", Start("Title", "wait 0.2", "click UI Root (2D)/GUIPanel/Start"));
			SoundManager.Instance.PlayBGM(SoundManager.BGM_NUM.TITLE);
			Run("wait 1.2");
			Assert.True(SoundManager.Instance.volume.BGM < 0.9f);
			Run("wait 1");
			Assert.Equal(1f, SoundManager.Instance.volume.BGM);
			// SE は切ってある
			PlayerPrefs.SetInt("CONFIGURE_SE", 0);
			SoundManager.Instance.UpdateSoundVolume();
			Run("wait 0.1");
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
			Assert.DoesNotContain("[audio] TAP", Run("wait 0.1"));
		}
}
}
