/*
 * Displays one leaderboard row. Init stores a {name, score, ...} string array and a 1-based rank,
 * then fills the rank, name and score texts and adds a rank sprite for the top three. Clear blanks
 * the texts when the parent's pool hides the item. While enabled, the item listens for player-info
 * and head-download events and removes the same handlers on disable.
 */
using DG.Tweening;
using Fenlerel.Solaris;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardItem : MonoBehaviour
{
    private Text _rankNumTxt;
    private Text _playerNameTxt;
    private Text _rankItemCountTxt;
    private Image _rankImg;
    private Image _headImg;
    private Image _countryImg;

    private string[] _playFabPlayerInfo;
    private int _itemRank = 1;

    /// <summary>
    /// Widgets are found by child name, so a renamed child leaves its field null.
    /// </summary>
    void Awake()
    {
        _rankNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Rank");
        _playerNameTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Name");
        _rankItemCountTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_KillNum");

        _rankImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Rank");
        _headImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Head");
        _countryImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Country");
    }

    /// <summary>
    /// Only the texts are blanked; the rank image keeps its state until UpdatePlayFabInfo sets it.
    /// </summary>
    public void Clear()
    {
        _rankNumTxt.text = string.Empty;
        _playerNameTxt.text = string.Empty;
        _rankItemCountTxt.text = string.Empty;
    }

    private void OnEnable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.
            AddEventListener<PlayFabPlayerInfo>("On_OnLeaderboardPlayerInfoChanged", OnPlayerInfoChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.
            AddEventListener<string, int>("On_OnPlayFabHeadDownloadSuccess", OnPlayerHeadLoadSuccess);
    }
    private void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.
            RemoveEventListener<PlayFabPlayerInfo>("On_OnLeaderboardPlayerInfoChanged", OnPlayerInfoChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.
            RemoveEventListener<string, int>("On_OnPlayFabHeadDownloadSuccess", OnPlayerHeadLoadSuccess);
    }

    /// <summary>
    /// pfpi needs at least two entries, since the name and score are read from indices 0 and 1.
    /// </summary>
    public void Init(string[]  pfpi, int _rank)
    {
        _itemRank = _rank;
        _playFabPlayerInfo = pfpi;
        UpdatePlayFabInfo();
    }

    private void OnPlayerHeadLoadSuccess(string playfabId, int index)
    {

    }
    
    private void OnPlayerInfoChanged(PlayFabPlayerInfo pfpi)
    {
        
    }

    /// <summary>
    /// The rank image is switched off first because pooled items are reused: an item that showed
    /// rank 2 and now gets rank 5 would otherwise keep the old sprite. Ranks 1 to 3 get their
    /// sprite from the resource manager.
    /// </summary>
    private void UpdatePlayFabInfo()
    {
        _rankImg.enabled = false;

        if (_itemRank < 4)
        {
            _rankImg.enabled = true;
            _rankImg.sprite = ResourceManager.GetInstance().GetLeaderBoardRankIMg(_itemRank);
        }
        _rankNumTxt.text = _itemRank + string.Empty;
        _playerNameTxt.text = _playFabPlayerInfo[0];
        _rankItemCountTxt.text = string.Empty + _playFabPlayerInfo[1];
    }
    

    void Update()
    {

    }
}
