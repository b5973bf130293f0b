/*
 * Reads and writes the player's save in PlayerPrefs under fixed key strings, through one lazily
 * created instance. Integer reads go through GetInt, which supplies a per-setting default when the
 * key is absent, so a fresh save reads 0 money, music and sound on, level 1 and chapters locked.
 * Per-chapter values use a prefix key with the chapter name appended. Setters write to PlayerPrefs
 * at once, but nothing in this class calls PlayerPrefs.Save.
 */
using UnityEngine;

/// <summary>
/// 玩家存档：全部保存在 PlayerPrefs 中。
/// </summary>
public class ArchiveData
{
    private static ArchiveData _instance;

    private const string MoneyKey = "PlayerMoney";
    private const string GrenadeKey = "GrenadeNum";
    private const string MusicKey = "MusicIsOn";
    private const string SoundKey = "SoundIsOn";
    private const string ChooseMapKey = "ChooseMapName";
    /// <summary>
    /// Per-chapter keys are the prefix plus the chapter name. For example, chapter "ChooseMapBtn1"
    /// reads "MapLevel_ChooseMapBtn1".
    /// </summary>
    private const string MapLevelKey = "MapLevel_";
    private const string UnLockedKey = "IsUnLocked_";
    private const string SensivityKey = "SensivityValue";
    private const string TryWeaponKey = "PlayerTryWeaponName";
    private const string RateUsKey = "IsRateUsFiveStars";
    private const string CountryKey = "SelfCountryCode";

    public static ArchiveData GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ArchiveData();
        }
        return _instance;
    }

    private static int GetInt(string key, int defaultValue)
    {
        // The HasKey check lets each setting choose its own default. A bare PlayerPrefs.GetInt
        // returns 0, which would turn music and sound off and put chapters at level 0.
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : defaultValue;
    }

    #region 金币、手雷

    public int GetPlayerMoney()
    {
        return GetInt(MoneyKey, 0);
    }

    /// <summary>
    /// 花费金币；传入负数则增加金币。
    /// </summary>
    public void UseMoney(int num)
    {
        // With 200 stored, UseMoney(50) leaves 150 and UseMoney(-200) leaves 400. Nothing here
        // stops the balance going below zero, so callers compare against GetPlayerMoney first.
        PlayerPrefs.SetInt(MoneyKey, GetPlayerMoney() - num);
    }

    public int GetGrenadeNum()
    {
        return GetInt(GrenadeKey, 0);
    }

    public void SetGrenadeNum(int num)
    {
        PlayerPrefs.SetInt(GrenadeKey, num);
    }

    #endregion

    #region 声音设置（默认开启）

    public bool GetMusicIsOn()
    {
        // Any stored value other than 1 counts as off.
        return GetInt(MusicKey, 1) == 1;
    }

    public void SetMusicIsOn(bool isOn)
    {
        PlayerPrefs.SetInt(MusicKey, isOn ? 1 : 0);
    }

    public bool GetSoundIsOn()
    {
        return GetInt(SoundKey, 1) == 1;
    }

    public void SetSoundIsOn(bool isOn)
    {
        PlayerPrefs.SetInt(SoundKey, isOn ? 1 : 0);
    }

    #endregion

    #region 章节

    /// <summary>
    /// 上次选择的章节名，未选过为空字符串。
    /// </summary>
    public string GetChooseMapName()
    {
        return PlayerPrefs.GetString(ChooseMapKey, string.Empty);
    }

    public void SetChooseMapName(string mapName)
    {
        PlayerPrefs.SetString(ChooseMapKey, mapName);
    }

    /// <summary>
    /// 章节已到达的关卡，默认 1。
    /// </summary>
    public int GetMapLevel(string mapName)
    {
        // The default 1 means the first level is reached and none is cleared. GameConst counts
        // this value minus 1 as the chapter's stars.
        return GetInt(MapLevelKey + mapName, 1);
    }

    public void SetMapLevel(string mapName, int level)
    {
        PlayerPrefs.SetInt(MapLevelKey + mapName, level);
    }

    /// <summary>
    /// 章节是否已解锁（购买、看广告或默认解锁），1 为已解锁。
    /// </summary>
    public int GetIsUnLockedNum(string mapName)
    {
        // Only a stored 1 counts as unlocked, because GameConst compares with == 1.
        return GetInt(UnLockedKey + mapName, 0);
    }

    public void SetIsUnLockedNum(string mapName, int value)
    {
        PlayerPrefs.SetInt(UnLockedKey + mapName, value);
    }

    #endregion

    #region 其他

    public float GetSensivityValue()
    {
        // Sensitivity defaults to 1 until a value is stored. This class has no setter for it.
        return PlayerPrefs.HasKey(SensivityKey) ? PlayerPrefs.GetFloat(SensivityKey) : 1f;
    }

    public void SetPlayerTryWeaponName(string weaponName)
    {
        PlayerPrefs.SetString(TryWeaponKey, weaponName);
    }

    /// <summary>
    /// 是否已给五星好评，0 为没有。
    /// </summary>
    public int GetIsRateUsFiveStars()
    {
        return GetInt(RateUsKey, 0);
    }

    public string GetSelfCountryCode()
    {
        return PlayerPrefs.GetString(CountryKey, "CN");
    }

    #endregion
}
