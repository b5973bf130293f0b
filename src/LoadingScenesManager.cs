/*
 * Loads scenes by name through SceneManager from a lazily created instance. Each load first sets
 * Time.timeScale to 1, because the time scale is global and would otherwise carry a paused game's
 * frozen time into the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景跳转：回到大厅、重新加载当前场景。
/// </summary>
public class LoadingScenesManager
{
    private static LoadingScenesManager _instance;

    public static LoadingScenesManager GetInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoadingScenesManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 回到大厅场景
    /// </summary>
    public void LoadStartScene()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// 重新加载当前场景，恢复正常速度
    /// </summary>
    public void ReloadNowScene()
    {
        Time.timeScale = 1;
        // The active scene is reloaded by name, so it must be a scene that is in the build.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
