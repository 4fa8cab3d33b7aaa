using UnityEngine;

/// <summary>
/// アイテムを選択しているパネルのクラスです。
/// </summary>
public class ItemPanelSelect : MonoBehaviour
{
	/// <summary>
	/// 初期化処理
	/// </summary>
	void Start () {}

	/// <summary>
	/// 更新処理。
	/// </summary>
	void Update () {}
}
