/*
 * Holds flags and values for one run of the program in a lazily created instance, so they carry
 * across scene loads. Field initializers run before the private constructor. The language is
 * therefore taken from Application.systemLanguage, and then Screen.width is recorded, both at
 * first access; later changes to either are not picked up. Nothing here is saved, so each launch
 * starts from these defaults.
 */
using UnityEngine;

/// <summary>
/// 大厅与关卡之间传递的一次性标记，第一次使用时创建。
/// </summary>
public class LoadingOnces
{
    private static LoadingOnces _instance;

    public static LoadingOnces Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoadingOnces();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 是否从结算界面回到主界面
    /// </summary>
    public bool isShowAdsFromSettlement = false;

    /// <summary>
    /// 游戏语言，创建时取自设备语言
    /// </summary>
    public GameLanguage currentGameLanguage = FromSystemLanguage(Application.systemLanguage);

    /// <summary>
    /// 回到大厅后进入下一关 / 重玩当前关
    /// </summary>
    public bool isToNextLevel = false;
    public bool isRetryCurrentLevel = false;

    /// <summary>
    /// 最近一次游玩的关卡
    /// </summary>
    public int currentLevel = 1;

    /// <summary>
    /// 屏幕宽度，创建时测量
    /// </summary>
    public float screenWidth;

    /// <summary>
    /// 本次启动是否还要弹出推荐
    /// </summary>
    public bool isFirstAppShowHighRecommented = true;

    /// <summary>
    /// 本次启动玩过的局数
    /// </summary>
    public int playTimes = 0;

    /// <summary>
    /// 评分时是否给了差评
    /// </summary>
    public bool isRatedUsBad = false;

    private LoadingOnces()
    {
        // This is the pixel width at the moment of first access; for example, 1334 on a 1334x750
        // screen.
        screenWidth = Screen.width;
    }

    /// <summary>
    /// 中文与简体中文用简体，其他未列出的语言用英语
    /// </summary>
    private static GameLanguage FromSystemLanguage(SystemLanguage language)
    {
        switch (language)
        {
            // Plain Chinese maps to Simplified. Unlisted languages such as French fall to the
            // default, English.
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                return GameLanguage.ChineseSimplified;
            case SystemLanguage.ChineseTraditional:
                return GameLanguage.ChineseTraditional;
            case SystemLanguage.Japanese:
                return GameLanguage.Japanese;
            case SystemLanguage.Portuguese:
                return GameLanguage.Portuguese;
            default:
                return GameLanguage.English;
        }
    }
}
