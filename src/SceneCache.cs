/*
 * Keeps GameObjects registered by name in a static dictionary shared by every SceneCache
 * component, and lets callers show, hide, find and destroy them by name. The instance property
 * returns the component whose Awake ran last and is null before any Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneCache : MonoBehaviour {
    private static SceneCache mInstance = null;
	/// <summary>
	/// Being static, the cached entries outlive any one SceneCache component.
	/// </summary>
	private static Dictionary<string, GameObject> mCachedScenes = new Dictionary<string, GameObject>();
	
	public static SceneCache instance {
		get { return mInstance; }
	}

	public int count {
		get { return mCachedScenes.Count; }
	}

	public void SetActive(string name, bool value) {
		if (IsCached(name)) {
			mCachedScenes[name].SetActive(value);
		}
	}

	public bool GetActive(string name) {
		if (IsCached(name)) {
			return mCachedScenes[name].activeSelf;
		}
		return false;
	}

	public GameObject GetCache(string name) {
		if (IsCached(name)) {
			return mCachedScenes[name];
		}
		return null;
	}
	
	public void SetCache(string name, GameObject go) {
        // Dictionary.Add throws ArgumentException if the name is already cached.
        mCachedScenes.Add(name, go);
	}

    public bool IsCached(string name) {
		if (mCachedScenes.ContainsKey(name)) {
			return true;
		} else {
			return false;
		}
	}
	
	public void ClearCache() {
		// Swaps in an empty dictionary without destroying the cached GameObjects.
		mCachedScenes = new Dictionary<string, GameObject>();
	}

    /**
     * Destroy シーン
     * @param name Destroy するシーン名
     * @return true Destroy 成功
     * @return false Destroy 失敗
     */
	public bool DestroyScene(string name) {
		if (IsCached(name)) {
			// Unity's Destroy takes effect at the end of the frame, while the entry is removed at
			// once.
			Destroy(mCachedScenes[name]);
			return mCachedScenes.Remove(name);
		} else {
			return false;
		}
	}

    /**
     * SetActive false シーンを Destroy
     */
	public void DestroyAllNonActiveScenes() {
		// Keys are gathered first, because removing entries inside the first loop would change the
		// dictionary during enumeration and throw.
		ArrayList removeList = new ArrayList();
		
		foreach (KeyValuePair<string, GameObject> kvp in mCachedScenes) {
			// activeSelf is checked, so an object hidden only through its parent counts as active
			// and is kept.
			if (GetActive(kvp.Key) == false) {
				removeList.Add(kvp.Key);
            }
		}
		
		foreach (string key in removeList) {
			DestroyScene(key);
		}
	}

    /**
     * アクティブなシーンをすべて SetActive false にする
     */
	public void ExecuteAllScenesNonActive() {
		foreach (KeyValuePair<string, GameObject> kvp in mCachedScenes) {
			if (GetActive(kvp.Key)) {
				kvp.Value.SetActive(false);
			}
		}
	}
	
	void Awake() {
		mInstance = this;
	}
}
