/*
 * Handles taps on the normal stage list. A stage button or the Extra button stores its choice and
 * the clipping panel's local y on a temporary KeepToNormalDetail, then switches sub-scene, unless
 * a scene load is already running.
 */
using UnityEngine;

public class InterfaceMenusStageSelectNormal : MonoBehaviour {
	#region serialize
	[SerializeField]
	private GameObject mClippingPanel;
	[SerializeField]
	private GameObject mStageName;	
	#endregion	

	#region private method
	/// <summary>
	/// コールバック関数：ステージ選択
	/// </summary>
	/// <param name="go">押されたボタン</param>
	private void OnClickStageItem(GameObject go)
	{
		if(SceneLoader.instance.sceanLoaderStart == false){
			//内容を破棄しないコンポーネントにステージ番号を保持
			GameObject obj = GameObject.Instantiate (Resources.Load("Prefabs/Keeps/ToNormalDetail")) as GameObject;
			KeepToNormalDetail toNormalDetail = obj.GetComponent<KeepToNormalDetail>();
			// The button's GameObject name is the stage ID, so a button named 12 selects stage 12;
			// a non-numeric name makes int.Parse throw.
			toNormalDetail.stageId = int.Parse(go.name);
			toNormalDetail.clippingNormalPosY = mClippingPanel.transform.localPosition.y;
			GameObject.Destroy(obj);
			
			//ステージ詳細シーンへ移行
			SceneLoader.instance.SendMessage("SwitchSubScene", "NormalDetail");
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
		}
	}
	
	/// <summary>
	/// コールバック関数：Extra
	/// </summary>
	private void OnClickExtra()
	{
		if(SceneLoader.instance.sceanLoaderStart == false){
			//内容を破棄しないコンポーネントにタイプを保持
			GameObject obj = GameObject.Instantiate (Resources.Load("Prefabs/Keeps/ToNormalDetail")) as GameObject;
			KeepToNormalDetail toNormalDetail = obj.GetComponent<KeepToNormalDetail>();
			// Writes 0 as the stage type; StageSelectProgress compares this value with
			// KeepToNormalDetail.NORMAL to pick which save data it displays.
			toNormalDetail.stageTypeNormal = 0;
			toNormalDetail.clippingNormalPosY = mClippingPanel.transform.localPosition.y;
			GameObject.Destroy(obj);
			
			//Extraステージ選択シーンへ移行
			SceneLoader.instance.SendMessage("SwitchSubScene", "Extra");
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
		}
	}
	#endregion
}
