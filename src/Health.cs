/*
 * Tracks one enemy's hit points. Body hits and head shots both go through TakeDamage, and the hit
 * that takes hp to zero or below runs Die, which _isDead limits to once. Die raises the kill
 * counts in GameManager when one exists and in PlayerPrefs. It then sends the EnemyDeath global
 * event with this transform and destroys the object.
 */
using UnityEngine;

/// <summary>
/// 敌人血量：受到伤害消息，死亡时计数并广播 EnemyDeath
/// </summary>
public class Health : MonoBehaviour
{
    public float hp = 10f;
    private bool _isDead;

    public void SetHP(float value)
    {
        hp = value;
    }

    /// <summary>
    /// 命中伤害（由子弹以消息发送）
    /// </summary>
    public void Damage(float damage)
    {
        TakeDamage(damage, false);
    }

    /// <summary>
    /// 爆头伤害，致死时计一次爆头
    /// </summary>
    public void HeadShot(float damage)
    {
        TakeDamage(damage, true);
    }

    private void TakeDamage(float damage, bool isHeadShot)
    {
        // A body already dead ignores the hits still in flight.
        if (_isDead)
        {
            return;
        }
        hp -= damage;
        // Starting at 10 hp, two hits of 6 leave 4 and then -2, so the second hit kills. A third
        // hit finds _isDead set.
        if (hp <= 0)
        {
            Die(isHeadShot);
        }
    }

    private void Die(bool isHeadShot)
    {
        _isDead = true;
        if (GameManager.Instance)
        {
            GameManager.Instance.killEnemyNum++;
        }
        // GetInt without a stored value returns 0, so the first kill stores 1.
        PlayerPrefs.SetInt("Kill", PlayerPrefs.GetInt("Kill") + 1);
        if (isHeadShot)
        {
            if (GameManager.Instance)
            {
                GameManager.Instance.headShotNum++;
            }
            PlayerPrefs.SetInt("HeadShots", PlayerPrefs.GetInt("HeadShots") + 1);
        }
        // The event goes out before Destroy, and Unity defers the actual destruction to the end of
        // the frame, so listeners still get a live transform.
        vp_GlobalEvent<Transform>.Send("EnemyDeath", transform);
        Destroy(gameObject);
    }
}
