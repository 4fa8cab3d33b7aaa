/*
 * Builds the equipment picker for the current normal stage, laying out one button per Klap or
 * Stroke item in a clipped horizontal row and showing the chosen item's name, comment and large
 * sprite. Which list is shown comes from the itemType on an instantiated ToEquipDetail keep; the
 * stage comes from an instantiated ToNormalDetail keep. Start loads both item atlases and the
 * normal stage save before GenerateItemList makes the first list. The tab handlers flip itemType
 * and call ChangeTab, which reuses the children already under the clipping panel. It does not
 * instantiate new ones. Across these rebuilds it keeps the last selected id for each type.
 */
using UnityEngine;

public class MenusStageSelectEquipManager : MonoBehaviour {

	// parameters
	private const float WidthScale = 1.5f;
	// parameters

	// UIObjects
	[SerializeField]
	private GameObject mClippingPanel;
	
	/// <summary>
	/// Parent of the "LabelName" and "LabelComment" children, which are looked up by name each time
	/// the selection text is refreshed.
	/// </summary>
	[SerializeField]
	private GameObject mLabelPanel;
	
	/// <summary>
	/// Each item prefab must have "Sprite" and "ItemBG" children and a UIButtonMessage on its root,
	/// because every list build looks these up without checks.
	/// </summary>
	[SerializeField]
	private GameObject mPrefabKlapItem;

	[SerializeField]
	private GameObject mPrefabStrokeItem;
	
	/// <summary>
	/// Large preview of the selected item; its sprite name is "large_" followed by the item id,
	/// taken from whichever atlas matches the active tab.
	/// </summary>
	[SerializeField]
	private GameObject mSpriteSelectedItem;

	/// <summary>
	/// Receives the item buttons' messages, "OnClickKlapItem" or "OnClickStrokeItem", depending on
	/// the tab.
	/// </summary>
	[SerializeField]
	private GameObject mInterface;

	/// <summary>
	/// Tab headers: the active one is given depth 1 and the other depth 0, so the active tab draws
	/// in front.
	/// </summary>
	[SerializeField]
	private UISprite mItemInfoKlap;
	
	[SerializeField]
	private UISprite mItemInfoStroke;

	[SerializeField]
	private UISprite mItemIconBG;

	// UIObjects

	// variables
	private int mSelectedStrokeId;
	public int selectedStrokeId { get{ return mSelectedStrokeId; } set{ mSelectedStrokeId = value; } }
	
	/// <summary>
	/// Zero means no Klap has been picked yet, and ChangeTab then falls back to the stage's saved
	/// klapId; otherwise this holds a 1-based item id.
	/// </summary>
	private int mSelectedKlapId;
	public int selectedKlapId { get{ return mSelectedKlapId; } set{ mSelectedKlapId = value; } }
	
	private int mOldSelectedStrokeId;
	public int oldSelectedStrokeId { get{ return mOldSelectedStrokeId; } set{ mOldSelectedStrokeId = value; } }
	
	private int mOldSelectedKlapId;
	public int oldSelectedKlapId { get{ return mOldSelectedKlapId; } set{ mOldSelectedKlapId = value; } }
	// variables

	// prefefences
	private UIAtlas atlasKlap;
	/// <summary>
	/// Filled in Start before the first list is built; items of each type take their small and
	/// large sprites from the matching atlas.
	/// </summary>
	private UIAtlas atlasStroke;
	// prefefences

	private void GenerateItemList () {

		// Klap Stroke ID取得
		GameObject ToEquipDetail = Instantiate( Resources.Load("Prefabs/Keeps/ToEquipDetail") ) as GameObject;
		// Unity's Destroy is deferred to the end of the frame, so this component stays usable for
		// the rest of the method even though its object is destroyed right away.
		KeepToEquipDetail keep = ToEquipDetail.GetComponent<KeepToEquipDetail>();
		Destroy(ToEquipDetail);
				
		GameObject ToNormalDetail = Instantiate( Resources.Load("Prefabs/Keeps/ToNormalDetail") ) as GameObject;
		KeepToNormalDetail normalDetail = ToNormalDetail.GetComponent<KeepToNormalDetail>();
		Destroy(ToNormalDetail);
		
		// ステージ読み込み
		SaveDataNormalStage saveDataNormalStage = SaveData.GetContentsInstance<SaveDataNormalStage>();
		// stageId is 1-based, so stage 3 reads items[2]; the stroke and klap ids stored there are
		// also 1-based and pick the item shown first.
		int strokeId = saveDataNormalStage.items[normalDetail.stageId-1].strokeId;
		int klapId = saveDataNormalStage.items[normalDetail.stageId-1].klapId;

		// タブ	
		if (keep.itemType == (int)EquipItemStatus.Type.KLAP) {
			// Klap tab: raise the Klap header above the Stroke header and switch the large icon
			// background to the Klap style.
			mItemInfoKlap.depth = 1;
			mItemInfoStroke.depth = 0;
			mItemIconBG.spriteName = "Item_IconBg_Klap_Large";
			// 全てのKlapアイテムデータを引き出す
			KlapItemAsset itemListKlap = (KlapItemAsset)Resources.Load("Assets/KlapItem", typeof(KlapItemAsset));
			
			// Loading the save first means the isGet flags below reflect the stored state;
			// items[i] is matched to asset item i by position only.
			SaveData.Load<SaveDataKlapItem>();
			SaveDataKlapItem saveDataKlapItem = SaveData.GetContentsInstance<SaveDataKlapItem>();

			// Creates a new button for every Klap item, in asset order; its index i decides its
			// slot in the row.
			for (int i = 0; i < itemListKlap.item.Count; i++) {
					
				KlapItemAsset.Item klap = itemListKlap.item[i];
				
				// 個別にアイテム生成
				GameObject objectItem = (GameObject)Instantiate(mPrefabKlapItem, Vector3.zero, Quaternion.identity);
				
				// 名前
				objectItem.name = string.Format("{0}", klap.itemId);
				
				// Scaleを調整
				objectItem.transform.parent = mClippingPanel.transform;
				// Assigning transform.parent keeps the world scale, so the prefab's local scale is
				// reapplied to undo the panel's scaling.
				objectItem.transform.localScale = mPrefabKlapItem.transform.localScale;
				
				// 位置を調整
				Vector3 localPositionFixed = objectItem.transform.localPosition;
				// Slots sit one sprite width times 1.5 apart: with a sprite x-scale of 80, item 0
				// is at 0, item 1 at 120 and item 2 at 240.
				localPositionFixed.x = objectItem.transform.FindChild("Sprite").localScale.x*i*WidthScale;
				localPositionFixed.y = 0f;
				// y is pinned to 0 and z to -5 whatever the prefab held, so every button lies on
				// one line.
				localPositionFixed.z = -5f;
				objectItem.transform.localPosition = localPositionFixed;
				
				// ボタン機能生成
				UIButtonMessage btnClip = objectItem.GetComponent<UIButtonMessage>();
				btnClip.target = mInterface;
				// Clicking sends this method name to mInterface.
				btnClip.functionName = "OnClickKlapItem";
				
				// Sprite
				UISprite spriteSmallItem = objectItem.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>();
				UISprite spriteItemBG = objectItem.transform.FindChild("ItemBG").gameObject.GetComponent<UISprite>();
				spriteSmallItem.atlas = atlasKlap;
				spriteItemBG.spriteName = "Item_IconBg_Klap";

				// Owned items show "small_" plus the id with a live button; unowned ones show
				// "gray_1" and their button is disabled so no click message is sent.
				if(saveDataKlapItem.items[i].isGet) {
					spriteSmallItem.spriteName = string.Format("small_{0}",klap.itemId);
					btnClip.enabled = true;
				}
				else {
					spriteSmallItem.spriteName = "gray_1";
					btnClip.enabled = false;
				}
			}
			
			// 初期選択アイテム
			KlapItemAsset.Item defaultKlap = itemListKlap.item[klapId-1];
			
			// klapId is 1-based, so a saved klapId of 2 selects item[1]; the selection and labels
			// start from the stage's current equipment.
			mSelectedKlapId = defaultKlap.itemId;

			// Label
			UILabel labelName = mLabelPanel.transform.FindChild("LabelName").gameObject.GetComponent<UILabel>();
			labelName.text = defaultKlap.itemName;
			
			UILabel labelComment = mLabelPanel.transform.FindChild("LabelComment").gameObject.GetComponent<UILabel>();
			labelComment.text = defaultKlap.itemComment;
			
			// Sprite表示
			UISprite spriteSelectedItem = mSpriteSelectedItem.GetComponent<UISprite>();
			spriteSelectedItem.atlas = atlasKlap;
			// The preview uses the "large_" sprite of the same id from the Klap atlas.
			spriteSelectedItem.spriteName = string.Format("large_{0}",defaultKlap.itemId);
			
		}
		// ストロークItem
		else {
			// Stroke tab mirrors the Klap path: it swaps the header depths, lays out the Stroke
			// row with the same spacing, and uses the Stroke atlas and save data.
			mItemInfoKlap.depth = 0;
			mItemInfoStroke.depth = 1;
			mItemIconBG.spriteName = "Item_IconBg_Stroke_Large";
			// 全てのStrokeアイテムデータを引き出す
			StrokeItemAsset itemListStroke = (StrokeItemAsset)Resources.Load("Assets/StrokeItem", typeof(StrokeItemAsset));
			
			SaveData.Load<SaveDataStrokeItem>();
			SaveDataStrokeItem saveDataStrokeItem = SaveData.GetContentsInstance<SaveDataStrokeItem>();
			
			for (int i = 0; i < itemListStroke.item.Count; i++) {
				
				StrokeItemAsset.Item stroke = itemListStroke.item[i];
				
				// 個別にアイテム生成
				GameObject objectItem = (GameObject)Instantiate(mPrefabStrokeItem, Vector3.zero, Quaternion.identity);
				
				// 名前
				objectItem.name = string.Format("{0}", stroke.itemId);
				
				
				// Scaleを調整
				objectItem.transform.parent = mClippingPanel.transform;
				objectItem.transform.localScale = mPrefabStrokeItem.transform.localScale;
				
				// 位置を調整
				Vector3 localPositionFixed = objectItem.transform.localPosition;
				localPositionFixed.x = objectItem.transform.FindChild("Sprite").localScale.x*i*WidthScale;
				localPositionFixed.y = 0f;
				localPositionFixed.z = -5f;
				objectItem.transform.localPosition = localPositionFixed;
				
				// ボタン機能生成
				UIButtonMessage btnClip = objectItem.GetComponent<UIButtonMessage>();
				btnClip.target = mInterface;
				btnClip.functionName = "OnClickStrokeItem";
				
				// Sprite
				UISprite spriteSmallItem = objectItem.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>();
				UISprite spriteItemBG = objectItem.transform.FindChild("ItemBG").gameObject.GetComponent<UISprite>();
				spriteItemBG.spriteName = "Item_IconBg_Stroke";
				
				spriteSmallItem.atlas = atlasStroke;
				
				// Stroke ownership is read by position from the Stroke save, like the Klap branch.
				if(saveDataStrokeItem.items[i].isGet) {
					spriteSmallItem.spriteName = string.Format("small_{0}",stroke.itemId);
					btnClip.enabled = true;
				}
				else {
					spriteSmallItem.spriteName = "gray_1";
					btnClip.enabled = false;
				}
			}
			
			// 初期選択アイテム
			StrokeItemAsset.Item defaultStroke = itemListStroke.item[strokeId-1];
			
			// The saved strokeId is 1-based: a saved 4 shows item[3] and records its itemId as the
			// selection.
			mSelectedStrokeId = defaultStroke.itemId;
			
			// Label
			UILabel labelName = mLabelPanel.transform.FindChild("LabelName").gameObject.GetComponent<UILabel>();
			labelName.text = defaultStroke.itemName;
			
			UILabel labelComment = mLabelPanel.transform.FindChild("LabelComment").gameObject.GetComponent<UILabel>();
			labelComment.text = defaultStroke.itemComment;
			
			// Sprite表示
			UISprite spriteSelectedItem = mSpriteSelectedItem.GetComponent<UISprite>();
			spriteSelectedItem.atlas = atlasStroke;
			spriteSelectedItem.spriteName = string.Format("large_{0}",defaultStroke.itemId);
		}

	}
	
	/// <summary>
	/// Acts only when Klap is the active tab, so tapping Stroke while it is already shown plays no
	/// sound and rebuilds nothing. ChangeTab reads itemType from a fresh instance, so this switch
	/// relies on the value written here being seen there.
	/// </summary>
	private void OnClickStrokeChange () {

		GameObject ToEquipDetail = Instantiate( Resources.Load("Prefabs/Keeps/ToEquipDetail") ) as GameObject;
		KeepToEquipDetail keep = ToEquipDetail.GetComponent<KeepToEquipDetail>();
		Destroy(ToEquipDetail);

		if (keep.itemType == (int)EquipItemStatus.Type.KLAP) {
			keep.itemType = (int)EquipItemStatus.Type.STROKE;
			ChangeTab();
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
		}
	}
	
	/// <summary>
	/// Mirror of OnClickStrokeChange: only a switch from Stroke to Klap changes itemType, rebuilds
	/// the tab and plays the tap sound.
	/// </summary>
	private void OnClickKlapChange () {

		GameObject ToEquipDetail = Instantiate( Resources.Load("Prefabs/Keeps/ToEquipDetail") ) as GameObject;
		KeepToEquipDetail keep = ToEquipDetail.GetComponent<KeepToEquipDetail>();
		Destroy(ToEquipDetail);

		if (keep.itemType == (int)EquipItemStatus.Type.STROKE) {
			keep.itemType = (int)EquipItemStatus.Type.KLAP;
			ChangeTab();
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
		}
	}
	
	/// <summary>
	/// Re-renders the list for the now-active type. The row build matches GenerateItemList, but
	/// each button is found among the clipping panel's children by its item-id name rather than
	/// instantiated.
	/// </summary>
	private void ChangeTab () {

		// Klap Stroke ID取得
		GameObject ToEquipDetail = Instantiate( Resources.Load("Prefabs/Keeps/ToEquipDetail") ) as GameObject;
		KeepToEquipDetail keep = ToEquipDetail.GetComponent<KeepToEquipDetail>();
		Destroy(ToEquipDetail);
				
		GameObject ToNormalDetail = Instantiate( Resources.Load("Prefabs/Keeps/ToNormalDetail") ) as GameObject;
		KeepToNormalDetail normalDetail = ToNormalDetail.GetComponent<KeepToNormalDetail>();
		Destroy(ToNormalDetail);
		
		// ステージ読み込み
		SaveDataNormalStage saveDataNormalStage = SaveData.GetContentsInstance<SaveDataNormalStage>();
		int strokeId = saveDataNormalStage.items[normalDetail.stageId-1].strokeId;
		int klapId = saveDataNormalStage.items[normalDetail.stageId-1].klapId;
		
		
		// タブ	
		if (keep.itemType == (int)EquipItemStatus.Type.KLAP) {
			mItemInfoKlap.depth = 1;
			mItemInfoStroke.depth = 0;
			mItemIconBG.spriteName = "Item_IconBg_Klap_Large";
			// 全てのKlapアイテムデータを引き出す
			KlapItemAsset itemListKlap = (KlapItemAsset)Resources.Load("Assets/KlapItem", typeof(KlapItemAsset));
			
			SaveData.Load<SaveDataKlapItem>();
			SaveDataKlapItem saveDataKlapItem = SaveData.GetContentsInstance<SaveDataKlapItem>();

			for (int i = 0; i < itemListKlap.item.Count; i++) {
					
				// Lookup by the name GenerateItemList gave, the item id as text, so a child with
				// that name must already exist under the panel.
				KlapItemAsset.Item klap = itemListKlap.item[i];
				
				// 個別にアイテム生成
				GameObject objectItem = mClippingPanel.transform.FindChild(string.Format("{0}", klap.itemId)).gameObject;
				
				// 名前
				objectItem.name = string.Format("{0}", klap.itemId);
				
				// Scaleを調整
				objectItem.transform.parent = mClippingPanel.transform;
				objectItem.transform.localScale = mPrefabKlapItem.transform.localScale;
				
				// 位置を調整
				Vector3 localPositionFixed = objectItem.transform.localPosition;
				localPositionFixed.x = objectItem.transform.FindChild("Sprite").localScale.x*i*WidthScale;
				localPositionFixed.y = 0f;
				localPositionFixed.z = -5f;
				objectItem.transform.localPosition = localPositionFixed;
				
				// ボタン機能生成
				UIButtonMessage btnClip = objectItem.GetComponent<UIButtonMessage>();
				// Only the message wiring is guarded; the enable or disable step below still uses
				// the button.
				if (btnClip != null) {
					btnClip.target = mInterface;
					btnClip.functionName = "OnClickKlapItem";
				}
				
				// Sprite
				UISprite spriteSmallItem = objectItem.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>();
				UISprite spriteItemBG = objectItem.transform.FindChild("ItemBG").gameObject.GetComponent<UISprite>();
				spriteSmallItem.atlas = atlasKlap;
				spriteItemBG.spriteName = "Item_IconBg_Klap";

				if(saveDataKlapItem.items[i].isGet) {
					spriteSmallItem.spriteName = string.Format("small_{0}",klap.itemId);
					btnClip.enabled = true;
				}
				else {
					spriteSmallItem.spriteName = "gray_1";
					btnClip.enabled = false;
				}
			}
			
			// 初期選択アイテム
			int klapIdToShow = (mSelectedKlapId == 0) ? klapId-1 : mSelectedKlapId-1;
			// Keeps the session's pick across tab switches. With mSelectedKlapId 0 the stage's
			// saved klapId is used; with 4, item[3] is shown.
			KlapItemAsset.Item defaultKlap = itemListKlap.item[klapIdToShow];
			
			mSelectedKlapId = defaultKlap.itemId;

			// Label
			UILabel labelName = mLabelPanel.transform.FindChild("LabelName").gameObject.GetComponent<UILabel>();
			labelName.text = defaultKlap.itemName;
			
			UILabel labelComment = mLabelPanel.transform.FindChild("LabelComment").gameObject.GetComponent<UILabel>();
			labelComment.text = defaultKlap.itemComment;
			
			// Sprite表示
			UISprite spriteSelectedItem = mSpriteSelectedItem.GetComponent<UISprite>();
			spriteSelectedItem.atlas = atlasKlap;
			spriteSelectedItem.spriteName = string.Format("large_{0}",defaultKlap.itemId);
			
		}
		// ストロークItem
		else {
			mItemInfoKlap.depth = 0;
			mItemInfoStroke.depth = 1;
			mItemIconBG.spriteName = "Item_IconBg_Stroke_Large";
			// 全てのStrokeアイテムデータを引き出す
			StrokeItemAsset itemListStroke = (StrokeItemAsset)Resources.Load("Assets/StrokeItem", typeof(StrokeItemAsset));
			
			SaveData.Load<SaveDataStrokeItem>();
			SaveDataStrokeItem saveDataStrokeItem = SaveData.GetContentsInstance<SaveDataStrokeItem>();
			
			for (int i = 0; i < itemListStroke.item.Count; i++) {
				
				// Stroke buttons are found by their item-id name in the same way as Klap buttons.
				StrokeItemAsset.Item stroke = itemListStroke.item[i];
				
				// 個別にアイテム生成
				GameObject objectItem = mClippingPanel.transform.FindChild(string.Format("{0}", stroke.itemId)).gameObject;
				
				// 名前
				objectItem.name = string.Format("{0}", stroke.itemId);
				
				
				// Scaleを調整
				objectItem.transform.parent = mClippingPanel.transform;
				objectItem.transform.localScale = mPrefabStrokeItem.transform.localScale;
				
				// 位置を調整
				Vector3 localPositionFixed = objectItem.transform.localPosition;
				localPositionFixed.x = objectItem.transform.FindChild("Sprite").localScale.x*i*WidthScale;
				localPositionFixed.y = 0f;
				localPositionFixed.z = -5f;
				objectItem.transform.localPosition = localPositionFixed;
				
				// ボタン機能生成
				UIButtonMessage btnClip = objectItem.GetComponent<UIButtonMessage>();
				// As on the Klap side, only the target and function name are set inside the null
				// check.
				if (btnClip != null) {
					btnClip.target = mInterface;
					btnClip.functionName = "OnClickStrokeItem";
				}
				
				// Sprite
				UISprite spriteSmallItem = objectItem.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>();
				UISprite spriteItemBG = objectItem.transform.FindChild("ItemBG").gameObject.GetComponent<UISprite>();
				spriteItemBG.spriteName = "Item_IconBg_Stroke";
				
				spriteSmallItem.atlas = atlasStroke;
				
				if(saveDataStrokeItem.items[i].isGet) {
					spriteSmallItem.spriteName = string.Format("small_{0}",stroke.itemId);
					btnClip.enabled = true;
				}
				else {
					spriteSmallItem.spriteName = "gray_1";
					btnClip.enabled = false;
				}
			}
			
			// 初期選択アイテム
			int strokeIdtoShow = (mSelectedStrokeId == 0) ? strokeId-1 : mSelectedStrokeId-1;
			// Zero falls back to the stage's saved strokeId, otherwise the last picked stroke
			// stays selected, for example 2 shows item[1].
			StrokeItemAsset.Item defaultStroke = itemListStroke.item[strokeIdtoShow];
			
			mSelectedStrokeId = defaultStroke.itemId;
			
			// Label
			UILabel labelName = mLabelPanel.transform.FindChild("LabelName").gameObject.GetComponent<UILabel>();
			labelName.text = defaultStroke.itemName;
			
			UILabel labelComment = mLabelPanel.transform.FindChild("LabelComment").gameObject.GetComponent<UILabel>();
			labelComment.text = defaultStroke.itemComment;
			
			// Sprite表示
			UISprite spriteSelectedItem = mSpriteSelectedItem.GetComponent<UISprite>();
			spriteSelectedItem.atlas = atlasStroke;
			spriteSelectedItem.spriteName = string.Format("large_{0}",defaultStroke.itemId);
		}
	}
	
			
	// 初期化
	private void Start () {

		// Both atlases come from asset bundles by name and path, so the second tab can be drawn
		// without loading anything more.
		GameObject atlasObjectKlap = FENTALORAssetBundleManager.Load<GameObject>("Klap", "/Item/Klap.unity3d");
		GameObject atlasObjectStroke = FENTALORAssetBundleManager.Load<GameObject>("Stroke", "/Item/Stroke.unity3d");
		atlasKlap = atlasObjectKlap.GetComponent<UIAtlas>();
		// Atlases must be assigned and the normal stage save loaded before GenerateItemList, which
		// reads both straight away.
		atlasStroke = atlasObjectStroke.GetComponent<UIAtlas>();

		// 現在設定中の装飾物を読み込む
		SaveData.Load<SaveDataNormalStage>();

		// フッター
		UISprite footer = GameObject.Find ("UI Root (2D)/GUIPanel/Footer").transform.gameObject.GetComponent<UISprite>();
		// The footer is found by its full scene path and switched to the equipment caption.
		footer.spriteName = "footerfont_Equip";
		
		// 一覧を生成
		GenerateItemList();

	}

}
