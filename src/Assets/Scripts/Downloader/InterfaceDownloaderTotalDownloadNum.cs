using UnityEngine;

/// <summary>
/// DownloaderPanel/RightContainerのインターフェース用クラス。
/// </summary>
public class InterfaceDownloaderTotalDownloadNum : MonoBehaviour
{
	//'DownloaderManager'
	[SerializeField]
	private GameObject mDownloaderManager = null;

	private DownloaderManager mDownloaderManagerScript;	//DownloaderManagerスクリプトを格納する場所
	private UILabel mLabelNum;									//LeftContainer/DownloaderLabelNum

	// Use this for initialization
	void Start ()
	{
		mDownloaderManagerScript = mDownloaderManager.GetComponent<DownloaderManager>();
		mLabelNum = this.gameObject.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The label is rewritten every frame from the manager's total. Both components must have
		// been found in Start before the first Update.
		mLabelNum.text = string.Format("{0}",mDownloaderManagerScript.totalDownloadNum);
	}
}
