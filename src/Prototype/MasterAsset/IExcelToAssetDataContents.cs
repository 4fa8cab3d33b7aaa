/// <summary>
/// Excel から作るマスターデータのアセット
/// </summary>
public interface IExcelToAssetDataContents
{
	void Clear();
	void AddItem(object addItem);
}
