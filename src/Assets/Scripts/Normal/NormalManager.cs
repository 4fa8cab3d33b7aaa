/*
 * Shows the stage-select screen's one-time tutorial overlay and a pending invite reward popup.
 * Start may build the tutorial from its prefab on the first visit only, sets the footer sprite,
 * hides the popup, and then calls CheckInviteCount. If PlayerPrefs hold a pending invite count and
 * point, that method shows them in the popup, adds the points to the first item of the saved point
 * data, and zeroes both keys.
 */
using UnityEngine;

public class NormalManager : MonoBehaviour {
	private GameObject mTutorial;
	[SerializeField()]
	private GameObject mTutorialPrefab;
	private bool	mTutorialFlag;
	[SerializeField()]
	public GameObject	mPopUp;
	[SerializeField()]
	public GameObject	mButtonPopUpOK;
	[SerializeField()]
	public GameObject	mObjectPopUpInviteSuccess;
	[SerializeField()]
	public GameObject	mLabelPopUpInviteSuccessCount;
	[SerializeField()]
	public GameObject	mLabelPopUpInviteSuccessPoint;
	private void OnClickTutorial() {
		mTutorial.SetActive(false);
	}
	private void OnClickOK() {
		mPopUp.SetActive(false);
	}

	private void CheckInviteCount() {
		int count = PlayerPrefs.GetInt("INVITE_COUNT");
		int point = PlayerPrefs.GetInt("INVITE_POINT");
		
		// Both values must be positive, so a count with zero points (or the reverse) leaves the
		// keys untouched and shows no popup.
		if (count > 0 && point > 0) {
			SetPopuUpTextByInviteCountAndPoint(count,point);
			mButtonPopUpOK.SetActive(true);	// popupのOKボタンON
			mObjectPopUpInviteSuccess.SetActive(true);

			// data--------
			SaveData.Load<SaveDataPoint>();
			SaveDataPoint contentsInstance			= SaveData.GetContentsInstance<SaveDataPoint>();
			// Example: a stored getPoint of 100 with an invite point of 50 is saved as 150.
			contentsInstance.items[0].getPoint		= contentsInstance.items[0].getPoint + point;	// ポイント加算
			contentsInstance.Save();
	
			// Zeroing the keys after saving means the same invite reward is only added once, even
			// if the scene is entered again.
			PlayerPrefs.SetInt("INVITE_COUNT", 0);
			PlayerPrefs.SetInt("INVITE_POINT", 0);
			// ポップアップ表示
			mPopUp.SetActive(true);
		}
	}


	private void SetPopuUpTextByInviteCountAndPoint(int count , int point) {
		UILabel countLabel				= mLabelPopUpInviteSuccessCount.GetComponent<UILabel>();
		countLabel.text					= count.ToString();

		UILabel pointLabel				= mLabelPopUpInviteSuccessPoint.GetComponent<UILabel>();
		pointLabel.text					= point.ToString();
	}

	private void Start() {

		// The key is set to 1 before the tutorial is built, so the overlay appears only on the
		// first visit.
		if(PlayerPrefs.GetInt("STAGESELECT_TUTORIAL") == 0) {
			PlayerPrefs.SetInt("STAGESELECT_TUTORIAL", 1);
			mTutorial					= (GameObject)Instantiate(mTutorialPrefab, Vector3.zero, Quaternion.identity); 
			mTutorial.transform.parent	= GameObject.Find("UI Root (2D)/GUIPanel").transform;
			mTutorial.transform.localPosition = this.transform.localPosition;
			mTutorial.transform.localScale = new Vector3(1, 1, 1);
			// ページ切り替えチュートリアルボタン
			GameObject stageTutorialButton = mTutorial.transform.FindChild("StageTutorial").gameObject;
			UIButtonMessage uiMessage=stageTutorialButton.GetComponent<UIButtonMessage>();
			// Pointing the button's message target at this object sends the tutorial button's
			// click to this component.
			uiMessage.target = this.gameObject;
		}
		
		// フッターテキスト
		UISprite footerSprite = GameObject.Find ("UI Root (2D)/GUIPanel/Footer").transform.gameObject.GetComponent<UISprite> ();
		footerSprite.spriteName = "footerfont_StageSelect_Normal";
		
		// Hiding the popup first means it stays hidden unless CheckInviteCount finds a pending
		// reward and shows it again.
		OnClickOK ();
		CheckInviteCount ();
	}

}
