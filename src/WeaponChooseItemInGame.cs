/*
 * Shows one weapon slot in the in-game picker and handles its click. InitInfo decides whether the
 * slot counts as owned: grenades by stock, other weapons by their flag, and the weapon currently
 * on trial always counts. Unowned slots are tinted gray and, for guns, show a watch-video badge.
 * Clicking an owned slot equips the weapon, tops up ammo and closes the panel. Clicking an unowned
 * slot with a product id calls a name-specific SDK method whose callback starts the store
 * purchase. While enabled, the slot listens for purchase success, then marks the weapon owned,
 * saves, refreshes and equips it.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponChooseItemInGame : MonoBehaviour {
    Image _weaponIconImg;
    Text _weaponNameTxt;
    Button _equipBtn;
    Image _buyTipsAndPriceImg;
    bool _isOwnedWeapon;
    WeaponItem _currentItem;

    public Color _unOwnedColor = Color.gray;

    void Awake() {
        _weaponIconImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Weapon");
        _equipBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Buy");
        _weaponNameTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_WeaponName");
        _buyTipsAndPriceImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_CostMoney");
        EventTriggerListener.OnClickAddListener(_equipBtn, OnClickEquipBuy, false);
    }

    void OnEnable() {
        // The slot subscribes only while enabled and unsubscribes in OnDisable, so hidden slots
        // ignore purchase events.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_GooglePlay_PurchaseSuccess", OnCostMoneySuccess);
    }

    void OnDisable() {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_GooglePlay_PurchaseSuccess", OnCostMoneySuccess);
    }

    //更新武器图标状态
    public void InitInfo(WeaponItem weaponInfo) {
        _currentItem = weaponInfo;
        // Grenade ownership depends on stock, not on the owned flag.
        _isOwnedWeapon = _currentItem.isGrenade ? ArchiveData.GetInstance().GetGrenadeNum() > 0 : _currentItem.owned;
        // The weapon whose display name matches WeaponManager's trial name is shown and handled as
        // owned.
        if (weaponInfo.type.DisplayName == WeaponManager.Instance.TryWeaponName()) {
            _isOwnedWeapon = true;
        }

        _weaponIconImg.sprite = _currentItem.whiteGunSprite;
        _weaponNameTxt.text = _currentItem.type.DisplayName;

        _weaponIconImg.color = !_isOwnedWeapon ? _unOwnedColor : Color.white;
        _weaponNameTxt.color = !_isOwnedWeapon ? _unOwnedColor : Color.white;
        if (_weaponNameTxt.GetComponent<Outline>() != null) {
            _weaponNameTxt.GetComponent<Outline>().effectColor = !_isOwnedWeapon ? _unOwnedColor : Color.white;
        }
        // The badge appears only on unowned guns, so grenades and owned items never show it.
        _buyTipsAndPriceImg.gameObject.SetActive(_currentItem.isGun && !_isOwnedWeapon);
        if (_buyTipsAndPriceImg.gameObject.activeSelf) {
            // Passing true lets GetComponentInChildren also find a Text that is inactive.
            _buyTipsAndPriceImg.gameObject.GetComponentInChildren<Text>(true).text =  "观看视频";
        }
    }


    void OnClickEquipBuy(bool isBought = false) {
        if (_isOwnedWeapon) {
            // Equipping goes through the player's SetWeaponByName event, using the display name.
            bool isEquip = GameManager.Instance._vp_player.FPPlayer.SetWeaponByName.Try(_currentItem.type.DisplayName);

            if (isBought) {
                int totalBulletNum = _currentItem.bulletNum;
                int clipCount = GameManager.Instance._vp_player.FPPlayer.CurrentWeaponClipCount.Get();
                int ammoCount = GameManager.Instance._vp_player.FPPlayer.CurrentWeaponAmmoCount.Get();
                // The top-up covers only the shortfall. For example, bulletNum 120 with 30 ammo
                // and 60 in the clip adds 30; if the total is already 120 or more, nothing is
                // added.
                if (totalBulletNum - ammoCount - clipCount > 0) {
                    GameManager.Instance.AddWeaponUnits(_currentItem, totalBulletNum - ammoCount - clipCount);
                }
            }
            // Only weapons truly owned, and only guns, get a full bulletNum of units on every
            // equip and are recorded as the last used weapon. A trial weapon that is not owned
            // skips this step.
            if (_currentItem.owned && _currentItem.isGun) {
                GameManager.Instance.AddWeaponUnits(_currentItem, _currentItem.bulletNum);
                PlayerPrefs.SetString("LastUsedWeaponDisplayName", _currentItem.type.DisplayName);
                InitInfo(_currentItem);
            }
            WeaponChooseInGame.instance.HideChoosePlane();
        }
        else if (!_isOwnedWeapon && _currentItem.productId != null && _currentItem.productId != string.Empty) {
            if (_currentItem.name == "Grenade_d1") {
                Debug.Log("购买手雷");
                SingleData<UnityCallSDK>.Instance.UnLockTX(delegate()
                {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
                return;
            }
            if (_currentItem.name == "M79")
            {
                SingleData<UnityCallSDK>.Instance.BuyM79(delegate()
                {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
                return;
            }
            if (_currentItem.name == "AK-47")
            {
                SingleData<UnityCallSDK>.Instance.BuyAK47(delegate()
                {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
                return;
            }
            if (_currentItem.name == "Shotgun")
            {
                SingleData<UnityCallSDK>.Instance.BuyDiamon_2(delegate()
                {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
                return;
            }
            if (_currentItem.name == "M16")
            {
                SingleData<UnityCallSDK>.Instance.UnLockM16(delegate()
                {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
                return;
            }
            if (_currentItem.name == "RPG")
            {
                SingleData<UnityCallSDK>.Instance.UnLockRPG_7(delegate()
                {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
                return;
            }
            if (_currentItem.name == "AUG_d1")
            {
                SingleData<UnityCallSDK>.Instance.UnLockAUG(delegate()
                {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
                return;
            }
            if (_currentItem.name == "M249_d1")
            {
                SingleData<UnityCallSDK>.Instance.UnLockM249(delegate()
                {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
                return;
            }
        }
    }

    //游戏内购买成功
    void OnCostMoneySuccess(string productId) {
        // Every enabled slot receives the event; only the slot whose product id matches reacts.
        if (productId == _currentItem.productId) {
            if (_currentItem.isGrenade) {
                // This sets the grenade count to the sold amount rather than adding to it.
                ArchiveData.GetInstance().SetGrenadeNum(_currentItem.grenadeBeSoldNum_Money);
                GameManager.Instance._weaponHandle.DealGrenadeState();
            }
            // This requires a scene object named "Player" that carries a vp_WeaponHandler.
            vp_WeaponHandler weaponHandler = GameObject.Find("Player").GetComponent<vp_WeaponHandler>();

            weaponHandler.UpdateWeaponItemState(_currentItem);
            _currentItem.owned = true;
            WeaponManager.Instance.Save2File();
            InitInfo(_currentItem);
            // Calling with the default isBought of false on an item now owned equips it and closes
            // the panel, without the shortfall top-up.
            OnClickEquipBuy();
        }
    }

    void Update () {
	
	}
}
