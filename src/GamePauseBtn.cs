using UnityEngine;

/// <summary>
/// 暂停/继续按钮：发出 PAUSED 事件，GameController 切换暂停
/// </summary>
public class GamePauseBtn : MonoBehaviour
{
    public void OnClickPause()
    {
        LeanTween.dispatchEvent((int)GameConst.EventType.PAUSED);
    }
}
