/*
 * Builds the equipment menu's horizontal item list and switches it between the Klap and Stroke
 * tabs. Start loads both atlases from asset bundles and the stage save data. GenerateItemList then
 * instantiates one clone per Klap asset item under the clipping panel, each named by its itemId.
 * ChangeTab later finds those children by itemId name and reskins them for the active tab rather
 * than creating new ones. The active tab is read from the itemType of a KeepToEquipDetail
 * component on a freshly instantiated prefab, and each tab build shows its first asset item in the
 * name, comment and large sprite.
 */
using UnityEngine;

public class MenusEquipManager : MonoBehaviour
{
	[SerializeField]
	private GameObject	mClippingPanel = null;				// クリッピングパネル
	[SerializeField]
	private GameObject	mLabelPanel = null;					// 名前とコメントのパネル
	[SerializeField]
	private GameObject	mPrefabKlapItem = null;				// クラップ生成用Prefab
	[SerializeField]
	private GameObject	mPrefabStrokeItem = null;			// ストローク生成用Prefab
	[SerializeField]
	private GameObject	mSpriteSelectedItem = null;			// 画面下部に表示されているアイテム（スプライトのIDとGameObjectをリンク）
	[SerializeField]
	private GameObject	mInterface = null;					// インターフェース的に機能するゲームオブジェクト(今いるクラスでOK)
	[SerializeField]
	private UISprite	mItemInfoKlap = null;				// クラップのアイコンBG
	[SerializeField]
	private UISprite	mItemInfoStroke = null;				// ストロークのアイコンBG
	[SerializeField]
	private UISprite	mItemIconBG = null;					// アイテム一覧のアイコンBG

	/// <summary>
	/// Set to the first item's itemId whenever that tab's list is built; switching tabs leaves the
	/// other tab's id as it was.
	/// </summary>
	private int			mSelectedStrokeId;					// 選択したストロークアイテムのID
	private int			mSelectedKlapId;					// 選択したクラップアイテムのID

	/// <summary>
	/// Horizontal spacing factor. An item sits at its Sprite child's localScale.x times its index
	/// times this value, so with a scale of 100 the third item (index 2) lands at x = 300.
	/// </summary>
	private const float	WidthScale = 1.5f;					// アイテム一覧でのアイテム間の距離の倍率
	// Property
	public int selectedStrokeId
	{
		get
		{
			return mSelectedStrokeId;
		}
		set
		{
			mSelectedStrokeId = value;
		}
	}
	public int selectedKlapId
	{
		get
		{
			return mSelectedKlapId;
		}
		set
		{
			mSelectedKlapId = value;
		}
	}
	// Atlas
	private UIAtlas atlasKlap;
	/// <summary>
	/// Both atlases are filled in Start and must be set before GenerateItemList or ChangeTab assign
	/// them to item sprites.
	/// </summary>
	private UIAtlas atlasStroke;

	/// <summary>
	/// Creates the Klap list once at start: it forces the Klap tab, instantiates a clone per Klap
	/// asset item and shows the first item. A second call would add another set of children with
	/// the same names.
	/// </summary>
	private void GenerateItemList()
	{
		// ロードしてアクセス
		KeepToEquipDetail equipDetail;
		GameObject equipDetailObject;
		// Destroy is deferred until the end of the frame, so the component taken from this
		// instance can still be read and written later in this method.
		equipDetailObject= (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToEquipDetail"));
		equipDetail=equipDetailObject.GetComponent<KeepToEquipDetail>();
		Destroy(equipDetailObject);

		KeepToNormalDetail normalDetail;
		GameObject normalDetailObject;
		normalDetailObject = (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToNormalDetail"));
		normalDetail = normalDetailObject.GetComponent<KeepToNormalDetail>();
		Destroy(normalDetailObject);


		SaveDataNormalStage normalStage = SaveData.GetContentsInstance<SaveDataNormalStage>();

		// Forces the Klap tab on entry; the Klap info icon gets the higher depth so it draws over
		// the Stroke one.
		equipDetail.itemType = (int)EquipItemStatus.Type.KLAP;
		mItemInfoKlap.depth=1;
		mItemInfoStroke.depth=0;
		mItemIconBG.spriteName = "Item_IconBg_Klap_Large";

		// クラップ一覧を作成する
		KlapItemAsset klapItemAsset = (KlapItemAsset)Resources.Load("Assets/KlapItem", typeof(KlapItemAsset));
		// The save data is loaded before it is read. Its items list must hold an entry for every
		// asset index, because both are indexed with the same counter i.
		SaveData.Load<SaveDataKlapItem>();
		SaveDataKlapItem klapItemSaveData = SaveData.GetContentsInstance<SaveDataKlapItem>();
		for (int i = 0; i < klapItemAsset.item.Count; i++)
		{
			KlapItemAsset.Item itemAsset = klapItemAsset.item[i];

			// アイテムオブジェクトを配置して、その子（アイコンスプライトが入ってる）をscrollRectに詰めていく
			GameObject	clone = (GameObject)Instantiate(mPrefabKlapItem, Vector3.zero, Quaternion.identity);
			// The name is the itemId as text, which is how ChangeTab finds this child again.
			clone.name = string.Format("{0}", itemAsset.itemId);
			clone.transform.parent = mClippingPanel.transform;
			clone.transform.localScale = mPrefabKlapItem.transform.localScale;
			Vector3	position = clone.transform.localPosition;
			// Position depends only on the index, so items line up left to right in asset order; z
			// is fixed at -5.
			position.x = clone.transform.FindChild("Sprite").localScale.x * i * WidthScale;
			position.y = 0.0f;
			position.z = -5.0f;
			clone.transform.localPosition = position;

			// アイテムオブジェクトを配置する
			UIButtonMessage	buttonMessage = clone.GetComponent<UIButtonMessage>();
			buttonMessage.target = mInterface;
			buttonMessage.functionName = "OnClickKlapItem";

			UISprite	itemSprite = clone.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>();
			UISprite	itemBGSprite = clone.transform.FindChild("ItemBG").gameObject.GetComponent<UISprite>();
			itemSprite.atlas = atlasKlap;
			itemBGSprite.spriteName = "Item_IconBg_Klap";

			// Acquired items show their small_ icon and an enabled button sending OnClickKlapItem
			// to mInterface. Other items show gray_1 with the button component disabled.
			if (klapItemSaveData.items[i].isGet)
			{
				// SpriteのIDを取得
				itemSprite.spriteName = string.Format("small_{0}", itemAsset.itemId);

				// アイテム取得フラグを確認して、取得出来ていないものは詰めない

				buttonMessage.enabled = true;
			}
			else
			{
				itemSprite.spriteName = "gray_1";
				buttonMessage.enabled = false;
			}
		}

		// 先頭のクラップを取得する
		KlapItemAsset.Item	selectKlap = klapItemAsset.item[0];
		// 選んであるスプライトとサイズ情報をセット
		mSelectedKlapId = selectKlap.itemId;

		// 選択しているアイテムの情報を表示する
		UILabel	nameLabel = mLabelPanel.transform.FindChild("LabelName").gameObject.GetComponent<UILabel>();
		// The first asset item is shown whether or not it has been acquired; an empty asset list
		// would throw at item[0].
		nameLabel.text = selectKlap.itemName;
		UILabel	commentLabel = (mLabelPanel.transform.FindChild("LabelComment")).gameObject.GetComponent<UILabel>();
		commentLabel.text = selectKlap.itemComment;
		UISprite	productionSprite = mSpriteSelectedItem.GetComponent<UISprite>();
		productionSprite.atlas = atlasKlap;
		productionSprite.spriteName = string.Format("large_{0}", selectKlap.itemId);
	}

	// タブ移動
	private void OnClickStrokeChange()
	{
		// ロードしてアクセス
		KeepToEquipDetail equipDetail;
		GameObject equipDetailObject;
		equipDetailObject = (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToEquipDetail"));
		equipDetail = equipDetailObject.GetComponent<KeepToEquipDetail>();
		Destroy(equipDetailObject);
		// Only a switch away from Klap does anything, so tapping the already active Stroke tab
		// neither rebuilds the list nor plays the tap sound. itemType is changed before ChangeTab,
		// which reads it again.
		if (equipDetail.itemType == (int)EquipItemStatus.Type.KLAP){
			equipDetail.itemType = (int)EquipItemStatus.Type.STROKE;
			ChangeTab();
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
		}
	}

	/// <summary>
	/// Mirrors OnClickStrokeChange: it acts only when the Stroke tab is active and sets Klap before
	/// ChangeTab reads the type.
	/// </summary>
	private void OnClickKlapChange()
	{
		// ロードしてアクセス
		KeepToEquipDetail equipDetail;
		GameObject equipDetailObject;
		equipDetailObject = (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToEquipDetail"));
		equipDetail = equipDetailObject.GetComponent<KeepToEquipDetail>();
		Destroy(equipDetailObject);

		if (equipDetail.itemType == (int)EquipItemStatus.Type.STROKE)
		{
			equipDetail.itemType = (int)EquipItemStatus.Type.KLAP;
			ChangeTab();
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
		}
	}

	// タブ移動
	private void ChangeTab()
	{
		// ロードしてアクセス
		KeepToEquipDetail equipDetail;
		GameObject equipDetailObject;
		// ChangeTab takes no tab argument and rereads itemType from a new instance, so callers
		// must set the type first.
		equipDetailObject = (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToEquipDetail"));
		equipDetail = equipDetailObject.GetComponent<KeepToEquipDetail>();
		Destroy(equipDetailObject);

		KeepToNormalDetail normalDetail;
		GameObject normalDetailObject;
		normalDetailObject = (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToNormalDetail"));
		normalDetail = normalDetailObject.GetComponent<KeepToNormalDetail>();
		Destroy(normalDetailObject);


		SaveDataNormalStage normalStage = SaveData.GetContentsInstance<SaveDataNormalStage>();

		// タブの状態によって、アイテムスプライトのデータを切り替える
		if (equipDetail.itemType == (int)EquipItemStatus.Type.KLAP)
		{
			mItemInfoKlap.depth=1;
			mItemInfoStroke.depth=0;
			mItemIconBG.spriteName = "Item_IconBg_Klap_Large";
			// クラップ一覧を作成する
			KlapItemAsset klapItemAsset = (KlapItemAsset)Resources.Load("Assets/KlapItem", typeof(KlapItemAsset));
			// The save data is reloaded on every tab switch, so the acquired flags match the
			// latest saved state.
			SaveData.Load<SaveDataKlapItem>();
			SaveDataKlapItem klapItemSaveData = SaveData.GetContentsInstance<SaveDataKlapItem>();
			for (int i = 0; i < klapItemAsset.item.Count; i++)
			{
				KlapItemAsset.Item itemAsset = klapItemAsset.item[i];

				// アイテムオブジェクトを配置して、その子（アイコンスプライトが入ってる）をscrollRectに詰めていく
				GameObject	clone = (mClippingPanel.transform.FindChild(string.Format("{0}", itemAsset.itemId))).gameObject;
				clone.name = string.Format("{0}", itemAsset.itemId);
				// Reparenting to the same panel keeps the child in place; scale and position are
				// then reset as they were at creation.
				clone.transform.parent = mClippingPanel.transform;
				clone.transform.localScale = mPrefabKlapItem.transform.localScale;
				Vector3	position = clone.transform.localPosition;
				position.x = clone.transform.FindChild("Sprite").localScale.x * i * WidthScale;
				position.y = 0.0f;
				position.z = -5.0f;
				clone.transform.localPosition = position;

				// アイテムオブジェクトを配置する
				UIButtonMessage	buttonMessage = clone.GetComponent<UIButtonMessage>();
				if (buttonMessage != null)
				{
					buttonMessage.target = mInterface;
					buttonMessage.functionName = "OnClickKlapItem";
				}

				UISprite	itemSprite = clone.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>();
				UISprite	itemBGSprite = clone.transform.FindChild("ItemBG").gameObject.GetComponent<UISprite>();
				itemSprite.atlas = atlasKlap;
				itemBGSprite.spriteName = "Item_IconBg_Klap";

				if (klapItemSaveData.items[i].isGet)
				{
					// SpriteのIDを取得
					itemSprite.spriteName = string.Format("small_{0}", itemAsset.itemId);
					// アイテム取得フラグを確認して、取得出来ていないものは詰めない
					buttonMessage.enabled = true;
				}
				else
				{
					itemSprite.spriteName = "gray_1";
					buttonMessage.enabled = false;
				}
			}
			// 先頭のクラップを取得する
			KlapItemAsset.Item	selectKlap = klapItemAsset.item[0];
			// Each switch resets the selection to the tab's first item.
			mSelectedKlapId = selectKlap.itemId;

			// 選択しているアイテムの情報を表示する
			UILabel	nameLabel = mLabelPanel.transform.FindChild("LabelName").gameObject.GetComponent<UILabel>();
			nameLabel.text = selectKlap.itemName;
			UILabel	commentLabel = (mLabelPanel.transform.FindChild("LabelComment")).gameObject.GetComponent<UILabel>();
			commentLabel.text = selectKlap.itemComment;
			UISprite	productionSprite = mSpriteSelectedItem.GetComponent<UISprite>();
			productionSprite.atlas = atlasKlap;
			productionSprite.spriteName = string.Format("large_{0}", selectKlap.itemId);
		}
		else
		{
			// The Stroke branch repeats the same steps with the stroke asset, save data, atlas and
			// backgrounds, and wires the buttons to OnClickStrokeItem.
			mItemInfoKlap.depth=0;
			mItemInfoStroke.depth=1;
			mItemIconBG.spriteName = "Item_IconBg_Stroke_Large";

			// ストローク一覧を作成する
			StrokeItemAsset strokeItemAsset = (StrokeItemAsset)Resources.Load("Assets/StrokeItem", typeof(StrokeItemAsset));
			SaveData.Load<SaveDataStrokeItem>();
			SaveDataStrokeItem strokeItemSaveData = SaveData.GetContentsInstance<SaveDataStrokeItem>();
			for (int i = 0; i < strokeItemAsset.item.Count; i++)
			{
				StrokeItemAsset.Item itemAsset = strokeItemAsset.item[i];

				// アイテムオブジェクトを配置して、その子（アイコンスプライトが入ってる）をscrollRectに詰めていく
				GameObject	clone = (mClippingPanel.transform.FindChild(string.Format("{0}", itemAsset.itemId))).gameObject;
				// Stroke items reuse the children created for Klap items, found by using the
				// stroke itemId as the name. No stroke clones are instantiated, so each stroke
				// itemId must match an existing child name.
				clone.name = string.Format("{0}", itemAsset.itemId);
				clone.transform.parent = mClippingPanel.transform;
				// Scale comes from the stroke prefab even though the object itself was cloned from
				// the Klap prefab.
				clone.transform.localScale = mPrefabStrokeItem.transform.localScale;
				Vector3	position = clone.transform.localPosition;
				position.x = clone.transform.FindChild("Sprite").localScale.x * i * WidthScale;
				position.y = 0.0f;
				position.z = -5.0f;
				clone.transform.localPosition = position;

				// アイテムオブジェクトを配置する
				UIButtonMessage	buttonMessage = clone.GetComponent<UIButtonMessage>();
				if (buttonMessage != null)
				{
					buttonMessage.target = mInterface;
					buttonMessage.functionName = "OnClickStrokeItem";
				}

				UISprite	itemSprite = clone.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>();
				UISprite	itemBGSprite = clone.transform.FindChild("ItemBG").gameObject.GetComponent<UISprite>();
				itemBGSprite.spriteName = "Item_IconBg_Stroke";
				itemSprite.atlas = atlasStroke;

				if (strokeItemSaveData.items[i].isGet)
				{
					// SpriteのIDを取得
					itemSprite.spriteName = string.Format("small_{0}", itemAsset.itemId);
					// アイテム取得フラグを確認して、取得出来ていないものは詰めない

				
					buttonMessage.enabled = true;
				}
				else
				{
					itemSprite.spriteName = "gray_1";
					buttonMessage.enabled = false;
				}
			}
			// 先頭のストロークを取得する
			StrokeItemAsset.Item	selectStroke = strokeItemAsset.item[0];
			mSelectedStrokeId = selectStroke.itemId;

			// 選択しているアイテムの情報を表示する
			UILabel	nameLabel = mLabelPanel.transform.FindChild("LabelName").gameObject.GetComponent<UILabel>();
			nameLabel.text = selectStroke.itemName;
			UILabel	commentLabel = (mLabelPanel.transform.FindChild("LabelComment")).gameObject.GetComponent<UILabel>();
			commentLabel.text = selectStroke.itemComment;
			UISprite	productionSprite = mSpriteSelectedItem.GetComponent<UISprite>();
			productionSprite.atlas = atlasStroke;
			productionSprite.spriteName = string.Format("large_{0}", selectStroke.itemId);
		}
	}

	// Use this for initialization
	void Start ()
	{
   		// Both atlases come from asset bundles and must be loaded before GenerateItemList, which
   		// assigns atlasKlap to every item sprite.
   		GameObject klap = FENTALORAssetBundleManager.Load<GameObject>("Klap", "/Item/Klap.unity3d");
		GameObject stroke = FENTALORAssetBundleManager.Load<GameObject>("Stroke", "/Item/Stroke.unity3d");
		atlasKlap = klap.GetComponent<UIAtlas>();
		atlasStroke = stroke.GetComponent<UIAtlas>();
		SaveData.Load<SaveDataNormalStage>();

		// フッターだけ変える
		UISprite footerObject = GameObject.Find("UI Root (2D)/GUIPanel/Footer").transform.gameObject.GetComponent<UISprite>();
		// Only the footer sprite changes. The footer is found by its full hierarchy path, so a
		// renamed or missing object would throw here.
		footerObject.spriteName = "footerfont_Menus_Equip";

		GenerateItemList();
		
	}
}
