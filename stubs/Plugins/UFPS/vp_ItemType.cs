// Stand-in of the UFPS plug-in (VisionPunk): vp_ItemType and vp_UnitType, the item assets the inventory holds.
using UnityEngine;

public class vp_ItemType : ScriptableObject
{
    public string DisplayName;
    public Texture2D Icon;
}

/// <summary>Countable units such as ammunition.</summary>
public class vp_UnitType : vp_ItemType
{
}
