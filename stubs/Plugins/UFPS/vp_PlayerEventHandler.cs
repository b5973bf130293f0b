// Stand-in of the UFPS plug-in (VisionPunk): vp_PlayerEventHandler, the player's events bound to the inventory on the same object.
using System;
using UnityEngine;

public class vp_PlayerEventHandler : MonoBehaviour
{
    [NonSerialized] public vp_Activity Dead = new vp_Activity();
    [NonSerialized] public vp_Activity Attack = new vp_Activity();
    [NonSerialized] public vp_Activity<int> SetWeapon = new vp_Activity<int>();
    [NonSerialized] public vp_Attempt<string> SetWeaponByName = new vp_Attempt<string>();
    [NonSerialized] public vp_Attempt<object> AddItem = new vp_Attempt<object>();
    [NonSerialized] public vp_Value<int> CurrentWeaponAmmoCount = new vp_Value<int>();
    [NonSerialized] public vp_Value<int> CurrentWeaponClipCount = new vp_Value<int>();

    private vp_PlayerInventory _inventory;

    /// <summary>The inventory on the same object (looked up when first needed).</summary>
    private vp_PlayerInventory Inventory
    {
        get
        {
            if (_inventory == null)
            {
                _inventory = GetComponent<vp_PlayerInventory>();
            }
            return _inventory;
        }
    }

    /// <summary>
    /// Awake binds each event straight to the vp_PlayerInventory on this object, whereas UFPS binds
    /// events to handler methods named after them, such as CanStart_ or OnAttempt_ ones, on
    /// registered components.
    /// </summary>
    protected virtual void Awake()
    {
        // 切换武器是瞬间完成的：能切换就切换，随后结束该活动
        SetWeapon.StartConditions = () => Inventory != null && SetWeapon.Argument is int && Inventory.CanSetWeapon((int)SetWeapon.Argument);
        SetWeapon.StartCallbacks = () =>
        {
            Inventory.SetWeapon((int)SetWeapon.Argument);
            SetWeapon.Stop();
        };
        SetWeaponByName.Try = name => Inventory != null && Inventory.SetWeaponByName(name);
        AddItem.Try = args =>
        {
            // 参数为 object[] { vp_ItemType, 数量 } 或单个 vp_ItemType
            object[] list = args as object[];
            vp_ItemType type = list != null && list.Length > 0 ? list[0] as vp_ItemType : args as vp_ItemType;
            int amount = list != null && list.Length > 1 ? Convert.ToInt32(list[1]) : 1;
            return Inventory != null && Inventory.TryGiveItem(type, amount);
        };
        CurrentWeaponAmmoCount.Get = () => Inventory != null ? Inventory.CurrentWeaponAmmoCount : 0;
        CurrentWeaponClipCount.Get = () => Inventory != null ? Inventory.CurrentWeaponClipCount : 0;
    }
}
