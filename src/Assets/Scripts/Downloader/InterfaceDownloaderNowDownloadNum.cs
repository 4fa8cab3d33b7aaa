/*
 * Mirrors the DownloaderManager's current download count into the UILabel on the same object: both
 * components are cached in Start and the label text is rewritten every frame in Update.
 */
using UnityEngine;

/// <summary>
/// DownloaderPanel/RightContainerのインターフェース用クラス。
/// </summary>
public class InterfaceDownloaderNowDownloadNum : MonoBehaviour
{
	//'DownloaderManager'
	[SerializeField]
	private GameObject mDownloaderManager = null;

	private DownloaderManager mDownloaderManagerScript;	//DownloaderManagerスクリプトを格納する場所
	private UILabel mLabelNum;									//DonwloadingLabelNum

	void Start ()
	{
		mDownloaderManagerScript = mDownloaderManager.GetComponent<DownloaderManager>();
		mLabelNum = this.gameObject.GetComponent<UILabel>();
	}

	void Update ()
	{
		mLabelNum.text = string.Format("{0}",mDownloaderManagerScript.nowDownloadNum);
	}
}
