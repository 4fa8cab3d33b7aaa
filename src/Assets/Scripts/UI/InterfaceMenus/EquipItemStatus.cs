/// <summary>
/// 装備アイテムの種類 (KeepToEquipDetail.itemType と同じ値)
/// </summary>
public class EquipItemStatus
{
	public enum Type
	{
		KLAP = 1,
		STROKE = 2,
	}
}
