using UnityEngine;

/// <summary>
/// フィーバーゲージに使用するクラスです。
/// </summary>
public class FeverTimer : MonoBehaviour
{
	/// <summary>
	/// 初期化処理。
	/// </summary>
	void Start () 
	{
	}

	/// <summary>
	/// 更新処理。
	/// </summary>
	void Update () 
	{
	}
}
