/*
 * Builds the album strip: one entry for each normal and extra stage, laid out left to right inside
 * a clipping panel, each showing a thumbnail when its stage is enabled. Start loads both stage
 * save files and the Thumb asset bundle atlas before it calls GenerateItemList, which reads that
 * atlas and that save data, so the order matters. A fixed first entry named "0" uses the tutorial
 * atlas and starts selected. Locked entries get a disabled icon and lose their UIButtonMessage, so
 * only enabled stages report taps to mInterface.
 */
using UnityEngine;

/// <summary>
/// ここはメニューというよりもアルバム
/// </summary>
public class MenusAlbumManager : MonoBehaviour {

	/// <summary>
	/// Spacing factor between entries, in multiples of the FaceIcon width.
	/// </summary>
	private const float WidthScale = 1.5f;
	[SerializeField]
	GameObject mClippingPanel;
	[SerializeField]
	GameObject mPrefabAlbumImage;
	[SerializeField]
	GameObject mInterface;
	[SerializeField]
	GameObject mAlbumImage;
	[SerializeField]
	UIAtlas mAlbumAtlas;
	[SerializeField] GameObject mPlayArea;
	/// <summary>
	/// Loaded in Start from the Thumb asset bundle; enabled entries take their sprites from it.
	/// </summary>
	UIAtlas thumbAssetBundleAtlas;

	/// <summary>
	/// アイテムをリストに並べる
	/// </summary>
	void GenerateItemList()
	{
		//ノーマルステージのアセットを用意
		NormalStageAsset normalAsset = (NormalStageAsset)Resources.Load("Assets/NormalStage",typeof(NormalStageAsset));
		//エクストラステージのアセットを用意
		ExtraStageAsset extraAsset = (ExtraStageAsset)Resources.Load("Assets/ExtraStage",typeof(ExtraStageAsset));
		//ノーマルステージのゲームセーブ情報
		SaveDataNormalStage normalStageSaveData = SaveData.GetContentsInstance<SaveDataNormalStage>();
		SaveDataExtraStage extraStageSaveData = SaveData.GetContentsInstance<SaveDataExtraStage>();


		//一番始めにダミーのデータを置いておく
		GameObject dummyObject = (GameObject)GameObject.Instantiate(mPrefabAlbumImage, Vector3.zero, Quaternion.identity);
		dummyObject.name = "0";
		dummyObject.transform.parent = mClippingPanel.transform;
		dummyObject.transform.localScale = mPrefabAlbumImage.transform.localScale;
		Vector3 localPosition = dummyObject.transform.localPosition;
		localPosition.x = 0.0f;
		localPosition.y = 0.0f;
		localPosition.z = -2.0f;
		dummyObject.transform.localPosition = localPosition;
		UIButtonMessage buttonMsgs = dummyObject.GetComponent<UIButtonMessage>();
		buttonMsgs.target = mInterface;
		UISprite spriteIcon = dummyObject.transform.FindChild("FaceIcon").gameObject.GetComponent<UISprite>();
		spriteIcon.atlas = (UIAtlas)Resources.Load("Atlases/Tutorial",typeof(UIAtlas));
		spriteIcon.spriteName = "Thumb_00";
		// This lookup finds the dummy just created and marks it as the entry selected at start.
		GameObject currentItem = mClippingPanel.transform.FindChild("0").gameObject;
		GameObject onSprite = currentItem.transform.FindChild("SelectOn").gameObject;
		onSprite.SetActive(true);
		//プレハブをItemAsset数分生成する
		for(int i = 0; i < (normalAsset.item.Count + extraAsset.item.Count); i++)
		{
			// Indices below the normal count map to normal stages, and the rest map to extra
			// stages at i minus that count. Save-data items are read with the same indices, so
			// each save list must be at least as long as its asset list.
			if(i < normalAsset.item.Count)
			{
				NormalStageAsset.Item normalItemAsset = normalAsset.item[i];
				GameObject itemObject = (GameObject)GameObject.Instantiate(mPrefabAlbumImage, Vector3.zero, Quaternion.identity);
				itemObject.name = string.Format("{0}",normalItemAsset.stageId);
				itemObject.transform.parent = mClippingPanel.transform;
				itemObject.transform.localScale = mPrefabAlbumImage.transform.localScale;
				Vector3 localPosition2 = itemObject.transform.localPosition;
				// Entry i sits at (i+1) widths times 1.5, which leaves slot 0 for the dummy; with
				// a FaceIcon scale.x of 100, i=0 lands at 150 and i=1 at 300.
				localPosition2.x = itemObject.transform.FindChild("FaceIcon").localScale.x * (i+1) * WidthScale;
				localPosition2.y = 0.0f;
				localPosition2.z = -2.0f;
				itemObject.transform.localPosition = localPosition2;
				UIButtonMessage buttonMsg = itemObject.GetComponent<UIButtonMessage>();
				buttonMsg.target = mInterface;
				UISprite spriteIcon2 = itemObject.transform.FindChild("FaceIcon").gameObject.GetComponent<UISprite>();
				//開放状況によってアイコンを変える
				if(normalStageSaveData.items[i].status == (int)StageManager.STATUS.ENABLE)
				{
					// Enabled normal stages use the bundle thumbnail named from stageId; for
					// example, stageId 3 gives "Thumb_03".
					spriteIcon2.atlas = this.thumbAssetBundleAtlas;
					//ステージナンバーを生成して、プレハブにあるスプライトのバグ初期化
					spriteIcon2.spriteName = string.Format("Thumb_{0:00}",normalItemAsset.stageId);
				}
				else
				{
					spriteIcon2.spriteName = "Gallery_faceicon_dis";
					// Removing the button component leaves the locked entry visible but
					// unresponsive to taps.
					Destroy(buttonMsg);
				}
			}
			else
			{
				ExtraStageAsset.Item extraItemAsset = extraAsset.item[i-normalAsset.item.Count];
				GameObject itemObject = (GameObject)GameObject.Instantiate(mPrefabAlbumImage, Vector3.zero, Quaternion.identity);
				// Extra entries are named after their stageId offset by the normal count; for
				// example, 10 normal stages and an extra stageId of 1 give "11".
				itemObject.name = string.Format("{0}",extraItemAsset.stageId + normalAsset.item.Count);
				itemObject.transform.parent = mClippingPanel.transform;
				itemObject.transform.localScale = mPrefabAlbumImage.transform.localScale;
				Vector3 localPosition2 = itemObject.transform.localPosition;
				localPosition2.x = itemObject.transform.FindChild("FaceIcon").localScale.x * (i+1) * WidthScale;
				localPosition2.y = 0.0f;
				localPosition2.z = -2.0f;
				itemObject.transform.localPosition = localPosition2;
				UIButtonMessage buttonMsg = itemObject.GetComponent<UIButtonMessage>();
				buttonMsg.target = mInterface;
				UISprite spriteIcon2 = itemObject.transform.FindChild("FaceIcon").gameObject.GetComponent<UISprite>();
				spriteIcon2.atlas = this.mAlbumAtlas;
				//開放状況によってアイコンを変える
				if(extraStageSaveData.items[i-normalAsset.item.Count].status == (int)StageManager.STATUS.ENABLE)
				{
					// Extra thumbnails are named by position, not by stageId: with 10 normal
					// stages, i=12 gives "ExThumb_03".
					spriteIcon2.atlas = this.thumbAssetBundleAtlas;
					//ステージナンバーを生成して、プレハブにあるスプライトのバグ初期化
					//ここは通常ステージのアセットの個数分、ずれている
					spriteIcon2.spriteName = string.Format("ExThumb_{0:00}",(i-normalAsset.item.Count+1));
				}
				else
				{
					spriteIcon2.spriteName = "Gallery_faceicon_dis";
					Destroy(buttonMsg);
				}
			}
		}

		NormalStageAsset.Item normalFirstItemAsset = normalAsset.item[0];
	}

	void Start () {
		Application.targetFrameRate = 60; // フレームレートを60に。

		//ゲームセーブ情報取得
		SaveData.Load<SaveDataNormalStage>();
		SaveData.Load<SaveDataExtraStage>();

		GameObject thumbAB = FENTALORAssetBundleManager.Load<GameObject>("Thumb", "/Thumb.unity3d");
		thumbAssetBundleAtlas = thumbAB.GetComponent<UIAtlas>();

		//アルバムの時は、フッター変更
		UISprite footer = GameObject.Find("UI Root (2D)/GUIPanel/Footer").transform.gameObject.GetComponent<UISprite>();
		footer.spriteName = "footerfont_Album";

		GenerateItemList();
	}

	void Update () {

	}
}
