/// <summary>
/// 游戏语言
/// </summary>
public enum GameLanguage
{
    English,
    ChineseSimplified,
    ChineseTraditional,
    Japanese,
    Portuguese
}
