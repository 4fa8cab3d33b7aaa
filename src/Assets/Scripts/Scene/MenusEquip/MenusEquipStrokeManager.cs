/*
 * Builds a horizontal Stroke item list under a clipping panel from the StrokeItem asset and the
 * saved acquired flags, then shows the first item's name, comment and large sprite. Start loads
 * the stroke save data first, because GenerateItemList reads it without loading. In debug builds
 * OnGUI lists every flag and offers buttons to unlock or reset them all.
 */
using UnityEngine;

public class MenusEquipStrokeManager : MonoBehaviour
{
	[SerializeField]
	private GameObject	mClippingPanel = null;				// クリッピングパネル
	[SerializeField]
	private GameObject	mLabelPanel = null;					// 名前とコメントのパネル
	[SerializeField]
	private GameObject	mPrefabStrokeItem = null;			// 生成用Prefab
	[SerializeField]
	private GameObject	mInterface = null;					// インターフェース的に機能するゲームオブジェクト
	[SerializeField]
	private GameObject	mSpriteSelectedItem = null;			// 画面下部に表示されているアイテム（スプライトのIDとGameObjectをリンク）

	private void GenerateItemList()
	{
		// The stroke atlas is loaded from its asset bundle on each call and assigned to every item
		// sprite.
		GameObject strokeItem = FENTALORAssetBundleManager.Load<GameObject>("Stroke", "/Item/Stroke.unity3d");
		UIAtlas atlasStroke = strokeItem.GetComponent<UIAtlas>();

		// ストローク一覧を作成する
		StrokeItemAsset strokeItemAsset = (StrokeItemAsset)Resources.Load("Assets/StrokeItem", typeof(StrokeItemAsset));
		SaveDataStrokeItem strokeItemSaveData = SaveData.GetContentsInstance<SaveDataStrokeItem>();
		// The save data's items list must hold an entry for every asset index i.
		for (int i = 0; i < strokeItemAsset.item.Count; i++)
		{
			StrokeItemAsset.Item itemAsset = strokeItemAsset.item[i];

			// アイテムオブジェクトを配置して、その子（アイコンスプライトが入ってる）をscrollRectに詰めていく
			GameObject	clone = (GameObject)Instantiate(mPrefabStrokeItem, Vector3.zero, Quaternion.identity);
			clone.name = string.Format("{0}", itemAsset.itemId);
			clone.transform.parent = mClippingPanel.transform;
			clone.transform.localScale = mPrefabStrokeItem.transform.localScale;
			Vector3	position = clone.transform.localPosition;
			// Items are spaced by exactly one Sprite scale with no extra factor and z is 0, so a
			// scale of 100 puts index 3 at x = 300.
			position.x = clone.transform.FindChild("Sprite").localScale.x * i;
			position.y = 0.0f;
			position.z = 0.0f;
			clone.transform.localPosition = position;

			// アイテムオブジェクトを配置する
			UIButtonMessage	buttonMessage = clone.GetComponent<UIButtonMessage>();
			// Only the target is set; the method name stays as configured on the prefab.
			buttonMessage.target = mInterface;

			UISprite	itemSprite = clone.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>();
			UISprite	itemBGSprite = clone.transform.FindChild("ItemBG").gameObject.GetComponent<UISprite>();
			itemSprite.atlas = atlasStroke;
			itemBGSprite.spriteName = "Item_IconBg_Stroke";


			if (strokeItemSaveData.items[i].isGet)
			{
				// SpriteのIDを取得
				itemSprite.spriteName = string.Format("small_{0}", itemAsset.itemId);
				// アイテム取得フラグを確認して、取得出来ていないものは詰めない
			}
			else
			{
				itemSprite.spriteName = "gray_1";
				// Unacquired items lose their UIButtonMessage entirely, so their clones cannot
				// send any click message.
				Destroy(buttonMessage);
			}
		}
		// The first asset item is displayed regardless of its acquired flag.
		StrokeItemAsset.Item	selectStroke = strokeItemAsset.item[0];
		UILabel	nameLabel = mLabelPanel.transform.FindChild("LabelName").gameObject.GetComponent<UILabel>();
		nameLabel.text = selectStroke.itemName;
		UILabel	commentLabel = (mLabelPanel.transform.FindChild("LabelComment")).gameObject.GetComponent<UILabel>();
		commentLabel.text = selectStroke.itemComment;

		UISprite productionSprite = mSpriteSelectedItem.GetComponent<UISprite>();
		productionSprite.atlas = atlasStroke;
		productionSprite.spriteName = string.Format("large_{0}", selectStroke.itemId);
	}

	// Use this for initialization
	void Start ()
	{
		SaveData.Load<SaveDataStrokeItem>();

		GenerateItemList();
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	void OnGUI()
	{
		// OnGUI can run several times per frame, and each run reloads the save data, so changes
		// saved by the buttons appear on the next pass.
		if (Debug.isDebugBuild)
		{
			SaveData.Load<SaveDataStrokeItem>();
			SaveDataStrokeItem strokeItemSaveData = SaveData.GetContentsInstance<SaveDataStrokeItem>();
			for (int i = 0; i < strokeItemSaveData.items.Count; i++)
			{
				GUILayout.Label(string.Format("{0} : {1}", i+1, strokeItemSaveData.items[i].isGet));
			}
			// Unlock all sets every flag to true and saves immediately; the labels above use i+1,
			// so entries are numbered from 1.
			if (GUILayout.Button("全開放！", GUILayout.Width(100), GUILayout.Height(50)))
			{
				for (int i = 0; i < strokeItemSaveData.items.Count; i++)
				{
					strokeItemSaveData.items[i].isGet = true;
				}
				SaveData.Save<SaveDataStrokeItem>();
			}
			if (GUILayout.Button("全リセット！", GUILayout.Width(100), GUILayout.Height(50)))
			{
				for (int i = 0; i < strokeItemSaveData.items.Count; i++)
				{
					strokeItemSaveData.items[i].isGet = false;
				}
				// After a reset the first stroke is marked acquired again, so one item always
				// stays unlocked.
				strokeItemSaveData.items[0].isGet = true;
				SaveData.Save<SaveDataStrokeItem>();
			}
		}
	}
}
