using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI窗口管理类
/// </summary>
public class UIWindowManager
{
    /// <summary>
    /// Lazily created on first GetInstance call; the dictionary is created at the same moment, so
    /// the cache is never null once the instance exists.
    /// </summary>
    private static UIWindowManager instance;

    //管理资源里面都有什么预制体   字典用这个键值对  比如找登录窗口   key  就是UILogin  value是预制体
    Dictionary<UIType, UIBaseWindow> allWindowDic;

    public UIWindowManager() { }//构造

    public static UIWindowManager GetInstance()
    {
        if(instance == null)
        {
            instance = new UIWindowManager();
            //分出来的东西 和 UI无关
            instance.allWindowDic = new Dictionary<UIType, UIBaseWindow>();
        }
        return instance;
    }

    /// <summary>
    /// key 的作用是 拿到对应 value来实例化出对应的gameObeject对象
    /// </summary>
    /// <param name="uiType"></param>
    /// <returns></returns>
    public UIBaseWindow GetWindow(UIType uiType)//实例化对应的预制体对象 对应的窗口
    {
        // Unity's overloaded == treats a destroyed window as null, so a window destroyed with its
        // scene is rebuilt here instead of being returned.
        if (allWindowDic.ContainsKey(uiType) && allWindowDic[uiType] != null)
        {
            return allWindowDic[uiType];
        }
        // Clears a stale entry so the Add below cannot throw on a duplicate key; does nothing when
        // the key is absent.
        allWindowDic.Remove(uiType);//防空判断 有组件 没有对应的value
        //在所有的预制体里面去  找到  对应UIType的这个值  这个字段里面都有什么
        //比如说 uiType 拿到 预制体的具体路径
        //本地预制体实例化
        var obj = Object.Instantiate(ResourceManager.GetInstance().GetWindowPrefab(uiType));
        obj.name = uiType.ToString();
        UIBaseWindow window = obj.GetComponent<UIBaseWindow>();
        //新建panel为obj的父物体
        GameObject panel = Object.Instantiate(ResourceManager.GetInstance().GetUIWindowPanelPrefab());
        panel.name = uiType.ToString() + "Panel";
        // Passing false keeps the window's local layout values instead of keeping its world
        // position under the new parent.
        window.transform.SetParent(panel.transform, false);//让方法他自己来调节UI的大小 UGUI专有

        panel.GetComponent<UIWindowPanel>().Init(window);

        //让window获得panel
        window.InitUI(uiType, panel.GetComponent<UIWindowPanel>());

        allWindowDic.Add(uiType, window);
        //传输出去
        return allWindowDic[uiType];
    }
}
