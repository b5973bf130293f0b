/*
 * Fills the WeaponContent container with one WeaponItem_Profile row per weapon in WeaponManager
 * and reuses the rows each time the window opens. Rows are added when the weapons outnumber them
 * and are never removed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 个人信息窗口：列出全部武器（WeaponItem_Profile），未拥有的可用真钱购买；由大厅底栏按钮关闭。
/// </summary>
public class SelfProfile : UIBaseWindow
{
    private Transform _weaponContent;
    private List<WeaponItem_Profile> _itemList = new List<WeaponItem_Profile>();

    private void Awake()
    {
        _weaponContent = GameUtility.FindDeepChild(gameObject, "WeaponContent");
    }

    /// <summary>
    /// 打开窗口时刷新：每把武器一行，行只创建一次
    /// </summary>
    public void OnPlaneEnable()
    {
        List<WeaponItem> weapons = WeaponManager.Instance.weapons;
        GameObject itemPrefab = Resources.Load<GameObject>("UI/WeaponItem_Profile");
        // Creates only the missing rows: with 3 rows and 5 weapons, two are made. Rows beyond a
        // shorter list stay and keep their old data.
        while (_itemList.Count < weapons.Count)
        {
            GameObject item = Instantiate(itemPrefab);
            item.transform.SetParent(_weaponContent, false);
            _itemList.Add(item.GetComponent<WeaponItem_Profile>());
        }
        for (int i = 0; i < weapons.Count; i++)
        {
            _itemList[i].InitInfo(weapons[i]);
        }
    }
}
