// Stand-in of the UFPS plug-in (VisionPunk): vp_Grenade with the project's AddFoeceToGrenade; no physics, the fuse returns it to the pool.
using UnityEngine;

public class vp_Grenade : MonoBehaviour
{
    public float fuseTime = 3f;

    private float _explodeTime = -1f;

    /// <summary>Throws the grenade: its fuse starts burning.</summary>
    public void AddFoeceToGrenade()
    {
        _explodeTime = Time.time + fuseTime;
    }

    void Update()
    {
        if (_explodeTime >= 0 && Time.time >= _explodeTime)
        {
            _explodeTime = -1f;
            Debug.Log(name + " exploded");
            if (GameManager.Instance)
            {
                GameManager.Instance.SpawnPool_DesSPawn(transform);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
