// Stand-in of the UFPS plug-in (VisionPunk): vp_PlayerInventory, the items, ammunition units and current weapon the player holds.
using System.Collections.Generic;
using UnityEngine;

public class vp_PlayerInventory : MonoBehaviour
{
    /// <summary>Rounds a weapon loads at once from its units.</summary>
    public int clipCapacity = 30;

    private readonly List<vp_ItemType> _items = new List<vp_ItemType>();
    private readonly Dictionary<vp_ItemType, int> _clips = new Dictionary<vp_ItemType, int>();
    private readonly Dictionary<vp_UnitType, int> _units = new Dictionary<vp_UnitType, int>();
    private readonly Dictionary<vp_ItemType, vp_UnitType> _ammoTypes = new Dictionary<vp_ItemType, vp_UnitType>();

    public vp_ItemType CurrentWeapon { get; private set; }

    /// <summary>Gives an item (units go to the unit counts). The first weapon given is wielded.</summary>
    public bool TryGiveItem(vp_ItemType type, int amount)
    {
        if (type is vp_UnitType)
        {
            return TryGiveUnits((vp_UnitType)type, amount);
        }
        if (type == null || amount < 1)
        {
            return false;
        }
        if (!HasItem(type))
        {
            _items.Add(type);
            _clips[type] = 0;
        }
        if (CurrentWeapon == null)
        {
            CurrentWeapon = type;
        }
        return true;
    }

    public bool TryGiveUnits(vp_UnitType type, int amount)
    {
        if (type == null || amount < 1)
        {
            return false;
        }
        _units[type] = GetUnitCount(type) + amount;
        return true;
    }

    public bool HasItem(vp_ItemType type)
    {
        return _items.Contains(type);
    }

    public int GetUnitCount(vp_UnitType type)
    {
        int count;
        return type != null && _units.TryGetValue(type, out count) ? count : 0;
    }

    /// <summary>Which units a weapon loads.</summary>
    public void SetAmmoType(vp_ItemType weapon, vp_UnitType unit)
    {
        if (weapon != null)
        {
            _ammoTypes[weapon] = unit;
        }
    }

    public void SetClipCount(vp_ItemType weapon, int count)
    {
        if (HasItem(weapon))
        {
            _clips[weapon] = System.Math.Max(0, count);
        }
    }

    /// <summary>Index 1..n wields the n-th held item, 0 puts the weapon away.</summary>
    public bool CanSetWeapon(int index)
    {
        return index >= 0 && index <= _items.Count;
    }

    public void SetWeapon(int index)
    {
        CurrentWeapon = index == 0 ? null : _items[index - 1];
    }

    /// <summary>Wields the held item whose asset name or display name is name.</summary>
    public bool SetWeaponByName(string name)
    {
        vp_ItemType item = _items.Find(i => i.name == name || i.DisplayName == name);
        if (item == null)
        {
            return false;
        }
        CurrentWeapon = item;
        return true;
    }

    public int CurrentWeaponClipCount
    {
        get { return CurrentWeapon == null ? 0 : _clips[CurrentWeapon]; }
    }

    /// <summary>Units of the current weapon's ammunition not yet loaded.</summary>
    public int CurrentWeaponAmmoCount
    {
        get { return CurrentWeapon == null ? 0 : GetUnitCount(AmmoOf(CurrentWeapon)); }
    }

    private vp_UnitType AmmoOf(vp_ItemType weapon)
    {
        vp_UnitType unit;
        _ammoTypes.TryGetValue(weapon, out unit);
        return unit;
    }

    /// <summary>Uses one round of the current weapon, loading from its units when the clip is empty.</summary>
    public bool TryUseRound()
    {
        if (CurrentWeapon == null)
        {
            return false;
        }
        vp_UnitType unit = AmmoOf(CurrentWeapon);
        if (_clips[CurrentWeapon] == 0 && unit != null)
        {
            int load = System.Math.Min(clipCapacity, GetUnitCount(unit));
            _units[unit] = GetUnitCount(unit) - load;
            _clips[CurrentWeapon] = load;
        }
        if (_clips[CurrentWeapon] == 0)
        {
            return false;
        }
        _clips[CurrentWeapon]--;
        return true;
    }
}
