using System;
using UnityEngine.UI;

/// <summary>
/// 给按钮和开关添加响应函数的帮助类。
/// </summary>
public static class EventTriggerListener
{
    /// <summary>
    /// 点击时调用 action；arg 只对带 bool 参数的重载有用，无参的 action 忽略它。
    /// </summary>
    public static void OnClickAddListener(Button button, Action action, bool arg = false)
    {
        OnClickAddListener(button, isOn => action(), arg);
    }

    /// <summary>
    /// 点击时调用 action(arg)。
    /// </summary>
    public static void OnClickAddListener(Button button, Action<bool> action, bool arg)
    {
        button.onClick.AddListener(() => action(arg));
    }

    /// <summary>
    /// 开关值变化时调用 action(isOn)。
    /// </summary>
    public static void OnToggleValueChangedListener(Toggle toggle, Action<bool> action)
    {
        toggle.onValueChanged.AddListener(isOn => action(isOn));
    }
}
