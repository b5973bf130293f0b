/*
 * Persistent singleton holding every weapon asset and its ownership. Ownership is saved in
 * PlayerPrefs under "weapon" as one character per weapon in list order, with '1' meaning owned.
 * Start loads that string; while isClearWeapon is true, which is the default, it first overwrites
 * the string so only the first two weapons are owned. OnDisable saves again. The manager also
 * stores the name of the weapon currently being tried.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponManager : MonoBehaviour {
    public static WeaponManager Instance;
    public List<WeaponItem> weapons;

    public string tryWeaponName=string.Empty; //当前试枪的名字
    
    public bool isClearWeapon = true;
    public void Awake() {
        // Only the first instance registers and survives scene loads.
        if (Instance == null) {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public string TryWeaponName() {
        return tryWeaponName;
    }

    public void SetTryWeaponName(string name) {
        tryWeaponName = name;
    }

    // Use this for initialization
    public void Start () {
        InitWeapon();
	}

    public void OnDisable() {
        Save2File();
    }

    public string WeaponString() {
        string weaponStr = string.Empty;
        for (int i = 0; i < weapons.Count; i++) {
            // For example, owned, owned, unowned, owned gives "1101".
            weaponStr += weapons[i].owned ? "1" : "0";
        }
        return weaponStr;
    }

    void InitWeaponSavedString() {  //保证数据存在
        // Starting at 2 leaves the first two flags as they are set in the assets.
        for (int i = 2; i < weapons.Count; i++) {
            weapons[i].owned = false;
        }
    }

    //更新到文件
    public void Save2File(bool isUpload = false) {
        string weaponStr = WeaponString();
        PlayerPrefs.SetString("weapon", weaponStr);
        if (isUpload) {
            GamePlayData.SaveCloudData();
        }
    }

    //清空武器，所有武器重置为第一把
    void ClearWeapon() {
        string weponstr = string.Empty;

        weponstr += "11";  //11表示：第一，二把有
        for (int i = 2; i < weapons.Count; i++) {
            weponstr += "0";
        }
        PlayerPrefs.SetString("weapon", weponstr);
        Debug.LogError("clear\t" + PlayerPrefs.GetString("weapon"));
    }

    public void InitWeapon() {
        if (isClearWeapon) {
            ClearWeapon();
        }
        string savedString = PlayerPrefs.GetString("weapon", string.Empty);
        Debug.Log("InitWeapon\t" + PlayerPrefs.GetString("weapon"));
        if (savedString == string.Empty) {  //第一次游戏
            InitWeaponSavedString();
            Save2File();
        }
        else {  
            // Any character other than '0' counts as owned. A short string leaves the remaining
            // weapons unowned, so "110" with 5 weapons makes the last two unowned.
            for (int i = 0; i < weapons.Count; i++) {
                if (i < savedString.Length) {
                    weapons[i].owned = savedString[i] == '0' ? false : true;
                }
                else {
                    weapons[i].owned = false;
                }
            }
            // This requires at least two weapons in the list.
            weapons[0].owned = true;  //保证前两个强制性拥有
            weapons[1].owned = true;
        }
    }
    void Update () {
        // In debug builds, pressing Tab gives one unit of the weapon at index 5.
        if (GameConfig.isDebuged && Input.GetKeyDown(KeyCode.Tab)) {  //测试用
            vp_WeaponHandler weaponHandler = GameObject.Find("Player").GetComponent<vp_WeaponHandler>();
            vp_PlayerInventory Inventory = weaponHandler.gameObject.GetComponent<vp_PlayerInventory>();
            
            Debug.Log("tab\tUnitNum \t" + weaponHandler.m_PlayerHandle.CurrentWeaponClipCount.Get());

            weaponHandler.m_PlayerHandle.AddItem.Try(new object[] { weapons[5].type, 1 });
            Inventory.TryGiveItem(weapons[5].type,1);
        }
	}
}
