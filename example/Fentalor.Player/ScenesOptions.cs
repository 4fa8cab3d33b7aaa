// Host: the builders of MainMenu's option sub scenes (OptionList, Birthday, Invite, Pin, TutorialList,
// TermOfService, Policy, License, Credit), in place of their Unity scene files.
using UnityEngine;

namespace Fentalor.Host
{
	public static partial class Scenes
	{
		static partial void RegisterOptions()
		{
			EngineHost.RegisterScene("OptionList", OptionList);
			EngineHost.RegisterScene("Birthday", Birthday);
			EngineHost.RegisterScene("Invite", Invite);
			EngineHost.RegisterScene("Pin", Pin);
			EngineHost.RegisterScene("TutorialList", TutorialList);
			EngineHost.RegisterScene("TermOfService", () => OptionText<InterfaceMenusOptionsTermOfService, InterfaceMenusOptionsTermOfServiceClippingItem>("TermOfService"));
			EngineHost.RegisterScene("Policy", () => OptionText<InterfaceMenusOptionsPolicy, InterfaceMenusOptionsPolicyClippingItem>("Policy"));
			EngineHost.RegisterScene("License", () => OptionText<InterfaceMenusOptionsLicense, InterfaceMenusOptionsLicenseClippingItem>("License"));
			EngineHost.RegisterScene("Credit", () => OptionText<InterfaceMenusOptionsCredit, InterfaceMenusOptionsCreditClippingItem>("Credit"));
		}

		// オプション一覧: BGM と SE のスイッチ (アイコン付き)、各画面へのボタン
		static void OptionList()
		{
			GameObject list = Build.Obj("OptionList");
			Build.Add<InterfaceMenusOptionsOptionList>(list);
			Build.Add<InterfaceMenusOptionsOptionListBGM>(Build.Button("BGM", list, list, "OnClickBGM"));
			Build.Sprite("BGM", list);
			Build.Add<InterfaceMenusOptionsOptionListSE>(Build.Button("SE", list, list, "OnClickSE"));
			Build.Sprite("SE", list);
			foreach (string name in new[] { "Birthday", "Invite", "Pin", "TutorialList", "TermOfService", "Policy", "License", "Credit" })
			{
				Build.Button("Button" + name, list, list, "OnClick" + name);
			}
		}

		// 誕生日: 日付のラベル (押すとピッカー)、OK、戻る
		static void Birthday()
		{
			GameObject birthday = Build.Obj("Birthday");
			GameObject button = Build.Button("ButtonBirthday", birthday, birthday, "OnClickBirthday");
			Build.Add<InterfaceMenusOptionsBirthday>(birthday, "mLabelBirthday", Build.Label("Label", button).gameObject);
			Build.Button("OK", birthday, birthday, "OnClickOK");
			Build.Button("Back", birthday, birthday, "OnClickBack");
		}

		// 招待: 招待タブ (自分の ID、コピー、シェア) と入力タブ (友だちの ID)、結果のポップアップ
		static void Invite()
		{
			GameObject invite = Build.Obj("Invite");
			GameObject dispInvite = Build.Button("TabInvite", invite, invite, "OnClickDispInvite");
			Build.Sprite("TabInvite", invite);
			GameObject dispInput = Build.Button("TabInput", invite, invite, "OnClickDispInput");
			Build.Sprite("TabInput", invite);
			Build.Button("Back", invite, invite, "OnClickBack");

			GameObject inviteArea = Build.Obj("InviteArea", invite);
			UILabel code = Build.Label("InviteCode", inviteArea);
			GameObject copy = Build.Button("Copy", inviteArea, invite, "OnClickCopy");
			foreach (string name in new[] { "Twitter", "Facebook", "LINE", "Mail" }) Build.Button(name, inviteArea, invite, "OnClick" + name);
			GameObject review = Build.Button("Review", inviteArea, invite, "OnClickReview");
			// 招待の種類: 一般 (はじめに入っている)、S、M のチェックボックス
			GameObject checks = Build.Obj("Checks", inviteArea);
			GameObject checkNormal = Build.Obj("CheckNormal", checks);
			Build.Add<UICheckbox>(checkNormal, "startsChecked", true, "eventReceiver", invite, "functionName", "OnClickCheckNormal");
			Build.Add<UICheckbox>(Build.Obj("CheckS", checks), "eventReceiver", invite, "functionName", "OnClickCheckS");
			Build.Add<UICheckbox>(Build.Obj("CheckM", checks), "eventReceiver", invite, "functionName", "OnClickCheckM");

			// 入力欄: 打った ID はその下のラベルに出て、送ると大文字になる
			GameObject inputArea = Build.Obj("InputArea", invite);
			GameObject inputObject = Build.Obj("Input", inputArea);
			UILabel inputLabel = Build.Label("Label", inputObject);
			Build.Add<UIInput>(inputObject, "label", inputLabel, "eventReceiver", invite, "functionName", "OnSubmitInviteCode");
			GameObject input = Build.Button("ButtonInput", inputArea, invite, "OnClickInput");

			GameObject popUp = Build.Obj("PopUp", invite);
			GameObject ok = Build.Button("OK", popUp, invite, "OnClickPopUpOK");
			GameObject error = Build.Label("Error", popUp, "招待IDが正しくありません").gameObject;
			GameObject over = Build.Label("Over", popUp, "招待IDは入力済みです").gameObject;
			GameObject success = Build.Label("Success", popUp, "500PPを獲得しました").gameObject;
			GameObject inviteSuccess = Build.Label("InviteSuccess", popUp, "友だちが招待IDを使いました").gameObject;
			UILabel count = Build.Label("Count", inviteSuccess);
			UILabel point = Build.Label("Point", inviteSuccess);

			Build.Add<InterfaceMenusOptionsInvite>(invite, "mInviteArea", inviteArea, "mInputArea", inputArea,
				"mButtonDispInvite", dispInvite, "mButtonDispInput", dispInput, "mButtonCopy", copy, "mButtonReview", review,
				"mButtonInput", input, "mLabelInviteCode", code.gameObject, "mLabelInputInviteCode", inputObject,
				"mLabelDispInputInviteCode", inputLabel.gameObject, "mButtonPopUpOK", ok, "mObjectPopUpError", error,
				"mObjectPopUpOver", over, "mObjectPopUpSuccess", success, "mObjectPopUpInviteSuccess", inviteSuccess,
				"mLabelPopUpInviteSuccessCount", count.gameObject, "mLabelPopUpInviteSuccessPoint", point.gameObject,
				"mBlindObject", Blind(invite), "mCheckboxNormal", checkNormal);
		}

		// PIN: 2 つの PIN、公式サイトへのリンク、通信失敗のポップアップ
		static void Pin()
		{
			GameObject pin = Build.Obj("Pin");
			Build.Button("Back", pin, pin, "OnClickBack");
			Build.Button("OfficialLink", pin, pin, "OnClickOfficialLink");
			GameObject popUp = Build.Label("PopUpPinOver", pin, "PINの取得に失敗しました").gameObject;
			Build.Button("OK", popUp, pin, "OnClickOK");
			Build.Add<InterfaceMenusOptionsPin>(pin, "mLabelPin1", Build.Label("Pin1", pin).gameObject, "mLabelPin2", Build.Label("Pin2", pin).gameObject,
				"mPopUpPinOverObject", popUp, "mBlindObject", Blind(pin));
		}

		// 通信中の目隠し (はじめは隠れている)
		static GameObject Blind(GameObject parent)
		{
			GameObject blind = Build.Hidden("Blind", parent);
			Build.Sprite("Blind", parent, "Blind");
			return blind;
		}

		// 遊び方一覧: 4 つのボタン、遊び方のページ (押すと次へ、閉じる) と見出し
		static void TutorialList()
		{
			GameObject list = Build.Obj("TutorialList");
			foreach (string name in new[] { "Oshioki", "Stage", "Result", "Shop" }) Build.Button("Button" + name, list, list, "OnClick" + name);
			Build.Button("Back", list, list, "OnClickBack");
			GameObject tutorial = Build.Hidden("Tutorial", list);
			GameObject explanation = Build.Button("Explanation", tutorial, list, "OnClickTutorial");
			Build.Sprite("Explanation", tutorial);
			Build.Add<Explanation>(explanation);
			GameObject header = Build.Hidden("Header", list);
			Build.Sprite("Header", list);
			Build.Add<InterfaceMenusOptionsTutorialList>(list, "mTutorial", tutorial, "mExplanation", explanation,
				"mSceneManager", GameObject.Find("SceneManager"), "mHeader", header);
		}

		// 規約などの文: 文の項目 (子の "Label" と触れる箱) と戻る
		static void OptionText<TScene, TItem>(string name) where TScene : Component where TItem : Component
		{
			GameObject root = Build.Obj(name);
			Build.Add<TScene>(root);
			Build.Button("Back", root, root, "OnClickBack");
			GameObject item = Build.Obj("Panel/ClippingItem", root);
			Build.Add<BoxCollider>(item);
			Build.Label("Label", item).transform.localScale = new Vector3(20f, 20f, 1f);
			Build.Add<TItem>(item);
		}
	}
}
