/*
 * Stroke tab of the equip screen. Tapping a stroke item shows its name, comment and large sprite
 * from the StrokeItem asset, without recording the selection. The klap button switches the
 * sub-scene to Klap.
 */
using UnityEngine;

/// <summary>
/// メニュー画面：Equip Stroke
/// </summary>
public class InterfaceMenusEquipStroke : MonoBehaviour
{
	/// <summary>説明ラベルパネル</summary>
	[SerializeField] GameObject mLabelPanel;
	
	/// <summary>選んでる道具画像</summary>
	[SerializeField] GameObject mSpriteSelectedItem;

	/// <summary>
	/// 準備：道具ボタンをタッチしたイベント
	/// </summary>
	void OnClickButtonKlap()
	{
		// While a scene load is running the tap is dropped, not queued.
		if(SceneLoader.instance.sceanLoaderStart == false){		

			// SE 効果音
			SoundManager.Instance.PlaySE (SoundManager.SE_NUM.TAP);
			SceneLoader.instance.SendMessage ("SwitchSubScene", "Klap"); //道具へ
		}
	}
	
	/// <summary>
	/// スクロールバーアイテムをタッチしたイベント
	/// 
	/// スクロールバーアクション→子供アクション
	/// </summary>
	void OnClickStrokeItem(GameObject go)
	{
		// SE 効果音
		SoundManager.Instance.PlaySE (SoundManager.SE_NUM.TAP);

		// The tapped object's name must be a number starting at 1.
		UpdateStrokeItemLabel (int.Parse (go.name));
	}

	/// <summary>
	/// 道具アイテム augument：アタッチする道具のID：タッチしたストロークの名前
	/// </summary>
	void UpdateStrokeItemLabel(int itemId)
	{
		StrokeItemAsset tAsset = (StrokeItemAsset)Resources.Load( "Assets/StrokeItem", typeof(StrokeItemAsset) );
		StrokeItemAsset.Item tItem = tAsset.item[itemId - 1]; // 配列が0から始まるから0配列番のストロークのメッセージを取得
		
		UILabel tLabelItemName = mLabelPanel.transform.FindChild( "LabelName" ).gameObject.GetComponent<UILabel>();
		tLabelItemName.text = tItem.itemName;
		
		UILabel tLabelComment = mLabelPanel.transform.FindChild( "LabelComment" ).gameObject.GetComponent<UILabel>();
		tLabelComment.text = tItem.itemComment;
		
		UISprite tSpriteSelectedItem = mSpriteSelectedItem.GetComponent<UISprite>();
		// The sprite name comes from the asset entry's itemId.
		tSpriteSelectedItem.spriteName = string.Format( "large_{0}", tItem.itemId );
	}
}
