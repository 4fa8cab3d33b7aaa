using UnityEngine;

/// <summary>
/// 装備画面へ渡す値 (Prefabs/Keeps/ToEquipDetail)
/// プレハブは作ってすぐ消されるので、値は static に持つ
/// </summary>
public class KeepToEquipDetail : MonoBehaviour
{
	private static int mItemType = (int)EquipItemStatus.Type.KLAP;

	/// <summary>
	/// 1 クラップ, 2 ストローク
	/// </summary>
	public int itemType { get { return mItemType; } set { mItemType = value; } }
}
