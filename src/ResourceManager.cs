/*
 * Builds Resources.Load paths from fixed folder names plus an argument and returns what Unity
 * loads there, which is null when no asset sits at the path. Only two things are kept: the skybox
 * list, filled once when the single instance is created, and the country code list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源管理：窗口、面板、关卡按钮、敌人、掉落武器、天空盒和各种图片都从 Resources 加载。
/// </summary>
public class ResourceManager
{
    private static ResourceManager _instance;

    /// <summary>
    /// 关卡场景随机使用的天空盒
    /// </summary>
    public List<Material> SkyBoxList = new List<Material>();

    /// <summary>
    /// 有国旗图片的国家代码
    /// </summary>
    private List<string> _countryCodeList = new List<string> { "CN", "US", "GB", "JP", "KR", "DE", "FR", "RU", "BR", "IN" };

    public static ResourceManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ResourceManager();
        }
        return _instance;
    }

    private ResourceManager()
    {
        // SkyBoxList holds just this one entry, and it is null when Skybox/Sky1 is missing.
        SkyBoxList.Add(Resources.Load<Material>("Skybox/Sky1"));
    }

    /// <summary>
    /// 窗口预制体：UI/窗口类型名
    /// </summary>
    public GameObject GetWindowPrefab(UIType type)
    {
        // The enum member's name becomes the path, for example UIType.ShopPlane loads
        // UI/ShopPlane, so a renamed member needs a renamed prefab.
        return Resources.Load<GameObject>("UI/" + type);
    }

    public GameObject GetUIWindowPanelPrefab()
    {
        return Resources.Load<GameObject>("UI/UIWindowPanel");
    }

    public GameObject GetMapLevelToggle()
    {
        return Resources.Load<GameObject>("UI/MapLevelToggle");
    }

    public GameObject[] GetEnemyObjects()
    {
        return new GameObject[] { Resources.Load<GameObject>("Enemies/Enemy") };
    }

    /// <summary>
    /// 敌人掉落的武器道具：PickUps/武器名
    /// </summary>
    public GameObject GetPickUpWeaponItem(string weaponName)
    {
        return Resources.Load<GameObject>("PickUps/" + weaponName);
    }

    /// <summary>
    /// 排行榜标题图：爆头榜或杀敌榜
    /// </summary>
    public Sprite GetLeaderBoardTitleImg(bool isHeadShot)
    {
        return Resources.Load<Sprite>(isHeadShot ? "Images/LeaderBoard/Title_HeadShot" : "Images/LeaderBoard/Title_Kill");
    }

    /// <summary>
    /// 前三名的奖牌图（1..3）
    /// </summary>
    public Sprite GetLeaderBoardRankIMg(int rank)
    {
        // Rank 2 gives Images/LeaderBoard/Rank2; the rank is not checked, so a rank without a
        // sprite returns null.
        return Resources.Load<Sprite>("Images/LeaderBoard/Rank" + rank);
    }

    public Sprite GetHeadSprite(int index)
    {
        return Resources.Load<Sprite>("Images/Head/Head" + index);
    }

    public List<string> GetCountryCodeList()
    {
        // The list itself is returned, not a copy, so a caller that changes it changes it for
        // every later caller.
        return _countryCodeList;
    }

    public Sprite GetPlayerCountryImg(string countryCode)
    {
        return Resources.Load<Sprite>("Images/Flags/" + countryCode);
    }
}
