using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アセットバンドルの読み込み (URL とバージョンごとに 1 度だけダウンロードして持っておく)
/// </summary>
public class AssetBundleManager
{
	private static Dictionary<string, AssetBundle> mAssetBundles = new Dictionary<string, AssetBundle>();

	public static T Load<T>(string assetName, string url, int version) where T : Object
	{
		string key = url + "@" + version;
		AssetBundle assetBundle;
		if (mAssetBundles.TryGetValue(key, out assetBundle) == false)
		{
			WWW www = WWW.LoadFromCacheOrDownload(url, version);
			while (www.isDone == false)
			{
			}
			if (string.IsNullOrEmpty(www.error) == false)
			{
				Debug.LogError(url + " : " + www.error);
				return null;
			}
			assetBundle = www.assetBundle;
			mAssetBundles.Add(key, assetBundle);
		}
		return assetBundle.Load(assetName, typeof(T)) as T;
	}
}
