/*
 * Drives a leaderboard window with two tabs, headshots and kills, each drawn from a fixed list of
 * rows. The local player's saved score from PlayerPrefs is inserted into that list once it beats a
 * row. A tab click or a manager event sets the current type, updates the title and tab images and
 * fills the self row. It then points lastlist at the matching list and hands it to
 * UpdateLeaderItemInfo, which grows a pool of LeaderBoardItem copies as needed and gives each row
 * its index plus one as rank. Dispatcher events are subscribed only while the window is enabled.
 */
using System.Collections.Generic;
using DG.Tweening;
using Fenlerel.Solaris;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoard : UIBaseWindow
{
    /// <summary>
    /// Rows for the kill board, each {name, score, third value}; items read only the first two. The
    /// list is changed in place when the player's score is inserted, so the insert lasts for the
    /// window's lifetime.
    /// </summary>
    private List<string[]> listBaoTou = new List<string[]> { new[] { "player_one", "999", "22" }, new[] { "漠漠纷纷", "880", "35" }, new[] { "柒柒", "775", "64" }, new[] { "王王", "760", "77" }, new[] { "维维", "680", "55" }, new[] { "张萨比", "640", "32" }, new[] { "王麻子", "610", "87" }, new[] { "钢蛋", "580", "88" }, new[] { "下批", "310", "34" }, new[] { "荣耀", "55", "40" } };

    /// <summary>
    /// Rows for the headshot board, with the same layout and the same in-place insertion as
    /// listBaoTou.
    /// </summary>
    private List<string[]> list = new List<string[]> { new[] { "player_one", "899", "22" }, new[] { "漠漠纷纷", "780", "35" }, new[] { "柒柒", "770", "64" }, new[] { "王王", "740", "77" }, new[] { "维维", "650", "55" }, new[] { "张萨比", "600", "32" }, new[] { "王麻子", "580", "87" }, new[] { "钢蛋", "520", "88" }, new[] { "下批", "280", "34" }, new[] { "荣耀", "55", "40" } };

    /// <summary>
    /// Refers to whichever of the two lists is shown, not a copy, so an insert into that list shows
    /// through it.
    /// </summary>
    private List<string[]> lastlist = new List<string[]>();

    private int i = 0;
    /// <summary>
    /// Set in Awake, so the most recently awoken window is the one reachable here.
    /// </summary>
    public static LeaderBoard Instance;

    private Image _titleImg;
    private Text _titleTxt;
    private Button _headShotBtn;
    private Button _killBtn;
    private Button _selfUpdateBtn;

    private Text _rankNumTxt;
    private Text _playerNameTxt;
    private Text _rankItemCountTxt;
    private Image _selfCountryImg;

    private Transform _downLoadLeaderBoardTips;
    private Transform _selfRankItem;
    private Transform _nullLeaderboardTips;
    private Transform _leaderBoardItemParent;
    /// <summary>
    /// Prefab that every row item is instantiated from, assigned in the Inspector.
    /// </summary>
    [SerializeField]
    private LeaderBoardItem _leaderBoardItem;

    private Tweener _loadingTweener;
    /// <summary>
    /// Pool of created row items; it only grows, and items beyond the rows being shown stay hidden.
    /// </summary>
    private List<LeaderBoardItem> _allLeaderBoardItemList = new List<LeaderBoardItem>();

    private LeaderBoardType _currentLeaderBoardType;
    /// <summary>
    /// Replaced by the manager's list only when that list has entries; its count sizes the pool in
    /// UpdateLeaderItemInfo.
    /// </summary>
    private List<PlayFabPlayerInfo> _leaderBoardInfoList = new List<PlayFabPlayerInfo>();
    /// <summary>
    /// Set by the refresh button and cleared when the manager reports a changed board or the window
    /// is enabled again, so repeated clicks do not start repeated downloads.
    /// </summary>
    private bool isUpdatingHeadshot = false;
    private bool isUpdatingKill = false;
    /// <summary>
    /// Every widget is looked up by child name, so renaming a child in the prefab leaves its field
    /// null. Both tip panels start hidden, and ten row items are built up front to match the ten
    /// rows of each fixed list.
    /// </summary>
    void Awake()
    {
        Instance = this;
        _titleImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_TitleImage");
        _titleTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Title");
        _headShotBtn = GameUtility.FindDeepChild<Button>(gameObject, "GloabalHeadShotBtn");
        _killBtn = GameUtility.FindDeepChild<Button>(gameObject, "GloabalKillShotBtn");
        _selfUpdateBtn = GameUtility.FindDeepChild<Button>(gameObject, "UpdateBtn");

        _rankNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_SelfRank");
        _playerNameTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_SelfName");
        _rankItemCountTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_SelfKillNum");
        _selfRankItem = GameUtility.FindDeepChild(gameObject, "SelfRankItem");

        _nullLeaderboardTips = GameUtility.FindDeepChild(gameObject, "NullLeaderboardTips");
        _downLoadLeaderBoardTips = GameUtility.FindDeepChild(gameObject, "DownLoadLeaderBoardTips");
        
        _leaderBoardItemParent = GameUtility.FindDeepChild(gameObject, "LeaderBoardItemContent");
        _selfCountryImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_SelfCountry");

        _nullLeaderboardTips.gameObject.SetActive(false);
        _downLoadLeaderBoardTips.gameObject.SetActive(false);

        CreateLeaderBoardItem(10);
        
        EventTriggerListener.OnClickAddListener(_headShotBtn, OnClickHeadShotBtn);
        EventTriggerListener.OnClickAddListener(_killBtn, OnClickKillBtn);
        EventTriggerListener.OnClickAddListener(_selfUpdateBtn, OnClickSelfUpdateBtn);
    }

    /// <summary>
    /// Flags are reset here because a request still pending when the window closed would otherwise
    /// block the refresh button. The self row stays hidden until a tab draws it. Listeners added
    /// here are removed in OnDisable with the same names and handlers.
    /// </summary>
    public void OnEnable()
    {
        Debug.Log("kaiqi");
        isUpdatingKill = false;
        isUpdatingHeadshot = false;
        _selfRankItem.gameObject.SetActive(false);
        UpdateSelfInfo();
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_OnPlayFabLeaderBoardChanged", OnLeaderBoardInfosChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_OnPlayFabLoginSuccess", OnPlayFabLoginSuccess);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_OnSelfInfoChanged", UpdateSelfInfo);
        SingleData<UnityCallSDK>.Instance.GameRank();
    }

    public void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_OnPlayFabLeaderBoardChanged", OnLeaderBoardInfosChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_OnPlayFabLoginSuccess", OnPlayFabLoginSuccess);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_OnSelfInfoChanged", UpdateSelfInfo);

    }

    /// <summary>
    /// Redraws whichever tab was active once login completes; with any other type value nothing
    /// happens.
    /// </summary>
    void OnPlayFabLoginSuccess()
    {
        if (PlayFabManager.instance.IsLoginedPlayFab)
        {
            if (_currentLeaderBoardType == LeaderBoardType.Kill)
            {
                OnClickKillBtn();
            }
            else if (_currentLeaderBoardType == LeaderBoardType.HeadShot)
            {
                OnClickHeadShotBtn();
            }
        }
    }
    /// <summary>
    /// Only the first click per type requests a download: it marks that board as needing download,
    /// clears the manager's cached entries for the type and redraws. The flag is set either way and
    /// stays set until OnLeaderBoardInfosChanged or OnEnable clears it.
    /// </summary>
    private void OnClickSelfUpdateBtn()
    {
        if (_currentLeaderBoardType == LeaderBoardType.HeadShot)
        {
            if (!isUpdatingHeadshot)
            {
                PlayFabManager.instance.isNeedDownLoadGlobaHeadShotLeaderboard = true;
                PlayFabManager.instance.ClearLeaderBoardInfo(_currentLeaderBoardType);
                OnClickHeadShotBtn();
            }
            isUpdatingHeadshot = true;
        }
        else if (_currentLeaderBoardType == LeaderBoardType.Kill)
        {
            if (!isUpdatingKill)
            {
                PlayFabManager.instance.isNeedDownLoadGlobaKillLeaderboard = true;
                PlayFabManager.instance.ClearLeaderBoardInfo(_currentLeaderBoardType);
                OnClickKillBtn();
            }
            isUpdatingKill = true;
        }

    }
    public void OnEnableChooseHeadShot()
    {
        OnClickHeadShotBtn();
    }
    /// <summary>
    /// Runs when the manager reports new data. It clears only the active tab's pending flag and
    /// redraws that tab, headshots through UpdateGlobalLeaderBoard and kills through
    /// UpdateSelfCountryLeaderBoard.
    /// </summary>
    private void OnLeaderBoardInfosChanged()
    {
        if (_currentLeaderBoardType == LeaderBoardType.HeadShot)
        {
            isUpdatingHeadshot = false;
            UpdateGlobalLeaderBoard();
        }
        else if (_currentLeaderBoardType == LeaderBoardType.Kill)
        {
            isUpdatingKill = false;
            UpdateSelfCountryLeaderBoard();
        }
    }

    /// <summary>
    /// The type must be set before UpdateLeaderTypeBtnState reads it, and items are cleared before
    /// the board is redrawn.
    /// </summary>
    private void OnClickHeadShotBtn()
    {
        _selfRankItem.gameObject.SetActive(false);
        _currentLeaderBoardType = LeaderBoardType.HeadShot;
        UpdateLeaderTypeBtnState();
        ClearItemInfo();
        UpdateGlobalLeaderBoard();
    }

    private void OnClickKillBtn()
    {
        _selfRankItem.gameObject.SetActive(false);
        _currentLeaderBoardType = LeaderBoardType.Kill;
        UpdateLeaderTypeBtnState();
        ClearItemInfo();
        UpdateSelfCountryLeaderBoard();
    }
    

    /// <summary>
    /// Child 0 of each tab button shows its image only while that tab is not active, so the active
    /// tab is the one without it.
    /// </summary>
    private void UpdateLeaderTypeBtnState()
    {
        _titleImg.sprite = ResourceManager.GetInstance().GetLeaderBoardTitleImg(_currentLeaderBoardType == LeaderBoardType.HeadShot);
        _titleTxt.text = _currentLeaderBoardType == LeaderBoardType.HeadShot ? "爆头" : "杀敌";

        _killBtn.transform.GetChild(0).GetComponent<Image>().enabled = (_currentLeaderBoardType != LeaderBoardType.Kill);
        _headShotBtn.transform.GetChild(0).GetComponent<Image>().enabled = (_currentLeaderBoardType != LeaderBoardType.HeadShot);
        
    }

    /// <summary>
    /// Kills any running spin and resets the angle to zero so the new spin starts upright. The new
    /// tween adds 360 degrees about Z every 2 seconds, linearly, looping without end (-1) until
    /// UpdateLeaderBoardType kills it.
    /// </summary>
    private void ShowLoadingAnimation()
    {
        Transform roundImg = _downLoadLeaderBoardTips.GetChild(0);
        if (_loadingTweener != null)
        {
            _loadingTweener.Kill(false);
            roundImg.transform.localEulerAngles = Vector3.zero;
        }

        _loadingTweener = roundImg.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, 360), 2, RotateMode.LocalAxisAdd);
        _loadingTweener.SetEase(Ease.Linear);
        _loadingTweener.SetLoops(-1);
    }
    /// <summary>
    /// Draws the headshot tab: it fills the self row, takes the manager's headshot list when it has
    /// entries, inserts the player into list and shows it.
    /// </summary>
    private void UpdateGlobalLeaderBoard()
    {
        ShowSelfRank(LeaderBoardType.HeadShot);
        bool isNull = PlayFabManager.instance == null || PlayFabManager.instance.GetHeadShotLeadboardInfoList().Count < 1;
        if (!isNull)
            _leaderBoardInfoList = PlayFabManager.instance.GetHeadShotLeadboardInfoList();
        int leadbord;
        int self;

        // Example: with 700 headshots, rows 899, 780, 770 and 740 are not beaten but 650 at index
        // 4 is, so a {name, 700} row goes in at index 4 and shows as rank 5. The insert happens
        // only while the list holds exactly 10 rows, so the inner loop adds at most one row. After
        // that the count is 11 and later calls add none.
        for (int i = 0; i < list.Count; i++)
        {
            leadbord = int.Parse(list[i][1]);
            self = PlayerPrefs.GetInt("HeadShots");
            if (self > leadbord)
            {
                for (int j = 0; j < list.Count; j++)
                {
                    if (list.Count == 10)
                        list.Insert(i, new string[] { PlayFabManager.instance.GetSelfDisPlayName(), PlayerPrefs.GetInt("HeadShots").ToString() });
                }
                break;
            }
        }
        // lastlist now refers to list itself, so the inserted row is part of what gets drawn.
        lastlist = list;
        UpdateLeaderBoardType(isNull);
    }

    
    

    /// <summary>
    /// Draws the kill tab the same way from listBaoTou and the saved "Kill" count. Example: with
    /// 700 kills, 999, 880, 775 and 760 are not beaten but 680 at index 4 is, so the player's row
    /// goes in at index 4 as rank 5. Once the list holds 11 rows, no further row is added.
    /// </summary>
    private void UpdateSelfCountryLeaderBoard()
    {
        ShowSelfRank(LeaderBoardType.Kill);
        bool isNull = PlayFabManager.instance == null || PlayFabManager.instance.GetSelfCountryLeaderBoardInfoList().Count < 1;
        if (!isNull)
            _leaderBoardInfoList = PlayFabManager.instance.GetSelfCountryLeaderBoardInfoList();
        for (int i = 0; i < listBaoTou.Count; i++)
        {
            if (PlayerPrefs.GetInt("Kill") > int.Parse(listBaoTou[i][1]))
            {
                if (listBaoTou.Count == 10)
                    listBaoTou.Insert(i, new string[] { PlayFabManager.instance.GetSelfDisPlayName(), PlayerPrefs.GetInt("Kill").ToString() });
                break;
            }
        }
        lastlist = listBaoTou;
        UpdateLeaderBoardType(isNull);
    }
    /// <summary>
    /// Stops the loading spin and hides the download tip. Whether or not the manager's list was
    /// empty, it then hides the empty-board tip and refreshes the rows.
    /// </summary>
    private void UpdateLeaderBoardType(bool isNull)
    {
        _loadingTweener.Kill(false);
        _downLoadLeaderBoardTips.gameObject.SetActive(false);
        if (!isNull)
        {
            _nullLeaderboardTips.gameObject.SetActive(false);
            UpdateLeaderItemInfo();
        }
        else
        {
            _nullLeaderboardTips.gameObject.SetActive(false);
            UpdateLeaderItemInfo();
        }

    }
    /// <summary>
    /// 刷新排行榜各个小条目的信息
    /// </summary>
    private void UpdateLeaderItemInfo()
    {
        // num is how many items to add before drawing: the kill list's length if lastlist is
        // empty, otherwise how many more entries the manager's list has than the pool. A zero or
        // negative result adds nothing.
        int num;
        if (lastlist.Count == 0)
        {
            num = listBaoTou.Count;
        }
        else
        { 
            num = _leaderBoardInfoList.Count - _allLeaderBoardItemList.Count;
        }
        Debug.Log("num = " + num);
        if (num > 0)
        {
            CreateLeaderBoardItem(num);
        }
        // Every item is cleared and hidden so rows left over from a longer list do not stay
        // visible.
        ClearItemInfo();
        // On the very first display, the chosen board's list is shown. A missing key reads as 0,
        // and setting the flag makes this happen only once.
        if (PlayerPrefs.GetInt("FirstRank") == 0)
        {
            lastlist = _currentLeaderBoardType == LeaderBoardType.HeadShot ? list : listBaoTou;
            PlayerPrefs.SetInt("FirstRank",1);
        }
        // Guarantees one item per row: 11 rows against a pool of 10 creates one more item, then
        // clears all of them again.
        if (lastlist.Count > _allLeaderBoardItemList.Count)
        {
            CreateLeaderBoardItem(lastlist.Count - _allLeaderBoardItemList.Count);
            ClearItemInfo();
        }
        // Rows are drawn in list order with ranks starting at 1, and each row array is passed to
        // its item as is.
        int i = 0;
        foreach (var p in lastlist)
        {
            var item = _allLeaderBoardItemList[i];
            item.gameObject.SetActive(true);
            item.Init(p, i + 1);
            i++;
        }
    }
    /// <summary>
    /// Adds num items from the prefab under the content parent. SetParent keeps world placement by
    /// default, so local position, scale and rotation are reset to match the parent. Items start
    /// active; ClearItemInfo hides them.
    /// </summary>
    private void CreateLeaderBoardItem(int num)
    {
        for (int i = 0; i < num; i++)
        {
            LeaderBoardItem item = Instantiate<LeaderBoardItem>(_leaderBoardItem);
            item.gameObject.SetActive(true);
            item.transform.SetParent(_leaderBoardItemParent);
            item.gameObject.transform.localPosition = Vector3.zero;
            item.gameObject.transform.localScale = Vector3.one;
            item.gameObject.transform.localEulerAngles = Vector3.zero;
            _allLeaderBoardItemList.Add(item);
        }
    }
    private void ClearItemInfo()
    {
        foreach (LeaderBoardItem item in _allLeaderBoardItemList)
        {
            item.Clear();
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新自己的Item
    /// </summary>
    private void ShowSelfRank(LeaderBoardType type)
    {
        // Shows the self row with the player's display name and the saved count for the given
        // type; a key that was never saved reads as 0.
        _selfRankItem.gameObject.SetActive(true);
        switch (type)
        {
            case LeaderBoardType.Kill:
                _playerNameTxt.text = PlayFabManager.instance.GetSelfDisPlayName();
                _rankItemCountTxt.text = PlayerPrefs.GetInt("Kill") + "";
                break;
            case LeaderBoardType.HeadShot:
                _playerNameTxt.text = PlayFabManager.instance.GetSelfDisPlayName();
                _rankItemCountTxt.text = PlayerPrefs.GetInt("HeadShots") + "";
                break;
        }
    }
    /// <summary>
    /// 这里的更新自己的信息目前只有名字这一条信息
    /// </summary>
    private void UpdateSelfInfo()
    {
        // Runs on enable and on the self-info-changed event. It updates only the name, so the
        // count set by ShowSelfRank stays.
        _playerNameTxt.text = PlayFabManager.instance.GetSelfDisPlayName();
    }

    
    void Update()
    {

    }
}
