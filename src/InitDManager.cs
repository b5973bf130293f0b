/*
 * Drives the startup screen. Awake shows the health notice and starts SDK init, and InitSucced
 * calls StartGame whichever way init went. StartGame runs its sequence only while startProtection
 * on the SDK singleton is false: it shows init after 4 s and calls Hide after 5 s. Hide starts a
 * 3-second countdown that Update turns into loading "Main", roughly 8 s after StartGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InitDManager : MonoBehaviour
{
    /// <summary>
    /// 健康游戏
    /// </summary>
    public GameObject jiankang;

    public Slider loadingBar_Imng;

    public Button btn;
    /// <summary>
    /// 初始界面
    /// </summary>
    public GameObject init;


    bool IsShowLogo = false;
    float timer = 0;
    private void Awake()
    {
        Debug.Log("开始初始化");
        jiankang.SetActive(true);

        StartAndroidInit();
    }

    public void OnClick()
    {
        SingleData<UnityCallSDK>.Instance.SDKCallU3D("802|0");
    }

    private void Test()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    void Hide()
    {
        jiankang.SetActive(false);
        IsShowLogo = true;
        // Update subtracts deltaTime each frame and loads "Main" once this drops below zero.
        timer = 3;

    }
    void StartAndroidInit()
    {
        SingleData<UnityCallSDK>.Instance.InitAndroid(InitSucced);
    }
    void ShowInit()
    {
        init.gameObject.SetActive(true);
    }
    void InitSucced()
    {
        
        if (SingleData<UnityCallSDK>.Instance.isInitSucced)
        {
            Debug.Log("初始化安卓成功");
            StartGame();
        }
        else
        {
            StartGame();
        }
    }

    void StartGame()
    {
        // The flag is set to true at the end of this block, so later calls skip the whole
        // sequence.
        if (!SingleData<UnityCallSDK>.Instance.startProtection)
        {
            SingleData<UnityCallSDK>.Instance.isBoardAds = true;
            Invoke("Hide", 5);
            Invoke("ShowInit",4);
            Debug.Log("跳转场景");

            // GetInt returns 0 for an absent key, so "Game_jiankang" is reported only once per
            // device, while "Game_jiankangNum" is reported on every run.
            if (PlayerPrefs.GetInt("Game_jiankang") == 0)
            {
                UnityCallSDK.U3dCallSDKGameProgress("Game_jiankang");
                PlayerPrefs.SetInt("Game_jiankang", 1);
            }
            UnityCallSDK.U3dCallSDKGameProgress("Game_jiankangNum");

            SingleData<UnityCallSDK>.Instance.startProtection = true;
            SingleData<UnityCallSDK>.Instance.index = 0;
            SingleData<UnityCallSDK>.Instance.lastInterval = Time.realtimeSinceStartup;
            SingleData<UnityCallSDK>.Instance.startTime = false;
        }
    }
    void Func()
    {
        StartGame();
    }

    void Loading()
    {
        StartCoroutine("Loading_CR", 3);
    }

    // Update is called once per frame
    void Update()
    {
        if (IsShowLogo)
        {
            if (timer < 0)
            {
                Debug.Log("添加金币 : " + (PlayerPrefs.GetInt("FirstPlayGame0") == 0));
                SceneManager.LoadScene("Main");
            }
            else
            {
                timer -= Time.deltaTime;
            }
        }
    
    }
    /// <summary>
    /// Copies the async progress into the slider once per frame until the "StartUpScene" load
    /// completes.
    /// </summary>
    IEnumerator Loading_CR()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("StartUpScene");
        //通过异步操作的progress值来判断场景加载的进度
        while (!async.isDone)
        {
            loadingBar_Imng.value = async.progress;
            yield return null;
        }
    }
}
