/*
 * Shows one Extra stage's progress as up to three digit sprites named Sprite1 to Sprite3 under
 * this object. Start finds the sprites, reads the selected stage ID from a temporary
 * KeepToNormalDetail, looks that stage up in the ExtraStage asset and takes the shared
 * SaveDataExtraStage instance. Update redraws the digits only when the stored progress differs
 * from the value last drawn.
 */
using UnityEngine;

public class INterfaceMenusStageSelectExtraProgress : MonoBehaviour {
	#region private field
	private SaveDataExtraStage saveExtraStage;
	private ExtraStageAsset.Item item;
	#endregion
	UISprite[] mSprites = new UISprite[3];
	/// <summary>
	/// Starts at 1000 so the first Update draws the digits unless progress is exactly 1000.
	/// </summary>
	private int mPrevPoint = 1000;
	//--------------
	private void Start()
	{
		//スプライトコンポーネントの取得
		for(int i=0; i<mSprites.Length; i++){
			mSprites[i] = gameObject.transform.FindChild(string.Format("Sprite{0}", i + 1)).gameObject.GetComponent<UISprite>();
		}
		
		GameObject goKlap = FENTALORAssetBundleManager.Load<GameObject>("Klap", "/Item/Klap.unity3d");
		GameObject goStroke = FENTALORAssetBundleManager.Load<GameObject>("Stroke", "/Item/Stroke.unity3d");	//UIAtlas
		UIAtlas atlasKlap = goKlap.GetComponent<UIAtlas>();
		UIAtlas atlasStroke = goStroke.GetComponent<UIAtlas>();
		GameObject go = GameObject.Instantiate (Resources.Load("Prefabs/Keeps/ToNormalDetail")) as GameObject;
		KeepToNormalDetail toNormalDetail = go.GetComponent<KeepToNormalDetail>();
		GameObject.Destroy(go);
		var extraStageAsset = (ExtraStageAsset)Resources.Load("Assets/ExtraStage", typeof(ExtraStageAsset));
		item = extraStageAsset.GetStageItemFromStageId(toNormalDetail.stageId);
		saveExtraStage = SaveData.GetContentsInstance<SaveDataExtraStage>();
	}
	
	private void Update()
	{
		// Save items are indexed from zero while stage IDs start at one, so stage 3 reads
		// items[2].
		if(saveExtraStage.items[item.stageId - 1].progress != mPrevPoint)
		{
			// 表示中のスプライトを変更
			for(int i=0; i < mSprites.Length; i++){
				
				// Hides leading zeros: progress 5 formats as "005" and shows only the last sprite,
				// 50 shows the last two, and the last sprite is always shown, so 0 still displays
				// "0".
				if(saveExtraStage.items[item.stageId - 1].progress < Mathf.Pow(10, mSprites.Length - i) && (i < mSprites.Length - 1))
				{
					if(saveExtraStage.items[item.stageId - 1].progress.ToString("000")[i] == '0')
					{
						mSprites[i].cachedGameObject.SetActive(false);
					}else
					{
						mSprites[i].cachedGameObject.SetActive(true);
						mSprites[i].spriteName = saveExtraStage.items[item.stageId - 1].progress.ToString("000")[i].ToString();
					}
				}
				else
				{
					mSprites[i].cachedGameObject.SetActive(true);
					mSprites[i].spriteName = saveExtraStage.items[item.stageId - 1].progress.ToString("000")[i].ToString();
				}
			}
			mPrevPoint = saveExtraStage.items[item.stageId - 1].progress;
		}
	}
}
