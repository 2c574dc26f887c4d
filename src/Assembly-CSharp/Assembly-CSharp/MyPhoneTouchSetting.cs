/// <summary>
/// タッチ設定
/// </summary>
public class MyPhoneTouchSetting
{
	// 何本目の指か
	public enum MULTI_TYPE
	{
		MULTI_UNO = 0,	// 1本目
		MULTI_DOS,		// 2本目
		MAX,
	}
}
