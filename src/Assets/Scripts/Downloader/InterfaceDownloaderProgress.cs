using UnityEngine;

/// <summary>
/// DownloaderPanelのインターフェース用クラス。
/// </summary>
public class InterfaceDownloaderProgress : MonoBehaviour
{
	//'DownloaderManager'
	[SerializeField]
	private GameObject mDownloaderManager = null;

	private DownloaderManager mDownloaderManagerScript;	//DownloaderManagerスクリプトを格納する場所
	private UISprite mSpriteProgress;									//Progressのスプライト

	// Use this for initialization
	void Start ()
	{
		mDownloaderManagerScript = mDownloaderManager.GetComponent<DownloaderManager>();
		mSpriteProgress = this.gameObject.GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The progress is copied every frame. fillAmount is a fraction, so a nowProgress of 0.5
		// fills half the sprite.
		mSpriteProgress.fillAmount = mDownloaderManagerScript.nowProgress;
	}
}
