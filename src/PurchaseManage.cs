/*
 * Asks the store to buy a product id and waits for its callback. A paid result is broadcast as an
 * event carrying that id, and an unpaid one is only logged.
 */
using UnityEngine;

/// <summary>
/// 内购：通过应用商店购买，付款成功后发出 On_GooglePlay_PurchaseSuccess（商品 id），
/// 监听的窗口据此发放商品；被拒绝的购买什么也不改变。
/// </summary>
public class PurchaseManage
{
    private static PurchaseManage _instance;

    public static PurchaseManage instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PurchaseManage();
            }
            return _instance;
        }
    }

    public void BuyProduct(string productId)
    {
        AppStore.Purchase(productId, OnPurchaseResult);
    }

    private void OnPurchaseResult(string productId, bool isPaid)
    {
        if (isPaid)
        {
            // Listeners get only the product id string, so each must compare it with its own
            // product ids before granting anything.
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<string>("On_GooglePlay_PurchaseSuccess", productId);
        }
        else
        {
            Debug.Log("购买失败：" + productId);
        }
    }
}
