/*
 * Shows a finished level's result, time and reward. Each button sets at most one LoadingOnces
 * flag, then resets time scale and pause and loads the start scene, where those flags take effect.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结算界面：显示胜负、奖励和用时，提供下一关、重玩和回主界面
/// </summary>
public class UIFinish : MonoBehaviour
{
    /// <summary>
    /// 看视频后奖励翻倍
    /// </summary>
    public bool isDoubleReward;

    public Text resultText;
    public Text rewardText;
    public Text timeText;
    public Button nextBtn;
    public Button retryBtn;
    public Button homeBtn;

    private void Awake()
    {
        nextBtn.onClick.AddListener(OnClickNextBtn);
        retryBtn.onClick.AddListener(OnClickRetryBtn);
        homeBtn.onClick.AddListener(OnClickHomeBtn);
        // The next-level button waits for a won result.
        nextBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示奖励金币
    /// </summary>
    public void SetReward(int reward)
    {
        // isDoubleReward changes only the text: 50 shows as +50 x2, and the number itself is not
        // doubled here.
        rewardText.text = isDoubleReward ? "+" + reward + " x2" : "+" + reward;
    }

    /// <summary>
    /// 显示胜负和用时（秒），例如 65 秒显示 01:05
    /// </summary>
    public void SetGameEndValue(bool success, int seconds)
    {
        resultText.text = success ? "胜利" : "失败";
        // Minutes are not capped at 59, so 3725 seconds shows 62:05.
        timeText.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
        nextBtn.gameObject.SetActive(success);
    }

    private void OnClickNextBtn()
    {
        // MapLevelPlane.OnChooseMap selects LoadingOnces.currentLevel + 1.
        LoadingOnces.Instance.isToNextLevel = true;
        BackToLobby();
    }

    private void OnClickRetryBtn()
    {
        LoadingOnces.Instance.isRetryCurrentLevel = true;
        BackToLobby();
    }

    private void OnClickHomeBtn()
    {
        BackToLobby();
    }

    /// <summary>
    /// 回主界面；从结算回去时主界面不弹推荐
    /// </summary>
    private void BackToLobby()
    {
        LoadingOnces.Instance.isShowAdsFromSettlement = true;
        // Resets the time scale and the pause flag before leaving, so the start scene does not
        // inherit a stopped or slowed game.
        Time.timeScale = 1;
        vp_TimeUtility.Paused = false;
        LoadingScenesManager.GetInstance.LoadStartScene();
    }
}
