/*
 * Shows one stage's progress as up to three digit sprites and shifts this object horizontally by
 * digit count. Start finds Sprite1 to Sprite3, takes the stage number from the parent object's
 * name and the stage type from a temporary KeepToNormalDetail, and picks either the normal or the
 * Extra save data. When the chosen stage's progress changes, Update repositions the object through
 * ChangePos and rebuilds the digits with a sprite-name prefix for that stage type.
 */
using UnityEngine;

public class StageSelectProgress : MonoBehaviour {
	#region private field
	private SaveDataNormalStage saveNormalStage;
	private SaveDataExtraStage saveExtraStage;
	private int mStageType;
	private int mStageNumber;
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
		GameObject go = GameObject.Instantiate (Resources.Load("Prefabs/Keeps/ToNormalDetail")) as GameObject;
		KeepToNormalDetail toNormalDetail = go.GetComponent<KeepToNormalDetail>();
		GameObject.Destroy(go);
		//親ステージの名前からステージ番号を取得
		mStageNumber = int.Parse(gameObject.transform.parent.gameObject.name);
		mStageType = toNormalDetail.stageTypeNormal;
		// Only the save object for the current type is fetched and the other field stays null, so
		// every later access sits behind the same type check.
		if(mStageType == KeepToNormalDetail.NORMAL){
			saveNormalStage = SaveData.GetContentsInstance<SaveDataNormalStage>();
		}else{
			saveExtraStage = SaveData.GetContentsInstance<SaveDataExtraStage>();
		}
	}
	
	private void Update()
	{
		if(mStageType == KeepToNormalDetail.NORMAL)
		{
			if(saveNormalStage.items[mStageNumber - 1].progress != mPrevPoint)
			{
				ChangePos();
				// 表示中のスプライトを変更
				for(int i=0; i<mSprites.Length; i++)
				{
					// Hides leading zeros: progress 7 formats as "007" and hides the first two
					// sprites, while 100 shows all three because the second sprite falls through
					// to the else branch.
					if(saveNormalStage.items[mStageNumber - 1].progress < Mathf.Pow(10, mSprites.Length - i) && (i < mSprites.Length - 1))
					{
						if(saveNormalStage.items[mStageNumber - 1].progress.ToString("000")[i] == '0')
						{
							mSprites[i].cachedGameObject.SetActive(false);
						}else
						{
							mSprites[i].cachedGameObject.SetActive(true);
							// The sprite name is a prefix plus one digit character, e.g.
							// Nameback_7 for the digit 7; Extra stages use the
							// EXStageSelect_Nameback_ prefix instead.
							mSprites[i].spriteName = "Nameback_" + saveNormalStage.items[mStageNumber - 1].progress.ToString("000")[i];
						}
					}
					else
					{
						mSprites[i].cachedGameObject.SetActive(true);
						mSprites[i].spriteName = "Nameback_" + saveNormalStage.items[mStageNumber - 1].progress.ToString("000")[i];
					}
				}
				mPrevPoint = saveNormalStage.items[mStageNumber - 1].progress;
			}
		}else
		{
			if(saveExtraStage.items[mStageNumber - 1].progress != mPrevPoint)
			{
				ChangePos();
				// 表示中のスプライトを変更
				for(int i=0; i<mSprites.Length; i++)
				{
					if(saveExtraStage.items[mStageNumber - 1].progress < Mathf.Pow(10, mSprites.Length - i) && (i < mSprites.Length - 1))
					{
						if(saveExtraStage.items[mStageNumber - 1].progress.ToString("000")[i] == '0')
						{
							mSprites[i].cachedGameObject.SetActive(false);
						}else
						{
							mSprites[i].cachedGameObject.SetActive(true);
							mSprites[i].spriteName = "EXStageSelect_Nameback_" + saveExtraStage.items[mStageNumber - 1].progress.ToString("000")[i];
						}
					}
					else
					{
						mSprites[i].cachedGameObject.SetActive(true);
						mSprites[i].spriteName = "EXStageSelect_Nameback_" + saveExtraStage.items[mStageNumber - 1].progress.ToString("000")[i];
					}
				}
				mPrevPoint = saveExtraStage.items[mStageNumber - 1].progress;
			}
		}
	}
	
	private void ChangePos()
	{
		Vector3 pos = gameObject.transform.localPosition;
		if(mStageType == KeepToNormalDetail.NORMAL){
			// X is 143 for one digit, 155 for two and 160 for three or more; progress 42 puts the
			// object at x 155, and y and z are kept.
			if(saveNormalStage.items[mStageNumber - 1].progress < 10)
			{
				pos.x = 143;
				gameObject.transform.localPosition = pos;
			}else if(saveNormalStage.items[mStageNumber - 1].progress<100)
			{
				pos.x = 155;
				gameObject.transform.localPosition = pos;
			}else
			{
				pos.x = 160;
				gameObject.transform.localPosition = pos;
			}
		}else{
			if(saveExtraStage.items[mStageNumber - 1].progress < 10)
			{
				pos.x = 143;
				gameObject.transform.localPosition = pos;
			}else if(saveExtraStage.items[mStageNumber - 1].progress<100)
			{
				pos.x = 155;
				gameObject.transform.localPosition = pos;
			}else
			{
				pos.x = 160;
				gameObject.transform.localPosition = pos;
			}
		}
	}
}
