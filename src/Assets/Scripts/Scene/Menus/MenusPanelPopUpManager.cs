/*
 * Shows a pop-up over the blind panel. On cancel it hides the pop-up, turns the blind off and
 * sends SwitchSubScene with mNextSceneName to SceneLoader.instance. Awake hides the pop-up sprites
 * before any DispPopUp call.
 */
using UnityEngine;

public class MenusPanelPopUpManager : MonoBehaviour
{
	string	mNextSceneName = string.Empty;

	[SerializeField]
	public GameObject	mBlindManager = null;

	[SerializeField]
	public GameObject	mSpriteBg = null;
	[SerializeField]
	public GameObject	mSpriteButton = null;
	[SerializeField]
	public GameObject	mSpriteText = null;

	void Awake()
	{
		Init();
	}

	void Init()
	{
		mNextSceneName = "Normal";

		mSpriteBg.SetActive(false);
		mSpriteButton.SetActive (false);
		mSpriteText.SetActive (false);
	}

	public void DispPopUp(string nextSceneName="Normal")
	{
		mNextSceneName = nextSceneName;

		// Only the connecting labels are hidden here; the blind sprite keeps whatever state it
		// had, behind the pop-up.
		mBlindManager.GetComponent<MenusPanelBlindManager>().mLabelConnecting.SetActive(false);
		mBlindManager.GetComponent<MenusPanelBlindManager>().mLabelConnectingDot.SetActive(false);
		mSpriteBg.SetActive(true);
		mSpriteButton.SetActive (true);
		mSpriteText.SetActive (true);
	}

	private void OnClickCancel()
	{
		Init();

		mBlindManager.GetComponent<MenusPanelBlindManager>().OffBlind();
		SceneLoader.instance.SendMessage("SwitchSubScene", mNextSceneName);	
	}
}
