/*
 * Loads assets from remote bundles whose URL depends on the device's resolution folder, passing
 * along the bundle version kept in PlayerPrefs, which reads as 0 if never set.
 */
using UnityEngine;

public class FENTALORAssetBundleManager : Singleton<FENTALORAssetBundleManager>
{	
	public static T Load<T>(string loadAssetName, string loadPath) where T : UnityEngine.Object
	{		
		string url = FENTALORAssetBundleManager.instance.GetAssetBundleUrl(loadPath);
		// バージョンの指定を入れる
		return AssetBundleManager.Load<T>(loadAssetName, url, PlayerPrefs.GetInt("ASSETBUNDLE_VERSION"));
	}
	
	/// <summary>
	/// アセットバンドルのURLを作成
	/// 
	/// 画像の解像度によって使用するバンドルを変える処理を実装（２重持ち）
	/// 
	/// </summary>
	/// <returns>The resource URL.</returns>
	/// <param name="loadPath">Load path.</param>
	private string GetAssetBundleUrl(string loadPath) 
	{
		string path = loadPath;
		// Drops one leading slash, so "/Item/Klap.unity3d" becomes "Item/Klap.unity3d"; an empty
		// path makes this index throw.
		if(loadPath[0] == '/')
		{
			path = loadPath.Substring(1);
		}
		
		string OSName = "Android";
		string DeviceName = DeviceTool.GetResolutionName();
		
		// Joins the fixed base, the OS name Android, the resolution folder from DeviceTool and the
		// path, e.g. base/Android/xhdpi/Item/Klap.unity3d.
		return string.Format("{0}/{1}/{2}/{3}",
								"https://files.example/public-gm/Resource/fentalor/unity/release/FENTALOR",
								OSName,
								DeviceName,
								path);
	}
}
