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
			SaveDataAccount account = new SaveDataAccount();
			account.Load();
			return account.items[0].account;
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
		public void ATapDoesNothingWhileTheLogoIsNotFadingIn()
		{
			Assert.DoesNotContain("[scene] Attention", Start("Logo", "wait 3.5", "tap 320 480", "wait 2.5"));
		}
	}
}
