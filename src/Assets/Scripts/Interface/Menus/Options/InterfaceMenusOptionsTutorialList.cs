/*
 * Lets the player open one of four tutorial pages from the options menu. Each topic button acts
 * only while no tutorial is open: it shows the tutorial and header objects, sets the explanation
 * and header sprites for that topic, and sets mTutorialFlag. Tapping the tutorial then either
 * advances the first topic to its second page or closes everything and clears the flag.
 */
using UnityEngine;

public class InterfaceMenusOptionsTutorialList : MonoBehaviour
{
	[SerializeField] private GameObject mTutorial;
	[SerializeField] private GameObject mExplanation;
	[SerializeField] private GameObject mSceneManager;
	[SerializeField] private GameObject mHeader;

	private Explanation mExplanationClass;
	private UISprite mExplanationSprite;
	private UISprite mHeaderSprite;

	/// <summary>
	/// True while a tutorial page is open; the topic buttons do nothing then, so a second topic
	/// can't replace the one shown.
	/// </summary>
	private bool mTutorialFlag;

	private void Start()
	{
		mExplanationClass = mExplanation.GetComponent<Explanation>();
		// OnClickTutorial reads this sprite's name to know which page is showing.
		mExplanationSprite = mExplanationClass.GetComponent<UISprite>();
		mHeaderSprite = mHeader.GetComponent<UISprite>();

        // フッター部分を設定する
        GameObject footerObject = GameObject.Find("UI Root (2D)/GUIPanel/Footer").transform.gameObject;
        UISprite footerSprite = footerObject.GetComponent<UISprite>();
        footerSprite.spriteName = "footerfont_TutorialList";
	}


    private void OnClickOshioki()
    {
		if(mTutorialFlag == false){
	    	// サウンドマネージャータップ時の汎用SEを再生
	    	SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
			mTutorial.SetActive(true);
	        mHeader.SetActive(true);
			mExplanationSprite.spriteName = "Tutorial_01_Game01";
			mHeaderSprite.spriteName = "TutorialButton_01_Oshioki";	
			mTutorialFlag = true;
		}
	}

    private void OnClickStage()
    {
		if(mTutorialFlag == false){		
			// サウンドマネージャータップ時の汎用SEを再生
	    	SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
	        mTutorial.SetActive (true);
	        mHeader.SetActive (true);
			mExplanationSprite.spriteName = "Tutorial_02_Stage";
			mHeaderSprite.spriteName = "TutorialButton_02_Stage";
			mTutorialFlag = true;
		}
	}

    private void OnClickResult()
    {
		if(mTutorialFlag == false){
			// サウンドマネージャータップ時の汎用SEを再生
	    	SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
	        mTutorial.SetActive (true);
	        mHeader.SetActive (true);
			mExplanationSprite.spriteName = "Tutorial_03_Result";
			mHeaderSprite.spriteName = "TutorialButton_03_Result";		
			mTutorialFlag = true;
		}
	}

    private void OnClickShop()
    {
		if(mTutorialFlag == false){
			// サウンドマネージャータップ時の汎用SEを再生
	    	SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
	        mTutorial.SetActive (true);
	        mHeader.SetActive (true);
			mExplanationSprite.spriteName = "Tutorial_04_Shop";
			mHeaderSprite.spriteName = "TutorialButton_04_Shop";		
			mTutorialFlag = true;
		}
	}

    /// <summary>
    /// Back does not check mTutorialFlag, so it leaves for the option list even with a tutorial
    /// open.
    /// </summary>
    private void OnClickBack()
    {
    	// サウンドマネージャーSEキャンセル汎用メソッド
    	SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CANCEL);
        SceneLoader.instance.SendMessage("SwitchSubScene", "OptionList");
    }

	/// <summary>
	/// Only the first topic has two pages: from Tutorial_01_Game01 a tap moves to
	/// Tutorial_01_Game02, and a tap on any other page, including that second one, closes the
	/// tutorial.
	/// </summary>
	private void OnClickTutorial()
	{
		if(mExplanationSprite.spriteName == "Tutorial_01_Game01"){
			// サウンドマネージャータップ時の汎用SEを再生
	    	SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
			mExplanationSprite.spriteName = "Tutorial_01_Game02";
		}
		else{
			// サウンドマネージャータップ時の汎用SEを再生
	    	SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
			mTutorial.SetActive(false);
	        mHeader.SetActive(false);
			mTutorialFlag = false;
		}
	}
}
