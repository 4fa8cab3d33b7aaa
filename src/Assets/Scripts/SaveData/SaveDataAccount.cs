/*
 * Keeps account names in a list and stores them in one binary file under the app's persistent data
 * path. Save turns each Item into UTF-16 bytes through ToByteArray, joins them in list order and
 * writes the result with the inherited WriteDataToBinary. Load clears the list and rebuilds it
 * from that file, or adds one blank entry when there is no file, so after Load the list holds
 * exactly one Item.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class SaveDataAccount : BaseSaveDataContents, ISaveData
{
	/// <summary>
	/// セーブファイルのパス
	/// </summary>
	private const string SaveFilePath = "/Save/ta.fentalor";
	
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
		// If the save directory cannot be prepared, Save returns false before anything is
		// serialized or written.
		bool continues = CreateDirectoryOfCheck();
		if (!continues) { return false; }
		
		// Starts empty and grows by each item's byte length, so an empty list writes a zero-length
		// file.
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
			byte[] byteId = new byte[9];
			
			Array.Copy(data, 0, byteId, 0, Math.Min(data.Length, 9));
			
			if(BitConverter.IsLittleEndian == false) {
				Array.Reverse(byteId);
			}
			
			Item item = new Item();
			// The whole file is decoded as a single UTF-16 string, so saved items "ab" and "cd"
			// come back as one account "abcd".
			item.account = Encoding.Unicode.GetString(data);
			this.mItems.Add(item);
		}
		else
		{ // セーブデータ領域確保
			Item item = new Item();
			item.account = string.Empty;
			this.mItems.Add(item);
		}
		
		return true;
	}
	
	/// <summary>
	/// アカウント管理データ、1アイテム
	/// </summary>
	public class Item
	{
		private string mAccount;
		
		/// <summary>
		/// アカウント名
		/// </summary>
		/// <value>The account.</value>
		public string account { get{ return this.mAccount; } set { this.mAccount = value; } }
		
		/// <summary>
		/// このアイテムのサイズを取得
		/// </summary>
		/// <returns>サイズ</returns>
		public static int GetSize()
		{
			return 9;
		}
		
		/// <summary>
		/// 全てをバイト配列に変換
		/// </summary>
		/// <returns>このクラスのバイト配列</returns>
		public byte[] ToByteArray()
		{
			// Encoding.GetBytes throws on a null string, so every Item's account must be set
			// before Save; Load always sets it.
			return Encoding.Unicode.GetBytes(this.mAccount);
		}
	}
}
