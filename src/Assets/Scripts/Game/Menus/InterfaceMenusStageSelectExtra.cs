/*
 * Handles the extra-stage list. Tapping a stage stores its id and the list's y position in a
 * ToNormalDetail prefab instance, then opens the stage's detail if it is unlocked or shows a popup
 * offering the shop. Taps are ignored while sceanLoaderStart is set.
 */
using UnityEngine;

public class InterfaceMenusStageSelectExtra : MonoBehaviour
{
	[SerializeField] private GameObject mPopUp;
	[SerializeField] private GameObject mClippingPanel;
	
	// ステージボタン処理
	private void OnClickStageItem(GameObject go)
	{
		//検拍操作禁止じゃないとき
		if(!(SceneLoader.instance.sceanLoaderStart))
		{
			// 詳細用情報の送信
			GameObject obj = (GameObject)Instantiate(Resources.Load ("Prefabs/Keeps/ToNormalDetail"));
			KeepToNormalDetail keep = obj.GetComponent<KeepToNormalDetail>();
			keep.stageId = int.Parse(go.name);

			keep.clippingExtraPosY = mClippingPanel.transform.localPosition.y;
			
			Destroy(obj);
			
			// データを読み込む
			SaveData.Load<SaveDataExtra>();
			SaveDataExtra saveDataExtra = SaveData.GetContentsInstance<SaveDataExtra>();
			// A stage is open when its id is at most the saved extra count. With extra 3, stage 4
			// shows the popup instead, without a sound.
			if (keep.stageId <= saveDataExtra.items[0].extra)
			{
				// エキステージ画面へ
				SceneLoader.instance.SendMessage ("SwitchSubScene", "ExtraDetail");
				// ボタンの効果音
				SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
			}
			else
			{
				mPopUp.SetActive(true);
			}
		}
	}
	
	// 登用テージボタンを押したとき
	private void OnClickNormal()
	{
		//操作禁止じゃないとき
		if(!(SceneLoader.instance.sceanLoaderStart))
		{
			// 詳細用情報の送信
			GameObject obj = (GameObject)Instantiate(Resources.Load ("Prefabs/Keeps/ToNormalDetail"));
			KeepToNormalDetail keep = obj.GetComponent<KeepToNormalDetail>();
			keep.stageTypeNormal = KeepToNormalDetail.NORMAL;
			
			keep.clippingExtraPosY = mClippingPanel.transform.localPosition.y;

			Destroy(obj);
			
			// ノーマルステージ画面のステージ選択画面へ
			SceneLoader.instance.SendMessage ("SwitchSubScene", "Normal");
			
			// ボタンの効果音
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
		}
	}
	
	private void OnClickClose()
	{
		mPopUp.SetActive(false);
	}
	
	private void OnClickShop()
	{
		//検拍操作禁止じゃないとき
		if(!(SceneLoader.instance.sceanLoaderStart))
		{
			mPopUp.SetActive(false);
			// Sets the menu mode to shop before switching; an object named MenuManager must exist.
			MenuManager mm = GameObject.Find("MenuManager").GetComponent<MenuManager>();
			mm.activeMenuId = MenuManager.MenuModeShop;
			
			SceneLoader.instance.SendMessage ("SwitchSubScene", "Shop");
		}
	}
}
