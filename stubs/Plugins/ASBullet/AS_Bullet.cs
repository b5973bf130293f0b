// Stand-in of the AS_Bullet plug-in script: a fired bullet that keeps its damage, source and fire position;
// on a hit it leaves its hit effect and goes back to the pool.
using UnityEngine;

public class AS_Bullet : MonoBehaviour
{
    public float damage;
    public Transform source;
    public Vector3 firePosition;
    public bool started;
    public Transform hitEffect;
    public float hitEffectLifeTime = 3f;

    /// <summary>Forgets the previous shot of a pooled bullet.</summary>
    public void Clear()
    {
        damage = 0;
        source = null;
        firePosition = Vector3.zero;
        started = false;
    }

    public void AS_Awake(float damage)
    {
        this.damage = damage;
    }

    public void SetSource(Transform source)
    {
        this.source = source;
    }

    public void AS_Start()
    {
        started = true;
    }

    /// <summary>The hit: the effect where the bullet is, then the bullet is despawned for the next shot.</summary>
    void OnCollisionEnter(Collision collision)
    {
        if (hitEffect != null)
        {
            Destroy(Instantiate(hitEffect, transform.position, transform.rotation).gameObject, hitEffectLifeTime);
        }
        GameManager.Instance.SpawnPool_DesSPawn(transform);
    }
}
