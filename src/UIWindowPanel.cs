/*
 * Wraps one UIBaseWindow as its parent panel, with Init storing that window. OnEnter reparents the
 * panel and makes it the last sibling, while OnExit moves it to sibling index 1. Each one can also
 * switch the panel on or off and notify the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindowPanel : MonoBehaviour
{
    public UIBaseWindow uiwindow;
    Image bgImage;
    private void Awake()
    {
        bgImage = GetComponent<Image>();
    }

    public void Init(UIBaseWindow uiwindow)
    {
        this.uiwindow = uiwindow;
    }
    public void ShowBg()
    {
        bgImage.gameObject.SetActive(true);
    }

    public void HideBg()
    {
        bgImage.gameObject.SetActive(false);
    }

    public void OnEnter(Transform tf, bool onEnter)
    {
        this.transform.SetParent(tf, false);
        // After reparenting, childCount - 1 is the last index: with 3 children it gives 2, so the
        // panel draws on top.
        this.transform.SetSiblingIndex(tf.childCount - 1);
        if (onEnter)
        {
            this.gameObject.SetActive(true);
            uiwindow.OnWindowEnable();
        }
    }

    public void OnExit(bool onExit)
    {
        this.transform.SetSiblingIndex(1);//让暂停界面在游戏层上面 跳转游戏  暂停界面就是1层
        if (onExit)
        {
            this.gameObject.SetActive(false);
            uiwindow.OnWindwoDisable();
        }
    }

}
