using UnityEngine;

/// <summary>
/// PauseBGに使用するクラスです。
/// たまに画面の右上にゴミが出る現象を解消するために存在します。
/// </summary>
public class GameAlphaBG : MonoBehaviour
{
	/// <summary>
	/// 初期化処理。
	/// </summary>
	void Start ()
	{	
		// This runs once at Start. Later deactivation by other code is not undone here.
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 更新処理。
	/// </summary>
	void Update ()
	{
	}
}
