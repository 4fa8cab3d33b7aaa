using UnityEngine;

/// <summary>
/// フィーバー中の+10P←←←に使用するクラスです。
/// </summary>
public class GameFeverPPLavel : MonoBehaviour
{
	/// <summary>
	/// 初期化処理。
	/// </summary>
	void Start () {}

	/// <summary>
	/// 更新処理。
	/// </summary>
	void Update ()
	{
		// Moves one unit left and one up each frame, so the speed follows the frame rate. z is
		// pinned at -5.
		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x - 1.0f, gameObject.transform.localPosition.y + 1.0f, -5.0f);
	}

	/// <summary>
	/// 破棄処理。
	/// </summary>
	void Destroy()
	{
		Destroy(gameObject);
	}
}
