/*
 * Drives the terms-of-service sub-screen: Start sets the shared footer sprite to its title, and
 * the back button plays the cancel sound and asks SceneLoader to switch to the option list.
 */
using UnityEngine;

public class InterfaceMenusOptionsTermOfService : MonoBehaviour {

	/// <summary>
	/// オプションリストへ戻る
	/// </summary>
	#region Touch to Scene Transition.
	private void OnClickBack()
	{
		// サウンドマネージャーSEキャンセル汎用メソッド
		SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CANCEL);
		SceneLoader.instance.SendMessage("SwitchSubScene", "OptionList");
	}
	#endregion

	// MonoBehaviour Methods
	#region Load First Scene To setting.
	private void Start()
	{
        // フッター部分を設定する
        GameObject footerObject = GameObject.Find("UI Root (2D)/GUIPanel/Footer").transform.gameObject;
        UISprite footerSprite = footerObject.GetComponent<UISprite>();
        footerSprite.spriteName = "footerfont_TermOfService";
	}
	#endregion
}
