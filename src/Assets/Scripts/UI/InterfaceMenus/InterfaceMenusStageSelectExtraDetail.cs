/*
 * Handles button callbacks on the Extra stage detail screen. Back, equip and start first check
 * that SceneLoader is not already loading, then switch sub-scene or scene by SendMessage and play
 * a sound effect; the hint callbacks only show or hide the popup and the wall behind it. Equip and
 * start pass values through temporary KeepToEquipDetail and KeepToNormalDetail objects made from
 * prefabs and destroyed at once.
 */
using UnityEngine;
using System.Collections;

public class InterfaceMenusStageSelectExtraDetail : MonoBehaviour {
	#region serialize
	[SerializeField]
	private GameObject mHintPopup;
	[SerializeField]
	private GameObject mCancelWall;
	#endregion

	#region private method
	/// <summary>
	/// コールバック関数：戻る
	/// </summary>
	private void OnClickBack()
	{
		// Taps during a scene load are ignored, so no second transition or sound is started.
		if(SceneLoader.instance.sceanLoaderStart == false){
			SceneLoader.instance.SendMessage("SwitchSubScene", "Extra");
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CANCEL);
		}
	}
	/// <summary>
	/// コールバック関数：クラップを装備
	/// </summary>
	private void OnClickKlap()
	{
		if(SceneLoader.instance.sceanLoaderStart == false){
			// The item type is set to KLAP on a temporary KeepToEquipDetail before the switch to
			// the Equip sub-scene; OnClickStroke does the same with STROKE.
			GameObject go = GameObject.Instantiate(Resources.Load("Prefabs/Keeps/ToEquipDetail")) as GameObject;
			KeepToEquipDetail equipDetail = go.GetComponent<KeepToEquipDetail>();
			equipDetail.itemType = (int)EquipItemStatus.Type.KLAP;
			GameObject.Destroy(go);
			SceneLoader.instance.SendMessage("SwitchSubScene", "Equip");
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
		}
	}
	/// <summary>
	/// コールバック関数：ストロークを装備
	/// </summary>
	private void OnClickStroke()
	{
		if(SceneLoader.instance.sceanLoaderStart == false){
			GameObject go = GameObject.Instantiate(Resources.Load("Prefabs/Keeps/ToEquipDetail")) as GameObject;
			KeepToEquipDetail equipDetail = go.GetComponent<KeepToEquipDetail>();
			equipDetail.itemType = (int)EquipItemStatus.Type.STROKE;
			GameObject.Destroy(go);
			SceneLoader.instance.SendMessage("SwitchSubScene", "Equip");
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
		}
	}
	/// <summary>
	/// Not guarded by the scene-load flag; the popup and its cancel wall are turned on together,
	/// and OnClickHintOk turns both off.
	/// </summary>
	private void OnClickHint()
	{
		mHintPopup.SetActive(true);
		mCancelWall.SetActive(true);
	}
	private void OnClickHintOk()
	{
		mHintPopup.SetActive(false);
		mCancelWall.SetActive(false);
	}
	/// <summary>
	/// コールバック関数：スタート
	/// </summary>
	private void OnClickStart()
	{
		if(SceneLoader.instance.sceanLoaderStart == false){
			SaveData.Load<SaveDataKlapItem>();
			SaveDataKlapItem saveKlapItem = SaveData.GetContentsInstance<SaveDataKlapItem>();
			// Clears the scene cache before SceneLoader is asked to switch to the Game scene.
			SceneCache.instance.ClearCache();
			SceneLoader.instance.SendMessage("SwitchScene", "Game");
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.STAGEIN);
			
			// ステージ詳細から装備アイテムを取得
			GameObject go = GameObject.Instantiate (Resources.Load("Prefabs/Keeps/ToNormalDetail")) as GameObject;
			KeepToNormalDetail toNormalDetail = go.GetComponent<KeepToNormalDetail>();
			GameObject.Destroy(go);
			//ステージID
			int nStageId = toNormalDetail.stageId;
			//クラップID
			int nKlapItemId = toNormalDetail.klapItemId;
			//ブラシID
			int nStrokeItemId = toNormalDetail.strokeItemId;
			//Flurry
			Hashtable flurryParams = new Hashtable();
			// Logs the stage, klap and stroke IDs read from KeepToNormalDetail under an event
			// named after this class, here InterfaceMenusStageSelectExtraDetail.OnClickStart.
			flurryParams.Add ("stage id", nStageId);
			flurryParams.Add ("klap item id", nKlapItemId);
			flurryParams.Add ("stroke item id", nStrokeItemId);
			FlurryManager.logEvent (string.Format ("{0}.{1}", GetType().Name, "OnClickStart"), flurryParams);
		}
	}
	#endregion
}
