/*
 * Drives the chapter and level panel. Awake creates one MapLevelToggle per level under a
 * ToggleGroup and wires the unlock, watch and promotion buttons. OnChooseMap records the chosen
 * map, picks the toggle to turn on (next level, retry or saved progress), refreshes each toggle's
 * locked look, and shows star progress for a locked chapter. Purchase success and SDK callbacks
 * both end in UnlockMap, which stores the unlock under the map name captured at click time.
 * OnEnable registers listeners that OnDisable removes, and after a short delay it re-announces the
 * saved map, scrolls the map grid and adjusts the content offset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

/// <summary>
/// 层级选择界面的ui控件逻辑脚本
/// </summary>
public class MapLevelPlane : MonoBehaviour
{

    /// <summary>
    /// Set in Awake to the most recently awakened instance.
    /// </summary>
    public static MapLevelPlane instance;

    /// <summary>
    /// 每个滚动层级的关卡数
    /// </summary>
    private int _eachMapLevel = 20;

    /// <summary>
    /// 锁定提示框父物体
    /// </summary>
    private Transform _lockTipsPlane;
    /// <summary>
    /// Fill bar and "have/need" text for star progress, shown only when a locked chapter is chosen.
    /// </summary>
    private Image _silderFillAmount;
    private Text _starTxtFillAmountNum;

    private Button _unLockMapBtn;
    private Button _watchBtn;

    /// <summary>
    /// 地图按钮的列表
    /// </summary>
    public List<MapChooseBtn> _mapList = new List<MapChooseBtn>();

    /// <summary>
    /// 关卡toggle按钮的列表
    /// </summary>
    private List<MapLevelToggle> _mapLevelList = new List<MapLevelToggle>();

    /// <summary>
    /// Used by DealMiddleContent on wide screens: with -35, the offset is 17.5, so the content
    /// moves to x = -52.5.
    /// </summary>
    public float middleLevelToRightPixelUnit = -35;
    /// <summary>
    /// 关卡toggle按钮的预设
    /// </summary>
    private GameObject _levelTogglePrefab;

    /// <summary>
    /// 关卡层级的网格
    /// </summary>
    private GridLayoutGroup _mapLevelGrid;
    /// <summary>
    /// 地图按钮的网格
    /// </summary>
    private GridLayoutGroup _mapButtonGrid;

    private RectTransform _mapContent;

    /// <summary>
    /// 初始屏幕宽度
    /// </summary>
    public float screenWidth = 1334;
    private float _initScreenWidth = 1334;

    /// <summary>
    /// 充值礼包的内购id
    /// </summary>
    private string _unlockProductId = "com.map.unlock";
    /// <summary>
    /// 记录开始时候的地图名，用做判断用
    /// </summary>
    private string _oldChooseMapName = "null";

    /// <summary>
    /// Set when an unlock button is clicked and read later by UnlockMap, so the unlock goes to the
    /// map that was current at click time, even if the selection changes before the callback.
    /// </summary>
    private string _buyMapName = string.Empty;
    public Button _recommentedImgBtn;
    /// <summary>
    /// The promotion entry picked by ShowAdHighlyRecommented. It stays null until a non-empty list
    /// arrives, and OnClickOpenBtn does nothing while it is null.
    /// </summary>
    private HighlyPromotionGameInfo adhrm;
    /// <summary>
    /// One-shot guard, so DealMiddleContent moves the content only once per component lifetime.
    /// </summary>
    private bool _isChangedWidth = false;

    private void Awake()
    {
        instance = this;
        // Must come from config before InstantiateMapLevelToggle below, which creates exactly this
        // many toggles.
        _eachMapLevel = GameConfig.eachMapLevelCount;

        _mapLevelGrid = GameUtility.FindDeepChild<GridLayoutGroup>(this.gameObject, "MapLevelGrid");
        _levelTogglePrefab = ResourceManager.GetInstance().GetMapLevelToggle();

        _mapButtonGrid = GameUtility.FindDeepChild<GridLayoutGroup>(this.gameObject, "MapGrid");


        // The lock-tip children are searched under _lockTipsPlane, not under the whole panel.
        _lockTipsPlane = GameUtility.FindDeepChild(this.gameObject, "LevelLockedTips");
        _silderFillAmount = GameUtility.FindDeepChild<Image>(_lockTipsPlane.gameObject, "Image_SilderFillAmount");
        _starTxtFillAmountNum = GameUtility.FindDeepChild<Text>(_lockTipsPlane.gameObject, "Text_FillAmount");
        _unLockMapBtn = GameUtility.FindDeepChild<Button>(_lockTipsPlane.gameObject, "Button_UnlockMap");
        _watchBtn = GameUtility.FindDeepChild<Button>(_lockTipsPlane.gameObject, "Button_WatchAds");

        _mapContent = GameUtility.FindDeepChild<RectTransform>(this.gameObject, "MapLevelContent");


        EventTriggerListener.OnClickAddListener(_unLockMapBtn, OnClickUnlockedMapBtn);
        EventTriggerListener.OnClickAddListener(_watchBtn, OnClickWatchBtn);

        EventTriggerListener.OnClickAddListener(_recommentedImgBtn, OnClickOpenBtn);


        InstantiateMapLevelToggle();
        // Writes an unlock value of 1 for the map names "ChooseMapBtn5" to "ChooseMapBtn7" on
        // every Awake. UnlockMap uses the same call.
        ArchiveData.GetInstance().SetIsUnLockedNum("ChooseMapBtn5", 1);
        ArchiveData.GetInstance().SetIsUnLockedNum("ChooseMapBtn6", 1);
        ArchiveData.GetInstance().SetIsUnLockedNum("ChooseMapBtn7", 1);

    }





    void OnEnable()
    {

        // The purchase button is hidden on each enable. For locked chapters OnChooseMap shows only
        // the watch button.
        _unLockMapBtn.gameObject.SetActive(false);

        // Replaces the default product id with the one from GameConst. OnCostMoneySuccess compares
        // incoming purchases with this id.
        _unlockProductId = GameConst.GetInstance().mapProdutId;

        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_GooglePlay_PurchaseSuccess", OnCostMoneySuccess);

        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_HighlyRecommentedData_DownLoad", ShowLeftContentPromotion);


        // Delayed 0.02 s. If the saved map name equals the one remembered from the last enable,
        // nothing is re-announced. The first enable always differs, because the field starts as
        // "null".
        StartCoroutine(DelayTimeCallback(0.02f, () =>
        {
            DealMiddleContent();
            if (_oldChooseMapName == ArchiveData.GetInstance().GetChooseMapName())
            {
                return;
            }
            _oldChooseMapName = ArchiveData.GetInstance().GetChooseMapName();
            if (_oldChooseMapName == string.Empty)
            {
                // With no saved map, the first map button's map is announced, so _mapList must
                // have at least one entry.
                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnSelectedMapChanged", _mapList[0].Mapname);
            }
            else
            {
                // The loop does not break, so every button whose name matches fires the event and
                // scrolls the grid.
                for (int i = 0; i < _mapList.Count; i++)
                {
                    if (_mapList[i].Mapname == _oldChooseMapName)
                    {
                        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnSelectedMapChanged", _mapList[i].Mapname);
                        SetMapGridPosition(i);
                    }
                }
            }
        }));
        // Runs now and again on On_HighlyRecommentedData_DownLoad, so a list that arrives late
        // still gets an entry picked.
        ShowLeftContentPromotion();
        // ADs is invoked by its name, one second after enabling.
        Invoke("ADs", 1f);
    }


    private void ADs()
    {
        SingleData<UnityCallSDK>.Instance.OpenMap();
    }

    void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_GooglePlay_PurchaseSuccess", OnCostMoneySuccess);

        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_HighlyRecommentedData_DownLoad", ShowLeftContentPromotion);
    }

    /// <summary>
    /// 展示左边推广图
    /// </summary>
    public void ShowLeftContentPromotion()
    {
        // Picks the promotion entry after 0.1 s instead of right away.
        StartCoroutine(DelayTimeCallback(0.1f, () =>
        {
            ShowAdHighlyRecommented();
        }));
    }

    private void CheckIsHasCanTryWeapon()
    {


    }
    private void CheckRewardVideoState()
    {
    }

    /// <summary>
    /// Runs only when the panel is wider than 1334 and has not been adjusted yet. The content's x
    /// becomes middleLevelToRightPixelUnit minus half its absolute value.
    /// </summary>
    private void DealMiddleContent()
    {
        if (screenWidth > _initScreenWidth && !_isChangedWidth)
        {
            _isChangedWidth = true;

            float chapterContentOffset = Math.Abs(middleLevelToRightPixelUnit) / 2;

            _mapContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(middleLevelToRightPixelUnit - chapterContentOffset, 0);
        }
    }

    /// <summary>
    /// Purchases with any other product id are ignored.
    /// </summary>
    private void OnCostMoneySuccess(string productId)
    {
        if (productId == _unlockProductId)
        {
            UnlockMap();
        }
    }
    private void UnlockMap()
    {
        ArchiveData.GetInstance().SetIsUnLockedNum(_buyMapName, 1);
        // Other listeners react to On_OnUnlockMapByCost after the unlock value has been stored.
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnUnlockMapByCost");
    }

    /// <summary>
    /// Scrolls 190 units per map button and starts at -30: index 0 gives y = -30, index 2 gives y =
    /// 350.
    /// </summary>
    private void SetMapGridPosition(int mapIndex)
    {
        _mapButtonGrid.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 190 * mapIndex - 30, 0);
    }


    /// <summary>
    /// Toggle i is numbered i + 1, so level n sits at _mapLevelList[n - 1], which OnChooseMap
    /// relies on. An instance without a MapLevelToggle is still parented to the grid but is not
    /// added to the list.
    /// </summary>
    private void InstantiateMapLevelToggle()
    {
        for (int i = 0; i < _eachMapLevel; i++)
        {
            GameObject mapToggle = Instantiate(_levelTogglePrefab) as GameObject;
            MapLevelToggle mapLevelToggle = mapToggle.GetComponent<MapLevelToggle>();
            // Sharing the grid's ToggleGroup lets only one level be on at a time.
            ToggleGroup togglelevel = _mapLevelGrid.transform.GetComponent<ToggleGroup>();
            if (mapLevelToggle)
            {
                _mapLevelList.Add(mapLevelToggle);
                mapLevelToggle.MapLevelIndex = i + 1;
                mapLevelToggle._mapToggle.group = togglelevel;
            }
            // Setting transform.parent keeps the world position, so z is reset to 0 and the scale
            // to 1 to sit the toggle flat in the grid.
            mapToggle.transform.parent = _mapLevelGrid.transform;
            mapToggle.transform.localPosition = new Vector3(mapToggle.transform.localPosition.x, mapToggle.transform.localPosition.y, 0);
            mapToggle.transform.localScale = Vector3.one;
        }
    }

    #region    响应事件Onclick

    /// <summary>
    /// 点击解锁按钮
    /// </summary>
    private void OnClickUnlockedMapBtn()
    {
        // Captures the current map before buying; UnlockMap runs only when the matching
        // purchase-success event arrives.
        _buyMapName = GameConst.GetInstance().currentMapName;
        PurchaseManage.instance.BuyProduct(_unlockProductId);
    }

    /// <summary>
    /// 点击解锁
    /// </summary>
    private void OnClickWatchBtn()
    {
        // Each known map name has its own SDK call. Any other name does nothing. Chapters 3 and 4
        // also store a PlayerPrefs flag before unlocking.
        _buyMapName = GameConst.GetInstance().currentMapName;
        switch (_buyMapName)
        {
            case "ChooseMapBtn3":
                SingleData<UnityCallSDK>.Instance.BuyGUnLockedLe3(() =>
                {
                    Debug.Log("解锁第三章成功");
                    PlayerPrefs.SetInt("UnlockSelectButton3", 1);
                    UnlockMap();
                });
                break;
            case "ChooseMapBtn4":
                SingleData<UnityCallSDK>.Instance.BuyGUnLockedLe4(() =>
                {
                    Debug.Log("解锁第四章成功");
                    PlayerPrefs.SetInt("UnlockSelectButton4", 1);
                    UnlockMap();
                });
                break;
            case "ChooseMapBtn5":
                SingleData<UnityCallSDK>.Instance.BanSaiJi(() =>
                {
                    UnlockMap();
                });
                break;
            case "ChooseMapBtn6":
                SingleData<UnityCallSDK>.Instance.QuSaiJi(() =>
                {
                    UnlockMap();
                });
                break;
            case "ChooseMapBtn7":
                SingleData<UnityCallSDK>.Instance.UnLockUSA(() =>
                {
                    UnlockMap();
                });
                break;
        }

    }

    #endregion

    #region    子函数

    /// <summary>
    /// 当选择地图时，执行的处理逻辑
    /// </summary>
    /// <param name="mapName"></param>
    /// <param name="mapBgiLevel"></param>
    /// <param name="isLocked"></param>
    public void OnChooseMap(string mapName, int mapBgiLevel, bool isLocked)
    {
        Debug.Log(mapName + "     mapName   + mapBgiLevel = " + mapBgiLevel);
        // Hidden first; it is shown again below only when isLocked is true.
        _lockTipsPlane.gameObject.SetActive(false);
        // Both the saved name and GameConst.currentMapName change here; the unlock buttons read
        // currentMapName later.
        ArchiveData.GetInstance().SetChooseMapName(mapName);
        GameConst.GetInstance().currentMapName = mapName;
        int nowMapLevel = ArchiveData.GetInstance().GetMapLevel(mapName);
        // -1 means no explicit choice, so the saved progress decides which toggle turns on.
        int currentSelectLevel = -1;
        // This is the number of toggles; the loop below covers toggles 1 to Count. The "next
        // level" index is capped at this value.
        int maxMapLevel = _mapLevelList.Count;
        if (LoadingOnces.Instance.isToNextLevel == true)
        {
            // The next level is capped at the toggle count: with 20 toggles and currentLevel 20,
            // 21 becomes 20. Clearing the flag makes this happen once.
            currentSelectLevel = LoadingOnces.Instance.currentLevel + 1;
            currentSelectLevel = currentSelectLevel <= maxMapLevel ? currentSelectLevel : maxMapLevel;
            LoadingOnces.Instance.isToNextLevel = false;
        }
        // Checked after the next-level branch, so retry wins if both flags are set. This value is
        // not capped.
        if (LoadingOnces.Instance.isRetryCurrentLevel == true)
        {
            currentSelectLevel = LoadingOnces.Instance.currentLevel;
            LoadingOnces.Instance.isRetryCurrentLevel = false;
        }

        if (nowMapLevel > maxMapLevel)
        {

            nowMapLevel = maxMapLevel;
        }

        // The grid is shifted up 494 units when the target level is above 20, and reset to 0
        // otherwise. An explicit choice of 25 gives 494; no choice with progress 12 gives 0.
        if (currentSelectLevel > 20 || (currentSelectLevel == -1 && nowMapLevel > 20))
        {
            _mapLevelGrid.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 494);
        }
        else
        {
            _mapLevelGrid.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 00);
        }


        for (int i = 1; i <= maxMapLevel; i++)
        {
            // && binds tighter than ||, so this reads as (the progress level with no explicit
            // choice) or (the explicit choice). Setting isOn also writes the level into
            // GameConst.currentMapLevel.
            if (i == nowMapLevel && currentSelectLevel == -1 || (currentSelectLevel != -1 && i == currentSelectLevel))
            {
                _mapLevelList[i - 1].isOn = true;
            }

            // Every toggle is refreshed with the capped progress and the chapter number; the star
            // count uses the default of 1.
            _mapLevelList[i - 1].SetMapNowLevel(nowMapLevel, mapBgiLevel);
        }

        if (isLocked)
        {
            _lockTipsPlane.gameObject.SetActive(true);

            _watchBtn.gameObject.SetActive(true);
            int totalStarNum = GameConst.GetInstance().
                DownMapIndexUnlockLevelNum(mapBgiLevel);

            // Stars needed are (chapter - 1) * levels per chapter / 2. Chapter 3 with 20 levels
            // needs 20, so 15 stars fill 0.75 and show "15/20". The fill uses float division and
            // the text uses integer division, so 15 levels in chapter 2 need 7.5 for the fill but
            // the text shows 7.
            _silderFillAmount.fillAmount = totalStarNum / ((mapBgiLevel - 1) * _eachMapLevel / 2.0f);
            _starTxtFillAmountNum.text = totalStarNum + "/" + ((mapBgiLevel - 1) * _eachMapLevel / 2);
        }

        // The Game_PlayGame progress event is sent only once, because PlayerPrefs remembers it.
        if (PlayerPrefs.GetInt("Game_PlayGame") == 0)
        {
            UnityCallSDK.U3dCallSDKGameProgress("Game_PlayGame", "", "", "", "");
            PlayerPrefs.SetInt("Game_PlayGame", 1);
        }

        Debug.Log("mapName = " + mapName + "====== mapBgiLevel = " + mapBgiLevel);
        Debug.Log("mapid = " + GameValue.mapId + "    level = " + GameValue.level);
        // Reports the map name with the chapter number joined to it.
        UnityCallSDK.U3dCallSDKGameProgress("Game_PlayGameNum", mapName + mapBgiLevel, "", "", "");
    }


    /// <summary>
    /// A null or empty list leaves adhrm as it was. An index of -1 from GetShowIndex falls back to
    /// entry 0.
    /// </summary>
    private void ShowAdHighlyRecommented()
    {
        List<HighlyPromotionGameInfo> infoList = PromotionGameManager.instance.HighlyPromotionGameInfoList;
        if (infoList == null || infoList.Count < 1)
        {
            return;
        }
        int index = GetShowIndex(infoList);
        index = index >= 0 && index < infoList.Count ? index : 0;
        adhrm = infoList[index];
        Debug.Log("last show ShowAdHighlyRecommented    " + index);
    }
    /// <summary>
    /// A weighted random pick. Unity's int Random.Range excludes its maximum, so ran runs from 1 to
    /// the total. With weights 2, 3 and 5, the total is 10 and ran = 4 passes the sums 2 and 5, so
    /// index 1 is chosen. Only the first eight entries are checked; a ran beyond their sum returns
    /// -1.
    /// </summary>
    private int GetShowIndex(List<HighlyPromotionGameInfo> infoList)
    {
        int showIndex = -1;
        int totalNum = 0;
        foreach (var item in infoList)
        {
            totalNum += item.showWeight;

        }

        int ran = UnityEngine.Random.Range(1, totalNum + 1);
        Debug.Log("random   " + ran + "     totalNum  " + totalNum);

        int judgeNum = 0;
        for (int i = 0; i < 8 && i < infoList.Count; i++)
        {
            judgeNum += infoList[i].showWeight;
            if (ran <= judgeNum)
            {
                showIndex = i;
                break;
            }
        }
        return showIndex;
    }


    private void OnClickOpenBtn()
    {
        if (adhrm == null)
        {
            return;
        }
        Debug.Log(adhrm.highlyGamePackageId);
        // Opens the store page for the chosen entry's package id.
        Application.OpenURL("market://details?id=" + adhrm.highlyGamePackageId);

    }
    #endregion

    void Update()
    {

    }

    /// <summary>
    /// Waits in scaled time and then calls the callback; if the panel is disabled first, the
    /// callback is skipped.
    /// </summary>
    private IEnumerator DelayTimeCallback(float time, Action callBack)
    {
        yield return new WaitForSeconds(time);
        callBack();
    }

}
