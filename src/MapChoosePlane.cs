/*
 * Runs the main menu window: Awake wires every button once and hides the map-level panel, dimming
 * image, back button and video button, which later open and close together as the map panel is
 * shown or hidden. OnEnable registers four event-center listeners and OnDisable removes the same
 * ones, so they only fire while the window is active. A chosen chapter arrives through
 * ON_CHOOSE_MAP_EVENT, is passed on to MapLevelPlane and kept in _currentMapIndex, which the Play
 * button checks before it pushes the Loading window and starts the scene load. Update waits once
 * for a nonzero screen width, then sizes the bottom grid and stores the width in GameConfig for
 * the map panel to read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 地图选择界面的ui脚本
/// </summary>
public class MapChoosePlane : UIBaseWindow, EventListener
{

    /// <summary>
    /// Set in Awake to the most recently awakened instance, so other code can reach the window
    /// without holding a reference.
    /// </summary>
    public static MapChoosePlane Instance;

    //共享平面父级
    public GameObject shareParent;
    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button _backBtn;
    /// <summary>
    /// 地图按钮
    /// </summary>
    public Button _mapBtn;
    /// <summary>
    /// 开始游戏按钮
    /// </summary>
    public Button _playBtn;
    /// <summary>
    /// 商店按钮
    /// </summary>
    public Button _shopBtn;
    /// <summary>
    /// 排行榜按钮
    /// </summary>
    public Button _rankBtn;
    /// <summary>
    /// 设置按钮
    /// </summary>
    public Button _settingBtn;
    /// <summary>
    ///看广告推荐按钮
    /// </summary>
    public Button _videoRewardBtn;

    /// <summary>
    /// Not assigned in the inspector; Awake finds it by the child name "ButtonRate", as it does for
    /// _blurryImg.
    /// </summary>
    private Button _rateBtn;
    /// <summary>
    /// 大厅按钮
    /// </summary>
    public Button _lobbyBtn;
    /// <summary>
    /// 背景渐暗色图片
    /// </summary>
    private Image _blurryImg;
    /// <summary>
    /// 底部选项网格管理
    /// </summary>
    public GridLayoutGroup bottomGrid;
    /// <summary>
    /// 顶部选项板子管理
    /// </summary>

    public Transform _topPlane;
    /// <summary>
    /// 底部选项板子管理
    /// </summary>
    public Transform _bottomPlane;


    /// <summary>
    /// 自己的头像图片
    /// </summary>
    public Image _selfHeadImg;
    /// <summary>
    /// 自己的昵称
    /// </summary>
    public Text _selfNameTxt;
    /// <summary>
    /// 总览自己的信息
    /// </summary>
    public Button _selfInfoBtn;
    /// <summary>
    /// Enabled only when the player's country code appears in the resource manager's country list;
    /// see InitSelfInfo.
    /// </summary>
    public Image _countryBg;

    /// <summary>
    /// 地图选择管理对象
    /// </summary>
    private MapLevelPlane _mapLevelScr;
    /// <summary>
    /// Read-only access to the panel that Awake looks up by the child name "MapLevelChoose".
    /// </summary>
    public MapLevelPlane MapLevelScr
    {
        get { return _mapLevelScr; }
    }
    /// <summary>
    /// 当前选择的章节
    /// </summary>
    private int _currentMapIndex = 1;

    // Use this for initialization
    void Awake()
    {
        // Assigned before anything else, so code that runs after this Awake can use Instance.
        Instance = this;
        _rateBtn = GameUtility.FindDeepChild<Button>(this.gameObject, "ButtonRate");
        _blurryImg = GameUtility.FindDeepChild<Image>(this.gameObject, "Image_LevelBG");

        // These four objects start hidden. Start shows the video button through AdsCheck.
        // ShowMapChoosePlane shows the map panel, the back button and the dimming image together,
        // and OnClickBcakBtn hides them together.
        _videoRewardBtn.gameObject.SetActive(false);
        _blurryImg.gameObject.SetActive(false);
        _mapLevelScr = GameUtility.FindDeepChild<MapLevelPlane>(this.gameObject, "MapLevelChoose");
        _mapLevelScr.gameObject.SetActive(false);
        _backBtn.gameObject.SetActive(false);
        // Listeners are added once in Awake rather than in OnEnable, so disabling and re-enabling
        // the window does not attach any handler twice.
        EventTriggerListener.OnClickAddListener(_backBtn, OnClickBcakBtn);
        EventTriggerListener.OnClickAddListener(_playBtn, OnClickPlayGameBtn);
        EventTriggerListener.OnClickAddListener(_mapBtn, OnClickMapBtn);
        EventTriggerListener.OnClickAddListener(_shopBtn, OnClickShopBtn);
        EventTriggerListener.OnClickAddListener(_rankBtn, OnClickRankBtn);
        EventTriggerListener.OnClickAddListener(_lobbyBtn, OnClickLobbyBtn);
        EventTriggerListener.OnClickAddListener(_settingBtn, OnClickSettingBtn);
        EventTriggerListener.OnClickAddListener(_videoRewardBtn, OnClickWatchVideoBtn);

        EventTriggerListener.OnClickAddListener(_rateBtn, onClickRateBtn);

        EventTriggerListener.OnClickAddListener(_selfInfoBtn, OnClickSelfInfoBtn);
    }

    void Update()
    {
        // LoadingOnces reports a screen width of 0 until it has measured the screen, and
        // isInitWidth stops this block from running more than once. Each cell gets one fifth of
        // the width, so five cells fill the screen; a 1334-wide screen gives cells about 266 wide.
        if (LoadingOnces.Instance.screenWidth != 0 && !isInitWidth)
        {
            isInitWidth = true;
            bottomGrid.cellSize = new UnityEngine.Vector2(LoadingOnces.Instance.screenWidth / 5, bottomGrid.cellSize.y);
            // ShowMapChoosePlane and OnChooseMapEvent copy this value into
            // MapLevelPlane.screenWidth. Until this line runs, they copy whatever value GameConfig
            // already holds.
            GameConfig.realScreenWidth = LoadingOnces.Instance.screenWidth;
        }
        // On Android Unity reports the back key as Escape, so back opens Settings unless the
        // Loading window is on top.
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape) && UIMainController.GetInstance().GetCurrentUIType() != UIType.Loading)
        {
            OnClickSettingBtn();
        }
    }
    /// <summary>
    /// One-shot guard for the width setup in Update.
    /// </summary>
    private bool isInitWidth = false;

    // Use this for initialization
    void Start()
    {

        // AdsCheck calls itself again every 2 seconds through Invoke and turns the video button
        // back on each time.
        AdsCheck();
        InitSelfInfo();
    }

    void OnEnable()
    {
        // OnClickPlayGameBtn hides the bottom plane before loading. This brings it back shortly
        // after the window is enabled again.
        StartCoroutine(DelayTimeCallback(0.01f, () =>
        {
            _bottomPlane.gameObject.SetActive(true);
        }));
        // Invoke finds PlayMusic by its name as a string, so renaming the method breaks this
        // delayed call.
        Invoke("PlayMusic", 0.5f);
        RegisterEvent();

        // Coming back from a level with the next or retry flag set reopens the map panel directly.
        // MapLevelPlane.OnChooseMap reads both flags and clears them.
        if (LoadingOnces.Instance.isToNextLevel || LoadingOnces.Instance.isRetryCurrentLevel)
        {
            ShowMapChoosePlane();
        }
        //进入游戏后第一个弹出的推荐    isShowAdsFromSettlement   是否从结算界面跳到主界面（如果是，就不出现推荐）
        if (LoadingOnces.Instance.isFirstAppShowHighRecommented && !LoadingOnces.Instance.isShowAdsFromSettlement)
        {
            ShowHighRecommentedOnEnable();
        }

        // When the player arrives from the settlement screen, the check above is skipped. After
        // 0.1 s this clears the settlement flag and then runs the recommendation check that was
        // skipped.
        StartCoroutine(DelayTimeCallback(0.1f, () =>
        {
            if (LoadingOnces.Instance.isShowAdsFromSettlement)
            {
                LoadingOnces.Instance.isShowAdsFromSettlement = false;
                if (LoadingOnces.Instance.isFirstAppShowHighRecommented)
                {
                    ShowHighRecommentedOnEnable();
                }
            }
        }));

        SetFacebookNativeAds();

        // Sends code "904" to the SDK bridge each time the window is enabled; OnDisable sends
        // "905".
        UnityCallSDK.U3dCallSDK("904");
    }

    private void CheckIsLoadAds()
    {
    }

    void OnDisable()
    {
        // Must remove the same event names and delegates that RegisterEvent added, or handlers
        // would keep firing on a hidden window.
        UnRegisterEvent();

        UnityCallSDK.U3dCallSDK("905");
    }

    /// <summary>
    /// Clears the first-launch flag only when the flag is set, the download has finished, the
    /// promotion list is not empty and Loading is not the current window. The download event calls
    /// this method again, so data that arrives late still gets checked.
    /// </summary>
    private void ShowHighRecommentedOnEnable()
    {
        if (LoadingOnces.Instance.isFirstAppShowHighRecommented && PlayFabManager.instance.isHighlyRecommentedDataAlreadyDownload && PromotionGameManager.instance.HighlyPromotionGameInfoList.Count > 0 && UIMainController.GetInstance().GetCurrentUIType() != UIType.Loading)
        {
            LoadingOnces.Instance.isFirstAppShowHighRecommented = false;
        }
    }

    /// <summary>
    /// 重置   Facebook   NativeAds
    /// </summary>
    public void ResetFacebookNativeAds()
    {
        Debug.Log("Reset    Facebook    NativeAds");

    }
    public void SetFacebookNativeAds() { }

    /// <summary>
    /// Starts the main-interface music when the UI controller enters this window; PlayMusic does
    /// the same after a delay from OnEnable.
    /// </summary>
    public override void OnWindowEnter()
    {
        AudioManager.instance.PlayBackGroundMusic(MusicType.Music_MainInterface);
    }

    /// <summary>
    /// Fills the avatar, name and country flag. It runs from Start and again whenever
    /// On_OnSelfInfoChanged fires while the window is enabled.
    /// </summary>
    private void InitSelfInfo()
    {
        _selfHeadImg.sprite = ResourceManager.GetInstance().GetHeadSprite(PlayFabManager.instance.GetHeadIconIndex());
        _selfNameTxt.text = PlayFabManager.instance.GetSelfDisPlayName();
        string selfCountryCode = ArchiveData.GetInstance().GetSelfCountryCode();
        // A code missing from the list disables the image, so the country sprite of the last shown
        // player does not stay visible.
        if (ResourceManager.GetInstance().GetCountryCodeList().Contains(selfCountryCode))
        {
            _countryBg.enabled = true;
            _countryBg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(selfCountryCode);
        }
        else
        {
            _countryBg.enabled = false;
        }
    }

    #region  响应事件   OnClick

    /// <summary>
    /// 返回键
    /// </summary>
    private void OnClickBcakBtn()
    {
        //如果地图平面弹出，则关闭平面
        if (_mapLevelScr.gameObject.activeSelf)
        {
            // Closes the panel, the dimming image and the back button together. Nothing happens if
            // the panel is already hidden.
            _mapLevelScr.gameObject.SetActive(false);
            _blurryImg.gameObject.SetActive(false);
            _backBtn.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Shop, leaderboard and lobby follow the same order: set the share view and dimming image,
    /// hide the map panel, clear the UI stack, then push the target window if there is one.
    /// </summary>
    public void OnClickShopBtn()
    {
        SetShareView(false);
        ChangeBlurryImgState(true);
        //暗背景  显示
        HideMapChoosePlane();
        UIMainController.GetInstance().Clear();
        UIMainController.GetInstance().Push(UIType.ShopPlane);
    }
    /// <summary>
    /// After the push, this gets the LeaderBoard window from UIWindowManager and calls it. That
    /// depends on Push having made the window available to GetWindow.
    /// </summary>
    private void OnClickRankBtn()
    {
        SetShareView(false);
        ChangeBlurryImgState(true);
        HideMapChoosePlane();
        UIMainController.GetInstance().Clear();
        UIMainController.GetInstance().Push(UIType.LeaderBoard);
        (UIWindowManager.GetInstance().GetWindow(UIType.LeaderBoard)).GetComponent<LeaderBoard>().OnEnableChooseHeadShot();
    }
    /// <summary>
    /// Returning to the lobby shows the share view again, removes the dimming image and pushes no
    /// window.
    /// </summary>
    private void OnClickLobbyBtn()
    {
        SetShareView(true);
        ChangeBlurryImgState(false);
        HideMapChoosePlane();
        UIMainController.GetInstance().Clear();
    }
    /// <summary>
    /// Play works in two steps. The first click opens the map panel; a click with the panel open
    /// starts the level, unless the chapter is locked.
    /// </summary>
    private void OnClickPlayGameBtn()
    {
        //如果界面地图选择平面显现，点击开始游戏则切换到游戏场景
        if (_mapLevelScr.gameObject.activeSelf)
        {
            // _currentMapIndex stays 1 until ON_CHOOSE_MAP_EVENT sets it, so the lock check falls
            // back to chapter 1.
            if (GameConst.GetInstance().CheckIsLocked(_currentMapIndex))
            {
                return;
            }

            // OnEnable shows the bottom plane again after its short delay; this call hides both
            // planes while loading.
            _topPlane.gameObject.SetActive(false);
            _bottomPlane.gameObject.SetActive(false);

            UIMainController.GetInstance().Push(UIType.Loading);

            // The scene load only starts inside the callback given to Loading. The coroutine runs
            // on this MonoBehaviour, so deactivating this GameObject stops it.
            SingleData<UnityCallSDK>.Instance.Loading(() =>
            {
                StartCoroutine((UIWindowManager.GetInstance().GetWindow(UIType.Loading)).GetComponent<LoadingGame>().LoadScene(GameConst.GetInstance().GetSceneName()));
            });
        }
        else//如果平面未显示，则显示
        {
            ShowMapChoosePlane();
        }

        _lobbyBtn.GetComponent<Button>().interactable = true;

    }

    private void OnClickMapBtn()
    {
        ShowMapChoosePlane();
     


    }

    #endregion

    #region   子函数

    private void SetShareView(bool isTrue)
    {
        shareParent.SetActive(isTrue);
    }

    /// <summary>
    /// The UI stack is cleared even when the panel is already open; in that case the method returns
    /// early, so the dimming image and back button are not set again.
    /// </summary>
    private void ShowMapChoosePlane()
    {
        if (UIMainController.GetInstance() != null)
        {
            UIMainController.GetInstance().Clear();
        }
        if (_mapLevelScr.gameObject.activeSelf)
        {
            return;
        }
        SetShareView(false);
        // The width is set before the panel is activated, so the delayed DealMiddleContent in the
        // panel's OnEnable reads it.
        _mapLevelScr.screenWidth = GameConfig.realScreenWidth;
        _mapLevelScr.gameObject.SetActive(true);
        _backBtn.gameObject.SetActive(true);
        ChangeBlurryImgState(true);
    }

    /// <summary>
    /// Hides only the panel. Callers set the dimming image and share view themselves.
    /// </summary>
    private void HideMapChoosePlane()
    {
        _mapLevelScr.gameObject.SetActive(false);
        SetFacebookNativeAds();
    }

    private void ChangeBlurryImgState(bool isShow)
    {
        _blurryImg.gameObject.SetActive(isShow);
    }

    private void OnClickSettingBtn()
    {
        UIMainController.GetInstance().Push(UIType.Setting);
    }

    /// <summary>
    /// The reward is granted only in the SDK callback. The reward is negated before it goes to
    /// UseMoney, and the tip reports it as coins gained.
    /// </summary>
    private void OnClickWatchVideoBtn()
    {
        SingleData<UnityCallSDK>.Instance.Cloth(() =>
        {
            ArchiveData.GetInstance().UseMoney(-GameConfig.watchVideoRewardNum);
            GameUtility.GetInstance().CreateDoMoveTips("你获得 " + GameConfig.watchVideoRewardNum + "金币");
        });

    }

    /// <summary>
    /// Pushes the profile window first, then calls OnPlaneEnable on its SelfProfile component, so
    /// the window must already exist in UIWindowManager.
    /// </summary>
    private void OnClickSelfInfoBtn()
    {
        UIMainController.GetInstance().Push(UIType.SelfProfile);
        UIWindowManager.GetInstance().GetWindow(UIType.SelfProfile).gameObject.GetComponent<SelfProfile>().OnPlaneEnable();
    }

    /// <summary>
    /// 去评分
    /// </summary>
    private void onClickRateBtn()
    {
        Application.OpenURL(GameConfig.RateGameAndroidUrl);
    }

    /// <summary>
    /// Invoke finds this method by its name, so it reschedules itself every 2 seconds and keeps
    /// turning the video button on.
    /// </summary>
    private void AdsCheck()
    {
        Invoke("AdsCheck", 2);
        _videoRewardBtn.gameObject.SetActive(true);
    }
    #endregion


    #region  事件方法函数

    /// <summary>
    /// 选择章节
    /// </summary>
    /// <param name="mapName">地图名</param>
    /// <param name="mapIndex">章节数</param>
    /// <param name="isLocked">是否解锁</param>
    private void OnChooseMapEvent(string mapName, int mapIndex, bool isLocked)
    {
        // SetActive(true) runs the panel's Awake (on first activation) and its OnEnable right
        // away, so its toggles exist before OnChooseMap sets them.
        _mapLevelScr.screenWidth = GameConfig.realScreenWidth;
        _mapLevelScr.gameObject.SetActive(true);
        _mapLevelScr.OnChooseMap(mapName, mapIndex, isLocked);

        // Saved for OnClickPlayGameBtn's lock check.
        _currentMapIndex = mapIndex;

    }
    #endregion

    #region    逻辑函数
    /// <summary>
    /// Called by name through Invoke in OnEnable.
    /// </summary>
    private void PlayMusic()
    {
        AudioManager.instance.PlayBackGroundMusic(MusicType.Music_MainInterface);
    }
    #endregion
    #region  事件监听函数
    /// <summary>
    /// The generic arguments &lt;string, int, bool&gt; must match in UnRegisterEvent for the
    /// removal to find this listener.
    /// </summary>
    public void RegisterEvent() //向事件中心注册使用监听事件函数
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string, int, bool>("ON_CHOOSE_MAP_EVENT", OnChooseMapEvent);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_OnSelfInfoChanged", InitSelfInfo);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_HighlyRecommentedData_DownLoad", ShowHighRecommentedOnEnable);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_FacebookNative_Ads_Loaded", SetFacebookNativeAds);
    }

    public void UnRegisterEvent() //从事件中心移除使用监听事件函数
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string, int, bool>("ON_CHOOSE_MAP_EVENT", OnChooseMapEvent);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_OnSelfInfoChanged", InitSelfInfo);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_HighlyRecommentedData_DownLoad", ShowHighRecommentedOnEnable);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_FacebookNative_Ads_Loaded", SetFacebookNativeAds);
    }
    #endregion
    #region
    /// <summary>
    /// Waits in scaled time and then runs the callback. If the object is disabled before the wait
    /// ends, the coroutine stops and the callback never runs.
    /// </summary>
    private IEnumerator DelayTimeCallback(float time, Action callBack)
    {
        yield return new WaitForSeconds(time);
        callBack();
    }
    #endregion
}
