/*
 * Shows the player's two PIN codes on the options PIN screen and fetches any that are still unset
 * from the server. Start loads the local SaveDataPin and starts a GetPin coroutine for each slot
 * that holds the default code. GetPin stores the returned code in items[0] and saves it. While a
 * fetch runs, isLoginning is set and a blind overlay blocks scene switches; Update then redraws
 * both labels every frame once no fetch is running.
 */
using System;
using System.Collections;
using UnityEngine;

public class InterfaceMenusOptionsPin : MonoBehaviour 
{
	#region Constant fields.
	private const int PIN_TYPE_1 = 1 ;
	private const int PIN_TYPE_2 = 2 ;
	/// <summary>
	/// Marks a PIN slot that has no code yet: Start fetches such slots, and the labels show dashes
	/// for them.
	/// </summary>
	private const string PIN_CODE_DEFAULT = "00000000000000000000" ;
	#endregion

	#region Private Fields.
	private string testId		= string.Empty ;
	[SerializeField] private GameObject mBlindObject = null;
	[SerializeField] private GameObject mPopUpErrorObject = null ;
	[SerializeField] private GameObject mPopUpPinOverObject = null ;
	/// <summary>
	/// Loaded save data; both PIN slots live in items[0].
	/// </summary>
	private SaveDataPin mPin     = null ;
	private string pin1     = null ;
	private string pin2     = null ;
	/// <summary>
	/// True while GetPin runs, and Update skips redrawing the labels then. Both coroutines that
	/// Start may launch share it, so the first to finish clears it.
	/// </summary>
	private bool   isLoginning = false ;
	#endregion
	#region UnityEditor Editable.
	[SerializeField] public GameObject mLabelPin1 ;
	[SerializeField] public GameObject mLabelPin2 ;
	#endregion
	#region Debug.
	private bool isSetPinCode = false;
	#endregion

	// Private Methods
	#region Initialize.
	private void SetMyLocalPin()
	{
		// ------------ ローカルデータを読み込む
		SaveData.Load<SaveDataPin>() ;
		mPin = SaveData.GetContentsInstance<SaveDataPin>() ;
	}
	#endregion
	#region Util.
	/// <summary>
	/// Also sets SceneLoader's sceanLoaderStart, which the back and link buttons check, so no scene
	/// change starts while the blind is up.
	/// </summary>
	public void setWaitScreen(bool set)
	{
		mBlindObject.SetActive(set);

		// ブラインドを表示させている間はべつシーンに移行できないようブロックする
		if( set == true ){
			SceneLoader.instance.sceanLoaderStart = true;
		}
		else{
			SceneLoader.instance.sceanLoaderStart = false;
		}
	}
	#endregion
	#region Error Touch to Dialogue Control.
	private void SetPopUpStatusPinOver( bool active )
	{
		mPopUpPinOverObject.SetActive( active ) ;
	}
	#endregion
	#region Button event.
	private void OnClickBack()
	{
		if( SceneLoader.instance.sceanLoaderStart == false )
		{
			// サウンドマネージャーSEキャンセル汎用メソッド
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CANCEL);
			SceneLoader.instance.SendMessage("SwitchSubScene", "OptionList");
		}
	}
	private void OnClickOK()
	{
		// After a network error GetPin exits without hiding the blind, so this button clears both
		// the popup and the blind.
		SetPopUpStatusPinOver(false);
		setWaitScreen(false);
	}
	private void OnClickOfficialLink()
	{
		if (SceneLoader.instance.sceanLoaderStart == false)
		{
			// サウンドマネージャーSEタッチ汎用メソッド
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
			FlurryManager.logEvent(string.Format("{0}.{1}", GetType().Name, "OnClickOfficialLink"));

			// 公式サイトのURLを別ウィンドウで開く
			Application.OpenURL("http://game.example/");
		}
	}
	#endregion

	#region Pin code Server Send&Get. 
	/// <summary>
	/// Requests one PIN by type, for example type=2 for pin2, and stores it only when the result
	/// code is 1.
	/// </summary>
	private IEnumerator GetPin(int type)
	{
		isLoginning = true ;

		string errText = string.Empty;

		// ブラインドを表示
		this.setWaitScreen(true);

		// ------------------------		サーバーと通信

		string url = "http://game.example/mobile/fentalor/pin.aspx";
		url = url + "?type=" + type;
		WWW www = new WWW(url);
		yield return www;
		if (www.isDone)
		{
			if (!string.IsNullOrEmpty(www.error))
			{
				FlurryManager.onError("ERR_001", www.error.ToString(), GetType().Name);
				SetPopUpStatusPinOver(true);
				isLoginning = false ;
				yield break;
			}
			string result = www.text;
			// Expects at least two comma-separated fields with an integer first: "1,ABC" gives
			// resultCode 1 and pinCode "ABC".
			string[] tmpText = result.Split(',');

			Debug.Log(tmpText[0]);
			Debug.Log(tmpText[1]);

			int resultCode = Int32.Parse(tmpText[0]);
			string pinCode = tmpText[1];

			// ローカル化したPINテーブルにPINコードを代入する
			if(resultCode == 1){
				mPin = SaveData.GetContentsInstance<SaveDataPin>();
				if( type == PIN_TYPE_1 ){
					mPin.items[0].pin1 = pinCode ;
					mPin.Save();
				}
				else if( type == PIN_TYPE_2 ){
					mPin.items[0].pin2 = pinCode ;
					mPin.Save();
				}
			}else{
				// Any other code leaves the saved PIN unchanged and shows the popup, but the
				// result is still logged below.
				SetPopUpStatusPinOver(true);
			}

			// FlurryのSent回数カウントする
			System.Collections.Hashtable flurryTable = new System.Collections.Hashtable();
			flurryTable.Add("type", type);
			flurryTable.Add("code", resultCode);
			flurryTable.Add("text", pinCode);
			FlurryManager.logEvent(string.Format("{0}.{1}", GetType().Name, "GetPin"), flurryTable);
		}

		isLoginning = false ;
		this.setWaitScreen( false ) ;

		yield break ;
	}
	#endregion
	#region PIN Setting.
	/// <summary>
	/// PIN1 is shown whenever it differs from the default; PIN2 also needs PlayerPrefs key
	/// PIN2_FLAG equal to 1, otherwise dashes are shown.
	/// </summary>
	private void isSetPinCodeText()
	{
		// PIN1
		string text1 = "--------------------" ;
		if( mPin.items[0].pin1 != PIN_CODE_DEFAULT ){
			text1 = mPin.items[0].pin1 ;
		}

		mLabelPin1.GetComponent<UILabel>().text	= text1 ;


		// PIN2
		string text2 = "--------------------" ;
		if( mPin.items[0].pin2 != PIN_CODE_DEFAULT ){
			// PIN2はフラグが立っていた時だけ表示できる
			int pin2Flag = PlayerPrefs.GetInt("PIN2_FLAG") ;
			if( pin2Flag == 1 ){
				text2 = mPin.items[0].pin2 ;
			}

		}

		mLabelPin2.GetComponent<UILabel>().text	= text2 ;
	}
	#endregion

	// MonoBehaviour Methods.
	private void Start()
	{
		// ダイアログ非表示にする
		SetPopUpStatusPinOver(false);
		FlurryManager.logEvent(string.Format("{0}.{1}", GetType().Name, "Start"));

		// ---------------------------------------------	ローカルベーストデータ化	---
		// ローカルベーステーブルの作成
		SetMyLocalPin() ;


		// PIN1通知のON/OFF
		PlayerPrefs.SetInt("PIN1_FLAG", 1);
		if ( PlayerPrefs.GetInt("PIN1_FLAG") == 1 ) 
		{
			// ローカルPIN1コードに初期値が設定されていたら
			// サーバからPINコードをゲットする
			if( mPin.items[0].pin1 == PIN_CODE_DEFAULT ){
				// Each slot still at the default gets its own coroutine, so both can run at once.
				StartCoroutine( GetPin( PIN_TYPE_1 ) ) ;
			}
			if( mPin.items[0].pin2 == PIN_CODE_DEFAULT ){
				StartCoroutine( GetPin( PIN_TYPE_2 ) ) ;
			}
		}

        // フッター部分を設定する
        GameObject footerObject = GameObject.Find("UI Root (2D)/GUIPanel/Footer").transform.gameObject;
        UISprite footerSprite = footerObject.GetComponent<UISprite>();
        footerSprite.spriteName = "footerfont_PIN";
	}

	
	/// <summary>
	/// Redraws the labels on every frame with no fetch running, so a PIN saved by GetPin appears as
	/// soon as it finishes.
	/// </summary>
	private void Update()
	{
		// PIN取得前なら
		// PINを表示する
		if( !isLoginning && !isLoginning ) {
		  	isSetPinCodeText() ;
			isSetPinCode = true ;
		}
	}
}
