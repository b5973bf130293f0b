/// <summary>
/// 排行榜类型：杀敌榜、爆头榜
/// </summary>
public enum LeaderBoardType
{
    Kill,
    HeadShot
}
