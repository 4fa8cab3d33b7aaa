/*
 * Klap tab of the equip screen. Tapping a klap item shows its name, comment and large sprite from
 * the KlapItem asset, without recording the selection. The stroke button switches the sub-scene to
 * Stroke.
 */
using UnityEngine;

/// <summary>
/// メニュー画面：Equip Klap
/// </summary>
public class InterfaceMenusEquipKlap : MonoBehaviour
{
	/// <summary>説明ラベルパネル</summary>
	[SerializeField] GameObject mLabelPanel;

	/// <summary>選んでる道具画像</summary>
	[SerializeField] GameObject mSpriteSelectedItem;

	/// <summary>
	/// 準備：ストロークボタンをタッチしたイベント
	/// </summary>
	void OnClickButtonStroke()
	{
		// While a scene load is running the tap is dropped, not queued.
		if(SceneLoader.instance.sceanLoaderStart == false){

			// SE 効果音
			SoundManager.Instance.PlaySE (SoundManager.SE_NUM.TAP);
			SceneLoader.instance.SendMessage ("SwitchSubScene", "Stroke"); // ストロークへ
		}
	}
	
	/// <summary>
	/// スクロールバーアイテムをタッチしたイベント
	/// </summary>
	void OnClickKlapItem(GameObject go)
	{
		// SE 効果音
		SoundManager.Instance.PlaySE (SoundManager.SE_NUM.TAP);

		// The tapped object's name must be a number starting at 1.
		UpdateKlapItemLabel (int.Parse (go.name));
	}
	
	/// <summary>
	/// 道具アイテム augument：アタッチする道具のID：タッチしたオブジェクトの名前
	/// </summary>
	void UpdateKlapItemLabel(int itemId)
	{
		KlapItemAsset tAsset = (KlapItemAsset)Resources.Load( "Assets/KlapItem", typeof(KlapItemAsset) );
		KlapItemAsset.Item tItem = tAsset.item[itemId - 1]; //配列が0から始まるから0配列番の道具のメッセージを取得

		UILabel tLabelItemName = mLabelPanel.transform.FindChild( "LabelName" ).gameObject.GetComponent<UILabel>();
		tLabelItemName.text = tItem.itemName;

		UILabel tLabelComment = mLabelPanel.transform.FindChild( "LabelComment" ).gameObject.GetComponent<UILabel>();
		tLabelComment.text = tItem.itemComment;
		
		UISprite tSpriteSelectedItem = mSpriteSelectedItem.GetComponent<UISprite>();
		
		// The sprite name comes from the asset entry's itemId.
		tSpriteSelectedItem.spriteName = string.Format( "large_{0}", tItem.itemId );
	}	
}
