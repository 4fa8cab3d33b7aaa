/*
 * Shows a stage's saved progress as up to three digit sprites and shifts the group sideways so it
 * lines up with a percent sign. Start reads the stage id and whether the stage is normal or extra
 * from a ToNormalDetail prefab instance. It then keeps the matching asset entry and save object.
 * Update polls that save each frame and redraws only when the value changes, with ChangePos
 * placing the group by digit count.
 */
using UnityEngine;

public class INterfaceMenusStageSelectProgress : MonoBehaviour
{
	[SerializeField]
	private GameObject mPercent;
	
	private SaveDataNormalStage saveNormalStage;
	private NormalStageAsset.Item item;
	private SaveDataExtraStage saveExtraStage;
	private ExtraStageAsset.Item itemExtra;
	private int mStageType;
	
	/// <summary>
	/// Filled in Start from children named Sprite1 to Sprite3 in that order: index 0 is the
	/// hundreds digit and index 2 the ones digit.
	/// </summary>
	private UISprite[] mSprites = new UISprite[3];
	
	/// <summary>
	/// Starts at 1000 so that the first Update sees a change and draws the digits for any progress
	/// below that.
	/// </summary>
	private int mPrevPoint = 1000;
	
	void Start()
	{
		for(int i = 0; i < mSprites.Length; i++)
		{
			mSprites[i] = gameObject.transform.FindChild("Sprite" + (i + 1)).gameObject.GetComponent<UISprite>();
		}
		// The prefab is instantiated only to read its KeepToNormalDetail values, and keep's fields
		// are still read after Destroy is called on the object.
		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToNormalDetail"));
		KeepToNormalDetail keep = obj.GetComponent<KeepToNormalDetail>();
		Destroy(obj);
		
		mStageType = keep.stageTypeNormal;
		
		if(mStageType == KeepToNormalDetail.NORMAL)
		{
			NormalStageAsset stage = (NormalStageAsset)Resources.Load ("Assets/NormalStage", typeof(NormalStageAsset));
			item = stage.GetStageItemFromStageId(keep.stageId);
			saveNormalStage = SaveData.GetContentsInstance<SaveDataNormalStage>();
		}
		else
		{
			ExtraStageAsset stage = (ExtraStageAsset)Resources.Load ("Assets/ExtraStage", typeof(ExtraStageAsset));
			itemExtra = stage.GetStageItemFromStageId(keep.stageId);
			saveExtraStage = SaveData.GetContentsInstance<SaveDataExtraStage>();
		}
	}
	
	void Update()
	{
		if(mStageType == KeepToNormalDetail.NORMAL)
		{
			// Save items are indexed by stageId - 1, so stage ids start at 1.
			if(saveNormalStage.items[item.stageId - 1].progress != mPrevPoint)
			{
				ChangePos(saveNormalStage.items[item.stageId - 1].progress);
				
				for(int i = 0; i < mSprites.Length; i++)
				{
					// Hides leading zeros but always shows the ones digit. For 5 the string is
					// "005": slots 0 and 1 hold '0' and are hidden, and slot 2 shows 5. For 105,
					// slot 1 fails progress < 100 and falls to the else branch, so its middle 0
					// stays visible.
					if(saveNormalStage.items[item.stageId - 1].progress < Mathf.Pow(10, mSprites.Length - i) && i < mSprites.Length - 1)
					{
						if(saveNormalStage.items[item.stageId - 1].progress.ToString ("000")[i] == '0')
						{
							mSprites[i].gameObject.SetActive(false);
						}
						else
						{
							mSprites[i].gameObject.SetActive(true);
							mSprites[i].spriteName = "StageSelect_number_" + saveNormalStage.items[item.stageId - 1].progress.ToString ("000")[i];
						}
					}
					else
					{
						mSprites[i].gameObject.SetActive(true);
						mSprites[i].spriteName = "StageSelect_number_" + saveNormalStage.items[item.stageId - 1].progress.ToString ("000")[i];
					}
				}
				
				mPrevPoint = saveNormalStage.items[item.stageId - 1].progress;
			}
		}
		else
		{
			if(saveExtraStage.items[itemExtra.stageId - 1].progress != mPrevPoint)
			{
				ChangePos(saveExtraStage.items[itemExtra.stageId - 1].progress);
				
				for(int i = 0; i < mSprites.Length; i++)
				{
					if(saveExtraStage.items[itemExtra.stageId - 1].progress < Mathf.Pow(10, mSprites.Length - i) && i < mSprites.Length - 1)
					{
						if(saveExtraStage.items[itemExtra.stageId - 1].progress.ToString ("000")[i] == '0')
						{
							mSprites[i].gameObject.SetActive(false);
						}
						else
						{
							mSprites[i].gameObject.SetActive(true);
							mSprites[i].spriteName = "StageSelect_number_" + saveExtraStage.items[itemExtra.stageId - 1].progress.ToString ("000")[i];
						}
					}
					else
					{
						mSprites[i].gameObject.SetActive(true);
						mSprites[i].spriteName = "StageSelect_number_" + saveExtraStage.items[itemExtra.stageId - 1].progress.ToString ("000")[i];
					}
				}
				
				mPrevPoint = saveExtraStage.items[itemExtra.stageId - 1].progress;
			}
		}
	}
	
	/// <summary>
	/// Sets this object and mPercent to fixed x positions chosen by digit count and keeps y and z.
	/// For example, progress 42 puts this object at -187 and the percent sign at -86.
	/// </summary>
	private void ChangePos(int progress)
	{
		Vector3 vecParent = gameObject.transform.localPosition;
		Vector3 vecChild  = mPercent.transform.localPosition;
		
		if(progress < 10)
		{
			vecParent.x = -202;
			gameObject.transform.localPosition  = vecParent;
			
			vecChild.x = -100;
			mPercent.transform.localPosition    = vecChild;
		}
		else if(progress < 100)
		{
			vecParent.x = -187;
			gameObject.transform.localPosition  = vecParent;
			
			vecChild.x = -86;
			mPercent.transform.localPosition    = vecChild;
		}
		else
		{
			vecParent.x = -168;
			gameObject.transform.localPosition  = vecParent;
			
			vecChild.x = -72;
			mPercent.transform.localPosition    = vecChild;
		}
	}
}
