/*
 * Holds login, leaderboard and cloud-save state in a lazily created instance. Nothing in this
 * class sets _isLogined to true, so IsLoginedPlayFab reads false and UpdateUserData only logs. The
 * two leaderboard lists start empty and are only cleared here, and the getters hand out the live
 * lists. The display name and head icon index come from PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PlayFab（登录、排行榜、云存档）的封装。
/// 这个服务器没有重建：PlayFabManager 一直处于未登录状态，下载的排行榜和推荐数据一直为空，
/// 排行榜窗口因此只显示游戏自带的示例行。自己的昵称和头像来自本地存档。
/// </summary>
public class PlayFabManager
{
    private const string DisplayNameKey = "PlayFabDisplayName";
    private const string HeadIconKey = "PlayFabHeadIconIndex";

    private static PlayFabManager _instance;

    public static PlayFabManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayFabManager();
            }
            return _instance;
        }
    }

    private bool _isLogined = false;
    private List<PlayFabPlayerInfo> _headShotLeaderBoardList = new List<PlayFabPlayerInfo>();
    private List<PlayFabPlayerInfo> _selfCountryLeaderBoardList = new List<PlayFabPlayerInfo>();

    /// <summary>
    /// 下次打开排行榜时是否需要重新下载
    /// </summary>
    public bool isNeedDownLoadGlobaHeadShotLeaderboard = true;
    public bool isNeedDownLoadGlobaKillLeaderboard = true;

    /// <summary>
    /// 推荐游戏数据是否已下载
    /// </summary>
    public bool isHighlyRecommentedDataAlreadyDownload = false;

    public bool IsLoginedPlayFab
    {
        get { return _isLogined; }
    }

    /// <summary>
    /// 爆头榜（全球）
    /// </summary>
    public List<PlayFabPlayerInfo> GetHeadShotLeadboardInfoList()
    {
        // This returns the stored list itself, so a caller's changes alter it, and later
        // ClearLeaderBoardInfo calls empty what the caller holds.
        return _headShotLeaderBoardList;
    }

    /// <summary>
    /// 杀敌榜（本国）
    /// </summary>
    public List<PlayFabPlayerInfo> GetSelfCountryLeaderBoardInfoList()
    {
        return _selfCountryLeaderBoardList;
    }

    /// <summary>
    /// 自己的昵称：第一次使用时生成 "Player" + 四位数并保存
    /// </summary>
    public string GetSelfDisPlayName()
    {
        string displayName = PlayerPrefs.GetString(DisplayNameKey, string.Empty);
        if (displayName == string.Empty)
        {
            // Random.Range with ints excludes its upper bound, so names run from Player1000 to
            // Player9999. Saving the name makes each later call return the same one.
            displayName = "Player" + Random.Range(1000, 10000);
            PlayerPrefs.SetString(DisplayNameKey, displayName);
        }
        return displayName;
    }

    /// <summary>
    /// 自己的头像序号，默认 0
    /// </summary>
    public int GetHeadIconIndex()
    {
        // GetInt returns 0 when the key has never been set.
        return PlayerPrefs.GetInt(HeadIconKey);
    }

    /// <summary>
    /// 清空一种排行榜的数据
    /// </summary>
    public void ClearLeaderBoardInfo(LeaderBoardType type)
    {
        // Any type other than HeadShot, which means Kill, clears the self-country list.
        if (type == LeaderBoardType.HeadShot)
        {
            _headShotLeaderBoardList.Clear();
        }
        else
        {
            _selfCountryLeaderBoardList.Clear();
        }
    }

    /// <summary>
    /// 退出游戏前清空登录状态和下载的数据
    /// </summary>
    public void ClearPlayFabData()
    {
        _isLogined = false;
        _headShotLeaderBoardList.Clear();
        _selfCountryLeaderBoardList.Clear();
        isHighlyRecommentedDataAlreadyDownload = false;
        // The download flags go back to true, so the next leaderboard opening asks for a fresh
        // download.
        isNeedDownLoadGlobaHeadShotLeaderboard = true;
        isNeedDownLoadGlobaKillLeaderboard = true;
    }

    /// <summary>
    /// 上传云存档；未登录时不上传（服务器没有重建，所以总是这样）
    /// </summary>
    public void UpdateUserData(Dictionary<string, string> data)
    {
        if (!_isLogined)
        {
            // Only the item count is logged; the data itself goes nowhere.
            Debug.Log("PlayFab 未登录，云存档未上传：" + data.Count + " 项");
        }
    }
}
