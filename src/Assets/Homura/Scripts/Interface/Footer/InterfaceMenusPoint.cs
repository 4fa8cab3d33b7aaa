/*
 * Shows the saved point total as up to six digit sprites, Sprite1 (leftmost) to Sprite6, each
 * named after its digit. Update reloads SaveDataPoint every frame and redraws only when
 * items[0].point differs from mPrevPoint.
 */
using UnityEngine;

/// <summary>
/// インターフェース メニューズ ポイント
/// </summary>
public class InterfaceMenusPoint : MonoBehaviour
{
	private UISprite[] mSprites = new UISprite[6];		/// スプライトの配列
	/// <summary>
	/// Any total up to 999999 differs from this start value, so the first Update always draws.
	/// </summary>
	private int mPrevPoint = 1000000;					/// 前回のポイント

	/// <summary>
	/// 開始
	/// </summary>
	void Start ()
	{
		for ( int i=0; i<mSprites.Length; i++ )
		{
			mSprites[i] = this.gameObject.transform.FindChild(string.Format("Sprite{0}", i+1)).gameObject.GetComponent<UISprite>();
		}
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update ()
	{
		// セーブデータロード
		SaveData.Load<SaveDataPoint>();
		SaveDataPoint savePoint = SaveData.GetContentsInstance<SaveDataPoint>();
	
		if ( savePoint.items[0].point != mPrevPoint )
		{
			for ( int i=0; i<mSprites.Length; i++ )
			{
				// Hides only leading zeros: point < 10^(6-i) holds while position i is at or left
				// of the leading digit, and the last sprite always shows. For 305, Sprite1 to
				// Sprite3 hide; the rest show 3, 0, 5.
				if ( savePoint.items[0].point < Mathf.Pow(10, mSprites.Length-i) && i < (mSprites.Length-1))
				{
					if ( savePoint.items[0].point.ToString("000000")[i] == '0')
					{
						mSprites[i].cachedGameObject.SetActive(false);
					}
					else
					{
						mSprites[i].cachedGameObject.SetActive(true);
						mSprites[i].spriteName = savePoint.items[0].point.ToString("000000")[i].ToString();
					}
				}
				else
				{
					mSprites[i].cachedGameObject.SetActive(true);
					mSprites[i].spriteName = savePoint.items[0].point.ToString("000000")[i].ToString();					
				}
			}
			mPrevPoint = savePoint.items[0].point;
		}
	}
}
