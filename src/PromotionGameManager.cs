/*
 * Holds one shared list of promoted games, created on first access of instance. Nothing here fills
 * the list, so it starts empty.
 */
using System.Collections.Generic;

/// <summary>
/// 推荐游戏列表，下载前为空（下载来自未重建的 PlayFab，所以一直为空）。
/// </summary>
public class PromotionGameManager
{
    private static PromotionGameManager _instance;

    public static PromotionGameManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PromotionGameManager();
            }
            return _instance;
        }
    }

    public List<HighlyPromotionGameInfo> HighlyPromotionGameInfoList = new List<HighlyPromotionGameInfo>();
}
