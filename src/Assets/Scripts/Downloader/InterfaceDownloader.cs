/*
 * Handles the retry button on the download screen. Start caches the DownloaderManager component
 * from the assigned object. OnClickRetry logs the click, asks that manager to restart the asset
 * bundle download and hides the retry popup.
 */
using UnityEngine;

/// <summary>
/// Downloader画面で表示されるプレハブ(prefab)にアタッチし、必要な処理を記載するクラスです。
/// </summary>
public class InterfaceDownloader : MonoBehaviour
{
	//GameObjectのDownloaderManager
	[SerializeField]
	private GameObject mDownloaderManager = null;
	//リトライ画面がまとめられているオブジェクト
	[SerializeField]
	private GameObject mPopup = null;

	private DownloaderManager mDownloaderManagerScript;

	/// <summary>
	/// ダウンロードリトライボタンを押下した際に処理が動くメソッド。
	/// </summary>
	private void
	OnClickRetry()
	{
		FlurryManager.logEvent(string.Format("{0}.{1}", GetType().Name, "OnClickRetry"));
		mDownloaderManagerScript.RestartDownloadAssetBundle();
		mPopup.SetActive(false);
	}

	/// <summary>
	/// InterfaceDownloaderクラスの初期化。
	/// </summary>
	void Start ()
	{
		mDownloaderManagerScript = mDownloaderManager.GetComponent<DownloaderManager>();
	}
}
