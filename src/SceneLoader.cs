using UnityEngine;
using System.Collections;

/// <summary>
/// シーンとサブシーンの切り替え ("SceneManager" に SceneCache と並べて置く)
/// SendMessage("SwitchScene", 名前) / SendMessage("SwitchSubScene", 名前) で呼ぶ
/// </summary>
public class SceneLoader : MonoBehaviour {
	private static SceneLoader mInstance = null;
	private bool mSceanLoaderStart = false;
	private int mSceneLoaderTemp = 0;

	public static SceneLoader instance {
		get { return mInstance; }
	}

	/// <summary>
	/// 読み込み中 (ボタンはこの間押せない)
	/// </summary>
	public bool sceanLoaderStart {
		get { return mSceanLoaderStart; }
		set { mSceanLoaderStart = value; }
	}

	/// <summary>
	/// 読み込み中に押されたメニュー (InterfaceMenus が読み込み後にやり直す)
	/// </summary>
	public int sceneLoaderTemp {
		get { return mSceneLoaderTemp; }
		set { mSceneLoaderTemp = value; }
	}

	/**
	 * シーンを切り替える
	 */
	private IEnumerator SwitchScene(string name) {
		mSceanLoaderStart = true;
		Application.LoadLevel(name);
		yield return null;
		mSceanLoaderStart = false;
	}

	/**
	 * 今のサブシーンを消して、サブシーンを追加で読み込む
	 */
	private IEnumerator SwitchSubScene(string name) {
		mSceanLoaderStart = true;
		SceneCache.instance.ExecuteAllScenesNonActive();
		SceneCache.instance.DestroyAllNonActiveScenes();
		Application.LoadLevelAdditive(name);
		yield return null;
		SceneCache.instance.SetCache(name, GameObject.Find("/" + name));
		mSceanLoaderStart = false;
	}

	void Awake() {
		mInstance = this;
	}
}
