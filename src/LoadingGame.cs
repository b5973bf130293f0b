/*
 * Loads a scene asynchronously while sliding a bullet image along the loading bar in step with
 * progress. LoadScene is a coroutine: it keeps activation off until progress reaches 0.9, puts the
 * bullet at the end, waits briefly and then allows activation. On the first run it also shows the
 * new-player guide.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingGame : UIBaseWindow
{

    private Button continueBtn;
    private Image loadingImg;
    private Image _image_SliderContent;

    AsyncOperation async;

    private float _bulletPositionY;//子弹的UI Y坐标
    [SerializeField]
    private float _bulletWidth = 666f;//子弹滑行总宽度

    private void Awake()
    {
        continueBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Continue");
        _image_SliderContent = GameUtility.FindDeepChild<Image>(gameObject, "Image_SliderContent");
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        
    }

    private void OnDisable()
    {
        
    }

    public IEnumerator LoadScene(string sceneName)
    {
        async = SceneManager.LoadSceneAsync(sceneName);
        _bulletPositionY = _image_SliderContent.rectTransform.localPosition.y;
        // The travel width is taken from the bar content's own width when loading starts,
        // replacing the serialized value.
        _bulletWidth = _image_SliderContent.rectTransform.sizeDelta.x;
        SetBulletPosition(0);
        async.allowSceneActivation = false;//false:加载场景进度只能停在90%，无法跳到100%。 除非设true
        while (async.progress < 0.9f)//"progress" reports the loading progress as a value between 0 and 1.
        {
            yield return new WaitForEndOfFrame();
            SetBulletPosition(async.progress);
        }
        yield return new WaitForEndOfFrame();
        // Snaps the bullet to the full width, since progress itself does not pass 0.9 while
        // activation is held.
        SetBulletPosition(1);
        yield return new WaitForSeconds(0.1f);
        async.allowSceneActivation = true;    //手动跳到100%
        // A missing key reads as 0, so the guide shows on the first load and the saved 1 stops it
        // on later loads.
        if (PlayerPrefs.GetInt("NewPlayerOnce") == 0)
        {
            NewPlayerGUID.Instance.ShowImage();
            //新手教学只有第一次进入游戏才显示
            PlayerPrefs.SetInt("NewPlayerOnce", 1);
        }
    }
    /// <summary>
    /// 刷新子弹的位置
    /// </summary>
    /// <param name="asyncValue"></param>
    private void SetBulletPosition(float asyncValue)
    {
        // x is width times progress: with width 666 and progress 0.45 the bullet sits at 299.7,
        // and the y captured when loading started is kept.
        _image_SliderContent.rectTransform.anchoredPosition3D = new Vector3(_bulletWidth * asyncValue, _bulletPositionY, 0);  
    }

}
