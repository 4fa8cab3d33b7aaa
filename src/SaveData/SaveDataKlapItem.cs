/*
 * Tracks one obtained flag per klap item and stores the list encrypted in its own file. Save
 * writes one byte per Item in list order through WriteDataToBinary. Load clears the list and
 * either turns each decrypted byte back into an Item or, with no file, makes one unobtained Item
 * per entry of the KlapItemAsset resource and marks the first as obtained.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SaveDataKlapItem : BaseSaveDataContents, ISaveData {
    private List<Item> mItems = new List<Item>();

    public List<Item> items {
        get { return mItems; }
        set { mItems = value; }
    }
    
    public class Item {
        private bool mIsGet;
        
        public bool isGet {
            get { return mIsGet; }
            set { mIsGet = value; }
        }

        /// <summary>
        /// BitConverter.GetBytes(bool) gives one byte, so the file holds one byte per item.
        /// </summary>
        public static int GetSize() {
            return
                sizeof(bool);
        }
        
        public byte[] ToByteArray() {
            return BitConverter.GetBytes(mIsGet);
        }
    }
	
	private const string SaveFilePath = "/Save/mk.fentalor";	//キラ!データ

	public bool Save() {
		bool ret = CreateDirectoryOfCheck();
		if(false == ret) {
			return false;
		}
		
		byte[] saveByte = new byte[0];
		
		// Four items give a 4-byte plaintext.
		foreach(Item iter in mItems) {
			byte[] itemByte = iter.ToByteArray();
			int currentLength = saveByte.Length;
			Array.Resize(ref saveByte, saveByte.Length + itemByte.Length);
			Array.Copy(itemByte, 0, saveByte, currentLength, itemByte.Length);
		}
		
		ret = WriteDataToBinary(Application.persistentDataPath + SaveFilePath, saveByte);
		if(false == ret) {
			return false;
		}
		
		return true;
	}
	
	public bool Load() {
		mItems.Clear();
		
		if (SaveFileExists(Application.persistentDataPath + SaveFilePath))
        {
			byte[] saveByte = ReadDataToBinary(Application.persistentDataPath + SaveFilePath);
			
			// An empty plaintext makes Load return false with the list left empty.
			if(0 == saveByte.Length) {
				return false;
			}

			int recordCnt = saveByte.Length / Item.GetSize();
			
			for(int i = 0; i < recordCnt; i++) {
				const int kBoolLength = sizeof(bool);
				byte[] isGetByte = new byte[kBoolLength];
				
				Array.Copy(saveByte, i * Item.GetSize(), isGetByte, 0, kBoolLength);

				//-------------------------------------------------
				// CPUのアーキテクチャ(BitConverterあたり)に合わせて
				// byte配列の順序を並び替え
				//-------------------------------------------------

				if (!BitConverter.IsLittleEndian)
				{
					Array.Reverse(isGetByte);
				}
				
				Item item = new Item();
				// ToBoolean reads any nonzero byte as true.
				item.isGet = BitConverter.ToBoolean(isGetByte, 0);
				mItems.Add(item);
			}
		}
		else {
            KlapItemAsset klapItem = Resources.Load("Assets/KlapItem", typeof(KlapItemAsset)) as KlapItemAsset;

            // The default count follows the asset, and the mItems[0] access after the loop needs
            // at least one entry.
            for (int i = 0; i < klapItem.item.Count; i++)
            {
				Item item = new Item();
				item.isGet = false;
				mItems.Add(item);
            }
			// アイテム[0]は取得済み
			mItems[0].isGet = true;
		}
		
		return true;
	}
}
