/*
 * Holds a point balance split into earned and purchased points, stored encrypted in its own file.
 * Save writes each Item as two 4-byte integers, earned then purchased, through WriteDataToBinary.
 * Load clears the list and either rebuilds one Item from the first 8 decrypted bytes or, with no
 * file, adds one Item with both counts at zero. SubtractPoint spends earned points before
 * purchased ones.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SaveDataPoint : BaseSaveDataContents, ISaveData {
    
    private List<Item> mItems = new List<Item>();

    public List<Item> items {
        get { return mItems; }
        set { mItems = value; }
    }

    public class Item {
        /**
         * 取得ポイント
         */
        private Int32 mGetPoint;
        
        /**
         * 実際に購入したポイント
        */
        private Int32 mPurchasePoint;

        public Int32 getPoint {
            get { return mGetPoint; }
            set { mGetPoint = value; }
        }

        public Int32 purchasePoint {
            get { return mPurchasePoint; }
            set { mPurchasePoint = value; }
        }
        
        /// <summary>
        /// The sum is computed on each read and never stored.
        /// </summary>
        public Int32 point {
            get { return mPurchasePoint + mGetPoint; }
        }
        
        /**
         * @param subtractPoint 引くポイント
         * @return  1 取得ポイントから減らせた
         * @return  0 購入ポイントも使って減らせた
         * @return -1 減らしたら足りなくなる
         */
        public Int32 SubtractPoint(Int32 subtractPoint)
        {
            // Example with 30 earned and 50 purchased: subtracting 20 leaves 10 earned and returns
            // 1; subtracting 40 uses all 30 earned and 10 purchased, leaving 0 and 40, and returns
            // 0; subtracting 100 clamps purchased at 0 and returns -1. In the -1 case both
            // balances are already zero on return and nothing is rolled back.
            Int32 result = 0;
            if (mGetPoint - subtractPoint < 0) {
                Int32 shortagePoint = subtractPoint - mGetPoint;
                mGetPoint = 0;
                mPurchasePoint = mPurchasePoint - shortagePoint;
                if(mPurchasePoint < 0) {
                    mPurchasePoint = 0;
                    //購入ポイントがマイナスになった
                    result = -1;
                }
            } else {
                mGetPoint = mGetPoint - subtractPoint;
                result = 1;
            }
            
            return result;
        }
        
        /// <summary>
        /// 8 bytes per Item, matching Load's offsets 0 and 4.
        /// </summary>
        public static int GetSize() {
            return
                4 + //mGetPoint[4]
                4 ; //mPurchasePoint[4]
        }
        /// <summary>
        /// Earned points first, then purchased, each in host byte order.
        /// </summary>
        public byte[] ToByteArray() {
            byte[] ret;
            byte[] getPointByte = BitConverter.GetBytes(mGetPoint);
            ret = getPointByte;
            byte[] purchasePoint = BitConverter.GetBytes(mPurchasePoint);
            int currentLength = ret.Length;
            Array.Resize(ref ret, ret.Length + purchasePoint.Length);
            Array.Copy(purchasePoint, 0, ret, currentLength, purchasePoint.Length);
            return ret;
        }
    }
    
    private const string SaveFilePath = "/Save/tp.fentalor";	//トータルポイント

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
            
            const int intLength = sizeof(Int32);
            byte[] getPoint = new byte[intLength];
            byte[] purchasePoint = new byte[intLength];
            
            // Only the first 8 bytes are read, so reloading always yields a single Item even if
            // more were saved.
            Array.Copy(saveByte, 0         , getPoint    , 0, intLength);
            Array.Copy(saveByte, intLength , purchasePoint, 0, intLength);
            
            //-------------------------------------------------
            // CPUのアーキテクチャ(BitConverterあたり)に合わせて
            // byte配列の順序を並び替え
            //-------------------------------------------------
            if (!BitConverter.IsLittleEndian) {
                // On a big-endian host both 4-byte fields are reversed before conversion.
                Array.Reverse(getPoint);
                Array.Reverse(purchasePoint);
            }
            
            Item item = new Item();
            item.getPoint = BitConverter.ToInt32(getPoint, 0);
            item.purchasePoint = BitConverter.ToInt32(purchasePoint, 0);
            mItems.Add(item);
        } else {
            Item item = new Item();
            item.getPoint = 0;
            item.purchasePoint = 0;
            mItems.Add(item);
        }
        
        return true;
    }
}
