/*
 * Keeps two stacks of UIType windows and mirrors them onto three GameUIRoot objects that Awake
 * finds by name. The top of the main stack lives in uiRootFrontMain, and the windows beneath it
 * are parked in uiRootBack. The separate http stack lives only in uiRootHelp. Push, Pop, Replace
 * and PopTo keep the main stack and both roots in step, and tell windows through UIWindowManager
 * when they exit or enter. Awake must run before any of these calls, because it creates the stacks
 * and the static instance.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMainController : MonoBehaviour
{
    public Text kefu;
    private GridLayoutGroup GridLayOut;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetInstance returns null before Awake runs or
    /// after this object is destroyed.
    /// </summary>
    private static UIMainController instance;
    public GameUIRoot uiRootBack;
    public GameUIRoot uiRootFrontMain;
    public GameUIRoot uiRootHelp;
    public Stack<UIType> httpWindowStack;
    public Stack<UIType> windowStack;

    public static UIMainController GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
        uiRootBack = GameObject.Find("UIRootBack").GetComponent<GameUIRoot>();
        uiRootFrontMain = GameObject.Find("UIRootFront").GetComponent<GameUIRoot>();
        uiRootHelp = GameObject.Find("UIRootHelp").GetComponent<GameUIRoot>();
        windowStack = new Stack<UIType>();
        httpWindowStack = new Stack<UIType>();
        // The parent of this grid is the bottom bar that Pop reactivates whenever it finds it
        // hidden.
        GridLayOut = GameObject.Find("UIRootHelp/Bottom/GridLayOut").GetComponent<GridLayoutGroup>();
        var state = UnityCallSDK.U3dCallSDKReturnString(ADsID.kefu);
        Debug.Log("state:" + state[0]);
        SingleData<UnityCallSDK>.Instance.OpenMenuXF();
    }

    private void Start()
    {
        Debug.Log("Screen.width = " + Screen.width);
        Debug.Log("相机模式 = " + GameObject.Find("UIRootHelp").GetComponent<CanvasScaler>().uiScaleMode);
        GameObject.Find("UIRootHelp").GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        // Splits the screen width into five equal cells with integer division, so a
        // 1080-pixel-wide screen gives cells of 216 by 85.
        GridLayOut.cellSize = new Vector2(Screen.width / 5, 85f);

        // GetInt returns 0 for a missing key, so Game_main is reported only on the first start,
        // while Game_mainNum is reported on every start.
        if (PlayerPrefs.GetInt("Game_main") == 0)
        {
            UnityCallSDK.U3dCallSDKGameProgress("Game_main");
            PlayerPrefs.SetInt("Game_main", 1);
        }
        UnityCallSDK.U3dCallSDKGameProgress("Game_mainNum");
    }

    private void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// A first Escape press opens a window of _countDown seconds that ends at _endTime, and a
    /// second press inside that window quits.
    /// </summary>
    private bool _isFirstClick;
    private float _countDown = 0.5f;
    private float _endTime;

    private void Update()
    {
        // For example, a press at time 10 sets _endTime to 10.5, and another press at 10.3 quits.
        // Once the time reaches 10.5, Update resets the flag, so the next press starts over.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!_isFirstClick)
            {
                _endTime = Time.time + _countDown;
                _isFirstClick = true;
            }
            else
            {
                // PlayFab data is cleared first, and the quit then waits 0.1 seconds in a
                // coroutine on this object.
                PlayFabManager.instance.ClearPlayFabData();
                StartCoroutine(DelayTimeCallback(0.1f, () =>
                {
                    Application.Quit();
                }));
                
            }
        }
        if (_isFirstClick)
        {
            if (Time.time - _endTime >= 0)
            {
                _isFirstClick = false;
            }
        }
    }

    public void Push(UIType type)
    {
        // A window that is already open is not stacked twice; the stack is unwound down to it
        // instead.
        if (this.windowStack.Contains(type))
        {
            this.PopTo(type);
            return;
        }
        // The current top leaves the front root for the back root and gets OnWindowExit before the
        // new window takes the front.
        if (this.windowStack.Count > 0)
        {
            this.uiRootFrontMain.Pop(false);
            this.uiRootBack.Push(this.windowStack.Peek(), false);
            UIWindowManager.GetInstance().GetWindow(this.windowStack.Peek()).OnWindowExit();
        }
        this.uiRootFrontMain.Push(type, true);
        this.windowStack.Push(type);
    }

    private static System.Action ra;

    /// <summary>
    /// Needs a non-empty windowStack, since Stack.Pop throws otherwise. After the top is removed,
    /// the next window moves from the back root to the front root and gets OnWindowEnter.
    /// </summary>
    public void Pop()
    {
        this.windowStack.Pop();
        this.uiRootFrontMain.Pop(true);
        if (this.windowStack.Count > 0)
        {
            this.uiRootBack.Pop(false);
            this.uiRootFrontMain.Push(this.windowStack.Peek(), false);
        }
        if (this.windowStack.Count != 0)
        {
            UIWindowManager.GetInstance().GetWindow(this.windowStack.Peek()).OnWindowEnter();
        }
        if (!GridLayOut.transform.parent.gameObject.activeSelf)
        {
            GridLayOut.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Swaps only the top entry, with no exit or enter notice and nothing moved to the back root.
    /// The stack must not be empty.
    /// </summary>
    public void Replace(UIType type)
    {
        this.uiRootFrontMain.Replace(type);
        this.windowStack.Pop();
        this.windowStack.Push(type);
    }

    /// <summary>
    /// Push and PopTo call each other only on opposite results of Contains, so the hand-off between
    /// them ends after one step.
    /// </summary>
    public void PopTo(UIType type)
    {
        if (!this.windowStack.Contains(type))
        {
            this.Push(type);
            return;
        }
        while (this.GetCurrentUIType() != type)
        {
            this.Pop();
        }
    }

    /// <summary>
    /// The http stack uses only the help root, with no back root and no window notices.
    /// </summary>
    public void HttpPush(UIType type)
    {
        if (this.httpWindowStack.Contains(type))
        {
            this.PopToHttp(type);
            return;
        }
        this.uiRootHelp.Push(type, true);
        this.httpWindowStack.Push(type);
    }

    public void HttpPop()
    {
        this.httpWindowStack.Pop();
        this.uiRootHelp.Pop(true);
    }

    public void PopToHttp(UIType type)
    {
        if (!this.httpWindowStack.Contains(type))
        {
            this.HttpPush(type);
            return;
        }
        while (this.GetCurrentHTTPUIType() != type)
        {
            this.HttpPop();
        }
    }

    public UIType GetCurrentHTTPUIType()
    {
        if (this.httpWindowStack.Count > 0)
        {
            return this.httpWindowStack.Peek();
        }
        return UIType.UnKnown;
    }

    /// <summary>
    /// Empties both stacks and all three roots without sending any window exit notices.
    /// </summary>
    public void Clear()
    {
        this.windowStack.Clear();
        this.uiRootFrontMain.Clear();
        this.uiRootBack.Clear();
        this.httpWindowStack.Clear();
        this.uiRootHelp.Clear();
    }

    public UIType GetCurrentUIType()
    {
        if (this.windowStack.Count > 0)
        {
            return this.windowStack.Peek();
        }
        return UIType.UnKnown;
    }

    private IEnumerator DelayTimeCallback(float time, System.Action callBack)
    {
        yield return new WaitForSeconds(time);
        callBack();
    }
}
