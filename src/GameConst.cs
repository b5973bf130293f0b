/*
 * Holds the running game's chapter state in one lazily built instance. On first use it parses the
 * chapter list and weapon descriptions from JSON text assets in Resources, and it restores the
 * chosen chapter from ArchiveData. Chapter lookups go through CurrentMap, which falls back to the
 * first entry for an unknown name. Lock rules combine ArchiveData's per-chapter unlock flag with a
 * star count summed over earlier chapters' reached levels.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 运行时的游戏常量与当前状态：章节表（Data/LevelMaps.json）、武器介绍（Data/WeaponMessages.json）、
/// 当前章节和关卡、章节解锁规则。
/// </summary>
public class GameConst
{
    private static GameConst _instance;

    /// <summary>
    /// LeanTween 事件 id
    /// </summary>
    public enum EventType
    {
        /// <summary>
        /// These are cast to int for use as LeanTween event ids: PAUSED is 0 and DOUBLECLICK is 1.
        /// Reordering the values changes the ids.
        /// </summary>
        PAUSED,
        DOUBLECLICK
    }

    public int currentMapLevel = 1;
    public string currentMapName;
    public bool isGameEnd = false;

    /// <summary>
    /// 解锁章节的内购 id
    /// </summary>
    public string mapProdutId = "com.map.unlock";

    /// <summary>
    /// 武器介绍，键为武器显示名
    /// </summary>
    public Dictionary<string, WeaponMessage> WeaponMessageDeci = new Dictionary<string, WeaponMessage>();

    private List<LevelMap> _levelMaps;

    public static GameConst GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameConst();
        }
        return _instance;
    }

    private GameConst()
    {
        _levelMaps = JsonMapper.ToObject<List<LevelMap>>(Resources.Load<TextAsset>("Data/LevelMaps").text);
        foreach (WeaponMessage message in JsonMapper.ToObject<List<WeaponMessage>>(Resources.Load<TextAsset>("Data/WeaponMessages").text))
        {
            // A later entry with the same weaponName overwrites an earlier one.
            WeaponMessageDeci[message.weaponName] = message;
        }
        // 没有选过章节时默认第一章
        currentMapName = ArchiveData.GetInstance().GetChooseMapName();
        if (currentMapName == string.Empty)
        {
            // This requires the chapter list to hold at least one entry.
            currentMapName = _levelMaps[0].MapName;
        }
    }

    /// <summary>
    /// 当前章节，名字不在表中时取第一章
    /// </summary>
    private LevelMap CurrentMap
    {
        get
        {
            // The search is linear by name, and the first match wins.
            foreach (LevelMap map in _levelMaps)
            {
                if (map.MapName == currentMapName)
                {
                    return map;
                }
            }
            return _levelMaps[0];
        }
    }

    public int enemyStartCount
    {
        get { return CurrentMap.enemyStartCount; }
    }

    public int enemyMaxCount
    {
        get { return CurrentMap.enemyMaxCount; }
    }

    public string GetSceneName()
    {
        return CurrentMap.SceneName;
    }

    private string GetMapName(int mapIndex)
    {
        foreach (LevelMap map in _levelMaps)
        {
            // The 1-based chapter number is matched against MapId. An unmatched number gives null,
            // and the ArchiveData keys built from it then end at their prefix.
            if (map.MapId == mapIndex)
            {
                return map.MapName;
            }
        }
        return null;
    }

    /// <summary>
    /// 之前各章节获得的星数：每通过一关一颗星（已到达关卡 - 1）。
    /// </summary>
    public int DownMapIndexUnlockLevelNum(int mapIndex)
    {
        int starNum = 0;
        // Earlier chapters are 1 through mapIndex - 1. For mapIndex 3, with levels 5 and 1
        // reached, the stars are 4 + 0 = 4.
        for (int i = 1; i < mapIndex; i++)
        {
            starNum += ArchiveData.GetInstance().GetMapLevel(GetMapName(i)) - 1;
        }
        return starNum;
    }

    /// <summary>
    /// 章节是否锁定：第一章和已解锁（购买、广告、默认）的章节开放；
    /// 其他章节在之前章节的星数达到其关卡数一半前锁定。
    /// </summary>
    public bool CheckIsLocked(int mapIndex)
    {
        if (mapIndex <= 1 || ArchiveData.GetInstance().GetIsUnLockedNum(GetMapName(mapIndex)) == 1)
        {
            return false;
        }
        // The threshold uses integer math. Chapter 3 needs 2 * 20 / 2 = 20 stars, so with 4 stars
        // it stays locked; chapter 2 needs 10.
        return DownMapIndexUnlockLevelNum(mapIndex) < (mapIndex - 1) * GameConfig.eachMapLevelCount / 2;
    }
}
