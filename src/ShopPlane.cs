/*
 * Weapon shop window. Awake finds its controls by child name and wires the button and toggle
 * handlers; Start takes the weapon list from the weapon manager and shows the entry at
 * currentIndex. Next and previous move through that list, skipping index 1, and every change of
 * item or ownership goes through UpdateItemDisplay, which rebuilds the name, icon, stars, prices
 * and buy buttons from _currentItem. Coin purchases complete at once, while money purchases go
 * through an SDK call and finish in OnCostMoneySuccess, which runs only while the window is
 * enabled because its listener is added in OnEnable and removed in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopPlane : UIBaseWindow
{
    /// <summary>
    /// Index into _weaponItemsList of the shown entry; it starts at 0 and is wrapped by the next
    /// and previous handlers.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Assigned only in UpdateItemDisplay, so every buy path acts on the entry that was displayed
    /// last.
    /// </summary>
    private WeaponItem _currentItem;

    private Button _backBtn;
    private Button _buyBtn;
    private Button _costMoneyBuyBtn;
    private Button _nextBtn;
    private Button _upBtn;
    private Button _videoBtn;
    private Button _videoBtn2;
    private Image _gunIcon;
    private Text _gunName;
    private Text _gunPrice;
    private Text _gunCostMoneyPrice;
    private Image _grenadeNumImg;
    private Toggle _weaponToggle;
    private Toggle _coinToggle;
    private GameObject _weaponShopContent;
    private GameObject _coinShopContent;
    private Text _weaponDes;
    private Text _costMoneyAddNumTxt;
    private Text _costCoinAddNumTxt;

    /// <summary>
    /// 星星组
    /// </summary>
    public List<Image> _gunStarList = new List<Image>();

    /// <summary>
    /// Replaced in Start by the weapon manager's own list, so ownership flags set here are on the
    /// manager's entries before Save2File runs.
    /// </summary>
    private List<WeaponItem> _weaponItemsList = new List<WeaponItem>();

    protected LTDescr tipsHandle;   //tips动画处理

    private void Awake()
    {
        _backBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Back");
        _buyBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Buy");
        _nextBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Next");
        _upBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Up");
        _videoBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Video");
        _videoBtn2 = GameUtility.FindDeepChild<Button>(gameObject, "Button_Video2");

        _gunIcon = GameUtility.FindDeepChild<Image>(gameObject, "Image_WeaponIcon");

        _weaponShopContent = GameUtility.FindDeepChild(gameObject, "WeaponShopContent").gameObject;
        _coinShopContent = GameUtility.FindDeepChild(gameObject, "CoinShopContent").gameObject;

        _gunName = GameUtility.FindDeepChild<Text>(gameObject, "Text_GunName");
        _gunPrice = GameUtility.FindDeepChild<Text>(gameObject, "Text_Price");

        _weaponToggle = GameUtility.FindDeepChild<Toggle>(gameObject, "ShopToggle1");
        _coinToggle = GameUtility.FindDeepChild<Toggle>(gameObject, "ShopToggle2");

        _weaponDes = GameUtility.FindDeepChild<Text>(gameObject, "Text_WeaponDes");

        _costCoinAddNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_CostCoinAddNum");
        _costMoneyAddNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_CostMoneyAddNum");
        _grenadeNumImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Grenade");

        _costMoneyBuyBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Buy_Cost");
        _gunCostMoneyPrice = GameUtility.FindDeepChild<Text>(gameObject, "Text_Price_Cost");

        EventTriggerListener.OnClickAddListener(_backBtn, OnClickBackBtn);
        EventTriggerListener.OnClickAddListener(_buyBtn, OnClickBuyGunBtn);
        EventTriggerListener.OnClickAddListener(_costMoneyBuyBtn, OnClickMoneyCostBuy);
        EventTriggerListener.OnClickAddListener(_nextBtn, OnNextClicked);
        EventTriggerListener.OnClickAddListener(_upBtn, OnPrevClicked);
        EventTriggerListener.OnClickAddListener(_videoBtn, OnClickVideoRewardBtn);
        EventTriggerListener.OnClickAddListener(_videoBtn2, OnClickVideoRewardBtn2);

        EventTriggerListener.OnToggleValueChangedListener(_weaponToggle, ShopToggleOn);
        EventTriggerListener.OnToggleValueChangedListener(_coinToggle, ShopToggleOn);
    }

    void Start()
    {
        // Has to run before the first UpdateItemDisplay, because until then the list is empty.
        _weaponItemsList = WeaponManager.Instance.weapons;
        UpdateItemDisplay();
    }

    private void OnEnable()
    {
        // The argument is ignored; the weapon page is shown or hidden from the weapon toggle's own
        // state.
        ShopToggleOn(true);

        // Registered on each enable and removed in OnDisable, so purchase results that arrive
        // while the window is hidden are not applied here.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_GooglePlay_PurchaseSuccess", OnCostMoneySuccess);
    }

    private void OnDisable()
    {
         EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_GooglePlay_PurchaseSuccess", OnCostMoneySuccess);
    }

    private void OnCostMoneySuccess(string productId)
    {
        // A result for any other product is ignored; the check is against the entry shown now, not
        // the one that was clicked.
        if (productId == _currentItem.productId)
        {
            // Grenades stack: each purchase adds grenadeBeSoldNum_Money to the saved count, e.g. 3
            // held plus 5 sold gives 8.
            if (_currentItem.isGrenade)
            {
                int num = ArchiveData.GetInstance().GetGrenadeNum() + _currentItem.grenadeBeSoldNum_Money;
                ArchiveData.GetInstance().SetGrenadeNum(num);
            }

            // Owned is set for grenades too; their buy buttons stay visible because isCanBuy
            // ignores ownership when isGrenade is true.
            _currentItem.owned = true;

            WeaponManager.Instance.Save2File(true);

            UpdateItemDisplay();
        }
    }

	private void ShopToggleOn(bool isOn)
    {
        // Only the weapon content is switched; the coin content's active state is not changed
        // here.
        _weaponShopContent.gameObject.SetActive(_weaponToggle.isOn);
    }

    private void OnClickVideoRewardBtn()
    {
    }

    private void OnClickVideoRewardBtn2()
    {
    }

    //显示现在武器
    private void UpdateItemDisplay()
    {
        Debug.Log("currentIndex = " + currentIndex);

        // Relies on currentIndex already being in range for the list.
        _currentItem = _weaponItemsList[currentIndex];

        Debug.Log("this._currentItem.type.DisplayName = " + _currentItem.type.DisplayName);

        if (_currentItem != null)
        {
            UpdateWeponDes();

            _gunName.text = _currentItem.type.DisplayName;
            // A new sprite is built from the whole icon texture on each display, with its pivot at
            // the bottom-left corner.
            _gunIcon.sprite = Sprite.Create(_currentItem.type.Icon, new Rect(0, 0, _currentItem.type.Icon.width, _currentItem.type.Icon.height), Vector2.zero);

            if (_currentItem.isGun)
            {
                bool isGrenade = _currentItem.isGrenade;

                // Equivalent to isGrenade or not owned: grenades can always be bought again, other
                // items only until they are owned.
                bool isCanBuy = (!isGrenade && !_currentItem.owned) ? true : isGrenade;

                // Fills three stars from power, e.g. power 2 enables the first two and hides the
                // third; power 0 or below hides all three.
                for (int i = 1; i < 4; i++)
                {
                    _gunStarList[i - 1].enabled = (_currentItem.power >= i ? true : false);
                }

                _buyBtn.gameObject.SetActive(isCanBuy);
                // The money button starts with the same visibility but is hidden again below
                // unless the name is in the fixed list.
                _costMoneyBuyBtn.gameObject.SetActive(isCanBuy);

                _gunPrice.text = string.Empty + _currentItem.price;
                _costMoneyBuyBtn.transform.Find("Image (1)").gameObject.SetActive(false);

                // Only these display names keep the money button, with its label replaced by fixed
                // text and its extra image shown; any other gun loses the money button.
                if (_gunName.text == "手雷" ||
                    _gunName.text == "47式突击步枪"||
                    _gunName.text == "榴弹发射器-79"||
                    _gunName.text == "超级霰弹枪-4"||
                    _gunName.text== "陆军通用步枪"||
                     _gunName.text== "249班用自动武器"||
                    _gunName.text== "7式火箭筒"||
                    _gunName.text== "自动步枪-16"
                    )
                {
                    _gunCostMoneyPrice.text = "观看视频";
                    _costMoneyBuyBtn.transform.Find("Image (1)").gameObject.SetActive(true);
                }
                else
                    _costMoneyBuyBtn.gameObject.SetActive(false);

                // The grenade count and the amount added per purchase are shown only for grenades,
                // though their text is updated for every gun.
                _costCoinAddNumTxt.gameObject.SetActive(isGrenade);
                _grenadeNumImg.gameObject.SetActive(isGrenade);

                // Passing true includes inactive children, so the count label is found even while
                // it is hidden.
                _grenadeNumImg.GetComponentInChildren<Text>(true).text = "X" + ArchiveData.GetInstance().GetGrenadeNum();

                // Shows the count added per purchase, e.g. "+ 5" when grenadeBeSoldNum_Money is 5.
                _costCoinAddNumTxt.text = "+ " + _currentItem.grenadeBeSoldNum_Money;
            }
        }
    }

    private void UpdateWeponDes()
    {
        // Cleared first, so a weapon without an entry in the description table shows no text
        // rather than the previous weapon's.
        _weaponDes.text = string.Empty;

        if (GameConst.GetInstance().WeaponMessageDeci.ContainsKey(_currentItem.type.DisplayName))
        {
            // Picks the description field for the current language; any language not listed falls
            // back to English.
            switch (LoadingOnces.Instance.currentGameLanguage)
            {
                case GameLanguage.English:
                    _weaponDes.text = GameConst.GetInstance().WeaponMessageDeci[_currentItem.type.DisplayName].english_Des;
                    break;

                case GameLanguage.ChineseSimplified:
                    _weaponDes.text = GameConst.GetInstance().WeaponMessageDeci[_currentItem.type.DisplayName].chinese_Des;
                    break;

                case GameLanguage.ChineseTraditional:
                    _weaponDes.text = GameConst.GetInstance().WeaponMessageDeci[_currentItem.type.DisplayName].chinese_Des_Tra;
                    break;

                case GameLanguage.Japanese:
                    _weaponDes.text = GameConst.GetInstance().WeaponMessageDeci[_currentItem.type.DisplayName].japanese_Des;
                    break;

                case GameLanguage.Portuguese:
                    _weaponDes.text = GameConst.GetInstance().WeaponMessageDeci[_currentItem.type.DisplayName].portuguese_Des;
                    break;

                default:
                    _weaponDes.text = GameConst.GetInstance().WeaponMessageDeci[_currentItem.type.DisplayName].english_Des;
                    break;
            }
        }
    }

    private void OnClickMoneyCostBuy()
    {
        // Nothing happens without a product id; with one, the SDK call matching the internal name
        // runs, and names not listed below do nothing.
        if (_currentItem.productId != null && _currentItem.productId != string.Empty)
        {
            Debug.Log("this._currentItem.name = " + _currentItem.name);
            if (_currentItem.name == "Grenade_d1")//显示解锁手雷
            {
                Debug.Log("购买手雷");
                // The purchase is handed to the SDK as a callback, so the store purchase starts
                // only when the SDK invokes it, and its result comes back through
                // OnCostMoneySuccess.
                SingleData<UnityCallSDK>.Instance.UnLockTX(() =>
                {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
            }
            else
            if (_currentItem.name == "M79")//显示解锁榴弹
            {
                SingleData<UnityCallSDK>.Instance.BuyM79(() => {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
            }
            else
            if (_currentItem.name == "AK-47")//显示解锁突击步枪
            {
                SingleData<UnityCallSDK>.Instance.BuyAK47(()=> {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
            }
            else
            if (_currentItem.name == "Shotgun")//显示解锁霰弹枪
            {
                SingleData<UnityCallSDK>.Instance.BuyDiamon_2(() => {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
            }
            else
            if (_currentItem.name == "M16")//M16
            {
                SingleData<UnityCallSDK>.Instance.UnLockM16(() => {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
            }
            else
            if (_currentItem.name == "RPG")//RPG
            {
                SingleData<UnityCallSDK>.Instance.UnLockRPG_7(() => {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
            }
            else
            if (_currentItem.name == "AUG_d1")//AUG
            {
                SingleData<UnityCallSDK>.Instance.UnLockAUG(() => {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
            }
            else
            if (_currentItem.name == "M249_d1")//M249
            {
                SingleData<UnityCallSDK>.Instance.UnLockM249(() => {
                    PurchaseManage.instance.BuyProduct(_currentItem.productId);
                });
            }
        }
    }

    private void OnClickBuyGunBtn()
    {
        // Owned items other than grenades cannot be bought again; grenades can be bought any
        // number of times.
        if (_currentItem == null || _currentItem.owned && !_currentItem.isGrenade)
            return;

        // A price equal to the balance is enough, e.g. 500 coins buy a 500 item and leave 0.
        if (ArchiveData.GetInstance().GetPlayerMoney() >= _currentItem.price)
        {
            if (_currentItem.isGrenade)
            {
                int num = ArchiveData.GetInstance().GetGrenadeNum() + _currentItem.grenadeBeSoldNum_Money;
                ArchiveData.GetInstance().SetGrenadeNum(num);
            }

            // Coins are spent after the grenade count is updated; the save and then the refresh
            // follow, so the display reads the new state.
            ArchiveData.GetInstance().UseMoney(_currentItem.price);

            _currentItem.owned = true;

            WeaponManager.Instance.Save2File(true);

            UpdateItemDisplay();

            // Passes the item's internal name to the SDK progress call after the purchase is
            // saved.
            UnityCallSDK.U3dCallSDKGameProgress("Game_Weapone", _currentItem.name, string.Empty, string.Empty, string.Empty);
        }
        else
        {
            // Tip text by language; languages not listed use the English text.
            switch (LoadingOnces.Instance.currentGameLanguage)
            {
                case GameLanguage.English:
                    ShowTips("Not enough money!!");
                    break;
                    
                case GameLanguage.ChineseSimplified:
                    ShowTips("金币不足");
                    break;

                case GameLanguage.ChineseTraditional:
                    ShowTips("金幣不足");
                    break;

                case GameLanguage.Japanese:
                    ShowTips("金貨がない");
                    break;

                case GameLanguage.Portuguese:
                    ShowTips("Dinheiro insuficiente!!");
                    break;

                default:
                    ShowTips("Not enough money!!");
                    break;
            }
        }
    }

    public void ShowTips(string str)
    {
        GameUtility.GetInstance().CreateDoMoveTips(str);
    }

    private void OnClickBackBtn()
    {
        // With a main controller the window is popped and the time scale is left alone; without
        // one it restores the time scale and hides itself.
        if (UIMainController.GetInstance() != null)
            UIMainController.GetInstance().Pop();
        else
        {
            Time.timeScale = 1.0f;
            gameObject.SetActive(false);
        }
    }

    public void OnPrevClicked()
    {
        currentIndex--;

        if (currentIndex < 0)
        {
            currentIndex = _weaponItemsList.Count - 1;
        }

        // Index 1 is never shown: moving back onto it goes on to 0. With 5 items, from 2 the index
        // becomes 1 and then 0, and from 0 it wraps to 4.
        if (currentIndex == 1)
        {
            currentIndex = 0;
        }

        UpdateItemDisplay();
    }

    public void OnNextClicked()
    {
        currentIndex++;

        if (currentIndex >= _weaponItemsList.Count)
        {
            currentIndex = 0;
        }

        // Moving forward onto index 1 jumps to 2, so the item after 0 is 2; moving past the end
        // wraps to 0.
        if (currentIndex == 1)
        {
            currentIndex = 2;
        }

        UpdateItemDisplay();
    }
}
