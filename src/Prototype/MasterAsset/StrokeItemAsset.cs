/*
 * Stores item rows in a serialized list, filled through IExcelToAssetDataContents by calling Clear
 * and then AddItem for each row. Each row has an id, a name, a comment, a klap value and a stroke
 * value.
 */
using UnityEngine;
using System.Collections.Generic;

public class StrokeItemAsset : ScriptableObject, IExcelToAssetDataContents {
	/// <summary>
	/// アイテムのリスト
	/// </summary>
	[SerializeField]
	List<Item> mItem = new List<Item>();
	public List<Item> item { get { return mItem; } }

	public void Clear() {
		mItem.Clear();
	}

	/// <summary>
	/// The cast throws InvalidCastException for any type other than Item; null is stored as is.
	/// </summary>
	public void AddItem(object addItem) {
		mItem.Add((Item)addItem);
	}

	/// <summary>
	/// アイテム構造体
	/// </summary>
	[System.Serializable]
	public class Item {

		[SerializeField]
		private int mItemId;

		[SerializeField]
		private string mItemName;

		[SerializeField]
		private string mItemComment;

		/// <summary>
		/// itemKlapValue reads and writes this field, and Unity serializes it under this field
		/// name.
		/// </summary>
		[SerializeField]
		private float mItemKalpValue;

		[SerializeField]
		private float mItemStrokeValue;

		public int		itemId 				{ get { return mItemId; } set { mItemId= value; } }

		public string	itemName 			{ get { return mItemName; } set { mItemName= value; } }

		public string	itemComment 		{ get { return mItemComment; } set { mItemComment= value; } }

		public float	itemKlapValue	{ get { return mItemKalpValue; } set { mItemKalpValue= value; } }

		public float	itemStrokeValue	{ get { return mItemStrokeValue; } set { mItemStrokeValue= value; } }
	}
}
