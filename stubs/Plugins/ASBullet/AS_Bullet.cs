// Stand-in of the AS_Bullet plug-in script: a fired bullet that keeps its damage, source and fire position.
using UnityEngine;

public class AS_Bullet : MonoBehaviour
{
    public float damage;
    public Transform source;
    public Vector3 firePosition;
    public bool started;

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
}
