/*
 * Stores the Extra unlock value as a list of int items in its own binary file. Save joins each
 * item's four BitConverter bytes in list order and writes them through the inherited
 * WriteDataToBinary. Load clears the list and reads back only the first four bytes as one item, or
 * adds a single item of 0 when the file is missing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Extraの進行状況を保持するデータ
/// ゲームの進行度管理（以下すべて）
/// 
/// Extraのクリアフラグと進行度
/// ・クリアフラグ
/// ・進行度 (0.00  ～ 100.00%)
/// ゲームクリアするための条件を保持
/// </summary>
public class SaveDataExtra : BaseSaveDataContents, ISaveData
{
	/// <summary>
	/// セーブファイルのパス
	/// </summary>
	private const string SaveFilePath = "/Save/te.fentalor";
	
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
			// An existing but empty file leaves the list empty and returns false, unlike a missing
			// file, which yields one item.
			if(data.Length == 0) { return false; }
			
			byte[] byteId = new byte[4];
			
			// Only the first record is read: a file holding two items restores just the first
			// value, and a file of one to three bytes makes this copy throw.
			Array.Copy(data, 0, byteId, 0, 4);
			
			// On a big-endian machine the four bytes are flipped so BitConverter reads them as
			// little-endian; on little-endian machines they are used as stored.
			if(BitConverter.IsLittleEndian == false) {
				Array.Reverse(byteId);
			}
			
			Item item = new Item();
			item.extra = BitConverter.ToInt32(byteId, 0);
			this.mItems.Add(item);
		}
		else
		{ // セーブデータ領域確保
			Item item = new Item();
			item.extra = 0;
			this.mItems.Add(item);
		}
		
		return true;
	}
	
	/// <summary>
	/// ゲームの進行度管理データ、1アイテム
	/// </summary>
	public class Item
	{
		private int mExtra;
		
		/// <summary>
		/// Extra解放状態
		/// </summary>
		/// <value>The extra.</value>
		public int extra { get{ return this.mExtra; } set { this.mExtra = value; } }
		
		/// <summary>
		/// このアイテムのサイズを取得
		/// </summary>
		/// <returns>サイズ</returns>
		public static int GetSize()
		{
			return 4;
		}
		
		/// <summary>
		/// 全てをバイト配列に変換
		/// </summary>
		/// <returns>このクラスのバイト配列</returns>
		public byte[] ToByteArray()
		{
			// Produces four bytes in the machine's byte order, matching GetSize; a value of 1
			// becomes 01 00 00 00 on a little-endian machine.
			return BitConverter.GetBytes(mExtra);
		}
	}
}
