// Stand-in of the UFPS plug-in (VisionPunk): vp_WeaponHandler with the members this game added (m_PlayerHandle, UpdateWeaponItemState, DealGrenadeState).
using UnityEngine;

/// <summary>
/// Unlike the UFPS vp_WeaponHandler, which switches among the vp_Weapon components under the
/// player, this one only feeds weapons and ammunition into vp_PlayerInventory, at level start and
/// when asked.
/// </summary>
public class vp_WeaponHandler : MonoBehaviour
{
    public vp_PlayerEventHandler m_PlayerHandle;

    void Awake()
    {
        if (m_PlayerHandle == null)
        {
            m_PlayerHandle = GetComponent<vp_PlayerEventHandler>();
        }
    }

    private vp_PlayerInventory _inventory
    {
        get { return GetComponent<vp_PlayerInventory>(); }
    }

    /// <summary>
    /// 关卡开始时：记录每把武器使用的子弹类型，并把已拥有的枪连同 bulletNum 发子弹放进背包，然后装上存档里的手雷
    /// </summary>
    void Start()
    {
        if (!WeaponManager.Instance || _inventory == null)
        {
            return;
        }
        foreach (WeaponItem item in WeaponManager.Instance.weapons)
        {
            if (item == null || item.type == null)
            {
                continue;
            }
            _inventory.SetAmmoType(item.type, item._bulletType as vp_UnitType);
            if (item.owned && item.isGun && !item.isGrenade)
            {
                UpdateWeaponItemState(item);
                _inventory.TryGiveUnits(item._bulletType as vp_UnitType, item.bulletNum);
            }
        }
        DealGrenadeState();
    }

    /// <summary>Gives the bought or picked weapon to the inventory.</summary>
    public void UpdateWeaponItemState(WeaponItem item)
    {
        if (item == null || _inventory == null)
        {
            return;
        }
        _inventory.SetAmmoType(item.type, item._bulletType as vp_UnitType);
        if (!_inventory.HasItem(item.type))
        {
            _inventory.TryGiveItem(item.type, 1);
        }
    }

    /// <summary>Gives the grenade and loads it with the saved grenade count.</summary>
    public void DealGrenadeState()
    {
        if (!WeaponManager.Instance || _inventory == null)
        {
            return;
        }
        int count = ArchiveData.GetInstance().GetGrenadeNum();
        foreach (WeaponItem item in WeaponManager.Instance.weapons)
        {
            if (item != null && item.isGrenade && item.type != null)
            {
                if (count > 0)
                {
                    UpdateWeaponItemState(item);
                }
                _inventory.SetClipCount(item.type, count);
            }
        }
    }
}
