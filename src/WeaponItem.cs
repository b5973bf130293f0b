/*
 * Asset describing one weapon: ownership, kind, ammo amount, prices, icon and item types, plus an
 * optional store product id that the purchase flows require.
 */
using UnityEngine;

public class WeaponItem : ScriptableObject {
    public int id;
    public bool owned;
    public bool isCanTryWeapon;//能不能试枪
    public bool isGrenade;//是否手雷
    public bool isGun = true;//是否枪械
    public int bulletNum = 0;
    public int grenadeBeSoldNum_Money = 10;
    public int price = 100; //蓝钻价格
    [Range(1,3)]public int stability = 1;
    [Range(1,3)]public int power = 1;
    public Sprite whiteGunSprite;
    public vp_ItemType type;
    public vp_ItemType _bulletType;
    public string productId = string.Empty;
    public float uPrice = 1.99f;//美金
}
