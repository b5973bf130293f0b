/*
 * Turns a chapter button's click, or a matching event from the shared EventManager, into an
 * ON_CHOOSE_MAP_EVENT trigger. The trigger carries this button's chapter name, its number and its
 * lock state. The button listens only while enabled, because OnEnable adds the listeners and
 * OnDisable removes them. The lock state is worked out again from GameConst.CheckIsLocked on every
 * send.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 章节按钮：点击或被选中时发出 ON_CHOOSE_MAP_EVENT（章节名、章节数、是否锁定）。
/// </summary>
public class MapChooseBtn : MonoBehaviour
{
    /// <summary>
    /// 章节名，如 ChooseMapBtn1
    /// </summary>
    public string Mapname;

    /// <summary>
    /// 章节数，从 1 开始
    /// </summary>
    public int index = 1;

    private void Awake()
    {
        // The click listener is added once in Awake and stays in place while the button is
        // disabled.
        GetComponent<Button>().onClick.AddListener(OnClickMapBtn);
    }

    private void OnEnable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_OnSelectedMapChanged", OnSelectedMapChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_OnUnlockMapByCost", OnUnlockMapByCost);
    }

    private void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_OnSelectedMapChanged", OnSelectedMapChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_OnUnlockMapByCost", OnUnlockMapByCost);
    }

    private void OnClickMapBtn()
    {
        SendChooseMap();
    }

    private void OnSelectedMapChanged(string mapName)
    {
        // Only the button whose name matches sends again, so one selection change produces a
        // single choose event.
        if (mapName == Mapname)
        {
            SendChooseMap();
        }
    }

    /// <summary>
    /// 当前章节解锁后重新选择一次，刷新锁定提示
    /// </summary>
    private void OnUnlockMapByCost()
    {
        if (GameConst.GetInstance().currentMapName == Mapname)
        {
            SendChooseMap();
        }
    }

    private void SendChooseMap()
    {
        // index must equal the chapter's MapId, because CheckIsLocked looks the chapter name up by
        // that number.
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<string, int, bool>("ON_CHOOSE_MAP_EVENT", Mapname, index, GameConst.GetInstance().CheckIsLocked(index));
    }
}
