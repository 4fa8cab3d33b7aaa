/// <summary>
/// ステージの状態
/// </summary>
public class StageManager
{
	/// <summary>
	/// 完全クリア (SaveData の status 2) でアルバムの絵が見られる
	/// </summary>
	public enum STATUS
	{
		ENABLE = 2,
	}
}
