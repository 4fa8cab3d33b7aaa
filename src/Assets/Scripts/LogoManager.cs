/*
 * Logs in with the saved account id, then leaves the logo screen on a touch. Start launches
 * GetLoginInfo and caches the logo's TweenAlpha. Update accepts a press only while that tween is
 * enabled and isLoginning is false, and NextScene then switches to the Attention scene after two
 * seconds. GetLoginInfo sets isLoginning at entry and clears it on both the error and the success
 * path.
 */
using UnityEngine;
using System.Collections;

public class LogoManager : MonoBehaviour
{
	bool mTouchFlag = false;
	[SerializeField]
	GameObject mLogoObject;
	LogoBrivolio mLogo;
	TweenAlpha alpha;
	// Use this for initialization
	void Start ()
	{
		FlurryManager.logEvent(string.Format("{0}.{1}", GetType().Name, "Start"));
		StartCoroutine(GetLoginInfo());
		mLogo = mLogoObject.GetComponent<LogoBrivolio>();
		alpha = mLogo.GetComponent<TweenAlpha>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetMouseButton(0))
		{
			// Disabling the tween below makes this a one-shot guard, so a held button starts
			// NextScene only once.
			if(alpha.enabled && !isLoginning)
			{
				alpha.alpha = 1.0f;
				alpha.enabled = false;
				StartCoroutine(NextScene());
			}
		}
	}

	IEnumerator NextScene(){
		yield return new WaitForSeconds (2.0f);
		SceneLoader.instance.SendMessage ("SwitchScene", "Attention");
	}
	public bool isLoginning = false;
	string testId = string.Empty;
	IEnumerator GetLoginInfo()
	{
		isLoginning = true;
		string errText = string.Empty;
		SaveData.Load<SaveDataAccount>();
		SaveDataAccount saveAccount = SaveData.GetContentsInstance<SaveDataAccount>();
		// An empty account here means the server has not issued one yet; in that case the reply's
		// first field becomes the saved id.
		string mAccountId = saveAccount.items [0].account;

		string url = "http://api.example/fentalor/login.php";
		url += "?account_id=" + mAccountId;

		WWW www = new WWW (url); // リクエストを送信
		yield return www;

		// データの取得が完了
		if (www.isDone) {
			if(! System.String.IsNullOrEmpty(www.error)){
				FlurryManager.onError("ERR_001",www.error.ToString(),GetType().Name);
				FlurryManager.setUserID(mAccountId);
				isLoginning = false;
				yield break;
			}
			string text = www.text;
			// The reply is comma-separated in this order: account id, invite points, invite count.
			string[] tmpText = text.Split(new char[] { ',' });
			//アカウントIDが空なら
			if(string.IsNullOrEmpty(mAccountId))
			{
				//取得したID値を保存する
				saveAccount.items[0].account = tmpText[0];
				saveAccount.Save();
				mAccountId = tmpText[0];
				Hashtable flurryTable = new Hashtable();
				flurryTable.Add("type","new");
				FlurryManager.logEvent(string.Format("{0}.{1}", GetType().Name, "GetLoginInfo"),flurryTable);
			}
			else
			{//取得したID値を保存しない
				Hashtable flurryTable = new Hashtable();
				flurryTable.Add("type","exist");
				FlurryManager.logEvent(string.Format("{0}.{1}", GetType().Name, "GetLoginInfo"),flurryTable);
			}
			int mInvitePoint = 0;
			int.TryParse(tmpText[1],out mInvitePoint);
			int mInviteCount = 0;
			int.TryParse(tmpText[2],out mInviteCount);
			//未処理の招待数・招待ポイントがあれば、自分のポイントに追加する。
			int currentInviteCount = PlayerPrefs.GetInt("INVITE_COUNT");
			int currentInvitePoint = PlayerPrefs.GetInt("INVITE_POINT");
			// Pending rewards are added to the stored totals, which read as 0 when absent; for
			// example, an INVITE_POINT of 10 and a reply of "x,5,0" store 15.
			if(mInviteCount > 0 || mInvitePoint > 0)
			{
				PlayerPrefs.SetInt("INVITE_COUNT",currentInviteCount + mInviteCount);
				PlayerPrefs.SetInt("INVITE_POINT",currentInvitePoint + mInvitePoint);
			}
		}
		
		FlurryManager.setUserID(mAccountId);
		isLoginning = false;
		testId = mAccountId;
		yield break;
	}
}
