/*
 * Runs the equip screen. Tapping a klap or stroke item records its id on MenusEquipManager and
 * shows that item's name, comment and large image, and the arrow buttons move the item strip one
 * 150-unit step at a time. Item ids come from the tapped object names and index the KlapItem and
 * StrokeItem asset lists starting from 1.
 */
using UnityEngine;

/// <summary>
/// メニュー画面：Equip
/// </summary>
public class InterfaceMenusEquip : MonoBehaviour
{
	/// <summary>メニューマネージャー</summary>
	[SerializeField] GameObject mManager;

	/// <summary>説明ラベルパネル</summary>
	[SerializeField] GameObject mLabelPanel;

	/// <summary>選んでる道具画像</summary>
	[SerializeField] GameObject mSpriteSelectedItem;

	/// <summary>クリッピングパネル</summary>
	[SerializeField] GameObject mClippingPanel;

	/// <summary>スクロールバー</summary>
	[SerializeField] UIScrollBar mScrollBar;
	
	// 定数
	const float ARROW_MOVE  = 0.001f;	
	/// <summary>
	/// One item slot width, used as the SpringPanel step.
	/// </summary>
	const float WIDTH= 150f;

	// 変数
	MenusEquipManager mManagerScript;

	//========================================

	void Start() {
		// Must run before any item tap, because UpdateItemLabel writes the selection through this
		// reference.
		mManagerScript = mManager.GetComponent<MenusEquipManager>();
	}

	/// <summary>
	/// 道具アイテムをタッチしたイベント
	/// </summary>
	/// <param name="go">Go.</param>
	void OnClickKlapItem(GameObject go)
	{
		// SE 効果音
		SoundManager.Instance.PlaySE (SoundManager.SE_NUM.TAP);

		// The tapped object's name must parse as an int item id starting at 1; the type value
		// selects the klap or stroke branch.
		UpdateItemLabel (int.Parse (go.name),(int)EquipItemStatus.Type.KLAP);
	}

	/// <summary>
	/// ストロークアイテムをタッチしたイベント
	/// </summary>
	/// <param name="go">Go.</param>
	void OnClickStrokeItem(GameObject go)
	{
		SoundManager.Instance.PlaySE (SoundManager.SE_NUM.TAP);

		UpdateItemLabel (int.Parse (go.name),(int)EquipItemStatus.Type.STROKE);
	}

	/// <summary>
	/// 左ボタンクリック
	/// </summary>
	void OnClickLeftArrow()
	{
		// The scroll bar gets only a small nudge; the move itself comes from the SpringPanel
		// target.
		mScrollBar.scrollValue -= ARROW_MOVE;
		
		SpringPanel panel = mClippingPanel.GetComponent<SpringPanel>();
		if(panel != null){
			panel.enabled = true;
			Vector3 target = new Vector3(panel.target.x + WIDTH, panel.target.y, panel.target.z);
			
			// Left scrolling stops at x = 0, the first item.
			if(target.x > 0){target.x = 0;}
			
			panel.target = target;
		}
	}
	
	/// <summary>
	/// 右ボタンクリック
	/// </summary>
	void OnClickRightArrow()
	{
		mScrollBar.scrollValue += ARROW_MOVE;
		
		SpringPanel panel = mClippingPanel.GetComponent<SpringPanel>();

		if(panel != null){
			panel.enabled = true;
			Vector3 target = new Vector3(panel.target.x - WIDTH, panel.target.y, panel.target.z);
			// Right scrolling is capped at five steps, which is -750.
			float xMax = -1f * WIDTH * 5;
			
			if(target.x <= xMax){
				target.x = xMax;
				panel.target = target;
			}else{
				panel.target = target;
			}
		}
	}

	/// <summary>
	/// 道具・ストローク共通処理
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	void UpdateItemLabel(int itemId, int itemType)
	{
		if (itemType == (int)EquipItemStatus.Type.KLAP) {
			// 道具の場合

			// 使用する道具のIDをセーブデータへ記録する
			mManagerScript.selectedKlapId = itemId;
			
			// The id is stored before the asset is read, so the selection is recorded even if the
			// label update below does not complete.
			KlapItemAsset tAsset = (KlapItemAsset)Resources.Load( "Assets/KlapItem", typeof(KlapItemAsset) );
			KlapItemAsset.Item tItem = tAsset.item[itemId - 1]; // 0配列番の道具のメッセージを取得
			
			UILabel tLabelItemName = mLabelPanel.transform.FindChild( "LabelName" ).gameObject.GetComponent<UILabel>();
			tLabelItemName.text = tItem.itemName;
			
			UILabel tLabelComment = mLabelPanel.transform.FindChild( "LabelComment" ).gameObject.GetComponent<UILabel>();
			tLabelComment.text = tItem.itemComment;
			
			UISprite tSpriteSelectedItem = mSpriteSelectedItem.GetComponent<UISprite>();
			// The large sprite is named after the asset entry's itemId, not the tapped number.
			tSpriteSelectedItem.spriteName = string.Format( "large_{0}", tItem.itemId );

		}else{
			// ストロークの場合
			mManagerScript.selectedStrokeId = itemId; // 使用するストロークのIDをセーブデータへ記録する
			
			// The stroke branch mirrors the klap one but reads from the StrokeItem asset.
			StrokeItemAsset tAsset = (StrokeItemAsset)Resources.Load( "Assets/StrokeItem", typeof(StrokeItemAsset) );
			StrokeItemAsset.Item tItem = tAsset.item[itemId - 1]; // 0配列番のストロークのメッセージを取得
			
			UILabel tLabelItemName = mLabelPanel.transform.FindChild( "LabelName" ).gameObject.GetComponent<UILabel>();
			tLabelItemName.text = tItem.itemName;
			
			UILabel tLabelComment = mLabelPanel.transform.FindChild( "LabelComment" ).gameObject.GetComponent<UILabel>();
			tLabelComment.text = tItem.itemComment;
			
			UISprite tSpriteSelectedItem = mSpriteSelectedItem.GetComponent<UISprite>();
			tSpriteSelectedItem.spriteName = string.Format( "large_{0}", tItem.itemId );			

		}
	}
}
