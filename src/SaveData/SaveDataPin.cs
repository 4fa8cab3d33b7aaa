/*
 * Holds a pair of strings and keeps them encrypted in their own file. Save encodes both strings as
 * UTF-16 with Encoding.Unicode and joins them for WriteDataToBinary. Load clears the list and
 * either rebuilds one Item from the first two 40-byte blocks of the decrypted data or, with no
 * file, adds one Item holding two 20-character default strings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SaveDataPin : BaseSaveDataContents, ISaveData {
    
    private List<Item> mItems = new List<Item>();

    public List<Item> items {
        get { return mItems; }
        set { mItems = value; }
    }
    
    public class Item {
        private string mPin1;
        
        private string mPin2;
        
        public string pin1 {
            get { return mPin1; }
            set { mPin1 = value; }
        }

        public string pin2 {
            get { return mPin2; }
            set { mPin2 = value; }
        }

        /// <summary>
        /// Returns 40; Load does not call it and uses its own 40-byte length for each string.
        /// </summary>
        public static int GetSize() {
            return
                20 + //mPin1[20]
                20 ; //mPin2[20]
        }
        
        /// <summary>
        /// Encoding.Unicode uses 2 bytes per character, so a 20-character string becomes 40 bytes;
        /// the output length follows the string length with no padding or trimming.
        /// </summary>
        public byte[] ToByteArray() {
            byte[] ret;
            byte[] pin1Byte = System.Text.Encoding.Unicode.GetBytes(mPin1);
            ret = pin1Byte;
            byte[] pin2Byte = System.Text.Encoding.Unicode.GetBytes(mPin2);
            int currentLength = ret.Length;
            Array.Resize(ref ret, ret.Length + pin2Byte.Length);
            Array.Copy(pin2Byte, 0, ret, currentLength, pin2Byte.Length);
            return ret;
        }
    }
    
    private const string SaveFilePath = "/Save/np.fentalor";	//ノーピン

    /// <summary>
    /// Every Item is written in list order, though Load reads back only the first.
    /// </summary>
    public bool Save() {
        bool ret = CreateDirectoryOfCheck();
        if(false == ret) {
            return false;
        }
        
        byte[] saveByte = new byte[0];
        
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
        
        if(SaveFileExists(Application.persistentDataPath + SaveFilePath)) {
            byte[] saveByte = ReadDataToBinary(Application.persistentDataPath + SaveFilePath);
            
            if(0 == saveByte.Length) {
                return false;
            }
            
            // 40 bytes is 20 UTF-16 characters; the plaintext must hold at least 80 bytes or the
            // second copy throws.
            const int kStringLength = 40;
            byte[] pin1 = new byte[kStringLength];
            byte[] pin2 = new byte[kStringLength];
            
            Array.Copy(saveByte, 0, pin1, 0, kStringLength);
            Array.Copy(saveByte, kStringLength, pin2, 0, kStringLength);
            
            //-------------------------------------------------
            // CPUのアーキテクチャ(BitConverterあたり)に合わせて
            // byte配列の順序を並び替え
            //-------------------------------------------------
            if (!BitConverter.IsLittleEndian) {
                // On a big-endian host each 40-byte block is reversed as a whole before decoding.
                Array.Reverse(pin1);
                Array.Reverse(pin2);
            }
            
            Item item = new Item();
            item.pin1 = System.Text.Encoding.Unicode.GetString(pin1);
            item.pin2 = System.Text.Encoding.Unicode.GetString(pin2);
            mItems.Add(item);
        }
        else {
            // Each default is 20 characters, which encodes to exactly the 40 bytes Load expects
            // per string.
            Item item = new Item();
            item.pin1 = "00000000000000000000";
            item.pin2 = "00000000000000000000";
            mItems.Add(item);
        }
        
        return true;
    }
}
