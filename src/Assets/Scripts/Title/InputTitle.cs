/*
 * Starts the game from the title screen and, in debug builds, draws extra scene and cache buttons.
 * OnClickStart runs as a coroutine: it plays the start sound, waits one second, fades out the BGM
 * and picks the next scene from two PlayerPrefs flags, then sends SwitchScene to the scene
 * manager. mIsPushed, mIsDebugButton and the TitleManager's login state gate this path so that
 * only one transition starts.
 */
using UnityEngine;

/// <summary>
/// タイトルScene下部のボタンが押されたときの処理を行います。
/// </summary>
public class InputTitle : MonoBehaviour
{
	//シーン遷移を実行するSceneLoader(MainCamera)が指定されているSceneManager
	[SerializeField]
	private GameObject mSceneManager = null;
	private bool mIsLoaded = false;			// Scene読み込み完了の判定
	private bool mIsDebugButton = false;		// デバッグボタンが押された場合の判定
	private bool mIsPushed = false;					// 2回目以降の連打判定

	//NewBackgroundにあるTitleManagerコンポーネント
	[SerializeField]
	private GameObject ObjectTitleManager = null;

	/// <summary>
	/// GUIにボタンが押されたときの処理を実施します。
	/// </summary>
	private System.Collections.IEnumerator
	OnClickStart()
	{
		//ストレージ処理完了できるまで操作できない。
		TitleManager tm = ObjectTitleManager.GetComponent<TitleManager>();
		// A start press is accepted only while no login is running and before any debug button has
		// been used. mIsPushed is never cleared, so later presses on this instance are ignored.
		if( ! tm.isLoginning && mIsLoaded && ! mIsDebugButton && ! mIsPushed)
		{
			mIsPushed = true;

			//スタート演出音
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.START);  //1.0秒

			//スタート演出待ち
			yield return new WaitForSeconds(1.0f);

			//BGMをフェードアウトさせて止める
			SoundManager.Instance.StopFadeOutBGM(1.0f);

			//チュートリアルを見たことがあるか
			int existsTutorial = PlayerPrefs.GetInt("EXISTS_TUTORIAL");

			//外部リソースがダウンロードされているか
			int existsResourceDownload = PlayerPrefs.GetInt("EXISTS_RESOURCE_DOWNLOAD");

			//チュートリアルを見ていない場合はチュートリアルに飛ぶ
			if( existsTutorial != 1 )
			{
				//Scene読み込みの同期待ち処理
				mSceneManager.SendMessage("SwitchScene", "Tutorial");
				// A missing PlayerPrefs key reads as 0, so a first run lands here; the tutorial
				// test comes before the download test.
				yield return 0;
			}
			//外部リソースがダウンロードされていない場合は外部リソースダウンロードに飛ぶ
			//これは通常通るはずはなく、開発中のデバッグ用です。
			else if( existsResourceDownload != 1 )
			{
				//Scene読み込みの同期待ち処理
				mSceneManager.SendMessage("SwitchScene", "Downloader");
				yield return 0;
			}

			//メインメニューに飛ぶ
			else
			{
				//Scene読み込みの非同期待ち処理
				mSceneManager.SendMessage("SwitchScene", "MainMenu");
			}
		}
	}

	/// <summary>
	/// InputTitle初期化処理。
	/// </summary>
	void Start()
	{
		//仮対応
		mIsLoaded = true;
	}

	/// <summary>
	/// GUI処理。
	/// </summary>
	void
	OnGUI ()
	{
		// The buttons below exist only in debug builds. The resource deletion button resets the
		// download flag and clears the asset cache, so the next start goes to Downloader once the
		// tutorial has been seen.
		if(Debug.isDebugBuild)
		{
			GUILayout.Space(100);

			//デバッグ用チュートリアルスキップボタン
			if (GUILayout.Button("Skip Tutorial", GUILayout.Width(100), GUILayout.Height(50)))
			{
				//スキップボタンが連続で押されたら判定してしまうから
				//連続で押された場合は弾くフラグ
				mIsDebugButton = true;

				//SceneLoader呼び出し
				mSceneManager.SendMessage("SwitchScene", "Downloader");
			}

			//デバッグ用チュートリアルリロードボタン
			if (GUILayout.Button("Restart Tutorial", GUILayout.Width(100), GUILayout.Height(50)))
			{
				// This flag also blocks OnClickStart, so a start press cannot trigger a second
				// scene switch.
				mIsDebugButton = true;

				//SceneLoader呼び出し
				mSceneManager.SendMessage("SwitchScene", "Tutorial");
			}

			//外部リソース削除ボタン
			if (GUILayout.Button("外部リソース削除！", GUILayout.Height(50)))
			{
				//ダウンロード確認用フラグOFF
				PlayerPrefs.SetInt ("EXISTS_RESOURCE_DOWNLOAD",0);

				//キャッシュのクリア
				Caching.CleanCache();
			}
		}
	}
}
