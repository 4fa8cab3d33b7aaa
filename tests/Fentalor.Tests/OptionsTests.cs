using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Fentalor.Tests
{
	// 仕事 18-23: オプション、誕生日、招待、PIN、規約などの文、遊び方一覧
	public class OptionsTests : GameTest
	{
		// 前の画面が頼んだサブメニュー (Option / Invite) でメインメニューを開く
		string Menu(string subMenu, params string[] commands)
		{
			PlayerPrefs.SetString("ResultSubMenu", subMenu);
			string output = GameObject.Find("SceneManager") == null ? Start("MainMenu", "wait 0.3") : Run("load MainMenu", "wait 0.3");
			return output + Run(commands);
		}

		static string Sprite(string path) { return Find<UISprite>(path).spriteName; }

		static int Points()
		{
			return Reload<SaveDataPoint>().items[0].getPoint;
		}

		// ロゴのログインで自分のアカウントを作り、友だちのアカウントをログインの URL で作る
		string LoginWithFriend()
		{
			Start("Logo", "wait 0.2");
			WWW www = new WWW("http://api.example/fentalor/login.php?account_id=");
			Assert.True(www.isDone);
			return www.text.Split(',')[0];
		}

		[Fact]
		public void OptionListSwitchesSoundOnAndOpensEachScreen()
		{
			// 消音中に鳴り始めた BGM は、スイッチを入れたときに 1 度だけ聞こえる
			string output = Menu("Option", "click OptionList/BGM", "click OptionList/SE", "wait 0.3");
			Assert.Single(Regex.Matches(output, @"\[audio\] MENU"));
			Assert.Equal(1, PlayerPrefs.GetInt("CONFIGURE_BGM"));
			Assert.Equal(1, PlayerPrefs.GetInt("CONFIGURE_SE"));
			Assert.Equal("OptionButton_BgmOn", Sprite("OptionList/BGM"));
			Assert.Equal("OptionButton_SeOn", Sprite("OptionList/SE"));
			foreach (string name in new[] { "Birthday", "Invite", "Pin", "TutorialList", "TermOfService", "Policy", "License", "Credit" })
			{
				Run("click OptionList/Button" + name, "wait 0.3");
				Assert.True(Active(name) && !Active("OptionList"), name);
				Run("click " + name + "/Back", "wait 0.3");
				Assert.True(Active("OptionList"), name + " back");
			}
		}

		[Fact]
		public void SwitchingOffSavesZeroAndMutesAtOnce()
		{
			PlayerPrefs.SetInt("CONFIGURE_BGM", 1);
			PlayerPrefs.SetInt("CONFIGURE_SE", 1);
			Assert.Single(Regex.Matches(Menu("Option", "click OptionList/BGM", "click OptionList/SE"), @"\[audio\] MENU"));
			Assert.True(SoundManager.Instance.volume.BGMMute && SoundManager.Instance.volume.SEMute);
			Assert.Equal(0, PlayerPrefs.GetInt("CONFIGURE_BGM"));
			Assert.Equal(0, PlayerPrefs.GetInt("CONFIGURE_SE"));
			Assert.Equal("OptionButton_BgmOff", Sprite("OptionList/BGM"));
			Assert.Equal("OptionButton_SeOff", Sprite("OptionList/SE"));
			// 次のタップの音は聞こえない
			Assert.DoesNotContain("[audio]", Run("click OptionList/ButtonPin"));
			// 消したまま起動し直したメニューの BGM は聞こえない
			PlayerPrefs.Save();
			Fentalor.Host.Player.Reset();
			Assert.DoesNotContain("[audio]", Start("MainMenu", "wait 1"));
		}

		[Fact]
		public void BirthdayPickerFillsTheLabelAndOkSavesIt()
		{
			Assert.Contains("[picker] 1980/01/01", Menu("Option", "click OptionList/ButtonBirthday", "wait 0.3", "click Birthday/ButtonBirthday"));
			Run("pick 2000/02/29");
			Assert.Equal("2000/02/29", Text("Birthday/ButtonBirthday/Label"));
			Run("click Birthday/OK", "wait 0.3");
			Assert.Equal("2000/02/29", PlayerPrefs.GetString("BIRTHDAY"));
			Assert.True(Active("OptionList"));
			// 開き直すと保存した日付から
			Assert.Contains("[picker] 2000/02/29", Run("click OptionList/ButtonBirthday", "wait 0.3", "click Birthday/ButtonBirthday"));
			Assert.Equal("2000/02/29", Text("Birthday/ButtonBirthday/Label"));
		}

		[Fact]
		public void BirthdayOkNeedsADateAndReturnsToTheShopItCameFrom()
		{
			// ショップのポイント購入: 誕生日がまだなので誕生日の画面へ
			Menu("Shop", "click Shop/PointBuy", "wait 0.3", "click Birthday/OK", "wait 0.3");
			Assert.True(Active("Birthday"));
			Assert.False(PlayerPrefs.HasKey("BIRTHDAY"));
			Assert.Contains("[scene] Shop (additive)", Run("click Birthday/ButtonBirthday", "pick 1995/05/05", "click Birthday/OK", "wait 0.3"));
			Assert.True(Active("Shop") && !Active("Birthday"));
			Assert.Equal(0, PlayerPrefs.GetInt("PRE_SCENE_SHOP"));
			Assert.Equal("1995/05/05", PlayerPrefs.GetString("BIRTHDAY"));
		}

		[Fact]
		public void InviteShowsCopiesAndSharesTheOwnIdAndSendsAFriendsIdUpperCased()
		{
			string friend = LoginWithFriend();
			SaveDataAccount account = Reload<SaveDataAccount>();
			string id = account.items[0].account;
			string output = Menu("Invite", "click Invite/InviteArea/Copy", "click Invite/InviteArea/LINE", "click Invite/InviteArea/Mail");
			Assert.Equal(id, Text("Invite/InviteArea/InviteCode"));
			Assert.Equal(id, ClipboardHelper.clipBoard);
			Assert.Contains("[share] LINE: 可憐な姫騎士たちに愛のムチを！「おしおき姫っ！」招待ID:" + id + "を使うと500PPもらえるよ！", output);
			Assert.Contains("[url] mailto:?subject=", output);
			// 招待の種類のチェックボックス: S、M、一般の文
			Assert.Contains("[share] Twitter: 叩け！泣くまでやめないっ！？", Run("click Invite/InviteArea/Checks/CheckS", "click Invite/InviteArea/Twitter"));
			Assert.Contains("[share] Facebook: オシオキされてる気分にもなれる（？）", Run("click Invite/InviteArea/Checks/CheckM", "click Invite/InviteArea/Facebook"));
			Assert.Contains("[share] LINE: 可憐な姫騎士たちに愛のムチを！", Run("click Invite/InviteArea/Checks/CheckNormal", "click Invite/InviteArea/LINE"));

			// 小文字で打った友だちの ID は大文字になってサーバーへ
			Run("click Invite/TabInput", "type Invite/InputArea/Input " + friend.ToLowerInvariant());
			Assert.Equal(friend, Text("Invite/InputArea/Input/Label"));
			Run("click Invite/InputArea/ButtonInput", "wait 0.3");
			Assert.True(Active("Invite/PopUp/Success"));
		}

		[Fact]
		public void InviteAnswersWrongIdsAndIsUsedOnlyOnce()
		{
			string friend = LoginWithFriend();
			Menu("Invite", "click Invite/TabInput", "type Invite/InputArea/Input NOSUCHID", "click Invite/InputArea/ButtonInput", "wait 0.3");
			Assert.True(Active("Invite/PopUp/Error"));
			// 答えを待つ間 (同じフレームにもう 1 度押す): ブラインドで覆い、2 度目は送らない
			Run("click Invite/PopUp/OK", "type Invite/InputArea/Input " + friend);
			GameObject.Find("Invite").SendMessage("OnClickInput");
			Assert.True(Active("Invite/Blind"));
			GameObject.Find("Invite").SendMessage("OnClickInput");
			Run("wait 0.3");
			Assert.True(Active("Invite/PopUp/Success"));
			Run("click Invite/PopUp/OK", "click Invite/InputArea/ButtonInput", "wait 0.3");
			Assert.True(Active("Invite/PopUp/Over"));
			// 開き直しても: サーバーに聞かずに入力済み
			string output = Run("click Invite/PopUp/OK", "click Invite/Back", "wait 0.3", "click OptionList/ButtonInvite", "wait 0.3",
				"click Invite/TabInput", "click Invite/InputArea/ButtonInput", "wait 0.3");
			Assert.True(Active("Invite/PopUp/Over"));
			Assert.DoesNotContain("network end", output);
			Assert.Equal(500, Points());
		}

		[Fact]
		public void InviteRewardsWaitingPayOutWithTheirPopup()
		{
			PlayerPrefs.SetInt("INVITE_COUNT", 2);
			PlayerPrefs.SetInt("INVITE_POINT", 1000);
			Menu("Invite");
			Assert.Equal("2", Text("Invite/PopUp/InviteSuccess/Count"));
			Assert.Equal("1000", Text("Invite/PopUp/InviteSuccess/Point"));
			Assert.Equal(1000, Points());
			Assert.Equal(0, PlayerPrefs.GetInt("INVITE_POINT"));
		}

		[Fact]
		public void PinFetchesBothPinsAndShowsPin1()
		{
			Assert.Contains("[url] http://game.example/", Menu("Option", "click OptionList/ButtonPin", "wait 0.5", "click Pin/OfficialLink"));
			SaveDataPin pin = Reload<SaveDataPin>();
			Assert.Matches("^[1-9][0-9]{19}$", pin.items[0].pin1);
			Assert.Matches("^[1-9][0-9]{19}$", pin.items[0].pin2);
			Assert.Equal(pin.items[0].pin1, Text("Pin/Pin1"));
			Assert.Equal("--------------------", Text("Pin/Pin2"));
		}

		[Fact]
		public void AFailedPinRequestShowsItsPopupAndStillShowsThePins()
		{
			Menu("Option");
			PointServerAt(ClosedHost());
			Run("click OptionList/ButtonPin", "wait 0.5");
			Assert.True(Active("Pin/PopUpPinOver"));
			Assert.Equal("--------------------", Text("Pin/Pin1"));
			Assert.Contains("[scene] OptionList", Run("click Pin/PopUpPinOver/OK", "click Pin/Back", "wait 0.3"));
		}

		[Fact]
		public void Pin2ShowsOnlyAfterItsFlag()
		{
			Menu("Option", "click OptionList/ButtonPin", "wait 0.5", "click Pin/Back", "wait 0.3");
			PlayerPrefs.SetInt("PIN2_FLAG", 1);
			string output = Run("click OptionList/ButtonPin", "wait 0.5");
			Assert.DoesNotContain("GetPin", output);
			SaveDataPin pin = Reload<SaveDataPin>();
			Assert.Equal(pin.items[0].pin2, Text("Pin/Pin2"));
		}

		[Fact]
		public void PinServerErrorShowsItsPopup()
		{
			Environment.SetEnvironmentVariable("UNITY_WWW_HOST", "127.0.0.1:1");
			Menu("Option", "click OptionList/ButtonPin", "wait 0.5");
			Assert.True(Active("Pin/PopUpPinOver"));
			Run("click Pin/PopUpPinOver/OK");
			Assert.False(Active("Pin/PopUpPinOver") || Active("Pin/Blind"));
		}

		[Fact]
		public void TextScreensShowTheirFileAndSizeTheBox()
		{
			Menu("Option");
			foreach (string name in new[] { "TermOfService", "Policy", "License", "Credit" })
			{
				Run("click OptionList/Button" + name, "wait 0.3");
				string text = ((TextAsset)Resources.Load("Texts/" + name, typeof(TextAsset))).text.Replace("\r", "").TrimEnd('\n') + "\n";
				UILabel label = Find<UILabel>(name + "/Panel/ClippingItem/Label");
				Assert.Equal(text, label.text);
				Assert.Equal(label.relativeSize.y * 20f, Find<BoxCollider>(name + "/Panel/ClippingItem").size.y);
				// License の画面はフッターを変えない
				if (name != "License") Assert.Equal("footerfont_" + name, Sprite("UI Root (2D)/GUIPanel/Footer"));
				Run("click " + name + "/Back", "wait 0.3");
			}
		}

		[Fact]
		public void TutorialListShowsEachPage()
		{
			Menu("Option", "click OptionList/ButtonTutorialList", "wait 0.3", "click TutorialList/ButtonOshioki");
			Assert.Equal("TutorialButton_01_Oshioki", Sprite("TutorialList/Header"));
			Run("click TutorialList/Tutorial/Explanation");
			Assert.Equal("Tutorial_01_Game02", Sprite("TutorialList/Tutorial/Explanation"));
			Run("click TutorialList/Tutorial/Explanation");
			Assert.False(Active("TutorialList/Tutorial") || Active("TutorialList/Header"));
			string[][] pages = { new[] { "Stage", "02_Stage" }, new[] { "Result", "03_Result" }, new[] { "Shop", "04_Shop" } };
			foreach (string[] page in pages)
			{
				Run("click TutorialList/Button" + page[0]);
				Assert.Equal("Tutorial_" + page[1], Sprite("TutorialList/Tutorial/Explanation"));
				Assert.Equal("TutorialButton_" + page[1], Sprite("TutorialList/Header"));
				Run("click TutorialList/Tutorial/Explanation");
				Assert.False(Active("TutorialList/Tutorial"));
			}
		}
	}
}
