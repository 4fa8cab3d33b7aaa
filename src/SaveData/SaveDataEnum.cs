/// <summary>
/// セーブデータの値
/// </summary>
public static class SaveDataEnum
{
	/// <summary>
	/// ステージの状態 (0 未クリア, 1 クリア, 2 完全クリア): 完全クリアでアルバムが開く
	/// </summary>
	public enum StageStatus
	{
		OPEN = 2,
	}
}
