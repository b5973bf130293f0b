/*
 * Serializable shop entry holding display data, gun stats limited to 1 to 3 in the inspector, and
 * prices for the item and its sub-material package.
 */
using UnityEngine;

[System.Serializable]
public class ShopItem
{
    public int Id;
    public string Name;
    public Texture2D Icon;

    public bool IsGun;

    [Range(1, 3)]
    public int Stability = 1;

    [Range(1, 3)]
    public int MaxZoom = 1;

    public bool NeedBuySubMat;

    public Texture2D MatPackageIcon;
    public int SubMatPackageSize = 1;
    public int SubMatPackagePrice = 500;

    public int Price = 500;
}
