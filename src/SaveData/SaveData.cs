/*
 * Singleton registry holding one ISaveData instance per type, keyed by the type's full name. Each
 * Save, Load or Get call first creates the instance with new T() if none is registered, then works
 * on that shared instance, so data loaded with Load<T> is what GetContentsInstance<T> returns
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveData : Singleton<SaveData> {
    /// <summary>
    /// Entries are added on first use and never removed.
    /// </summary>
    private Dictionary<string, ISaveData> saveDataList = new Dictionary<string, ISaveData>();
    
    /**
     * 指定されたゲームプレイデータをセーブする
     * @return true 問題なくセーブできた
     * @return false セーブできなかった
     */
    public bool SaveToBinary<T>() where T : ISaveData, new() {
        CreateContentsInstanceOfCheck<T>();
        // A failure is logged with the type name and the false result is passed on.
        bool ret = saveDataList[typeof(T).FullName].Save();
        if(false == ret) {
            Debug.LogError(typeof(T) + " is not saved.");
        }
        return ret;
    }

    public static bool Save<T>() where T : ISaveData, new()
    {
        return SaveData.instance.SaveToBinary<T>();
    }
    
    /**
     * 指定されたゲームプレイデータをロードする
     * @return true 問題なくロードできた
     * @return false ロードするファイルが空のファイル
     */
    public bool LoadFromBinary<T>() where T : ISaveData, new() {
        CreateContentsInstanceOfCheck<T>();
        bool ret = saveDataList[typeof(T).FullName].Load();
        if(false == ret) {
            Debug.LogError(typeof(T) + " is not loaded.");
        }
        return ret;
    }

    public static bool Load<T>() where T : ISaveData, new()
    {
        return SaveData.instance.LoadFromBinary<T>();
    }
    
    /**
     * ゲームデータのインスタンスを取得する
     * 指定したクラスのインスタンスを勝手に生成するので
     * インスタンスなしでの参照に注意する必要がありそう
     */
    public T GetContentsInstanceFromList<T>() where T : ISaveData, new() {
        CreateContentsInstanceOfCheck<T>();
        // The cast holds because the entry under T's full name was created as new T().
        return (T)saveDataList[typeof(T).FullName];
    }

	public static T GetContentsInstance<T>() where T : ISaveData, new()
	{
		return SaveData.instance.GetContentsInstanceFromList<T>();
	}
    
    private void CreateContentsInstanceOfCheck<T>() where T : ISaveData,new() {
        if(false == saveDataList.ContainsKey(typeof(T).FullName)) {
            saveDataList.Add(typeof(T).FullName, new T());
        }
    }
}
