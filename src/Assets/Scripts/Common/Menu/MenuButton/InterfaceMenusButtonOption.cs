/*
 * Swaps the option footer button's child sprite between its on and off names according to
 * MenuManager.activeMenuId, rewriting the name only on frames where the id changed.
 */
using UnityEngine;

/// <summary>
/// メニュー画面：Option ボタン
/// </summary>
public class InterfaceMenusButtonOption : MonoBehaviour
{
	/// <summary>メニューマネージャー</summary>
	[SerializeField] GameObject mMenuManager;

	// 変数
	MenuManager mMenuManagerScript;
	UISprite mSprite;

	int mPrevMenuId;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		mMenuManagerScript = mMenuManager.GetComponent<MenuManager>();
		mSprite = gameObject.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>();
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		int menuId = mMenuManagerScript.activeMenuId;
		// mPrevMenuId starts at 0, so the sprite is set on the first frame unless activeMenuId is
		// itself 0.
		if (menuId != mPrevMenuId) {
			if(menuId == MenuManager.MenuModeOption) {
				mSprite.spriteName = "FooterButton_Option_on";
			} else {
				mSprite.spriteName = "FooterButton_Option_off";
			}
		}
		mPrevMenuId = menuId;
	}
}
