/*
 * Drives the equipment picker for the chosen stage. Tapping an item records it in
 * MenusStageSelectEquipManager and shows its name, comment and large sprite, and the arrows page
 * the item strip. Equip writes the choices into that stage's save. The stage id and type come from
 * a ToNormalDetail prefab instance, and Back and Equip both return to the matching detail
 * sub-scene. Start must cache mManagerScript before any item or Equip tap.
 */
using UnityEngine;

public class InterfaceMenusStageSelectEquip : MonoBehaviour
{
	/// <summary>
	/// Scroll bar step per arrow press, while the panel itself moves by WIDTH units.
	/// </summary>
	private const float ARROW_MOVE = 0.001f;
	private const float WIDTH = 150f;
	
	
	[SerializeField]
	private GameObject mManager;
	[SerializeField]
	private GameObject mLabelPanel;
	
	[SerializeField]
	private GameObject mSpriteSelectedItem;
	[SerializeField]
	private GameObject mClippingPanel;
	[SerializeField]
	private UIScrollBar mScrollBar;
	
	private MenusStageSelectEquipManager mManagerScript;
	
	private void OnClickBack()
	{
		if(!(SceneLoader.instance.sceanLoaderStart))
		{
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CANCEL);
			
			GameObject obj = (GameObject)Instantiate(Resources.Load ("Prefabs/Keeps/ToNormalDetail"));
			KeepToNormalDetail keep = obj.GetComponent<KeepToNormalDetail>();
			Destroy(obj);
			
			if(keep.stageTypeNormal == KeepToNormalDetail.NORMAL)
			{
				SceneLoader.instance.SendMessage ("SwitchSubScene", "NormalDetail");
			}
			else
			{
				SceneLoader.instance.SendMessage ("SwitchSubScene", "ExtraDetail");
			}
		}
	}
	private void OnClickEquip()
	{
		if(!(SceneLoader.instance.sceanLoaderStart))
		{
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
			
			GameObject keepObj = (GameObject)Instantiate(Resources.Load ("Prefabs/Keeps/ToEquipDetail"));
			KeepToEquipDetail equip = keepObj.GetComponent<KeepToEquipDetail>();
			GameObject normalDetailObj = (GameObject)Instantiate(Resources.Load ("Prefabs/Keeps/ToNormalDetail"));
			KeepToNormalDetail normalDetail = normalDetailObj.GetComponent<KeepToNormalDetail>();
			Destroy(keepObj);
			Destroy (normalDetailObj);
			
			// Stage ids are 1-based, so the save entry is items[stageId - 1].
			int stageId = normalDetail.stageId;
			
			if(normalDetail.stageTypeNormal == KeepToNormalDetail.NORMAL)
			{
				// データを読み込む
				SaveData.Load<SaveDataNormalStage>();
				SaveDataNormalStage saveData = SaveData.GetContentsInstance<SaveDataNormalStage>();
				
				// A selected id of 0 means nothing was picked, so the saved klapId or strokeId is
				// kept; otherwise the new id replaces it.
				saveData.items[stageId-1].klapId = mManagerScript.selectedKlapId == 0 ? saveData.items[stageId-1].klapId : mManagerScript.selectedKlapId;
				saveData.items[stageId-1].strokeId = mManagerScript.selectedStrokeId == 0 ? saveData.items[stageId-1].strokeId : mManagerScript.selectedStrokeId;
				saveData.Save();
				
				SceneLoader.instance.SendMessage ("SwitchSubScene", "NormalDetail");
			}
			else
			{
				// データを読み込む
				SaveData.Load<SaveDataExtraStage>();
				SaveDataExtraStage saveData = SaveData.GetContentsInstance<SaveDataExtraStage>();
				saveData.items[stageId-1].klapId = mManagerScript.selectedKlapId == 0 ? saveData.items[stageId-1].klapId : mManagerScript.selectedKlapId;
				saveData.items[stageId-1].strokeId = mManagerScript.selectedStrokeId == 0 ? saveData.items[stageId-1].strokeId : mManagerScript.selectedStrokeId;
				saveData.Save();
				
				SceneLoader.instance.SendMessage ("SwitchSubScene", "ExtraDetail");
			}
		}
	}
	
	/**
	 *  商品ボタン処理
	 */
	private void OnClickKlapItem(GameObject go)
	{
		SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
		
		// The button's object name must be the numeric item id, or int.Parse throws.
		UpdateItemLabel(int.Parse(go.name), (int)EquipItemStatus.Type.KLAP);
	}
	
	/**
	 *  商品ボタン処理
	 */
	private void OnClickStrokeItem(GameObject go)
	{
		SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
		
		UpdateItemLabel(int.Parse(go.name), (int)EquipItemStatus.Type.STROKE);
	}
	
	/**
	 *  左矢印ボタン処理
	 */
	private void OnClickLeftArrow()
	{
		mScrollBar.scrollValue -= ARROW_MOVE;
		
		// Without a SpringPanel only the scroll bar moves.
		SpringPanel panel = mClippingPanel.GetComponent<SpringPanel>();
		if (panel != null)
		{
			panel.enabled = true;
			// Moving left adds WIDTH to the target x and clamps it at 0, so -100 becomes 50 and
			// then 0.
			Vector3 targetPos = new Vector3(panel.target.x + WIDTH, panel.target.y, panel.target.z);
			if (targetPos.x > 0)
			{
				targetPos.x = 0;
			}
			panel.target = targetPos;
		}
	}
	
	/**
	 *  右矢印ボタン処理
	 */
	private void OnClickRightArrow()
	{
		mScrollBar.scrollValue += ARROW_MOVE;
		
		SpringPanel panel = mClippingPanel.GetComponent<SpringPanel>();
		if (panel != null)
		{
			panel.enabled = true;
			// Moving right subtracts WIDTH and clamps at -750, so -700 becomes -850 and then -750.
			// The range from 0 to -750 spans five steps of 150.
			Vector3 targetPos = new Vector3(panel.target.x - WIDTH, panel.target.y, panel.target.z);
			float limitWidth = -750f;
			if (targetPos.x <= limitWidth)
			{
				targetPos.x = limitWidth;
				panel.target = targetPos;
			}
			else
			{
				panel.target = targetPos;
			}
		}
	}
	
	/**
	 *  アイテムを選んだときなどに項目に出る文章の更新
	 */
	private void UpdateItemLabel(int itemId, int itemType)
	{
		// Item ids are 1-based indexes into the asset's item array; the sprite name uses that
		// entry's own itemId.
		if(itemType == (int)EquipItemStatus.Type.KLAP)
		{
			mManagerScript.selectedKlapId = itemId;
			
			KlapItemAsset data = (KlapItemAsset)Resources.Load ("Assets/KlapItem", typeof(KlapItemAsset));
			KlapItemAsset.Item item = data.item[itemId - 1];
			
			UILabel labelName = mLabelPanel.transform.FindChild("LabelName").gameObject.GetComponent<UILabel>();
			labelName.text = item.itemName;
			UILabel labelComment = mLabelPanel.transform.FindChild("LabelComment").gameObject.GetComponent<UILabel>();
			labelComment.text = item.itemComment;
			
			UISprite sprite = mSpriteSelectedItem.GetComponent<UISprite>();
			sprite.spriteName = "large_" + item.itemId;
		}
		else
		{
			mManagerScript.selectedStrokeId = itemId;
			
			StrokeItemAsset data = (StrokeItemAsset)Resources.Load ("Assets/StrokeItem", typeof(StrokeItemAsset));
			StrokeItemAsset.Item item = data.item[itemId - 1];
			
			UILabel labelName = mLabelPanel.transform.FindChild("LabelName").gameObject.GetComponent<UILabel>();
			labelName.text = item.itemName;
			UILabel labelComment = mLabelPanel.transform.FindChild("LabelComment").gameObject.GetComponent<UILabel>();
			labelComment.text = item.itemComment;
			
			UISprite sprite = mSpriteSelectedItem.GetComponent<UISprite>();
			sprite.spriteName = "large_" + item.itemId;
		}
	}
	/**
	 *  初期処理
	 */
	private void Start()
	{
		// Cached once here; the click handlers use it without a null check.
		this.mManagerScript = this.mManager.GetComponent<MenusStageSelectEquipManager>();
	}
}
