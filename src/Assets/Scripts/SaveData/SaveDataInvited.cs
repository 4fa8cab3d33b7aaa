/*
 * Stores invited flags as one byte per item in a binary file. Save joins each item's single
 * BitConverter byte in list order and writes them through the inherited WriteDataToBinary. Load
 * clears the list and rebuilds one Item per byte of the file, or adds one item set to false when
 * the file is missing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SaveDataInvited : BaseSaveDataContents, ISaveData
{
	/// <summary>
	/// セーブファイルのパス
	/// </summary>
	private const string SaveFilePath = "/Save/di.fentalor";
	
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
			
			// Each byte becomes one item: a three-byte file yields three items, and any non-zero
			// byte reads as true through BitConverter.ToBoolean.
			for(int i = 0; i < count; i++)
			{
				byte[] boolByte = new byte[1];
				
				Array.Copy(data, i * Item.GetSize(), boolByte, 0, 1);
				
				if(BitConverter.IsLittleEndian == false) {
					Array.Reverse(boolByte);
				}
				
				Item item = new Item();
				item.isInvied = BitConverter.ToBoolean(boolByte, 0);
				this.mItems.Add(item);
			}
		}
		else
		{ // セーブデータ領域確保
			Item item = new Item();
			item.isInvied = false;
			this.mItems.Add(item);
		}
		
		return true;
	}
	
	/// <summary>
	/// 招待状態の管理データ、1アイテム
	/// </summary>
	public class Item
	{
		private bool mInvited;
		
		/// <summary>
		/// 招待済み状態
		/// </summary>
		/// <value>The invited.</value>
		public bool isInvied { get{ return this.mInvited; } set { this.mInvited = value; } }
		
		/// <summary>
		/// このアイテムのサイズを取得
		/// </summary>
		/// <returns>サイズ</returns>
		public static int GetSize()
		{
			// One byte per item, the length BitConverter.GetBytes gives for a bool.
			return 1;
		}
		
		/// <summary>
		/// 全てをバイト配列に変換
		/// </summary>
		/// <returns>このクラスのバイト配列</returns>
		public byte[] ToByteArray()
		{
			return BitConverter.GetBytes(mInvited);
		}
	}
}
