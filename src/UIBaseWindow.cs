using UnityEngine;

/// <summary>
/// 所有窗口的基类：记住自己的类型和所在的 UIWindowPanel，窗口随面板显示和隐藏。
/// </summary>
public class UIBaseWindow : MonoBehaviour
{
    private UIType _uiType = UIType.UnKnown;
    private UIWindowPanel _windowPanel;

    public UIType WindowType
    {
        get { return _uiType; }
    }

    public UIWindowPanel WindowPanel
    {
        get { return _windowPanel; }
    }

    /// <summary>
    /// 由 UIWindowManager 在创建窗口时调用
    /// </summary>
    public void InitUI(UIType uiType, UIWindowPanel windowPanel)
    {
        _uiType = uiType;
        _windowPanel = windowPanel;
    }

    /// <summary>
    /// 面板显示时调用
    /// </summary>
    public void OnWindowEnable()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 面板隐藏时调用
    /// </summary>
    public void OnWindwoDisable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 窗口重新回到栈顶时调用
    /// </summary>
    public virtual void OnWindowEnter()
    {
    }

    /// <summary>
    /// 窗口被新窗口盖住时调用
    /// </summary>
    public virtual void OnWindowExit()
    {
    }
}
