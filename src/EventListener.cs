/// <summary>
/// 需要向事件中心注册监听的脚本实现此接口。
/// </summary>
public interface EventListener
{
    void RegisterEvent();

    void UnRegisterEvent();
}
