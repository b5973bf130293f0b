using UnityEngine;
using System.Collections.Generic;

public class ShotGunHitParticle : MonoBehaviour
{
    //生成物体
    private Transform _targetCreateObj;

    //xy最大偏移位置
    public float offsetMaxPositionX = 0.4f;
    public float offsetMaxPositionY = 0.4f;

    public int bulletNum = 5;                               //子弹数

    List<Transform> _bulletHitParticleList = new List<Transform>();  //所有生成物列表

    void Awake()
    {
        
    }
    void OnEnable()
    {
        // The first child is the template. Copies are added after it under this object, so
        // GetChild(0) stays the template; a later enable reuses the copies already made.
        _targetCreateObj = transform.GetChild(0).transform;

        for (int i = _bulletHitParticleList.Count; i < bulletNum; i++)
        {
            // With the default offsets, each copy lands within ±0.4 of the centre on x and y, at 1
            // to 1.5 times scale.
            float offsetX = Random.Range(-offsetMaxPositionX, offsetMaxPositionX);
            float offsetY = Random.Range(-offsetMaxPositionY, offsetMaxPositionY);
            float scale = Random.Range(1f, 1.5f);

            Transform t = Object.Instantiate(_targetCreateObj) as Transform;
            t.transform.parent = this.transform;
            t.gameObject.SetActive(true);
            t.transform.localScale = Vector3.one * scale;
            t.transform.localEulerAngles = Vector3.zero;
            t.transform.localPosition = new Vector3(offsetX, offsetY, 0);

            _bulletHitParticleList.Add(t);
        }

    }

    // Update is called once per frame
    void Update()
    {
    }
}
