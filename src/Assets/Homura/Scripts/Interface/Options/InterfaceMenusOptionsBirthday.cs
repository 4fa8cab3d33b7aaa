using UnityEngine;
#if UNITY_IPHONE
#endif

/// <summary>
/// インターフェース メニューズ オプションズ 誕生日
/// </summary>
public class InterfaceMenusOptionsBirthday : MonoBehaviour
{
    [SerializeField]
    private GameObject mLabelBirthday;      /// 誕生日ラベル
    
	/// <summary>
	/// 戻るクリック時処理
	/// </summary>
	private void OnClickBack()
	{
        if(!SceneLoader.instance.sceanLoaderStart)
        {
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CANCEL);
            BackPreScene();
        }
	}
    
    /// <summary>
    /// OKクリック時処理
    /// </summary>
    private void OnClickOK()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
        UILabel lbl = mLabelBirthday.GetComponent<UILabel>();
        if(!string.IsNullOrEmpty(lbl.text))
        {
            NativePicker.Instance.HidePicker();
            PlayerPrefs.SetString("BIRTHDAY", lbl.text);
            PlayerPrefs.Save();
            //次の画面へ
            BackPreScene();
        }
    }

    private Rect toScreenRect(Rect rect) {
        Vector2 pos1 = new Vector2(rect.x, rect.y);
        Vector2 pos2 = pos1 + new Vector2(rect.width, rect.height);
        pos1 = GUIUtility.GUIToScreenPoint(pos1);
        pos2 = GUIUtility.GUIToScreenPoint(pos2);

        return new Rect(pos1.x, pos1.y, pos2.x - pos1.x, pos2.y - pos1.y);
    }

    /// <summary>
    /// 誕生日クリック時処理
    /// プラグイン呼び出し
    /// </summary>
    private void OnClickBirthday()
    {
        //設定がある場合、設定されている値から
        int year = 1980;
        int month = 1;
        int day = 1;

        UILabel lbl = mLabelBirthday.GetComponent<UILabel>();
        string txt = lbl.text;
        if( !string.IsNullOrEmpty(txt) )
        {
            System.DateTime dt = System.DateTime.Parse(txt);
            year = dt.Year;
            month = dt.Month;
            day = dt.Day;
        }

        float width  = Screen.width / 2;
        float height = Screen.width / 10;
        Rect rect = new Rect((Screen.width - width) / 2, height, width, height);
        string inputBirthday = string.Empty;
        NativePicker.Instance.ShowDatePicker(toScreenRect(rect), NativePicker.DateTimeForDate(year, month, day), val =>
        {
            inputBirthday = NativePicker.ConvertToDateTime(val).ToString("yyyy/MM/dd");

            //入力値をラベルに設定
            lbl.text = inputBirthday;
        });
    }

    private void BackPreScene()
    {
        int preSceneShop = PlayerPrefs.GetInt("PRE_SCENE_SHOP");

        if(preSceneShop == 1)
        {
            if(!SceneLoader.instance.sceanLoaderStart)
            {
                PlayerPrefs.SetInt("PRE_SCENE_SHOP",0);
                SceneLoader.instance.SendMessage("SwitchSubScene", "Shop");
            }
        }
        else
        {
            if(!SceneLoader.instance.sceanLoaderStart)
            {
                SceneLoader.instance.SendMessage("SwitchSubScene", "OptionList");
            }
        }        
    }

	/// <summary>
	/// 起動時処理
	/// 保存された"BIRTHDAY"キーを取得しラベルに設定
	/// </summary>
	void Start ()
    {
        FlurryManager.logEvent(string.Format("{0}.{1}", this.GetType().Name, "Start"));

		string strBirthday = PlayerPrefs.GetString("BIRTHDAY");
		UILabel lbl = mLabelBirthday.GetComponent<UILabel>();
		if( string.IsNullOrEmpty(strBirthday) )
		{
			lbl.text = string.Empty;
		}
		else
		{
			lbl.text = strBirthday;
		}
        //フッターテキスト切り替え
        UISprite spBack = GameObject.Find ("UI Root (2D)/GUIPanel/Footer").transform.gameObject.GetComponent<UISprite>();
        spBack.spriteName = "footerfont_Birthday";
	}

	void OnGUI()
	{
		string strBirthday = PlayerPrefs.GetString("BIRTHDAY");
	}
}
