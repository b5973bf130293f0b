using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战前准备面板：看视频试用一把可试用的武器
/// </summary>
public class ZhanQianZhunBei : MonoBehaviour
{
    public Button Close;
    public Button ZQZBBtn;

    private void Awake()
    {
        // Close stays hidden until the delayed timers reveal it.
        Close.gameObject.SetActive(false);
    }

    void Start()
    {
        ZQZBBtn.onClick.AddListener(OnButtonClick);
        Close.onClick.AddListener(ClosePanel);
    }

    private void OnDestroy()
    {
        // The trial lasts one level.
        if (WeaponManager.Instance)
        {
            WeaponManager.Instance.SetTryWeaponName(string.Empty);
        }
    }

    public void OpenClose()
    {
        // Close appears after 2000 ms; the SDK panel opens 1000 ms later, 3 s after the call in
        // total.
        TimerScheduler.AddTimer(2000, 0, () =>
        {
            Close.gameObject.SetActive(true);
            TimerScheduler.AddTimer(1000, 0, () =>
            {
                SingleData<UnityCallSDK>.Instance.OpenZQZBPanel();
            });
        });
    }

    private void ClosePanel()
    {
        Time.timeScale = 1;
        vp_TimeUtility.Paused = false;
        this.gameObject.SetActive(false);
    }

    void OnButtonClick()
    {
        // Runs only when the SDK reports the reward.
        SingleData<UnityCallSDK>.Instance.OpenZQZB(() =>
        {
            WeaponItem tryWeapon = GetTryWeapon();
            if (tryWeapon != null)
            {
                Debug.Log("试枪 " + tryWeapon.type.DisplayName);
                WeaponManager.Instance.SetTryWeaponName(tryWeapon.type.DisplayName);
                // The picker lists a locked weapon outside its fixed names only under this key.
                PlayerPrefs.SetString("UnlockWeapon", tryWeapon.name);
                // Held with a full load for the level, so the picker can equip it.
                GameManager.Instance._weaponHandle.m_PlayerHandle.AddItem.Try(new object[] { tryWeapon.type, 1 });
                GameManager.Instance.AddWeaponUnits(tryWeapon, tryWeapon.bulletNum);
            }
            ClosePanel();
        });
    }

    /// <summary>
    /// 第一把可试用且未拥有的武器
    /// </summary>
    private WeaponItem GetTryWeapon()
    {
        if (!WeaponManager.Instance)
        {
            return null;
        }
        foreach (WeaponItem item in WeaponManager.Instance.weapons)
        {
            if (item.isCanTryWeapon && !item.owned)
            {
                return item;
            }
        }
        return null;
    }
}
