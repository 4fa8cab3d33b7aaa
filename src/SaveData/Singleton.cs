/// <summary>
/// 最初に使われたときに 1 つだけ作られるインスタンス
/// </summary>
public class Singleton<T> where T : class, new()
{
	private static T mInstance = null;

	public static T instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new T();
			}
			return mInstance;
		}
	}
}
