using UnityEngine;

/// <summary>
/// インターフェース メニューズ ボタン ステージ
/// </summary>
public class InterfaceMenusButtonStage : MonoBehaviour
{
	[SerializeField]
	private GameObject mMenuManager;			/// メニューマネージャ
	private MenuManager mMenuManagerScript;		/// メニューマネージャスクリプト
	private UISprite mSprite ;					/// スプライト
	private int mPrevMenuId;					/// 前入力ID

	/// <summary>
	/// 開始時処理
	/// </summary>
	void Start ()
	{
		mMenuManagerScript = mMenuManager.GetComponent<MenuManager>();
		mSprite = this.gameObject.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>();
	}
	
	/// <summary>
	/// 更新
	/// メニューマネージャスクリプトのメニューIDにより、
	/// スプライトの変更
	/// </summary>
	void Update ()
	{
		// The sprite is reassigned only when the active menu ID changes, because the ID is stored
		// at the end of every frame. Stage selected shows "on"; any other menu shows "off".
		int menuId = mMenuManagerScript.activeMenuId;
		if ( menuId != mPrevMenuId ) 
		{
			if ( menuId == MenuManager.MenuModeStage )
			{
				mSprite.spriteName = "FooterButton_Stage_on";
			}
			else
			{
				mSprite.spriteName = "FooterButton_Stage_off";
			}
		}
		mPrevMenuId = menuId;
	}
}
