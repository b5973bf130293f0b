/*
 * Shows a weapon slot on the profile screen. InitInfo grays out unowned items and shows a dollar
 * price badge on unowned guns. Here ownership comes only from the owned flag, with no grenade or
 * trial exceptions. The button starts a store purchase only for an unowned item with a non-empty
 * product id. A matching purchase-success event, heard while enabled, marks the item owned, saves
 * with cloud upload and refreshes the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponItem_Profile : MonoBehaviour {
    Image _weaponIconImg;
    Text _weaponNameTxt;
    Button _buyBtn;
    Image _buyTipsAndPriceImg;
    bool _isOwnedWeapon;
    WeaponItem _currentItem;

    public Color _unOwnedColor = Color.gray;

    void Awake() {
        _weaponIconImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Weapon");
        _buyBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Buy");
        _weaponNameTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_WeaponName");
        _buyTipsAndPriceImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_CostMoney");
        EventTriggerListener.OnClickAddListener(_buyBtn, OnClickMoneyCostBuy, true);
    }

    void OnEnable() {
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_GooglePlay_PurchaseSuccess", OnCostMoneySuccess);
    }

    void OnDisable() {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_GooglePlay_PurchaseSuccess", OnCostMoneySuccess);
    }

    void OnCostMoneySuccess(string productId) {
        if (productId == _currentItem.productId) {
            _currentItem.owned = true;
            // Passing true also uploads the save to cloud data.
            WeaponManager.Instance.Save2File(true);
            InitInfo(_currentItem);
        }
    }

    //更新武器图标状态
    public void InitInfo(WeaponItem weaponInfo) {
        _currentItem = weaponInfo;
        _isOwnedWeapon = _currentItem.owned;

        _weaponIconImg.sprite = _currentItem.whiteGunSprite;
        _weaponNameTxt.text = _currentItem.type.DisplayName;

        _weaponIconImg.color = !_isOwnedWeapon ? _unOwnedColor : Color.white;
        _weaponNameTxt.color = !_isOwnedWeapon ? _unOwnedColor : Color.white;
        if (_weaponNameTxt.GetComponent<Outline>() != null) {
            _weaponNameTxt.GetComponent<Outline>().effectColor = !_isOwnedWeapon ? _unOwnedColor : Color.white;
        }
        _buyTipsAndPriceImg.gameObject.SetActive(_currentItem.isGun && !_isOwnedWeapon);
        if (_buyTipsAndPriceImg.gameObject.activeSelf) {
            // For example, a uPrice of 1.99 displays as "$1.99".
            _buyTipsAndPriceImg.gameObject.GetComponentInChildren<Text>().text = "$" + _currentItem.uPrice;
        }
    }

    //内购按钮
    void OnClickMoneyCostBuy() {
        if (!_isOwnedWeapon && _currentItem.productId != null && _currentItem.productId != string.Empty) {
            PurchaseManage.instance.BuyProduct(_currentItem.productId);
        }
    }


    void Update () {
	
	}
}
