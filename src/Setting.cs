/*
 * Settings window. Awake finds its buttons and toggles by child name and wires their handlers, and
 * each enable shows the buttons that fit the context and loads the saved music and sound flags
 * into the toggles. Toggle changes are saved to the archive and pushed to the audio manager, and
 * the sound toggle also raises ON_VOLUME_CHANGED so listeners reapply their volume. Closing pops
 * the window from the main controller when one exists, or hides it otherwise, and always resets
 * the time scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Setting : UIBaseWindow
{
    private Button _btnClose;
    private Button _btnReloadGame;
    private Button _btnMainInterFace;
    private Toggle _musicToggle;
    private Toggle _soundToggle;
    private Button _leaveGameBtn;

    private void Awake()
    {
        _btnClose = GameUtility.FindDeepChild<Button>(gameObject, "Button_Close");
        _btnReloadGame = GameUtility.FindDeepChild<Button>(gameObject, "Button_Reload");
        _btnMainInterFace = GameUtility.FindDeepChild<Button>(gameObject, "Button_BackMainIn");

        _musicToggle = GameUtility.FindDeepChild<Toggle>(gameObject, "Toggle_Music");
        _soundToggle = GameUtility.FindDeepChild<Toggle>(gameObject, "Toggle_Sound");

        _leaveGameBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_QuitGame");

        EventTriggerListener.OnClickAddListener(_btnClose, OnClickCloseBtn);
        EventTriggerListener.OnClickAddListener(_btnReloadGame, OnClickReloadBtn);
        EventTriggerListener.OnClickAddListener(_btnMainInterFace, OnClickMainInterFaceBtn);
        EventTriggerListener.OnClickAddListener(_leaveGameBtn, OnClickLeaveGame);

        EventTriggerListener.OnToggleValueChangedListener(_soundToggle, OnSoundToggleChanged);
        EventTriggerListener.OnToggleValueChangedListener(_musicToggle, OnMusicToggleChanged);
    }

    // Use this for initialization
    void Start()
    {

    }

    private void OnEnable()
    {
        // When a main controller exists, the reload and back-to-main buttons are hidden and the
        // quit button is shown; otherwise their active states are left as they were.
        if (UIMainController.GetInstance())
        {
            _btnReloadGame.gameObject.SetActive(false);
            _btnMainInterFace.gameObject.SetActive(false);
            _leaveGameBtn.gameObject.SetActive(true);
        }

        // Runs on every enable, so the toggles show the saved values each time the window opens.
        _musicToggle.isOn = ArchiveData.GetInstance().GetMusicIsOn();
        _soundToggle.isOn = ArchiveData.GetInstance().GetSoundIsOn();
    }

    private void OnDisable()
    {

    }

    private void OnSoundToggleChanged(bool isOn)
    {
        ArchiveData.GetInstance().SetSoundIsOn(isOn);
        AudioManager.instance.isSoundVolumeOn = isOn;
        // Only the sound change raises this event; the music change is applied through the audio
        // manager alone.
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("ON_VOLUME_CHANGED");
    }

    private void OnMusicToggleChanged(bool isOn)
    {
        ArchiveData.GetInstance().SetMusicIsOn(isOn);
        AudioManager.instance.isMusicVolumeOn = isOn;
    }

    private void OnClickCloseBtn()
    {
        if (UIMainController.GetInstance())
            UIMainController.GetInstance().Pop();
        else
            gameObject.SetActive(false);

        // Restores normal time whatever scale was in effect while the window was open, on both
        // close paths.
        Time.timeScale = 1.0f;
    }
    
    private void OnClickLeaveGame()
    {
        PlayFabManager.instance.ClearPlayFabData();

        // Quitting waits 0.1 seconds after the data is cleared, through the coroutine below.
        StartCoroutine(DelayTimeCallback(0.1f, delegate
        {
            Application.Quit();
        }));
    }

    private void OnClickMainInterFaceBtn()
    {
        // The flag is set before the load starts, so it is already in place when the start scene
        // loads.
        LoadingOnces.Instance.isShowAdsFromSettlement = true;

        LoadingScenesManager.GetInstance.LoadStartScene();
    }

    private void OnClickReloadBtn()
    {
        LoadingScenesManager.GetInstance.ReloadNowScene();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private IEnumerator DelayTimeCallback(float time, Action callBack)
    {
        // WaitForSeconds counts scaled time, so the real length of the wait depends on
        // Time.timeScale.
        yield return new WaitForSeconds(time);
        callBack();
    }
}
