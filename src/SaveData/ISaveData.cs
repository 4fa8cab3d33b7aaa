/// <summary>
/// セーブデータの中身 (SaveData から Save / Load される)
/// </summary>
public interface ISaveData
{
	bool Save();
	bool Load();
}
