/*
 * Persists per-stage Extra progress, where each Item holds status, progress, klap ID, stroke ID
 * and hint as five ints. Save joins every item's 20-byte record in list order and writes them to
 * one binary file through the inherited WriteDataToBinary. Load clears the list, then either
 * slices that file into 20-byte records or, when there is no file, creates one zeroed record per
 * entry in the ExtraStage resource asset. The list index is the stage ID minus one, as the
 * progress display screens read it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SaveDataExtraStage : BaseSaveDataContents, ISaveData
{
	/// <summary>
	/// セーブファイルのパス
	/// </summary>
	private const string SaveFilePath = "/Save/ae.fentalor";
	
	/// <summary>
	/// アイテムリスト
	/// </summary>
	private List<Item> mItems = new List<Item>();
	
	/// <summary>
	/// アイテムリストを取得
	/// </summary>
	public List<Item> items { get{ return this.mItems; } set { this.mItems = value; } }
	
	/// <summary>
	/// セーブ
	/// </summary>
	/// <returns></returns>
	public bool Save()
	{	
		// Returns false without writing when the save directory cannot be prepared.
		bool continues = CreateDirectoryOfCheck();
		if (!continues) { return false; }
		
		byte[] data = new byte[0];
		foreach(Item item in this.mItems) {
			
			byte[] byteArray = item.ToByteArray();
			int currentLength = data.Length;
			Array.Resize(ref data, data.Length + byteArray.Length);
			Array.Copy(byteArray, 0, data, currentLength, byteArray.Length);
		}
		
		// セーブデータを書き込む
		bool ret = WriteDataToBinary(Application.persistentDataPath + SaveFilePath, data);
		if (!ret) { return false; }
		
		return true;
	}
	
	/// <summary>
	/// ロード
	/// </summary>
	/// <returns></returns>
	public bool Load()
	{	
		this.mItems.Clear();
		
		// セーブデータが存在したら
		if(SaveFileExists(Application.persistentDataPath + SaveFilePath))
		{
			// バイナリファイルを取得
			byte[] data = ReadDataToBinary(Application.persistentDataPath + SaveFilePath);
			// An existing empty file leaves the list empty and returns false.
			if(data.Length == 0) { return false; }
			
			// アイテムの件数
			int count = data.Length / Item.GetSize();
			
			// Integer division drops a trailing partial record: a 45-byte file yields two items
			// and its last five bytes are ignored.
			for(int i = 0; i < count; i++)
			{
				byte[] byteStatus = new byte[4];
				byte[] byteProgress = new byte[4];
				byte[] byteKlapItemId = new byte[4];
				byte[] byteStrokeItemId = new byte[4];
				byte[] byteHint = new byte[4];
				
				// Fields sit at offsets 0, 4, 8, 12 and 16 of each 20-byte record, in the order
				// ToByteArray writes them; the record at index 2 starts at byte 40.
				Array.Copy(data, i * 20, byteStatus, 0, 4);
				Array.Copy(data, i * 20+4, byteProgress, 0, 4);
				Array.Copy(data, i * 20+8, byteKlapItemId, 0, 4);
				Array.Copy(data, i * 20+12, byteStrokeItemId, 0, 4);
				Array.Copy(data, i * 20+16, byteHint, 0, 4);
				
				// On big-endian machines each field is flipped so BitConverter reads it as
				// little-endian.
				if(BitConverter.IsLittleEndian == false) {
					Array.Reverse(byteStatus);
					Array.Reverse(byteProgress);
					Array.Reverse(byteKlapItemId);
					Array.Reverse(byteStrokeItemId);
					Array.Reverse(byteHint);
				}
				
				Item item = new Item();
				item.status = BitConverter.ToInt32(byteStatus, 0);
				item.progress = BitConverter.ToInt32(byteProgress, 0);
				item.klapId = BitConverter.ToInt32(byteKlapItemId, 0);
				item.strokeId = BitConverter.ToInt32(byteStrokeItemId, 0);
				item.hint = BitConverter.ToInt32(byteHint, 0);
				this.mItems.Add(item);
			}
		}
		else
		{ // セーブデータ領域確保
			// With no file, the list length comes from the ExtraStage asset's item count, so a
			// first run has one zeroed record for each stage listed there.
			var extraItem = (ExtraStageAsset)Resources.Load("Assets/ExtraStage", typeof(ExtraStageAsset));
			for (int i=0; i<extraItem.item.Count; i++){
				Item item = new Item();
				item.status = 0;
				item.progress = 0;
				item.klapId = 0;
				item.strokeId = 0;
				item.hint = 0;
				this.mItems.Add(item);
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Extraステージの情報、1アイテム
	/// </summary>
	public class Item
	{
		private int mStatus;
		private int mProgress;
		private int mHint;
		/// <summary>
		/// Holds klapId at index 0 and strokeId at index 1; ToByteArray writes them in that order,
		/// between progress and hint.
		/// </summary>
		private int[] mEquip = new int[2];
		
		/// <summary>
		/// クリア状態
		/// </summary>
		/// <value>The status.</value>
		public int status 	{ get{ return this.mStatus; } set { this.mStatus = value; } }
		/// <summary>
		/// 進行度
		/// </summary>
		/// <value>The progress.</value>
		public int progress { get{ return this.mProgress; } set { this.mProgress = value; } }
		/// <summary>
		/// クラップの装備状態
		/// </summary>
		/// <value>The klap ID.</value>
		public int klapId 	{ get{ return this.mEquip[0]; } set { this.mEquip[0] = value; } }
		/// <summary>
		/// ブラシの装備状態
		/// </summary>
		/// <value>The stroke ID.</value>
		public int strokeId	{ get{ return this.mEquip[1]; } set { this.mEquip[1] = value; } }
		/// <summary>
		/// ヒントの情報
		/// </summary>
		/// <value>The hint.</value>
		public int hint 		{ get{ return this.mHint; } set { this.mHint = value; } }
		
		/// <summary>
		/// このアイテムのサイズを取得
		/// </summary>
		/// <returns>サイズ</returns>
		public static int GetSize()
		{
			// Five 4-byte ints; Load divides the file length by this value to count records.
			return 20;
		}
		
		/// <summary>
		/// 全てをバイト配列に変換
		/// </summary>
		/// <returns>このクラスのバイト配列</returns>
		public byte[] ToByteArray()
		{
			// Starts from the status bytes and appends progress, klap ID, stroke ID and hint, each
			// growing the array by four, for 20 bytes in machine byte order.
			byte[] byteStatus = BitConverter.GetBytes(mStatus);
			byte[] data = byteStatus;
			
			byte[] byteProgress = BitConverter.GetBytes(mProgress);
			int currentLength = data.Length;
			Array.Resize(ref data, data.Length + byteProgress.Length);
			Array.Copy(byteProgress, 0, data, currentLength, byteProgress.Length);
			
			byte[] byteKlapItemId = BitConverter.GetBytes(mEquip[0]);
			currentLength = data.Length;
			Array.Resize(ref data, data.Length + byteKlapItemId.Length);
			Array.Copy(byteKlapItemId, 0, data, currentLength, byteKlapItemId.Length);
			
			byte[] byteStrokeItemId = BitConverter.GetBytes(mEquip[1]);
			currentLength = data.Length;
			Array.Resize(ref data, data.Length + byteStrokeItemId.Length);
			Array.Copy(byteStrokeItemId, 0, data, currentLength, byteStrokeItemId.Length);
			
			byte[] byteHint = BitConverter.GetBytes(mHint);
			currentLength = data.Length;
			Array.Resize(ref data, data.Length + byteHint.Length);
			Array.Copy(byteHint, 0, data, currentLength, byteHint.Length);
			
			return data;
		}
	}
}
