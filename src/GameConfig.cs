/// <summary>
/// 游戏固定配置。
/// </summary>
public static class GameConfig
{
    /// <summary>
    /// 调试模式（开启后可用测试按键）
    /// </summary>
    public static bool isDebuged = false;

    /// <summary>
    /// 每个章节的关卡数
    /// </summary>
    public static int eachMapLevelCount = 20;

    /// <summary>
    /// 实际屏幕宽度（UI 单位），大厅测得后写入
    /// </summary>
    public static float realScreenWidth = 1334;

    /// <summary>
    /// 看视频奖励的金币数
    /// </summary>
    public static int watchVideoRewardNum = 200;

    /// <summary>
    /// 评分跳转的商店地址
    /// </summary>
    public static string RateGameAndroidUrl = "market://details?id=com.example.sniper";
}
