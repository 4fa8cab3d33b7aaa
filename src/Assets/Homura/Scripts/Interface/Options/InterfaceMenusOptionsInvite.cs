/*
 * Options screen for invitations, with two tabs: one shows the player's own account id to copy or
 * share through Twitter, Facebook, LINE or mail, and one sends an entered invite id to a server. A
 * nonzero server reply grants 500 getPoint and saves an invited flag, which then blocks further
 * redemption. Invite counts and points stored in PlayerPrefs are paid out and cleared on Start.
 * The popups share one OK button and the blind object, and setWaitScreen also sets
 * SceneLoader.instance.sceanLoaderStart, so back navigation is blocked while a request or popup is
 * up.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// インターフェース メニューズ オプションズ 招待
/// </summary>
public class InterfaceMenusOptionsInvite : MonoBehaviour
{
    /// <summary>
    /// Values for mFriendType, chosen by the three checkboxes; GetInviteMessage picks its text from
    /// them, and any other value falls back to the normal message.
    /// </summary>
    private const int UserTypeNormal        = 0;                // 一般ユーザー用
    private const int UserTypeS             = 1;                // キャンペーン招待者（S）
    private const int UserTypeM             = 2;                // シェアボタン多めMAXキャンペーン招待者コード
    /// <summary>
    /// popupType values for CreatePopUp, each selecting which popup object is shown beside the OK
    /// button.
    /// </summary>
    private const int INVITE_POPUP_INPUT_ERROR      = -1;       // 誤り
    private const int INVITE_POPUP_INPUT_SUCCESS    = 1;        // 成功
    private const int INVITE_POPUP_INPUT_OVER       = 2;        // 作成済み
    private const int INVITE_POPUP_INVITE_SUCCESS   = 3;        // 招待成功

    [SerializeField]
    private GameObject mInviteArea;             ///  招待エリア
    [SerializeField]
    private GameObject mInputArea;              ///  入力エリア
    [SerializeField]
    private GameObject mButtonDispInvite;       ///  招待タブ切替ボタン
    [SerializeField]
    private GameObject mButtonDispInput;        ///  入力タブ切替ボタン
    [SerializeField]
    private GameObject mButtonCopy;             ///  コピーボタン
    [SerializeField]
    private GameObject mButtonReview;           ///  レビューボタン
    [SerializeField]
    private GameObject mButtonInput;            ///  入力ボタン
    [SerializeField]
    private GameObject mLabelInviteCode;        ///  招待IDラベル
    [SerializeField]
    private GameObject mLabelInputInviteCode;   ///  入力エリア招待IDラベル
    [SerializeField]
    private GameObject mLabelDispInputInviteCode;   ///  表示エリア招待IDラベル
    [SerializeField]
    private GameObject mButtonPopUpOK;                          /// ポップアップのOKボタン
    [SerializeField]
    private GameObject mObjectPopUpError;                       /// ポップアップのエラーオブジェクト
    [SerializeField]
    private GameObject mObjectPopUpOver;                        /// ポップアップの作成済みオブジェクト
    [SerializeField]
    private GameObject mObjectPopUpSuccess;                     /// ポップアップの成功オブジェクト
    [SerializeField]
    private GameObject mObjectPopUpInviteSuccess;               /// ポップアップの招待成功オブジェクト
    [SerializeField]
    private GameObject mLabelPopUpInviteSuccessCount;           /// 招待人数ラベル
    [SerializeField]
    private GameObject mLabelPopUpInviteSuccessPoint;           /// 招待ポイントラベル
    [SerializeField]
    private GameObject mCheckboxNormal;                              /// チェックボックス


    /// <summary>
    /// Invite message type, reset to UserTypeNormal in Start and changed by OnClickCheckS,
    /// OnClickCheckM and OnClickCheckNormal.
    /// </summary>
    private int mFriendType;                                    /// チェックボックス タイプ(0 - 2)
    [SerializeField]
    private GameObject mBlindObject;                           /// ブラインドオブジェクト
    /// <summary>
    /// True once this device has redeemed an invite id: loaded from SaveDataInvited in Start and
    /// set after a successful request; while true, OnClickInput only shows the already-used popup.
    /// </summary>
    private bool mIsInvite;                                     /// 既に招待しているか

    /// <summary>
    /// True while the request in GetInviteInfo is in flight, so OnClickInput cannot start a second
    /// one.
    /// </summary>
    private bool	isConnecting;
    private bool	isWrite;
    /// <summary>
    /// Each flag makes the first call of its checkbox handler after load do nothing but clear the
    /// flag; only later calls change mFriendType.
    /// </summary>
    private bool	initN = true;
    private bool	initM = true;
    private bool	initS = true;
    /// <summary>
    /// Account id loaded in Start; shown on the invite tab and embedded in every invite message, so
    /// it stays empty if Start found no account.
    /// </summary>
    private string mAccountId = string.Empty;

    /// <summary>
    /// ブラインドオブジェクトの表示切替
    /// </summary>
    private void setWaitScreen(bool set)
    {
        // Shows or hides the blind and mirrors that state into
        // SceneLoader.instance.sceanLoaderStart, which OnClickBack checks, so back cannot be used
        // while the blind is up.
        mBlindObject.SetActive(set);

        if (set)
        {
            SceneLoader.instance.sceanLoaderStart = true;
        }
        else
        {
            SceneLoader.instance.sceanLoaderStart = false;
        }
    }
    
    /// <summary>
    /// 招待メッセージを取得する
    /// 招待タイプに依存して表示するメッセージが異なる
    /// </summary>
    private string GetInviteMessage()
    {
        string inviteMessage = string.Empty;
        string normalMessage     = "可憐な姫騎士たちに愛のムチを！「おしおき姫っ！」招待ID:" + mAccountId + "を使うと500PPもらえるよ！";
        string userTypeSString   = "叩け！泣くまでやめないっ！？「おしおき姫っ！」招待ID:" + mAccountId + "を使うと500PPもらえるよ！";
        string userTypeMString   = "オシオキされてる気分にもなれる（？）「おしおき姫っ！」招待ID:" + mAccountId + "を使うと500PPもらえるよ！";
        // Chooses among three fixed texts by mFriendType; each embeds mAccountId, so the shared id
        // matches the one shown on the invite tab.
        if ( mFriendType == UserTypeS )
        {
            inviteMessage = userTypeSString;
        }
        else if ( mFriendType == UserTypeM )
        {
            inviteMessage = userTypeMString;
        }
        else
        {
            inviteMessage = normalMessage;
        }

       return inviteMessage;
    }
    
    /// <summary>
    /// 招待URLを取得する
    /// </summary>
    private string GetInviteURL()
    {
        // The same link is returned for every invite type.
        string inviteURL = "http://sp.game-publisher.example/oshioki";

        return inviteURL;
    }
    
	/// <summary>
	/// 戻るクリック時処理
	/// </summary>
	private void OnClickBack()
	{
        // Ignored while a scene switch is underway or the blind is raised by setWaitScreen.
        if(!SceneLoader.instance.sceanLoaderStart)
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CANCEL);
            SceneLoader.instance.SendMessage("SwitchSubScene", "OptionList");
        }
	}
	
	/// <summary>
	/// 招待表示クリック時処理
	/// 招待エリアを表示
	/// </summary>
	private void OnClickDispInvite()
	{
        // The tap sound plays only when the invite tab was not already selected; the sprites and
        // areas are set either way.
        if( mButtonDispInvite.GetComponent<UISprite>().spriteName !="Introduction_button_introduction_on")
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
        }
		mButtonDispInvite.GetComponent<UISprite>().spriteName = "Introduction_button_introduction_on";
		mButtonDispInput.GetComponent<UISprite>().spriteName = "Introduction_button_code_off";
		mInviteArea.SetActive(true);
		mInputArea.SetActive(false);
	}

	/// <summary>
	/// 入力表示クリック時処理
	/// 入力エリアを表示
	/// </summary>
	private void OnClickDispInput()
	{
        // The tap sound plays only when the input tab was not already selected; the sprites and
        // areas are set either way.
        if( mButtonDispInput.GetComponent<UISprite>().spriteName != "Introduction_button_code_on")
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
        }
		mButtonDispInput.GetComponent<UISprite>().spriteName = "Introduction_button_code_on";
		mButtonDispInvite.GetComponent<UISprite>().spriteName = "Introduction_button_introduction_off";
		mInviteArea.SetActive(false);
		mInputArea.SetActive(true);
	}

	/// <summary>
	///  コピークリック時処理
	/// 招待IDをコピー
	/// </summary>
	private void OnClickCopy()
	{
		// コピー
		UILabel lbl = mLabelInviteCode.GetComponent<UILabel>();
		// Copies whatever the invite code label holds, which is mAccountId when Start found one.
		ClipboardHelper.clipBoard = lbl.text;
	}

    /// <summary>
    /// シェアボタンMAXキャンペーンチェック（S）
    /// 招待タイプを更新
    /// </summary>
    private void OnClickCheckS()
    {
        // The first call after load only clears initS; later calls select the S message type.
        if (!initS) 
        {
            // タイプ変更
            mFriendType = UserTypeS;
        }
        else 
        {
            initS = false;
        }
    }

    /// <summary>
    /// 全員にポイント配布チェック（M）
    /// 招待タイプを更新
    /// </summary>
    private void OnClickCheckM()
    {
        // The first call after load only clears initM; later calls select the M message type and
        // play the tap sound.
        if (!initM) 
        {
            // タイプ変更
            mFriendType = UserTypeM;
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
        }
        else 
        {
            initM = false;
        }
    }

    /// <summary>
    /// 一般ユーザチェック（Normal）
    /// 招待タイプを更新
    /// </summary>
    private void OnClickCheckNormal()
    {
        // The first call after load only clears initN; later calls select the normal message type
        // and play the tap sound.
        if (!initN) 
        {
            // タイプ変更
            mFriendType = UserTypeNormal;
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
        }
        else 
        {
            initN = false;
        }
    }

    /// <summary>
    /// ML呼び出し時処理
    /// </summary>
    private void OnClickTwitter()
    {
        FlurryManager.logEvent(string.Format("{0}.{1}", this.GetType().Name, "OnClickTwitter"));
        // Message and link are built at click time, so the current mFriendType and mAccountId are
        // used; the tap sound follows the post call.
        string inviteMessage = GetInviteMessage();
        string inviteURL = GetInviteURL();
        SocialConector.PostMessage(SocialConector.ServiceType.Twitter, inviteMessage, inviteURL);
        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
    }

    /// <summary>
    /// ML呼び出し時処理
    /// </summary>
    private void OnClickFacebook()
    {
        FlurryManager.logEvent(string.Format("{0}.{1}", this.GetType().Name, "OnClickFacebook"));
        string inviteMessage = GetInviteMessage();
        string inviteURL = GetInviteURL();
        // Same flow as OnClickTwitter, with the Facebook service type.
        SocialConector.PostMessage(SocialConector.ServiceType.Facebook, inviteMessage, inviteURL);
        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
    }

    /// <summary>
    /// ML呼び出し時処理
    /// </summary>
    private void OnClickLINE()
    {
        FlurryManager.logEvent(string.Format("{0}.{1}", this.GetType().Name, "OnClickLINE"));
        string inviteMessage = GetInviteMessage();
        string inviteURL = GetInviteURL();
        // Same flow as OnClickTwitter, with the LINE service type.
        SocialConector.PostMessage(SocialConector.ServiceType.LINE, inviteMessage, inviteURL);
        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
    }

    /// <summary>
    /// ML呼び出し時処理
    /// </summary>
    private void OnClickMail()
    {
        FlurryManager.logEvent(string.Format("{0}.{1}", this.GetType().Name, "OnClickMail"));
        string inviteMessage = GetInviteMessage();
        string inviteURL = GetInviteURL();

        // Opens a mailto link with an empty recipient; the body joins the message and the link on
        // separate lines.
        string to = string.Empty;
        string subject = "あなたも「オシオキ」始めませんか？";
        string body = inviteMessage + "\n" + inviteURL;
        // The body is URL-escaped so its line break and text survive inside the mailto query
        // string.
        body = WWW.EscapeURL(body);
        Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}", to, subject, body));
        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
    }
	
	/// <summary>
	/// 入力クリック時処理
	/// </summary>
	private void OnClickInput() 
	{
        FlurryManager.logEvent(string.Format("{0}.{1}", this.GetType().Name, "OnClickInput"));
        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
        // A device that already redeemed gets the already-used popup and no request; otherwise a
        // request starts only if none is in flight.
        if ( mIsInvite )
        {
            CreatePopUp ( INVITE_POPUP_INPUT_OVER );
        }
        else if ( !isConnecting )
        {
            // アカウントID取得
            // 接続開始
            StartCoroutine( GetInviteInfo() );
        }
	}

    /// <summary>
    /// 入力サブミット時処理
    /// 入力された招待IDを大文字に変換
    /// </summary>
    private void OnSubmitInviteCode()
    {
        UIInput inp = mLabelInputInviteCode.GetComponent<UIInput>();
        // Uppercases the entered code in place; note that the request in GetInviteInfo reads the
        // text of mLabelDispInputInviteCode's UILabel.
        inp.text = inp.text.ToUpper();
    }

    /// <summary>
    /// レビュー投稿ボタンクリック時処理
    /// </summary>
    private void OnClickReview()
    {
        // Plays the tap sound and opens a fixed external page through Application.OpenURL.
        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
        string urlTitle = WWW.UnEscapeURL("%E3%83%AC%E3%83%93%E3%83%A5%E3%83%BC%E6%8A%95%E7%A8%BF");
        string urlMessage = WWW.UnEscapeURL("%E6%9C%AC%E3%82%A2%E3%83%97%E3%83%AA%E3%81%B8%E3%81%AE%E3%81%94%E6%84%8F%E8%A6%8B%E3%83%BB%E3%81%94%E6%84%9F%E6%83%B3%E3%82%92%E3%81%8A%E9%A1%98%E3%81%84%E3%81%84%E3%81%9F%E3%81%97%E3%81%BE%E3%81%99");
        Application.OpenURL( "https://play.google.com/store/apps/details?id=YOUR_APP_PACKAGE_ID&hl=ja" );
    }
	
    /// <summary>
    /// 招待IDを取得し入力された招待IDを確認する
    /// </summary>
    private IEnumerator GetInviteInfo()
    {
        // The blind goes up before the request and stays up through CreatePopUp, which raises it
        // again; only the popup OK button lowers it.
        setWaitScreen(true);
        mIsInvite = false;
        SaveData.Load<SaveDataAccount>();
        SaveDataAccount saveAccount = SaveData.GetContentsInstance<SaveDataAccount>();
        // The account id is read from the save data here rather than from mAccountId.
        string accountId = saveAccount.items[0].account;

        // 端末IDを取得する
        // 端末IDはOSで異なるらしい
        string terminalId = SystemInfo.deviceUniqueIdentifier;
        
        string inviteId = string.Empty;
        UILabel labelInviteId = mLabelDispInputInviteCode.GetComponent<UILabel>();
        inviteId = labelInviteId.text;

        string url = "http://socfrontweb.game-publisher.example/fentalor/invite.php";
        // Only the invite id is URL-escaped; a null label text is sent as an empty value.
        url += "?account_id=" + accountId + "&invite_id=" + WWW.EscapeURL( inviteId ?? string.Empty );
        isConnecting = true;
        WWW www = new WWW( url );
        // Yields until the request finishes; isConnecting is cleared right after so a new request
        // can start.
        yield return www;
        //  通信完了
        isConnecting = false;
        if ( www.isDone ) 
        {
            // 通信エラーチェック
            if ( !string.IsNullOrEmpty( www.error ) ) 
            {
                // Any transport error shows the error popup and grants nothing.
                CreatePopUp ( INVITE_POPUP_INPUT_ERROR );
            }
            else 
            {
                // 招待確認
                int inviteResult;
                // A body that does not parse as an integer leaves inviteResult at 0, which counts
                // as a rejected id; any nonzero value, such as 1 or -1, counts as accepted.
                int.TryParse( www.text, out inviteResult );
                bool isInviteResult = ( inviteResult == 0 ) ? false : true;
                if ( isInviteResult )
                {
                    // ポイント付与
                    SaveData.Load<SaveDataPoint>();
                    // Adds 500 to getPoint and saves it before the invited flag is written, e.g.
                    // getPoint 120 becomes 620.
                    SaveDataPoint savePoint = SaveData.GetContentsInstance<SaveDataPoint>();
                    // 500ポイント付与
                    savePoint.items[0].getPoint = savePoint.items[0].getPoint + 500;
                    savePoint.Save();

                    SaveData.Load<SaveDataInvited>();
                    // Setting mIsInvite and the saved isInvied flag makes every later
                    // OnClickInput, including after a restart, show the already-used popup instead
                    // of sending a request.
                    SaveDataInvited saveInvited = SaveData.GetContentsInstance<SaveDataInvited>();
                    // 招待フラグを書き換えて誤り除外
                    mIsInvite = true;
                    saveInvited.items[0].isInvied = true;
                    saveInvited.Save();
                    CreatePopUp ( INVITE_POPUP_INPUT_SUCCESS );
                }
                else 
                {
                    CreatePopUp( INVITE_POPUP_INPUT_ERROR );
                    
                }
            }
        }
        // Logs the response body on every path, including errors.
        Debug.Log( "network end:" + www.text );
        yield break; 
    }

    /// <summary>
    /// 招待IDチェック結果ポップアップを新たに作成する
    /// </summary>
    private void CreatePopUp( int popupType )
    {
        // Closes any open popup first through OnClickPopUpOK, so at most one popup object is
        // visible; that call also lowers the blind, which is raised again just below.
        OnClickPopUpOK();
        // The displayed code label is hidden while a popup is up and restored by OnClickPopUpOK.
        mLabelDispInputInviteCode.SetActive ( false );
        setWaitScreen(true);
        if (popupType == INVITE_POPUP_INPUT_ERROR)
        {
            mButtonPopUpOK.SetActive( true ) ;
            mObjectPopUpError.SetActive ( true ) ;
        }
        else if ( popupType == INVITE_POPUP_INPUT_OVER )
        {
            mButtonPopUpOK.SetActive( true ) ;
            mObjectPopUpOver.SetActive ( true ) ;
        }
        else if ( popupType == INVITE_POPUP_INPUT_SUCCESS )
        {
            mButtonPopUpOK.SetActive( true ) ;
            mObjectPopUpSuccess.SetActive ( true ) ;
        }
        else if ( popupType == INVITE_POPUP_INVITE_SUCCESS )
        {
            mButtonPopUpOK.SetActive( true ) ;
            mObjectPopUpInviteSuccess.SetActive ( true ) ;
        }
    }

    private void SetPopuUpTextByInviteCountAndPoint ( int count, int point )
    {
        // ラベル
        UILabel countLabel = mLabelPopUpInviteSuccessCount.GetComponent<UILabel>();
        // Fills the invite-success popup's count and point labels; CheckInviteCount calls this
        // before showing that popup.
        countLabel.text = count.ToString();
        UILabel pointLabel = mLabelPopUpInviteSuccessPoint.GetComponent<UILabel>();
        pointLabel.text = point.ToString();
    }

    /// <summary>
    /// ポップアップOKボタンクリック時処理
    /// </summary>
    private void OnClickPopUpOK()
    {
        // Restores the code label, hides the OK button and all four popup objects, and lowers the
        // blind; Start and CreatePopUp also use it as a reset.
        mLabelDispInputInviteCode.SetActive ( true ) ;
        mButtonPopUpOK.SetActive( false ) ;
        mObjectPopUpError.SetActive ( false ) ;
        mObjectPopUpOver.SetActive ( false ) ;
        mObjectPopUpSuccess.SetActive ( false ) ;
        mObjectPopUpInviteSuccess.SetActive ( false ) ;
        setWaitScreen(false);
    }

    private void CheckInviteCount()
    {
        // Both keys read as 0 when absent, so the payout runs only when both stored values are
        // positive.
        int inviteCount = PlayerPrefs.GetInt("INVITE_COUNT");
        int inviteCountPoint = PlayerPrefs.GetInt("INVITE_POINT");
        if ( inviteCount > 0 && inviteCountPoint > 0 )
        {
            SetPopuUpTextByInviteCountAndPoint ( inviteCount, inviteCountPoint );
            CreatePopUp ( INVITE_POPUP_INVITE_SUCCESS );

            // ポイント付与
            SaveData.Load<SaveDataPoint>();
            // Adds the stored INVITE_POINT value as it stands to getPoint, e.g. INVITE_COUNT 3 and
            // INVITE_POINT 1500 show 3 and 1500 and add 1500.
            SaveDataPoint savePoint = SaveData.GetContentsInstance<SaveDataPoint>();
            // 招待人数かける500ポイント付与
            savePoint.items[0].getPoint = savePoint.items[0].getPoint + inviteCountPoint;
            // After the points are saved both keys are set to 0, so the same payout is not granted
            // on the next Start.
            savePoint.Save();

            // keyを削除
            PlayerPrefs.SetInt("INVITE_COUNT", 0);
            PlayerPrefs.SetInt("INVITE_POINT", 0);
        }
    }

	/// <summary>
	/// 開始処理
	/// 初期表示は招待を表示
	/// アカウントセーブデータをロードして保持
    /// 既に招待しているかを確認しておく
	/// </summary>
	void Start ()
    {
        FlurryManager.logEvent(string.Format("{0}.{1}", this.GetType().Name, "Start"));
        // Order matters: the reset hides every popup and lowers the blind first, then
        // CheckInviteCount may open the invite-success popup, then the invite tab is selected.
        OnClickPopUpOK();
        CheckInviteCount();
		OnClickDispInvite();
        
		// セーブデータロード
		SaveData.Load<SaveDataAccount>();
		SaveDataAccount saveAccount = SaveData.GetContentsInstance<SaveDataAccount>();
        mAccountId = saveAccount.items[0].account;
		// The invite code label keeps its existing text when no account id is saved.
		if( !string.IsNullOrEmpty(mAccountId) )
        {
			UILabel lbl = mLabelInviteCode.GetComponent<UILabel>();
			lbl.text = mAccountId;
        }

        // セーブデータロード
        SaveData.Load<SaveDataInvited>();
        SaveDataInvited saveInvited = SaveData.GetContentsInstance<SaveDataInvited>();
        // Restores the redeemed state so OnClickInput blocks a second redemption across restarts.
        mIsInvite = saveInvited.items[0].isInvied;
        //フッターテキスト切り替え
        UISprite spBack = GameObject.Find ("UI Root (2D)/GUIPanel/Footer").transform.gameObject.GetComponent<UISprite>();
        spBack.spriteName = "footerfont_Invite";
        // Messages start as the normal type; the checkbox handlers change it later.
        mFriendType = UserTypeNormal;
	}
}
