/*
 * Builds the equipment list of Klap items from the Klap asset bundle atlas and the KlapItem asset,
 * and marks each item owned or locked from saved data. Start loads the save data before
 * GenerateItemList reads it. After the list is built, the label panel and the large preview show
 * the first asset item, whatever its owned state. In debug builds, OnGUI lists each saved flag and
 * offers buttons to unlock or reset them all.
 */
using UnityEngine;
/// <summary>
/// こちらは装備画面
/// </summary>
public class MenusEquipKlapManager : MonoBehaviour {
	[SerializeField]
	GameObject mClippingPanel;
	[SerializeField]
	GameObject mLabelPanel;
	[SerializeField]
	GameObject mPrefabKlapItem;
	[SerializeField]
	GameObject mInterface;
	[SerializeField]
	GameObject mSpriteSelectedItem;

	void GenerateItemList()
	{
		GameObject klapAssetBundle = FENTALORAssetBundleManager.Load<GameObject>("Klap", "/Item/Klap.unity3d");
		UIAtlas atlasItemImage = klapAssetBundle.GetComponent<UIAtlas>();

		KlapItemAsset klapAsset = (KlapItemAsset)Resources.Load("Assets/KlapItem",typeof(KlapItemAsset));
		
		//ゲームセーブ情報取得
		SaveDataKlapItem klapItemSaveData = SaveData.GetContentsInstance<SaveDataKlapItem>();


		//プレハブをItemAsset数分生成する
		for(int i = 0; i < klapAsset.item.Count; i++)
		{
			KlapItemAsset.Item itemAsset = klapAsset.item[i];
			// Entries are spaced by the Sprite child's width starting from x=0. Save items are
			// read at the same index i, so the save list must be at least as long as the asset
			// list.
			GameObject itemObject = (GameObject)GameObject.Instantiate(mPrefabKlapItem, Vector3.zero, Quaternion.identity);
			itemObject.name = string.Format("{0}",itemAsset.itemId);
			itemObject.transform.parent = mClippingPanel.transform;
			itemObject.transform.localScale = mPrefabKlapItem.transform.localScale;
			Vector3 localPosition = itemObject.transform.localPosition;
			localPosition.x = itemObject.transform.FindChild("Sprite").localScale.x * i;
			localPosition.y = 0.0f;
			itemObject.transform.localPosition = localPosition;
			UIButtonMessage buttonMsgs = itemObject.GetComponent<UIButtonMessage>();
			buttonMsgs.target = mInterface;
			UISprite spriteIcon = itemObject.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>();
			spriteIcon.atlas = atlasItemImage;
			
			UISprite spriteItemBG = itemObject.transform.FindChild("ItemBG").gameObject.GetComponent<UISprite>();
			spriteItemBG.spriteName = "Item_IconBg_Klap";

			//開放状況によってアイコンを変える
			if(klapItemSaveData.items[i].isGet)
			{
				spriteIcon.spriteName = string.Format("small_{0}",itemAsset.itemId);
			}
			else
			{
				spriteIcon.spriteName = "gray_1";
				Destroy(buttonMsgs);
			}
		}
		
		// Index 0 must exist; the preview uses the "large_" sprite of the same itemId from the
		// same atlas.
		KlapItemAsset.Item klapFirstItemAsset = klapAsset.item[0];
		
		UILabel labelName = mLabelPanel.transform.FindChild("LabelName").gameObject.GetComponent<UILabel>();
		labelName.text = klapFirstItemAsset.itemName; // 名前
		UILabel labelComment = mLabelPanel.transform.FindChild("LabelComment").gameObject.GetComponent<UILabel>();
		labelComment.text = klapFirstItemAsset.itemComment; // 説明
		UISprite selectedItem = mSpriteSelectedItem.GetComponent<UISprite>();
		selectedItem.atlas = atlasItemImage;
		selectedItem.spriteName = string.Format ("large_{0}", klapFirstItemAsset.itemId);

	}
	
	void Start () {
		
		
		//ゲームセーブ情報取得
		SaveData.Load<SaveDataKlapItem>();
		
		UISprite footer = GameObject.Find("UI Root (2D)/GUIPanel/Footer").transform.gameObject.GetComponent<UISprite>();
		footer.spriteName = "footerfont_Menus_Equip";
		
		GenerateItemList();
	}

	void Update () {
	}
	
	void OnGUI() {
		if (Debug.isDebugBuild == false) return;
		// Reloads the save data on every OnGUI pass before listing the flags, which are numbered
		// from 1.
		SaveData.Load<SaveDataKlapItem>();
		SaveDataKlapItem klapItemSaveData = SaveData.GetContentsInstance<SaveDataKlapItem>();
		for(int i = 0; i < klapItemSaveData.items.Count;++i)
		{
			GUILayout.Label(string.Format("{0} : {1}",i+1,klapItemSaveData.items[i].isGet));
		}
		if (GUILayout.Button("全開放！",GUILayout.Width(100),GUILayout.Height(50))) 
		{
			for(int i = 0; i < klapItemSaveData.items.Count; ++i)
			{
				klapItemSaveData.items[i].isGet = true;
			}
			SaveData.Save<SaveDataKlapItem>();
		}
		// Reset clears every flag, then sets index 0 back to true before saving.
		if (GUILayout.Button("全リセット！",GUILayout.Width(100),GUILayout.Height(50))) 
		{
			for(int i = 0; i < klapItemSaveData.items.Count; ++i)
			{
				klapItemSaveData.items[i].isGet = false;
			}
			//KlapだけはDefaultなので解放
			klapItemSaveData.items[0].isGet = true;
			SaveData.Save<SaveDataKlapItem>();
		}
	}
}
