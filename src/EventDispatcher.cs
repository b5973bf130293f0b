/// <summary>
/// 事件中心入口：EventDispatcher.GetInstance().GetEventManagerInstance 取得全局的事件管理器。
/// </summary>
public class EventDispatcher
{
    private static EventDispatcher _instance;
    /// <summary>
    /// One EventManager serves every caller of GetInstance, so listeners added anywhere receive
    /// every trigger with the same key.
    /// </summary>
    private EventManager _eventManager = new EventManager();

    public static EventDispatcher GetInstance()
    {
        if (_instance == null)
        {
            _instance = new EventDispatcher();
        }
        return _instance;
    }

    public EventManager GetEventManagerInstance
    {
        get { return _eventManager; }
    }
}
