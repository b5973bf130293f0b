/*
 * Keeps a stack of window panels for one UI layer. Panels are looked up through UIWindowManager by
 * UIType and given this layer's transform through OnEnter on Push. Pop calls OnExit on the top
 * panel, and Clear empties the stack the same way.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 窗口层（UIRootBack、UIRootFront、UIRootHelp）：用栈保存放在这一层下的窗口面板。
/// </summary>
public class GameUIRoot : MonoBehaviour
{
    private Stack<UIWindowPanel> _panelStack = new Stack<UIWindowPanel>();

    /// <summary>
    /// 把窗口面板移到这一层的最上面；enter 为 true 时显示它
    /// </summary>
    public void Push(UIType type, bool enter)
    {
        UIWindowPanel panel = UIWindowManager.GetInstance().GetWindow(type).WindowPanel;
        panel.OnEnter(transform, enter);
        _panelStack.Push(panel);
    }

    /// <summary>
    /// 移出最上面的面板；exit 为 true 时隐藏它
    /// </summary>
    public void Pop(bool exit)
    {
        // Popping an empty Stack throws InvalidOperationException, so every Pop needs an earlier
        // Push on this layer.
        _panelStack.Pop().OnExit(exit);
    }

    public void Replace(UIType type)
    {
        // Replace hides and drops the top panel first, so the new panel takes its place instead of
        // stacking above it.
        Pop(true);
        Push(type, true);
    }

    /// <summary>
    /// 隐藏这一层的全部面板并清空
    /// </summary>
    public void Clear()
    {
        while (_panelStack.Count > 0)
        {
            _panelStack.Pop().OnExit(true);
        }
    }
}
