/*
 * Plays looping background music from Resources and holds the music and sound on/off switches,
 * whose first values come from ArchiveData. The first read of instance builds a GameObject, adds
 * this component and keeps it across scene loads. Awake runs during AddComponent, so the
 * AudioSource exists before the isMusicVolumeOn setter uses it. Volume is all or nothing: 1 when
 * on, 0 when off.
 */
using UnityEngine;

/// <summary>
/// 声音管理：背景音乐播放，音乐和音效开关（初始值读取存档）。
/// 第一次取 instance 时创建，跨场景保留。
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance;

    public static AudioManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("AudioManager");
                _instance = go.AddComponent<AudioManager>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    private AudioSource _musicSource;
    private bool _isMusicVolumeOn;

    /// <summary>
    /// 音效开关
    /// </summary>
    public bool isSoundVolumeOn;

    /// <summary>
    /// 音乐开关，设置时立即改变音乐音量
    /// </summary>
    public bool isMusicVolumeOn
    {
        get { return _isMusicVolumeOn; }
        set
        {
            _isMusicVolumeOn = value;
            // Writing the volume here mutes or restores music that is already playing. The setter
            // needs _musicSource, so it works only after Awake.
            _musicSource.volume = GetMusicVolume();
        }
    }

    void Awake()
    {
        _musicSource = gameObject.AddComponent<AudioSource>();
        _musicSource.loop = true;
        // The switches are read from the save here, but the setters in this class never write them
        // back.
        isSoundVolumeOn = ArchiveData.GetInstance().GetSoundIsOn();
        isMusicVolumeOn = ArchiveData.GetInstance().GetMusicIsOn();
    }

    /// <summary>
    /// 音效音量：开启为 1，关闭为 0
    /// </summary>
    public float GetSourcesVolume()
    {
        return isSoundVolumeOn ? 1f : 0f;
    }

    private float GetMusicVolume()
    {
        return _isMusicVolumeOn ? 1f : 0f;
    }

    /// <summary>
    /// 播放背景音乐（Resources/Music/类型名）
    /// </summary>
    public void PlayBackGroundMusic(MusicType type)
    {
        // The clip path is built from the enum name; for example, Music_MainInterface loads
        // "Music/Music_MainInterface".
        _musicSource.clip = Resources.Load<AudioClip>("Music/" + type);
        // The volume is reapplied so the current music switch also holds for the new clip.
        _musicSource.volume = GetMusicVolume();
        _musicSource.Play();
        Debug.Log("播放背景音乐: " + type + " 音量 " + _musicSource.volume);
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public void StopPlayGameingMusic()
    {
        _musicSource.Stop();
        Debug.Log("停止背景音乐");
    }
}
