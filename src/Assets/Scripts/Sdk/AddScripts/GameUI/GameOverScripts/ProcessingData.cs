//结算界面比较用的常量（SuccessUI / HBSucessUI 用作 case 标签，必须是常量）
public class ProcessingData
{
	//服务器返回的"无"（炸清/接清/三连胜/关注类型）
	public const string ZERO = "0";
	//游戏模式：一局、三局两胜、五局三胜
	public const string GAMEMODE_1 = "1";
	/// <summary>
	/// Same strings as the gameTypeModelDic keys SuccessUI reads.
	/// </summary>
	public const string GAMEMODE_3 = "3";
	public const string GAMEMODE_5 = "5";
}
