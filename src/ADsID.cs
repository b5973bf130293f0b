/// <summary>
/// 广告与事件 id。值是 UnityCallSDK.SDKCallU3D 处理的代码（SDK 播放完会回传同一个 id）：
/// 激励视频的 id 就是调用其请求所存回调的那个 case；带遮罩的插屏用关闭遮罩的代码。
/// </summary>
public static class ADsID
{
    // 初始化、加载、插屏
    public const string initAndroid = "801";
    public const string Loading = "113";
    public const string InsertAD_01 = "106";

    // 激励视频：50-67
    public const string RewardPanelVideo = "50";
    /// <summary>
    /// The reward codes run from 50 to 67 with no repeats, so each reward's returned code matches
    /// only its own stored callback.
    /// </summary>
    public const string Resurgence = "51";
    public const string Clothing = "52";
    public const string Weapon = "53";
    public const string Endless = "54";
    public const string USA = "55";
    public const string TX = "56";
    public const string M249 = "57";
    public const string AUG = "58";
    public const string RPG_7 = "59";
    public const string M16 = "60";
    public const string Gem_300 = "61";
    public const string Gem_1000 = "62";
    public const string M79 = "63";
    public const string BUJI = "64";
    public const string UnLockedLevel3 = "65";
    public const string UnLockedLevel4 = "66";
    public const string ZQZB = "67";

    // 显示遮罩的插屏：回传的代码会隐藏遮罩（105, 108, 114, 118-121）
    public const string Pause = "105";
    public const string EditTeam = "108";
    public const string gameXF = "114";
    /// <summary>
    /// rpg_7 differs from RPG_7 only in letter case. It holds masked-interstitial code 118, not
    /// reward code 59, so using the wrong one sends the reply down the other path.
    /// </summary>
    public const string rpg_7 = "118";
    public const string menuXF = "119";
    public const string RewardPanel = "120";
    public const string Setting = "121";
    /// <summary>
    /// Zqzb, Rank and Win reuse 105, 108 and 114, the codes of Pause, EditTeam and gameXF. Their
    /// replies cannot be told apart from those and also just hide the mask. Zqzb also differs from
    /// ZQZB (67) only in letter case.
    /// </summary>
    public const string Zqzb = "105";
    public const string Rank = "108";
    public const string Win = "114";

    // 其余：回传时不命中任何 case
    public const string QuitGame = "201";
    public const string OpenBannerTop = "202";
    public const string CloseBanner = "203";
    public const string selectWeapone = "204";
    public const string InformationBoard = "205";

    // 客服（平台询问，SDK 回答 0 表示没有）
    public const string kefu = "903";
}
