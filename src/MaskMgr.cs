/*
 * Keeps the first instance as a static, scene-surviving handle whose Show and Hide toggle the mask
 * object.
 */
using UnityEngine;

public class MaskMgr : MonoBehaviour
{
    public static MaskMgr _Instance;
    public GameObject mask;
    private void Start()
    {
        if (_Instance == null)
        {
            _Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

    }

    public void Show()
    {
        mask.SetActive(true);
    }

    public void Hide()
    {
        mask.SetActive(false);
    }
}
