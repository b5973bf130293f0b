/*
 * Plain data pairing a weapon name with descriptions in several languages.
 */
using UnityEngine;

public class WeaponMessage {

    public string weaponName;
    public string chinese_Des;
    public string chinese_Des_Tra;
    public string english_Des;
    public string japanese_Des;
    public string portuguese_Des;
}
