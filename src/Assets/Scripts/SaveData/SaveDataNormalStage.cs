/*
 * Keeps one progress record per normal stage and moves the list to and from an encrypted file
 * under the persistent data path. Save joins each Item's 20 bytes in list order and passes them to
 * WriteDataToBinary. Load clears the list, then either decrypts the file and slices it back into
 * 20-byte records, or, with no file, builds defaults sized from the NormalStageAsset resource. No
 * stage index is stored, so a record's list position is its only link to a stage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SaveDataNormalStage : BaseSaveDataContents, ISaveData {
    /// <summary>
    /// The nth Item is written as the nth 20-byte record and read back into the same position.
    /// </summary>
    private List<Item> mItems = new List<Item>();

    public List<Item> items {
        get { return mItems; }
        set { mItems = value; }
    }

    /**
     * ノーマルステージのセーブデータ。
     */
    public class Item {
        /**
         * ステージの状態。
         */
        private int mStatus;
        
        /**
         * ステージの進行状態。
         */
        private int mProgress;
        
        /**
         * 装備しているキラとストロークのID。
         */
        private int[] mEquip = new int[2];
        
        /**
         * ヒント。
         */
        private int mHint;
        
        public int status {
            get { return mStatus; }
            set { mStatus = value; }
        }

        public int progress {
            get { return mProgress; }
            set { mProgress = value; }
        }

        /// <summary>
        /// mEquip[0] holds the klap ID and mEquip[1] the stroke ID; ToByteArray and Load depend on
        /// that order.
        /// </summary>
        public int klapId {
            get { return mEquip[0]; }
            set { mEquip[0] = value; }
        }

        public int strokeId {
            get { return mEquip[1]; }
            set { mEquip[1] = value; }
        }

        public int hint {
            get { return mHint; }
            set { mHint = value; }
        }

        /// <summary>
        /// Five 4-byte fields give 20 bytes per record; Load's fixed offsets 0, 4, 8, 12 and 16
        /// must stay in step with this size and with ToByteArray's field order.
        /// </summary>
        public static int GetSize() {
            return
                sizeof(Int32) + //mStatus
                sizeof(Int32) + //mProgress
                sizeof(Int32) + //mEquip[0]
                sizeof(Int32) + //mEquip[1]
                sizeof(Int32);	//mHint
        }
        
        /// <summary>
        /// Grows the array one field at a time, giving status, progress, klap ID, stroke ID and
        /// hint, 4 bytes each in host byte order.
        /// </summary>
        public byte[] ToByteArray() {
            byte[] retBytes;
            
            byte[] statusByte = BitConverter.GetBytes(mStatus);
            retBytes = statusByte;
            
            byte[] progressByte = BitConverter.GetBytes(mProgress);
            int progressCurrentLength = retBytes.Length;
            Array.Resize(ref retBytes, retBytes.Length + progressByte.Length);
            Array.Copy(progressByte, 0, retBytes, progressCurrentLength, progressByte.Length);
            
            byte[] klapByte = BitConverter.GetBytes(mEquip[0]);
            int klapCurrentLength = retBytes.Length;
            Array.Resize(ref retBytes, retBytes.Length + klapByte.Length);
            Array.Copy(klapByte, 0, retBytes, klapCurrentLength, klapByte.Length);

            byte[] storkeByte = BitConverter.GetBytes(mEquip[1]);
            int storkeCurrentLength = retBytes.Length;
            Array.Resize(ref retBytes, retBytes.Length + storkeByte.Length);
            Array.Copy(storkeByte, 0, retBytes, storkeCurrentLength, storkeByte.Length);
			
            byte[] hintByte = BitConverter.GetBytes(mHint);
            int hintCurrentLength = retBytes.Length;
            Array.Resize(ref retBytes, retBytes.Length + hintByte.Length);
            Array.Copy(hintByte, 0, retBytes, hintCurrentLength, hintByte.Length);
            
            return retBytes;
        }
    }
	
	private const string SaveFilePath = "/Save/ln.fentalor";	//ノーマルステージ

	/// <summary>
	/// Returns false if the save folder cannot be made; otherwise WriteDataToBinary writes a fresh
	/// IV and ciphertext, even for an empty list.
	/// </summary>
	public bool Save() {
		bool ret = CreateDirectoryOfCheck();
		if(false == ret) {
			return false;
		}
		
		byte[] saveByte = new byte[0];
		
		// Each item adds 20 bytes, so three stages make a 60-byte plaintext.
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
			
			// An empty plaintext, as from saving an empty list, is reported as a failed load and
			// leaves the list empty.
			if(0 == saveByte.Length) {
				return false;
			}

            //-------------------------------------------------
            // セーブデータのItem数をもとにロードを行う。
            //-------------------------------------------------
			int recordCnt = saveByte.Length / Item.GetSize();

			// Integer division drops a trailing partial record: 65 bytes give 3 records and the
			// last 5 bytes are ignored.
			for (int i = 0; i < recordCnt; ++i)
            {
				const int kIntLength = sizeof(Int32);
				byte[] statusByte = new byte[kIntLength];
				byte[] progressByte = new byte[kIntLength];
				byte[] klipByte = new byte[kIntLength];
				byte[] strokeByte = new byte[kIntLength];
				byte[] hintByte = new byte[kIntLength];
                
				Array.Copy(saveByte, i * Item.GetSize() + 0, statusByte, 0, kIntLength);
				Array.Copy(saveByte, i * Item.GetSize() + 4, progressByte, 0, kIntLength);
				Array.Copy(saveByte, i * Item.GetSize() + 8, klipByte, 0, kIntLength);
				Array.Copy(saveByte, i * Item.GetSize() + 12, strokeByte, 0, kIntLength);
				Array.Copy(saveByte, i * Item.GetSize() + 16, hintByte, 0, kIntLength);
                
				// On a big-endian host each 4-byte field is reversed before conversion, so the
				// stored bytes are read as little-endian.
				if (!BitConverter.IsLittleEndian)
                {
					Array.Reverse(statusByte);
					Array.Reverse(progressByte);
					Array.Reverse(klipByte);
					Array.Reverse(strokeByte);
					Array.Reverse(hintByte);
                }

				Item item = new Item();
				item.status = BitConverter.ToInt32(statusByte, 0);
				item.progress = BitConverter.ToInt32(progressByte, 0);
				item.klapId = BitConverter.ToInt32(klipByte, 0);
				item.strokeId = BitConverter.ToInt32(strokeByte, 0);
				item.hint = BitConverter.ToInt32(hintByte, 0);		
				
				mItems.Add(item);
			}
		}
		else
        {
			// Without a save file there is one default Item per entry in the asset's item list,
			// each starting with klap and stroke ID 1.
			NormalStageAsset normalStage = Resources.Load("Assets/NormalStage", typeof(NormalStageAsset)) as NormalStageAsset;
			
            for (int i = 0; i < normalStage.item.Count; ++i)
            {
				Item item = new Item();
				item.status = 0;
				item.progress = 0;
				// 最初に使用するキラとストロークはID 1
				item.klapId = 1;
				item.strokeId = 1;
				item.hint = 0;
				
				mItems.Add(item);
            }
		}
		
		return true;
	}
}
