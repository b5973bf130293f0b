/*
 * Runs a supply offer panel. Its button calls BuJiRPG_7 on the SDK singleton with a callback that
 * hides the panel, unpauses time, spawns the "RPG" resource and fires ON_PICK_UP_WEAPON_ITEM for
 * "RPG-7" with 13. Close, hidden in Awake, also restores timeScale, clears vp_TimeUtility.Paused
 * and hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BujiPanel : MonoBehaviour
{
    public Button Close;
    public Button BujiBtn;
    public bool IsTrue;
    static System.Action rn;
    float timer = 2;
    private void Awake()
    {
        Close.gameObject.SetActive(false);
    }

    void Start()
    {
        BujiBtn.onClick.AddListener(OnButtonClick);
        Close.onClick.AddListener(() =>
        {
            Time.timeScale = 1;
            vp_TimeUtility.Paused = false;
            this.gameObject.SetActive(false);
        });
       
    }

    void Update()
    {
        if (IsTrue)
        {
        }
    }
    private void OnEnable()
    {
    }
    public void OpenClose()
    {
        // The inner timer is only scheduled when the outer one fires, so the delays add: Close
        // appears first, and OpenBujiPanel runs one delay later.
        TimerScheduler.AddTimer(2000, 0, () =>
        {
            Close.gameObject.SetActive(true);
            TimerScheduler.AddTimer(1000, 0, () =>
            {
                SingleData<UnityCallSDK>.Instance.OpenBujiPanel();
            });
        });
    }
    void guodu()
    {
        Close.gameObject.SetActive(true);
        IsTrue = false;
    }

    IEnumerator OpenBuji1()
    {
        yield return new WaitForSeconds(2f);
        Close.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        SingleData<UnityCallSDK>.Instance.OpenBujiPanel();
    }
    public void SetTimeScale()
    {
        Time.timeScale = 1;
    }

    void OpenBuji()
    {

        timer = 2;
        SingleData<UnityCallSDK>.Instance.OpenBujiPanel();

    }
    void OnButtonClick()
    {
        // Every effect happens inside the callback, so nothing changes unless the SDK invokes it.
        SingleData<UnityCallSDK>.Instance.BuJiRPG_7(() =>
        {
            this.gameObject.SetActive(false);
            vp_TimeUtility.Paused = false;
            Debug.Log("补给成功");
            Time.timeScale = 1;
            GameObject player = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("RPG"));
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<GameObject, string, int>("ON_PICK_UP_WEAPON_ITEM", player, "RPG-7", 13);
            SetTimeScale();
        });
    }

}
