/// <summary>
/// デバイスの解像度タイプを定義するクラス
/// </summary>
public class DeviceResolutionType {
	/// <summary>
	/// Distinct constant ints, so DeviceTool can use them directly as switch case labels.
	/// </summary>
	public const int hdpi = 1;
	public const int xhdpi = 2;
	public const int iPhone5 = 3;
	public const int iPhone4s = 4;
	public const int inch7 = 5;
	public const int inch10 = 6;
}
