using UnityEngine;

/// <summary>
/// チュートリアルの説明画像をページ送りするクラスです。
/// </summary>
public class DebugTutorial : MonoBehaviour
{
	//SceneManager
	[SerializeField]
	private GameObject mSceneManager = null;

	//説明のオブジェクト
	[SerializeField]
	private GameObject mExplanation = null;

	//現在のページ数のスプライト
	[SerializeField]
	private UISprite mCountSprite = null;

	//説明クラス
	private Explanation mExplanationClass;

	//説明スプライト
	private UISprite mExplanationSprite;

	//説明最大数
	private const int MaxExplanation = 3;

	//説明カウント用
	private int mTutorialCount = 1;

	// Use this for initialization
	void Start ()
	{
		// Every tutorial flag is reset when this scene opens, so the title screen routes back here
		// on the next start.
		PlayerPrefs.SetInt("EXISTS_TUTORIAL",0);
		PlayerPrefs.SetInt("STAGESELECT_TUTORIAL",0);
		PlayerPrefs.SetInt("RESULT_TUTORIAL",0);
		PlayerPrefs.SetInt("SHOP_TUTORIAL",0);

		mExplanationClass = mExplanation.GetComponent<Explanation>();
		mExplanationSprite = mExplanationClass.GetComponent<UISprite>();
	}

	// Update is called once per frame
	void Update () { }	//ハリボテ

	//説明画像が次へ進む
	void ChangeExplanation()
	{
		//ChangePage演出が終わるまでは実行しない
		if(SceneLoader.instance.sceanLoaderStart == true)
			return;

		//説明カウントアップ
		mTutorialCount++;

		//説明が終了したら
		if(mTutorialCount == MaxExplanation+1)
		{
			//シーン遷移
			mSceneManager.SendMessage("SwitchScene", "Game");

			//BGMをフェードアウトさせて止める
			SoundManager.Instance.StopFadeOutBGM(1.0f);
		}
		else
		{
			//説明画像を次へ変更する
			mExplanationSprite.spriteName = "Tutorial_01_Game0"+mTutorialCount.ToString();
			// Page names follow the count, e.g. a count of 2 gives "page2". The third advance
			// reaches MaxExplanation+1 and switches to Game instead.
			mCountSprite.spriteName = string.Format("page{0}", mTutorialCount);
		}
	}
}
