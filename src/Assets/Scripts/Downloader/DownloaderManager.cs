using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloader画面: ゲームで使うアセットバンドルを順にダウンロードする
/// </summary>
public class DownloaderManager : MonoBehaviour
{
	//リトライのポップアップ
	[SerializeField]
	private GameObject mPopup = null;

	//アセット名とパス
	private List<string[]> mAssetBundleList = new List<string[]>();
	private int mNowDownloadNum = 0;
	private float mNowProgress = 0f;

	public int nowDownloadNum { get { return mNowDownloadNum; } }
	public int totalDownloadNum { get { return mAssetBundleList.Count; } }
	public float nowProgress { get { return mNowProgress; } }

	void Start()
	{
		mAssetBundleList.Add(new string[] { "Klap", "/Item/Klap.unity3d" });
		mAssetBundleList.Add(new string[] { "Stroke", "/Item/Stroke.unity3d" });
		mAssetBundleList.Add(new string[] { "StageName", "/StageName.unity3d" });
		mAssetBundleList.Add(new string[] { "Thumb", "/Thumb.unity3d" });
		NormalStageAsset normalStageAsset = (NormalStageAsset)Resources.Load("Assets/NormalStage", typeof(NormalStageAsset));
		foreach (NormalStageAsset.Item item in normalStageAsset.item)
		{
			mAssetBundleList.Add(new string[] { item.stageId.ToString(), "/Stage/" + item.stageId + ".unity3d" });
		}
		ExtraStageAsset extraStageAsset = (ExtraStageAsset)Resources.Load("Assets/ExtraStage", typeof(ExtraStageAsset));
		foreach (ExtraStageAsset.Item item in extraStageAsset.item)
		{
			mAssetBundleList.Add(new string[] { "ex" + item.stageId, "/Stage/ex" + item.stageId + ".unity3d" });
		}
		StartCoroutine(DownloadAssetBundle());
	}

	/// <summary>
	/// 途中から順にダウンロード (失敗したらリトライのポップアップを出して止まる)
	/// </summary>
	private IEnumerator DownloadAssetBundle()
	{
		while (mNowDownloadNum < mAssetBundleList.Count)
		{
			//1 フレームに 1 つ (リトライの押下の後にポップアップを出せるように)
			yield return null;
			string[] assetBundle = mAssetBundleList[mNowDownloadNum];
			if (FENTALORAssetBundleManager.Load<GameObject>(assetBundle[0], assetBundle[1]) == null)
			{
				mPopup.SetActive(true);
				yield break;
			}
			mNowDownloadNum++;
			mNowProgress = (float)mNowDownloadNum / mAssetBundleList.Count;
		}
		PlayerPrefs.SetInt("EXISTS_RESOURCE_DOWNLOAD", 1);
		SceneLoader.instance.SendMessage("SwitchScene", "MainMenu");
	}

	public void RestartDownloadAssetBundle()
	{
		StartCoroutine(DownloadAssetBundle());
	}
}
