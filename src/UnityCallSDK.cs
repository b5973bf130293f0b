/*
 * Connects the Unity game to an Android Java plugin for ads, purchases, rewards and analytics.
 * Outgoing calls go through static helpers that create one shared AndroidJavaClass when first
 * needed, then call its static methods with a function id and a few string slots. Most feature
 * methods first ask the plugin for a state with U3dCallSDKReturnString. If the first field is an
 * accepted value, they store the caller's callback in a field and send the request. Replies arrive
 * in SDKCallU3D as "id|data" strings, where the id picks which stored callback runs or which mask
 * or timeScale change happens. ThreadGetState handles the JSON replies to SendQueryStateID, and
 * Update runs the countdown, the banner refresh and TimerScheduler each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Threading;
using UnityEngine.UI;
using System;
using System.Globalization;
using Cache;
using CutLevel;
using DG.Tweening;
using ex2D.Component;
using TWEEN;
using LitJson;
using ex2D;

public class UnityCallSDK : SingleData<UnityCallSDK>
{

    /// <summary>
    /// Shared gate for ads. Loading, Paush and the interstitial methods do nothing useful while
    /// this is false. Replies 801 and 802 set it true, as do Update when timer crosses zero and
    /// TwoTime.
    /// </summary>
    public static bool timeDone=false;
    [HideInInspector]
    public readonly  bool isADsOpen=true;
    public bool isOnceAdsEight = true;
    public int soundState = -1;
    public int musicState = -1;
    public int mapId;

    public int levelId;

    /// <summary>
    /// Seconds left on the countdown, reduced by Time.deltaTime in Update. On the frame it drops to
    /// zero or below, timeDone is set. A value of zero or less means no countdown runs.
    /// </summary>
    public static float timer;

    public float hitNumber;
    public int currentSceneIndex;

    [HideInInspector]
    public bool loadingDoing;

    // 加载原生API
    private static AndroidJavaClass U3dPlugin;

    // android 插件类名 不要修改类名和路径
    private const string SDK_JAVA_CLASS = "com.obritra.sdk.U3dPlugin";

    public string stageId;

    public string selectingDifficulty;
    
   
    
    /// <summary>
    /// Callback shape for SendQueryStateID. It receives the Data parsed from the JSON reply in
    /// ThreadGetState.
    /// </summary>
    public delegate void GetStateFunc(Data _message);
  
    /// <summary>
    /// Update runs the banner refresh in TimeManager only while this is 0 on the singleton and
    /// timeDone is set. The default of -1 keeps the refresh off.
    /// </summary>
    public int index = -1;

    [HideInInspector]
    public bool isLoading;



    private int bannerState = -1;
    /// <summary>
    /// OpenBanner sends its state query only while this is false. CloseBanner resets it to false.
    /// </summary>
    bool opened;
    
    //是否第一次banner

    public bool isFirstBanner = true;

    public bool isLoadingFinish = true;
    /// <summary>
    /// Seconds parsed from the banner reply's timeInterval and act fields. updateInterval normally
    /// takes updateTime, and switches to closedUpdateTime when message 150 arrives and that value
    /// is non-zero.
    /// </summary>
    float updateTime;
    float closedUpdateTime;

    float waiteTime = 50;
    /// <summary>
    /// One pending callback per query id. A new query with the same id replaces the earlier
    /// callback, and ThreadGetState removes the entry after calling it, so each registration fires
    /// at most once.
    /// </summary>
    private static Dictionary<string, GetStateFunc> listEvent = new Dictionary<string, GetStateFunc>();
    /// <summary>
    /// Stored by Loading and invoked by LoadSuccessed or by message 113. Invoking it before Loading
    /// has stored a callback throws, because the field is null.
    /// </summary>
    Action LoadingSuccess;
    public bool isStart;
    Data dataMessage;
    bool isTwo;
    
    public  float fiftyTime;

    private GameObject tempMissionl;

    public bool isPaush;

    /// <summary>
    /// Counted down once per second by ThreadTime on a background thread until it reaches zero.
    /// </summary>
    public int num=0;
    public bool isStartTime = false;

    /// <summary>
    /// Counted down once per second on threadEight.
    /// </summary>
    public int eightNumber; //八分钟倒计时
    public bool isStartTimeEight = false;

    /// <summary>
    /// Holds the latest thread started by StartTimeEight so StopThread can abort it. It stays null
    /// until StartTimeEight runs.
    /// </summary>
    Thread threadEight;


    /// <summary>
    /// Loading sets this true while the loading ad shows. Messages 106 and 113 set it false, and
    /// while it is false and timeDone is set, Update calls StartFifty every frame.
    /// </summary>
    public bool startTime = true;

    /// <summary>
    /// TimeManager refreshes the banner when realtimeSinceStartup passes lastInterval +
    /// updateInterval. updateInterval starts at 0, so the first check fires at once.
    /// </summary>
    public float lastInterval;
    private float updateInterval;

    /// <summary>
    /// Set by U3dCallSDKAction and invoked when message 90 arrives.
    /// </summary>
    private Action _closeUI;

    /// <summary>
    /// Message 801 sets this true and 802 sets it false. Both messages otherwise run the same
    /// steps.
    /// </summary>
    public bool isInitSucced = false;

    public bool startProtection;

    /// <summary>
    /// Default name, restored by GetCompanyName when it receives null or an empty string.
    /// </summary>
    public string companyName = "示例工作室";


    #region 初始化SDK
    /// <summary>
    /// Set by InitAndroid and run by messages 801 and 802. If either message arrives before
    /// InitAndroid has stored a callback, the null delegate throws.
    /// </summary>
    public Action InitAndroidAction;
    #endregion


    #region 开屏
    public Action KaiPingAction;

    #endregion
    #region 广告行为委托
    /// <summary>
    /// Purchase callbacks stored before each request and run by SDKCallU3D: 61 runs
    /// buyDiamon_2Action, 62 runs buyMP5 (stored by BuyAK47), 63 runs buyM79, 65 runs unlocked3, 66
    /// runs unlocked4 and 67 runs zqzb. Each of these is null-checked before it runs.
    /// </summary>
    Action buyDiamon_2Action;
    Action buyMP5;
    Action unlocked3;
    Action unlocked4;
    Action zqzb;

    Action buyM79;
    /// <summary>
    /// Set true by SDKCallU3D whenever the message id parses to a number from 50 to 100 inclusive.
    /// Nothing in this class sets it back to false.
    /// </summary>
    public bool isOffOrOn;
    #endregion
    #region 双倍回调事件
    /// <summary>
    /// Reward callbacks run by messages without null checks: 50 runs ClothAction, 51 BanSaiJiJS, 52
    /// QuanSaiJiJS, 53 SNSBeiAction, 54 EndlessAction, 55 USAAction, 56 TXAction, 57 M249Action, 58
    /// AUGAction, 59 RPG_7Action, 60 M16Action and 64 bujiAction.
    /// </summary>
    Action ClothAction;

    Action BanSaiJiJS;
    Action QuanSaiJiJS;
    Action SNSBeiAction;
    Action EndlessAction;
    Action TXAction;
    Action M249Action;
    Action AUGAction;
    Action M16Action;
    Action RPG_7Action;
    Action bujiAction;
    Action USAAction;

    #endregion
   
     public bool isBoardAds;

    /// <summary>
    /// 是否开启了  加载广告
    /// </summary>
    public bool isGuard;



    public Dictionary<string, int> list;
    
    private static Dictionary<string, int> rv;

    public void Init()
    {
        Debug.Log("初始化完成");
    }
    static void test()
    {
        Debug.Log(" 测试");
    }

    /// <summary>
    /// Sends a one-way call to the plugin's static U3dCallIOS with the id and two string slots. One
    /// argument fills the first slot and two fill both; any other count leaves both as "strNull".
    /// For example, U3dCallSDK("x", a, b, c) sends "strNull", "strNull", although all three values
    /// appear in the log. Any exception, such as a missing Java class off Android, is logged and
    /// swallowed.
    /// </summary>
    public static void U3dCallSDK(string funcName, params object[] obj)
    {
       // This runs before the try block, so loadingDoing is set even if the plugin call later
       // fails.
       if(funcName== "113")
            {
            SingleData<UnityCallSDK>.Instance.loadingDoing= true;
            }
        Debug.Log(funcName + "         检查");
        try
        {
            string param = string.Empty;
            // param is built only for the log line. A null element throws from ToString, the catch
            // below swallows it, and nothing is sent.
            if (obj !=null && obj.Length>0)
            {
                for (int i=0;i< obj.Length;i++)
                {
                    param += obj[i].ToString() + ",";
                }
                
            }
            Debug.Log(funcName + ":" + param);
            // The shared class is created on first use by any helper and reused by all later
            // calls.
            if (U3dPlugin == null)
            {
                U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
            }
            if (U3dPlugin == null)
            {
                Debug.Log("not find java classcom.obritra.sdk.U3dPlugin");
                return;
            }
            string strU3d = "strNull";
            string strIOS = "strNull";
            if (obj != null && obj.Length == 1)
            {
                strU3d = obj[0].ToString();
            }
            else if(obj!=null && obj.Length==2)
            {
                strU3d = obj[0].ToString();
                strIOS = obj[1].ToString();
            }
            U3dPlugin.CallStatic("U3dCallIOS", funcName, strU3d, strIOS);
        }
        catch (Exception e)
        {
            Debug.Log("not find func" + e);
        }
    }
  
    //游戏进度
    public static void U3dCallSDKGameProgress(string funcName, string arg1 = "", string arg2 = "", string arg3 = "", string arg4 = "")
    {
        try
        {
            if (U3dPlugin == null)
            {
                U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
            }
            if (U3dPlugin == null)
            {
                Debug.Log("not find java classcom.obritra.sdk.U3dPlugin");
                return;
            }
            if (arg1 == null)
            {
                arg1 = string.Empty;
            }
            if (arg2 == null)
            {
                arg2 = string.Empty;
            }
            if (arg3 == null)
            {
                arg3 = string.Empty;
            }
            if (arg4 == null)
            {
                arg4 = string.Empty;
            }
            U3dPlugin.CallStatic("getGameProgress", funcName, arg1, arg2, arg3, arg4);
        }
        catch (Exception e)
        {
            Debug.Log("not find func" + e);
        }
    }
    /// <summary>
    /// Forwards one key/value pair to the plugin's getGameProgressZYSDK. It uses the same lazy
    /// class creation and swallows exceptions the same way.
    /// </summary>
    public static void U3dCallSDKGameProgressZYSDK(string key, string value)
    {
        try
        {
            if (U3dPlugin == null)
            {
                U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
            }
            if (U3dPlugin == null)
            {
                Debug.Log("not find java classcom.obritra.sdk.U3dPlugin");
                return;
            }
           
            U3dPlugin.CallStatic("getGameProgressZYSDK", key, value);
        }
        catch (Exception e)
        {
            Debug.Log("not find func" + e);
        }
    }
    //查询后会有异步返回
    public static string[] U3dCallSDKReturnString(string funcName, params object[] obj )
    {
        try
        {
            Debug.Log("abc + 查询 " + funcName);
            if (U3dPlugin == null)
            {
                U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
            }
            string strU3d = "strNull";
            string strIOS = "strNull";
            if (obj != null && obj.Length == 1)
            {
                strU3d = obj[0].ToString();
            }
            else if (obj != null && obj.Length == 2)
            {
                strU3d = obj[0].ToString();
                strIOS = obj[1].ToString();
            }
            return U3dPlugin.CallStatic<string>("U3dCallIOSBackString", funcName, strU3d, strIOS).Split(',');
        }
        catch (Exception)
        {
            Debug.Log("not find func");
            return "0".Split(',');
        }
    }

     /// <summary>
     /// With ads on, quitting is handed to the plugin under ADsID.QuitGame. Otherwise Unity quits
     /// directly.
     /// </summary>
     public void QuitGame()
     {
         if (isADsOpen)
         {
             U3dCallSDK(ADsID.QuitGame);
         }
         else
         {
             Application.Quit();

         }
     }


    //打开底部刷新banner
    public void OpenBanner()
    {
        if (!isADsOpen)
        {
            return;
        }

      
        if (!opened)
        {


            SendQueryStateID(ADsID.OpenBannerTop, Banner);
        }
    }
    //关闭时间管理
    void TimeManager()
    {
        float currTime = Time.realtimeSinceStartup;
        if (currTime > lastInterval + updateInterval)
        {
            lastInterval = currTime;

            //更新banner
            OpenBanner();
        }
    }
    //打开banner
    public void Banner(Data message)
    {
        string state = message.state;
        if (state == "1" || state == "3")
        {
            U3dCallSDK(ADsID.OpenBannerTop);

            updateTime = float.Parse(message.timeInterval, CultureInfo.InvariantCulture);
            closedUpdateTime = float.Parse(message.act, CultureInfo.InvariantCulture);
        }
        Debug.Log("updateTime:" + updateTime);
        Debug.Log("closedUpdateTime:" + closedUpdateTime);

        //第一次更新banner 
        updateInterval = updateTime;

        Debug.Log("updateInterval:" + updateInterval);
    }

    //关闭banner
    public void CloseBanner()
    {
        if (!isADsOpen)
        {
            return;
        }
        opened = false;
        Debug.Log("关闭  Banner");
        U3dCallSDK(ADsID.CloseBanner);
    }
    /// <summary>
    /// 加载页
    /// </summary>
    /// <param name="LoadingSuccess"></param>
    public void Loading(Action _LoadingSuccess)
    {
        LoadingSuccess = _LoadingSuccess;
        if (!timeDone)
        {
            Debug.Log("广告未开启");
            LoadingSuccess();

            return;
        }
        // Indexing [0] cannot go out of range, because Split always returns at least one element.
        var	state =	U3dCallSDKReturnString(ADsID.Loading)[0];
        if (state == "1"|| state =="3")
        {
            SingleData<UnityCallSDK>.Instance.isLoadingFinish=false;
             U3dCallSDK(ADsID.Loading);
            SingleData<UnityCallSDK>.Instance.startTime = true;
        }
        else
        {
            LoadingSuccess();
        }
    }


   


    /// <summary>
    /// Manual completion path. It runs the stored loading callback and throws if Loading never
    /// stored one.
    /// </summary>
    public void LoadSuccessed()
   {
            LoadingSuccess();
   } 
    /// <summary>
    /// 查询后会有异步返回，在ThreadGetState接收消息.
    /// </summary>
    public static void SendQueryStateID(string _id, GetStateFunc _callBackEvent)
    {
        if (listEvent.ContainsKey(_id))
        {
            listEvent[_id] = _callBackEvent;
        }
        else
        {
            listEvent.Add(_id, _callBackEvent);
        }
        try
        {
            if (U3dPlugin == null)
            {
                U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
            }
            if (U3dPlugin == null)
            {
                Debug.Log("not find java classcom.obritra.sdk.U3dPlugin");
                return;
            }
            // This array always has two empty strings, so getAndRe receives "" in both slots,
            // never "strNull". The string getAndRe returns is discarded; the real answer comes
            // back later through ThreadGetState.
            string[] obj = new string[] { string.Empty, string.Empty };
            string strU3d = "strNull";
            string strIOS = "strNull";
            if (obj != null && obj.Length == 1)
            {
                strU3d = obj[0].ToString();
            }
            else if (obj != null && obj.Length == 2)
            {
                strU3d = obj[0].ToString();
                strIOS = obj[1].ToString();
            }
            U3dPlugin.CallStatic<string>("getAndRe", _id, strU3d, strIOS);
        }
        catch (Exception)
        {
            Debug.LogError("发送查询状态id 出错");
        }

    }

    /// <summary>
    /// Parses the JSON reply into Data with JsonUtility, then runs and removes the callback
    /// registered under its id. Replies whose id is unknown or already consumed only log an error.
    /// If the callback throws, Remove is never reached and the entry stays in the dictionary.
    /// </summary>
    public void ThreadGetState(string message)
    {
        dataMessage = JsonUtility.FromJson<Data>(message);
        if (listEvent.ContainsKey(dataMessage.id))
        {
            listEvent[dataMessage.id](dataMessage);
            listEvent.Remove(dataMessage.id);
            
        }
        else
        {
            Debug.LogError("异步查询状态 出错");
        }
    }

    /// <summary>
    /// 页面跳转时调
    /// </summary>
    public void InsertAD_01()
    {
    }
    public void StartAds()
    {
       
    }
    //开始50秒免费
    public void StartFifty()
    {
       
    }
    void CancelStart()
    {
        isTwo = false;
    }
    /// <summary>
    /// On state "1" or "3" it shows the mask, pauses the game with timeScale 0, stores waiteTime
    /// and requests ADsID.InsertAD_01. Message 106 later restores timeScale to 1 and hides the
    /// mask.
    /// </summary>
    void Fifty(Data message)
    {
        string state = message.state;
        Debug.Log("50秒状态" + state);
        if (state == "1" || state == "3")
        {
            if (MaskMgr._Instance)
            {
                MaskMgr._Instance.Show();
            }
            Time.timeScale = 0;
            waiteTime = float.Parse(message.timeInterval, CultureInfo.InvariantCulture);
            Debug.Log("50秒时间" + waiteTime);
            U3dCallSDK(ADsID.InsertAD_01);
        }
    }
    /// <summary>
    /// SDK 埋点上报事件
    /// </summary>
    /// <param name="id">事件ID</param>
    /// <param name="parameter">事件参数，不超过36字节</param>
    public static void U3dCallFireBase(string id, string parameter, params object[] obj)
    {
        try
        {
            string param = string.Empty;
            if (obj != null && obj.Length > 0)
            {
                for (int i = 0; i < obj.Length; i++)
                {
                    param += obj[i].ToString() + ",";
                }

            }
            Debug.Log(id + ":" + param);
            if (U3dPlugin == null)
            {
                U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
            }
            if (U3dPlugin == null)
            {
                Debug.Log("not find java classcom.obritra.sdk.U3dPlugin");
                return;
            }
            string strU3d = "strNull";
            string strIOS = "strNull";
            string strIOS2 = "strNull";
            if (obj != null && obj.Length == 1)
            {
                strU3d = obj[0].ToString();
            }
            else if (obj != null && obj.Length == 2)
            {
                strU3d = obj[0].ToString();
                strIOS = obj[1].ToString();
            }
            else if (obj != null && obj.Length == 3)
            {
                strU3d = obj[0].ToString();
                strIOS = obj[1].ToString();
                strIOS2 = obj[2].ToString();
            }
            U3dPlugin.CallStatic("getGameProgress", id, parameter, strU3d, strIOS, strIOS2);
        }
        catch (Exception e)
        {
            Debug.Log("not find func" + e);
        }
    }

    /// <summary>
    /// 开启定时函数 
    /// </summary>
    public void StartTime()
    {

        // Each call starts a new background thread. Calling it twice runs two countdowns on the
        // same num, which then drops by two per second.
        Thread thread = new Thread(ThreadTime);
        thread.Start();
    }
    /// <summary>
    /// 倒计时线程
    /// </summary>
    void ThreadTime()
    {
        // Ticks once per second off the main thread and ends the thread by aborting itself when
        // num is 0. A negative starting value never equals 0 on the way down, so the loop keeps
        // running.
        while (true)
        {
            Thread.Sleep(1000);
            if (num == 0)
            {
                Thread.CurrentThread.Abort();
                break;
            }
            num--;
        }
    }


    /// <summary>
    /// 倒计时线程 8分钟
    /// </summary>
    public  void StartTimeEight()
    {

        // Replaces the stored reference. A thread from an earlier call keeps counting but can no
        // longer be reached by StopThread.
        threadEight = new Thread(ThreadTimeEight);
        threadEight.Start();

    }

    /// <summary>
    /// Same loop as ThreadTime, applied to eightNumber.
    /// </summary>
    void ThreadTimeEight()
    {
        while (true)
        {
            Thread.Sleep(1000);
            if (eightNumber == 0)
            {
                Thread.CurrentThread.Abort();
                break;
            }
            eightNumber--;
        }
    }


    /// <summary>
    /// Aborts the thread started by the latest StartTimeEight call. Calling it first throws,
    /// because threadEight is still null.
    /// </summary>
    public void StopThread()
    {
        threadEight.Abort();
        Debug.Log("停止线程");
    }


    /// <summary>
    /// Stores closeUI for message 90, then sends funcName both as the id and as the single
    /// argument.
    /// </summary>
    public void U3dCallSDKAction(Action closeUI,string funcName) {
        _closeUI = closeUI;
        U3dCallSDK(funcName, funcName);
    }

    /// <summary>
    /// 初始化SDK
    /// </summary>
    /// <param name="action"></param>
    public void InitAndroid(Action _InitAndroid)
	{
		    // Sends the init request, then stores the callback. The callback runs when reply 801
		    // or 802 arrives.
		    U3dCallSDK(ADsID.initAndroid);
            InitAndroidAction = _InitAndroid;
	}
	//开屏
	public void KaiPing()
	{
		// Queries id "103" and shows it on state "1" or "3". Game_kaipingNum is reported on every
		// show. Game_kaiping is reported only once per install, guarded by the PlayerPrefs
		// "KaiPing" flag, which reads as 0 until set.
		string state = U3dCallSDKReturnString("103")[0];
		if (state == "1" || state == "3")
		{
			U3dCallSDK("103");
			U3dCallSDKGameProgress("Game_kaipingNum", null, null, null, null);
			if (PlayerPrefs.GetInt("KaiPing") == 0)
			{
				PlayerPrefs.SetInt("KaiPing", 1);
				U3dCallSDKGameProgress("Game_kaiping", null, null, null, null);
			}
		}
	}
	/// <summary>
	/// 购买300支特工钥匙
	/// </summary>
	/// <param name="action"></param>
	public void BuyDiamon_2(Action action)
	{
		// Purchase pattern: the callback is stored and the request sent only on state "0" or "1".
		// Any other state does nothing and keeps the previous callback. Message 61 later runs the
		// callback.
		string state = U3dCallSDKReturnString(ADsID.Gem_300)[0];
		if (state == "0" || state == "1")
		{
			buyDiamon_2Action = action;
			U3dCallSDK(ADsID.Gem_300);
		}
	}
	/// <summary>
	/// 购买ak47
	/// </summary>
	/// <param name="action"></param>
	public void BuyAK47(Action action)
	{
		// Same pattern as BuyDiamon_2. The callback lands in buyMP5, which message 62 runs.
		string state = U3dCallSDKReturnString(ADsID.Gem_1000)[0];
		if (state == "0" || state == "1")
		{
			buyMP5 = action;
			U3dCallSDK(ADsID.Gem_1000);
		}
	}
	/// <summary>
	/// 解锁关卡3
	/// </summary>
	/// <param name="action"></param>
	public void BuyGUnLockedLe3(Action action)
	{
		// Same pattern, with unlocked3 run by message 65.
		string state = U3dCallSDKReturnString(ADsID.UnLockedLevel3)[0];
		if (state == "0" || state == "1")
		{
			unlocked3 = action;
			U3dCallSDK(ADsID.UnLockedLevel3);
		}
	}
	/// <summary>
	/// 解锁关卡4
	/// </summary>
	/// <param name="action"></param>
	public void BuyGUnLockedLe4(Action action)
	{
		// Same pattern, with unlocked4 run by message 66.
		string state = U3dCallSDKReturnString(ADsID.UnLockedLevel4)[0];
		if (state == "0" || state == "1")
		{
			unlocked4 = action;
			U3dCallSDK(ADsID.UnLockedLevel4);
		}
	}
	/// <summary>
	/// 打开作弊战备
	/// </summary>
	/// <param name="action"></param>
	public void OpenZQZB(Action action)
	{
		// Same pattern, with zqzb run by message 67.
		string state = U3dCallSDKReturnString(ADsID.ZQZB)[0];
		if (state == "0" || state == "1")
		{
			zqzb = action;
			U3dCallSDK(ADsID.ZQZB);
		}
	}
	/// <summary>
	/// 打开选择武器页面
	/// </summary>
	public void OpenSelectWeaponeAD()
	{
		// Same state check as the purchase methods, but no callback is stored.
		string state = U3dCallSDKReturnString(ADsID.selectWeapone)[0];
		if (state == "0" || state == "1")
		{
			U3dCallSDK(ADsID.selectWeapone);
		}
	}
	/// <summary>
	/// 购买M79
	/// </summary>
	/// <param name="action"></param>
	public void BuyM79(Action action)
	{
		// Same pattern, with buyM79 run by message 63.
		string state = U3dCallSDKReturnString(ADsID.M79)[0];
		if (state == "0" || state == "1")
		{
			buyM79 = action;
			U3dCallSDK(ADsID.M79);
		}
	}

	/// <summary>
	/// 双倍衣服
	/// </summary>
	/// <param name="action"></param>
	public void Cloth(Action _ClothAction)
	{
		// Reward-video pattern: on state "1" or "0" the callback is stored and the video
		// requested. Any other state shows a "no ads" dialog through DialogMgr instead. Message 50
		// runs the callback.
		string state = U3dCallSDKReturnString(ADsID.RewardPanelVideo)[0];
		if (state == "1" || state == "0")
		{
			ClothAction = _ClothAction;
			U3dCallSDK(ADsID.RewardPanelVideo);
		}
		else
		{
			DialogMgr._Instance.ShowDialog("暂无广告");
		}
	}

    /// <summary>
    /// Reward-video pattern for ADsID.Resurgence, with BanSaiJiJS run by message 51.
    /// </summary>
    public void BanSaiJi(Action _ClothAction)
    {
        string state = U3dCallSDKReturnString(ADsID.Resurgence)[0];
        if (state == "1" || state == "0")
        {
            BanSaiJiJS = _ClothAction;
            U3dCallSDK(ADsID.Resurgence);
        }
        else
        {
            DialogMgr._Instance.ShowDialog("暂无广告");
        }
    } 
    
    /// <summary>
    /// Reward-video pattern for ADsID.Clothing, with QuanSaiJiJS run by message 52.
    /// </summary>
    public void QuSaiJi(Action _ClothAction)
    {
        string state = U3dCallSDKReturnString(ADsID.Clothing)[0];
        if (state == "1" || state == "0")
        {
            QuanSaiJiJS = _ClothAction;
            U3dCallSDK(ADsID.Clothing);
        }
        else
        {
            DialogMgr._Instance.ShowDialog("暂无广告");
        }
    }
    /// <summary>
    /// 军服 武器 通用
    /// </summary>
    /// <param name="_ClothAction"></param>
	public void SNSBei(Action _ClothAction)
	{
		// Reward-video pattern, with SNSBeiAction run by message 53.
		string state = U3dCallSDKReturnString(ADsID.Weapon)[0];
		if (state == "1" || state == "0")
		{
			SNSBeiAction = _ClothAction;
			U3dCallSDK(ADsID.Weapon);
		}
		else
		{
			DialogMgr._Instance.ShowDialog("暂无广告");
		}
	}
    /// <summary>
    /// Reward-video pattern, with EndlessAction run by message 54.
    /// </summary>
    public void UnLockEndless(Action _WeaponAction)
    {
        string state = U3dCallSDKReturnString(ADsID.Endless)[0];
        if (state == "1" || state == "0")
        {
            EndlessAction = _WeaponAction;
            U3dCallSDK(ADsID.Endless);
        }
        else
        {
            DialogMgr._Instance.ShowDialog("暂无广告");
        }
    }

    /// <summary>
    /// Reward-video pattern, with TXAction run by message 56.
    /// </summary>
    public void UnLockTX(Action _WeaponAction)
    {
        string state = U3dCallSDKReturnString(ADsID.TX)[0];
        if (state == "1" || state == "0")
        {
            TXAction = _WeaponAction;
            U3dCallSDK(ADsID.TX);
        }
        else
        {
            DialogMgr._Instance.ShowDialog("暂无广告");
        }
    }

    /// <summary>
    /// Reward-video pattern, with M249Action run by message 57.
    /// </summary>
    public void UnLockM249(Action _WeaponAction)
    {
        string state = U3dCallSDKReturnString(ADsID.M249)[0];
        if (state == "1" || state == "0")
        {
            M249Action = _WeaponAction;
            U3dCallSDK(ADsID.M249);
        }
        else
        {
            DialogMgr._Instance.ShowDialog("暂无广告");
        }
    }

    /// <summary>
    /// Reward-video pattern, with AUGAction run by message 58.
    /// </summary>
    public void UnLockAUG(Action _WeaponAction)
    {
        string state = U3dCallSDKReturnString(ADsID.AUG)[0];
        if (state == "1" || state == "0")
        {
            AUGAction = _WeaponAction;
            U3dCallSDK(ADsID.AUG);
        }
        else
        {
            DialogMgr._Instance.ShowDialog("暂无广告");
        }
    }
    /// <summary>
    /// Reward-video pattern, with M16Action run by message 60.
    /// </summary>
    public void UnLockM16(Action _WeaponAction)
    {
        string state = U3dCallSDKReturnString(ADsID.M16)[0];
        if (state == "1" || state == "0")
        {
            M16Action = _WeaponAction;
            U3dCallSDK(ADsID.M16);
        }
        else
        {
            DialogMgr._Instance.ShowDialog("暂无广告");
        }
    }
    /// <summary>
    /// Reward-video pattern, with RPG_7Action run by message 59.
    /// </summary>
    public void UnLockRPG_7(Action _WeaponAction)
    {
        string state = U3dCallSDKReturnString(ADsID.RPG_7)[0];
        if (state == "1" || state == "0")
        {
            RPG_7Action = _WeaponAction;
            U3dCallSDK(ADsID.RPG_7);
        }
        else
        {
            DialogMgr._Instance.ShowDialog("暂无广告");
        }
    }




    /// <summary>
    /// Unlike the other reward methods, this stores the callback before checking the state. A later
    /// message 64 therefore runs it even when the dialog was shown instead of the video.
    /// </summary>
    public void BuJiRPG_7(Action _WeaponAction)
    {
        string state = U3dCallSDKReturnString(ADsID.BUJI)[0];
        bujiAction = _WeaponAction;
        if (state == "1" || state == "0")
        {
            U3dCallSDK(ADsID.BUJI);
        }
        else
        {
            DialogMgr._Instance.ShowDialog("暂无广告");
        }
    }

    /// <summary>
    /// Reward-video pattern, with USAAction run by message 55.
    /// </summary>
    public void UnLockUSA(Action _WeaponAction)
    {
        string state = U3dCallSDKReturnString(ADsID.USA)[0];
        if (state == "1" || state == "0")
        {
            USAAction = _WeaponAction;
            U3dCallSDK(ADsID.USA);
        }
        else
        {
            DialogMgr._Instance.ShowDialog("暂无广告");
        }
    }


    /// <summary>
    /// Interstitial pattern: it returns early before timeDone is set, accepts only "1" or "3", and
    /// shows the mask over the game. Messages 105, 108, 114, 118, 119, 120 and 121 each hide the
    /// mask again.
    /// </summary>
    public void Paush()
    {
        if (!timeDone)
        {
            Debug.Log("广告未开启");
            return;
        }
        var state = U3dCallSDKReturnString(ADsID.Pause)[0];
        if (state == "1" || state == "3")
        {
            U3dCallSDK(ADsID.Pause);
            if (MaskMgr._Instance)
            {
                MaskMgr._Instance.Show();
            }
        }
        
    }
    /// <summary>
    /// 打开地图
    /// </summary>
    public void OpenMap()
    {
        if (!timeDone)
        {
            Debug.Log("广告未开启");
            return;
        }
        var state = U3dCallSDKReturnString(ADsID.EditTeam)[0];
        if (state == "1" || state == "3")
        {
            U3dCallSDK(ADsID.EditTeam);
            if (MaskMgr._Instance)
            {
                MaskMgr._Instance.Show();
            }
        }
        
    }
    /// <summary>
    /// 打开武器获得页面
    /// </summary>
    public void OpenBujiPanel()
    {
        if (!timeDone)
        {
            Debug.Log("广告未开启");
            return;
        }
        var state = U3dCallSDKReturnString(ADsID.rpg_7)[0];
        if (state == "1" || state == "3")
        {
            U3dCallSDK(ADsID.rpg_7);
            if (MaskMgr._Instance)
            {
                MaskMgr._Instance.Show();
            }
        }
    }
    /// <summary>
    /// 打开游戏页转飞页面
    /// </summary>
    public void OpengameXF()
    {
        if (!timeDone)
        {
            Debug.Log("广告未开启");
            return;
        }
        var state = U3dCallSDKReturnString(ADsID.gameXF)[0];
        if (state == "1" || state == "3")
        {
            U3dCallSDK(ADsID.gameXF);
            if (MaskMgr._Instance)
            {
                MaskMgr._Instance.Show();
            }
        }
    }
    /// <summary>
    /// 打开菜单转飞
    /// </summary>
    public void OpenMenuXF()
    {
        if (!timeDone)
        {
            Debug.Log("广告未开启");
            return;
        }
        var state = U3dCallSDKReturnString(ADsID.menuXF)[0];
        if (state == "1" || state == "3")
        {
            U3dCallSDK(ADsID.menuXF);
            if (MaskMgr._Instance)
            {
                MaskMgr._Instance.Show();
            }
        }
    }
    /// <summary>
    /// 打开主题，选择难度结算
    /// </summary>
    public void OpenLevel()
    {
        if (!timeDone)
        {
            Debug.Log("广告未开启");
            return;
        }
        var state = U3dCallSDKReturnString(ADsID.RewardPanel)[0];
        if (state == "1" || state == "3")
        {
            U3dCallSDK(ADsID.RewardPanel);
            if (MaskMgr._Instance)
            {
                MaskMgr._Instance.Show();
            }
        }
    }
    /// <summary>
    /// 设置界面的插屏调用
    /// </summary>
    public void GameFaily()
    {
        Debug.Log("游戏设置");
        if (!timeDone)
        {
            Debug.Log("广告未开启");
            return;
        }
        var state = U3dCallSDKReturnString(ADsID.Setting)[0];
        if (state == "1" || state == "3")
        {
            U3dCallSDK(ADsID.Setting);
            if (MaskMgr._Instance)
            {
                MaskMgr._Instance.Show();
            }
        }
    }
    /// <summary>
    /// 战备界面的插屏调用
    /// </summary>
    public void OpenZQZBPanel()
    {
        Debug.Log("游戏设置");
        if (!timeDone)
        {
            Debug.Log("广告未开启");
            return;
        }
        var state = U3dCallSDKReturnString(ADsID.Zqzb)[0];
        if (state == "1" || state == "3")
        {
            U3dCallSDK(ADsID.Zqzb);
            if (MaskMgr._Instance)
            {
                MaskMgr._Instance.Show();
            }
        }
    }
    /// <summary>
    /// 游戏内排行榜的插屏调用
    /// </summary>
    public void GameRank()
    {
        Debug.Log("排行榜插屏");
        if (!timeDone)
        {
            Debug.Log("广告未开启");
            return;
        }
        var state = U3dCallSDKReturnString(ADsID.Rank)[0];
        if (state == "1" || state == "3")
        {
            U3dCallSDK(ADsID.Rank);
            if (MaskMgr._Instance)
            {
                MaskMgr._Instance.Show();
            }
        }
    }
    /// <summary>
    /// Interstitial pattern for ADsID.Win, with extra logging of the queried state.
    /// </summary>
    public void GameSucces()
    {
        if (!timeDone)
        {
            Debug.Log("广告未开启");
            return;
        }
        Debug.Log("游戏胜利");
        var state = U3dCallSDKReturnString(ADsID.Win)[0];
        Debug.Log("游戏胜利,ad state" + state);
        if (state == "1" || state == "3")
        {
            Debug.Log("游戏胜利sendMessage");
            U3dCallSDK(ADsID.Win);
            if (MaskMgr._Instance)
            {
                MaskMgr._Instance.Show();
            }
        }
    }

    /// <summary>
    /// Same gate and state check as the interstitials, but no mask is shown. Message 151 calls this
    /// again.
    /// </summary>
    public void InformationBoard()
    {
        if (!timeDone)
        {
            Debug.Log("广告未开启");
            return;
        }
        Debug.Log("开启息屏");
        string _state = U3dCallSDKReturnString(ADsID.InformationBoard)[0];
        Debug.Log("开启息屏   _state =" + _state);
        if (_state == "1" || _state == "3")
        {
            Debug.Log("发送息屏消息");
            U3dCallSDK(ADsID.InformationBoard);
        }
    }

    /// <summary>
    /// Both empty and null input fall back to the default name.
    /// </summary>
    public void GetCompanyName(string _companyName) {
        companyName = _companyName;
        if (companyName == string.Empty || companyName ==null) {
            companyName = "示例工作室";
        }
    }

    /// <summary>
    /// Entry point for plugin messages shaped "id|data". The data part is read only when the split
    /// yields exactly two parts. A null or empty message is ignored.
    /// </summary>
    public void SDKCallU3D(string s)
    {
        Debug.Log("ABCDE  收到消息：" + s);
        if (!string.IsNullOrEmpty(s))
        {
            string[] strs = s.Split('|');
            string data = string.Empty;
            if (strs.Length == 2)
            {
                data = strs[1];
            }
            else { data = string.Empty; }
            Debug.Log("SDKCallU3D.strs[0]:" + strs[0]);

            // int.Parse throws on a non-numeric id such as "abc|x". Nothing catches it, so the
            // whole message is dropped. The range test uses the parsed number but the switch
            // compares strings, so "064" sets isOffOrOn yet matches no case.
            if (int.Parse( strs[0])>=50&& int.Parse(strs[0])<=100)
            {
                 isOffOrOn = true;
            }
            
            switch (strs[0])
            {
                // Resumes game time and hides the mask after the pause requested by Fifty, then
                // clears startTime.
                case "106":
                    {
                        Time.timeScale = 1;
                        MaskMgr._Instance.Hide();
                        startTime = false;
                            Debug.Log("再次调用50s广告");
                    }
                    break;
                // Completes the Loading flow: restores timeScale, clears startTime and runs the
                // stored loading callback.
                case "113":
                    {
                        Debug.Log("loading");

                        Time.timeScale = 1;
                        SingleData<UnityCallSDK>.Instance.startTime = false;
                        LoadingSuccess();

                    }
                    break;
                // Switches the banner refresh to the longer closed interval, but only when the
                // banner reply supplied a non-zero value for it.
                case "150":
                    {
                        if (closedUpdateTime != 0)//更久时间 改为 关闭时间
                        {
                            updateInterval = closedUpdateTime;
                            Debug.Log("关闭60秒bannner");
                        }
                     }
                    break;

                case "115"://复活
                    {
                    }
                    break;
                // Re-runs InformationBoard through the singleton.
                case "151"://退息屏传
                    {
                        SingleData<UnityCallSDK>.Instance.InformationBoard();
                    }
                    break;
                // Replies to this message by sending id "500" back to the plugin.
                case "103":
                    {
                        UnityCallSDK.U3dCallSDK("500");
                    }
                    break;
                case "152"://离线领取
                    {
                    }
                    break;
                case "153"://离线领取,x2
                    {
                    }
                    break;
                // Init succeeded: runs KaiPing, then the callback stored by InitAndroid, then sets
                // timeDone. Both branches set timeDone, so the "TimeTWO" PlayerPrefs flag only
                // records that a first launch has happened.
                case "801":
                    {
                        isInitSucced = true;
                        KaiPing();
                        InitAndroidAction();
                        Debug.Log("TimeTWO = "+PlayerPrefs.GetInt("TimeTWO"));
                        Debug.Log("开启两分钟计时");

                        if (PlayerPrefs.GetInt("TimeTWO") == 0)
                        {
                            PlayerPrefs.SetInt("TimeTWO", 1);
                            timeDone = true;
                        }
                        else
                        {
                            timeDone = true;
                        }


                    }
					break;
                 // Same steps as 801, except isInitSucced becomes false.
                 case "802":
					{
                        isInitSucced = false;
                        KaiPing();
                        InitAndroidAction();
                        Debug.Log("TimeTWO = "+PlayerPrefs.GetInt("TimeTWO"));
                        Debug.Log("开启两分钟计时");
                        if (PlayerPrefs.GetInt("TimeTWO") == 0)
                        {
                            PlayerPrefs.SetInt("TimeTWO", 1);
                            timeDone = true;
                        }
                        else
                        {
                            timeDone = true;
                        }

                    }
					break;
                // Runs the callback stored by U3dCallSDKAction. This throws if none was stored.
                case "90":
                    {
                        _closeUI();
                    }
                    break;
                // Messages 50 to 60 run their reward callbacks without null checks. A message for
                // a reward never requested throws a NullReferenceException.
                case "50":
                    {
						Debug.Log("执行发放奖励函数");
						ClothAction();
                    }
                    break;
                case "51":
				{
						BanSaiJiJS();
                    }
					break;
                case "52":
				{
						QuanSaiJiJS();
                    }
					break;
                case "53":
					{
						SNSBeiAction();
                    }
					break;
                case "54":
					{
						EndlessAction();
                    }
					break;
                case "55":
					{
						USAAction();
                    }
					break;
                case "56":
					{
						TXAction();
                    }
					break;
                case "57":
					{
						M249Action();
                    }
					break;
                case "58":
					{
						AUGAction();
                    }
					break;
                case "59":
					{
						RPG_7Action();
                    }
					break;
                case "60":
					{
						M16Action();
                    }
					break;
                // When no purchase callback is waiting, the reward is recorded in the PlayerPrefs
                // "BuyFCKL" flag instead.
                case "61":
					{
						//解锁300钥匙
						if (buyDiamon_2Action != null)
						{
							buyDiamon_2Action();
						}
						else
						{
							PlayerPrefs.SetInt("BuyFCKL", 1);
						}
					}
					break;
                case "62":
					{
						//解锁ak47
						if (buyMP5 != null)
						{
							buyMP5();
                        }
					}
					break;
                case "63":
					{
						//解锁M79
						if (buyM79 != null)
						{
							buyM79();
                        }
					}
					break;
                case "64":
					{
						//免费解锁rpg_7
						bujiAction();
                    }
					break;
                case "65":
					{
						//关卡3解锁
						if (unlocked3 != null)
						{
							unlocked3();
                        }
					}
					break;
                case "66":
					{
						//关卡4解锁
						if (unlocked4 != null)
						{
							unlocked4();
                        }
					}
					break;
                case "67":
					{
						//战备战备👓
						if (zqzb != null)
						{
							zqzb();
						}
					}
					break;
                // This id and the following ones only hide the mask that an interstitial method
                // showed.
                case "118":
					{
						//打开武器界面，插屏广告
						if (MaskMgr._Instance)
						{
							MaskMgr._Instance.Hide();
						}
					}
					break;
                case "119":
					{
						if (MaskMgr._Instance)
						{
							MaskMgr._Instance.Hide();
						}
					}
					break;
                case "105":
					{
						if (MaskMgr._Instance)
						{
							MaskMgr._Instance.Hide();
						}
					}
					break;
                case "108":
					{
						if (MaskMgr._Instance)
						{
							MaskMgr._Instance.Hide();
						}
					}
					break;
                case "120":
					{
						if (MaskMgr._Instance)
						{
							MaskMgr._Instance.Hide();
						}
					}
					break;
                case "121":
					{
						if (MaskMgr._Instance)
						{
							MaskMgr._Instance.Hide();
						}
					}
					break;
                case "114":
					{
						if (MaskMgr._Instance)
						{
							MaskMgr._Instance.Hide();
						}
					}
					break;
                // Ids with no case here only have the isOffOrOn side effect, when they fall in the
                // 50–100 range.
                default:
					break;
            }
        }
    }
    /// <summary>
    /// Sets the ad gate directly, the same end state that the timer countdown in Update reaches.
    /// </summary>
    void TwoTime()
    {
        timeDone = true;
        Debug.Log("两分钟关闭");
    }


    /// <summary>
    /// Runs once per frame in this order: the timer countdown, debug keys, the banner refresh,
    /// StartFifty, then TimerScheduler.Tick.
    /// </summary>
    private void Update()
    {
        // timer is static, so every instance shares it. Example: starting at 120 and running at 60
        // fps, it reaches zero after about 7200 frames.
        if (timer>0) {
            timer -= Time.deltaTime;
            Debug.Log(timer+" ====倒计时");
            if (timer<=0) {
                timeDone = true;
                Debug.Log("两分钟关闭");
            }
        }

        // In debug builds these keys inject fake plugin messages through SDKCallU3D: X sends 802,
        // L sends 54, K sends 2, J sends 3 and H sends 64. Ids 2 and 3 match no case.
        if (Debug.isDebugBuild)
        {
            if (Input.GetKeyDown(KeyCode.X))
            {
                SDKCallU3D("802|0");
            }

            if (Input.GetKeyDown(KeyCode.L))
            {
                SDKCallU3D("54|0");
            }
            if (Input.GetKeyDown(KeyCode.K))
            {
                SDKCallU3D("2|0");
            }
            if (Input.GetKeyDown(KeyCode.J))
            {
                SDKCallU3D("3|0");
            }
            if (Input.GetKeyDown(KeyCode.H))
            {
                SDKCallU3D("64|0");
            }
        }
      

        // The banner refresh runs only on the singleton's index and only after the ad gate is
        // open.
        if (SingleData<UnityCallSDK>.Instance.index==0 && timeDone)
        {
            TimeManager();
        }


        // While startTime is false and timeDone is set, StartFifty is called every frame.
        if ((!SingleData<UnityCallSDK>.Instance.startTime)&&timeDone)
        {
                StartFifty();
        }

        // More debug keys: B sends 65, O sends 66, and V passes -50000 to ArchiveData's UseMoney.
        if (Debug.isDebugBuild)
        {
            if (Input.GetKeyDown(KeyCode.B))
            {
                SDKCallU3D("65|1");
            }
            if (Input.GetKeyDown(KeyCode.O))
            {
                SDKCallU3D("66|1");
            }
            if (Input.GetKeyDown(KeyCode.V))
            {
                ArchiveData.GetInstance().UseMoney(-50000);
            }
        }
        // Ticked last, and ticked every frame, including frames where timeScale is 0.
        TimerScheduler.Tick();
    }
}
