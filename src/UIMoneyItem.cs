using UnityEngine;

/// <summary>
/// 敌人死亡时飞出的金币，由 UIMoneyCollect 克隆
/// </summary>
public class UIMoneyItem : MonoBehaviour
{
    public float lifeTime = 1f;

    /// <summary>
    /// 从死亡位置出现，片刻后移除
    /// </summary>
    public void SetOriginT(Transform origin)
    {
        transform.position = origin.position;
        Destroy(gameObject, lifeTime);
    }
}
