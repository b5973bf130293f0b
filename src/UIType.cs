/// <summary>
/// 窗口类型，名字即 Resources/UI 下的预制体名
/// </summary>
public enum UIType
{
    UnKnown,
    Loading,
    ShopPlane,
    LeaderBoard,
    Setting,
    SelfProfile
}
