/*
 * Builds its single instance on the first read of Instance by instantiating the UI/NewPlayerGUID
 * prefab, which must carry this component, and keeps it across scene loads. When the prefab is
 * instantiated active, Awake runs during Instantiate and wires the guide image's button to hide
 * the image. ShowImage turns the image back on.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导图：第一次进入关卡时显示，点击后隐藏。
/// 第一次取 Instance 时从 UI/NewPlayerGUID 创建，跨场景保留（在大厅创建、在关卡里显示）。
/// </summary>
public class NewPlayerGUID : MonoBehaviour
{
    private static NewPlayerGUID _instance;

    public static NewPlayerGUID Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = Instantiate(Resources.Load<GameObject>("UI/NewPlayerGUID"));
                go.name = "NewPlayerGUID";
                _instance = go.GetComponent<NewPlayerGUID>();
                // The copy is instantiated without a parent, so it is a root object, which
                // DontDestroyOnLoad requires.
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    /// <summary>
    /// 引导图片（点击即关闭的按钮）
    /// </summary>
    public GameObject guideImage;

    private void Awake()
    {
        guideImage.GetComponent<Button>().onClick.AddListener(HideImage);
    }

    public void ShowImage()
    {
        guideImage.SetActive(true);
    }

    private void HideImage()
    {
        guideImage.SetActive(false);
    }
}
