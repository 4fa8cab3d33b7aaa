/*
 * Option list menu: each navigation button plays a tap sound and asks SceneLoader, via
 * SendMessage("SwitchSubScene", name), to open a sub-screen, while the BGM and SE buttons toggle
 * settings stored in PlayerPrefs. Navigation handlers do nothing while
 * SceneLoader.instance.sceanLoaderStart is set, so no second switch starts during a load. The BGM
 * and SE button sprites are not set here; InterfaceMenusOptionsOptionListBGM and
 * InterfaceMenusOptionsOptionListSE read the same keys each frame.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// インターフェース メニューズ オプション オプションリスト
/// </summary>
public class InterfaceMenusOptionsOptionList : MonoBehaviour
{
    /// <summary>
    /// チュートリアルリストクリック時処理
    /// チュートリアルリストシーンの呼び出し
    /// </summary>
    private void OnClickTutorialList()
    {
        if(!SceneLoader.instance.sceanLoaderStart)
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
            SceneLoader.instance.SendMessage("SwitchSubScene", "TutorialList");
        }
    }   

	/// <summary>
	/// 誕生日クリック時処理
	/// 誕生日設定の呼び出し
	/// </summary>
	private void OnClickBirthday()
	{
        if(!SceneLoader.instance.sceanLoaderStart)
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
            SceneLoader.instance.SendMessage("SwitchSubScene", "Birthday");
        }
	}

    /// <summary>
    /// 利用規約クリック時処理
    /// 利用規約シーンの呼び出し
    /// </summary>
    private void OnClickTermOfService()
    {
        if(!SceneLoader.instance.sceanLoaderStart)
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
            SceneLoader.instance.SendMessage("SwitchSubScene", "TermOfService");
        }
    }

    /// <summary>
    /// プライバシーポリシークリック時処理
    /// プライバシーポリシーシーンの呼び出し
    /// </summary>
    private void OnClickPolicy()
    {
        if(!SceneLoader.instance.sceanLoaderStart)
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
            SceneLoader.instance.SendMessage("SwitchSubScene", "Policy");
        }
    }

    /// <summary>
    /// ライセンスクリック時処理
    /// ライセンスシーンの呼び出し
    /// </summary>
    private void OnClickLicense()
    {
        if(!SceneLoader.instance.sceanLoaderStart)
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
            SceneLoader.instance.SendMessage("SwitchSubScene", "License");
        }
    }
    
    /// <summary>
    /// クレジットクリック時処理
    /// クレジットシーンの呼び出し
    /// </summary>
    private void OnClickCredit()
    {
        if(!SceneLoader.instance.sceanLoaderStart)
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
            SceneLoader.instance.SendMessage("SwitchSubScene", "Credit");
        }
    }
    
    /// <summary>
    /// Switches to TutorialList with no sound and without the sceanLoaderStart check that
    /// OnClickTutorialList makes.
    /// </summary>
    private void OnClickTutrialList()
    {
        SceneLoader.instance.SendMessage("SwitchSubScene", "TutorialList");
    }

    /// <summary>
    /// 招待クリック時処理
    /// 招待シーンの呼び出し
    /// </summary>
    private void OnClickInvite()
    {
        if(!SceneLoader.instance.sceanLoaderStart)
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
            Hashtable table = new Hashtable();
            table.Add("pre scene", "option list");
            // Logs the tap with a table marking the option list as the previous scene before
            // switching to Invite.
            FlurryManager.logEvent(string.Format("{0}.{1}", this.GetType().Name, "OnClickInvite"),table);
            SceneLoader.instance.SendMessage("SwitchSubScene", "Invite");
        }
    }

	private void OnClickPin()
	{
        if(!SceneLoader.instance.sceanLoaderStart)
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
            SceneLoader.instance.SendMessage("SwitchSubScene", "Pin");
        }
	}

    /// <summary>
    /// ＢＧＭクリック時処理
    /// ＢＧＭの切り替え
    /// </summary>
    private void OnClickBGM()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
        // Toggles CONFIGURE_BGM between 1 and 0: only a stored 1 mutes music; any other value,
        // including an absent key read as 0, unmutes it and stores 1. The key is saved at once, so
        // the sprite component and later sessions see it.
        int val = PlayerPrefs.GetInt("CONFIGURE_BGM");
        if ( val == 1 )
        {
            PlayerPrefs.SetInt("CONFIGURE_BGM", 0);
            SoundManager.Instance.volume.BGMMute = true;
        }
        else
        {
            PlayerPrefs.SetInt("CONFIGURE_BGM", 1);
            SoundManager.Instance.volume.BGMMute = false;
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// ＳＥクリック時処理
    /// ＳＥの切り替え
    /// </summary>
    private void OnClickSE()
    {
        // Same toggle for CONFIGURE_SE, but the tap sound plays only after unmuting, so turning SE
        // off is silent and turning it on is heard.
        int val = PlayerPrefs.GetInt("CONFIGURE_SE");
        if ( val == 1 )
        {
            PlayerPrefs.SetInt("CONFIGURE_SE", 0);
            SoundManager.Instance.volume.SEMute = true;
        }
        else
        {
            PlayerPrefs.SetInt("CONFIGURE_SE", 1);
            SoundManager.Instance.volume.SEMute = false;
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
        }
        PlayerPrefs.Save();
    }

	/// <summary>
	/// 起動時処理
	/// </summary>
	void Start ()
	{
        // Sets the shared footer sprite for this screen.
        UISprite spBack = GameObject.Find ("UI Root (2D)/GUIPanel/Footer").transform.gameObject.GetComponent<UISprite>();
        spBack.spriteName = "footerfont_OptionList";
	}
}
