/*
 * Shared file helpers for the save classes: making the save folder under
 * Application.persistentDataPath, checking for a file, and reading or writing files as text, raw
 * bytes or Rijndael-encrypted bytes. The save classes use the encrypted pair: WriteDataToBinary
 * stores a random 16-byte IV followed by CBC ciphertext with PKCS7 padding, and ReadDataToBinary
 * reads those 16 bytes back as the IV and decrypts the rest with the same key. The plain helpers
 * log exceptions and return false or an empty array, while the encrypted pair lets exceptions
 * reach the caller.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;

public class BaseSaveDataContents : MonoBehaviour {
    protected const string SaveDirectoryPath = "/Save";
    
    //暗号化
    private byte[] key = Convert.FromBase64String("01234567890123456789012345678901");
    
    /**
     * セーブフォルダをもっていなければ作る
     * @return true 問題なくセーブフォルダを作れた
     * @return false セーブフォルダを作れなかった(たとえば容量超過)
     */
    protected bool CreateDirectoryOfCheck() {
        // Any exception from the check or the creation is logged and turned into false, which each
        // Save treats as a failed save.
        try
        {
            if (!Directory.Exists(Application.persistentDataPath + SaveDirectoryPath))
            {
                Directory.CreateDirectory(Application.persistentDataPath + SaveDirectoryPath);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }
        return true;
    }
	
    /**
     * セーブデータを確認する
     * @return true セーブデータがある
     * @return false セーブデータがない
     */
    protected bool SaveFileExists(string saveFilePath) {
        // File.Exists also returns false for an invalid or inaccessible path, so those cases send
        // the caller to its default-data branch.
        if (!File.Exists(saveFilePath)) {
            return false;
        }
        return true;
    }
	
    /**
     * 文字列でファイルに保存
     */
    protected bool WriteDataToString(string saveFilePath, string saveData) {
        try {
            FileStream fileStream = new FileStream(saveFilePath, FileMode.Create, FileAccess.Write);
            StreamWriter writer = new StreamWriter(fileStream);
            fileStream.Seek(0, SeekOrigin.Begin);
            writer.Write(saveData);
            writer.Close();
        } catch (Exception e) {
            Debug.LogError(e.Message);
            return false;
        }
        return true;
    }
	
    /**
     * 平文でセーブデータに書き込みセーブデータを生成する
     */
    protected bool WriteDataToBinary2(string saveFilePath, byte[] saveByte) {
        try {
            FileStream fileStream = new FileStream(saveFilePath, FileMode.Create, FileAccess.Write);
            BinaryWriter writer = new BinaryWriter(fileStream);
            fileStream.Seek(0, SeekOrigin.Begin);
            writer.Write(saveByte);
            fileStream.Close();
        } catch (Exception e) {
            Debug.LogError(e.Message);
            return false;
        }
        return true;
    }
	
    /**
     * 平文でファイルよりゲームデータをReadする
     */
    protected byte[] ReadDataToBinary2(string saveFilePath) {
        byte[] readByte;
        try {
            FileStream fileStream = new FileStream(saveFilePath, FileMode.Open, FileAccess.Read);
            fileStream.Seek(0, SeekOrigin.Begin);
            readByte = new byte[fileStream.Length];
            // Any failure returns an empty array, which a caller cannot tell apart from an empty
            // file.
            for (int i = 0; i < fileStream.Length; i++)
            {
                readByte[i] = (byte)fileStream.ReadByte();
            }
            fileStream.Close();
        } catch (Exception e) {
            Debug.LogError(e.Message);
            return new byte[0];
        }
        return readByte;
    }
    
    public bool WriteDataToBinary(string saveFilePath, byte[] saveByte) {
        //暗号化処理
        RijndaelManaged rijndael = new RijndaelManaged();
        rijndael.BlockSize = 128;
        rijndael.KeySize = 128;
        rijndael.Mode = CipherMode.CBC;
        rijndael.Padding = PaddingMode.PKCS7;
        // A new random IV per write means two saves of the same data give different files; the IV
        // is written in clear before the CryptoStream wraps the file, because ReadDataToBinary
        // needs it.
        rijndael.GenerateIV();
        byte[] iv = rijndael.IV;
        
        rijndael.Key = key;
        ICryptoTransform encryptor = rijndael.CreateEncryptor();
            
        FileStream fileStreamWriter = new FileStream(saveFilePath, FileMode.Create, FileAccess.Write);
        fileStreamWriter.Write(iv, 0, 16);
        CryptoStream cryptoStream = new CryptoStream(fileStreamWriter, encryptor, CryptoStreamMode.Write);
        cryptoStream.Write(saveByte, 0, saveByte.Length);
        // Closing the CryptoStream writes the final padded block.
        cryptoStream.Close();
        encryptor.Dispose();
        fileStreamWriter.Close();
        // Always true; failures arrive as exceptions instead.
        return true;
    }
    
    public byte[] ReadDataToBinary(string saveFilePath) {
        //暗号化処理
        RijndaelManaged rijndael = new RijndaelManaged();
        rijndael.BlockSize = 128;
        rijndael.KeySize = 128;
        rijndael.Mode = CipherMode.CBC;
        rijndael.Padding = PaddingMode.PKCS7;
        byte[] iv = new byte[16];

        rijndael.Key = key;
        FileStream fileStreamReader = new FileStream(saveFilePath, FileMode.Open, FileAccess.Read);
        
        // After these 16 IV bytes the stream stands at the start of the ciphertext, where the
        // CryptoStream begins reading.
        fileStreamReader.Read(iv, 0, 16);
        rijndael.IV = iv;
        ICryptoTransform decryptor = rijndael.CreateDecryptor();
        CryptoStream cryptoStream = new CryptoStream(fileStreamReader, decryptor, CryptoStreamMode.Read);
        BinaryReader br = new BinaryReader(cryptoStream, System.Text.Encoding.UTF8);

        // Requests the whole file length, IV included, which is never less than the plaintext, so
        // everything up to the end of the decrypted stream comes back. Example: 20 bytes of
        // plaintext are stored as 16 + 32 bytes; 48 are requested and 20 are returned.
        byte[] saveData = br.ReadBytes((int)fileStreamReader.Length);
        
        fileStreamReader.Close();
        cryptoStream.Close();
        decryptor.Dispose();
        br.Close();
        
        return saveData;
    }
}
