using UnityEngine;

/// <summary>
/// 单例组件基类：第一次取 Instance 时创建一个以 T 命名的 GameObject 挂上组件，跨场景保留；
/// 对象被销毁后再次访问会重新创建。
/// </summary>
public class SingleData<T> : MonoBehaviour where T : SingleData<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // 已销毁的对象与 null 比较为 true，所以这里也会重建
            if (_instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                _instance = go.AddComponent<T>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }
}
