// Stand-in for the in-app store plugin: products priced in coins are bought from a balance kept in PlayerPrefs; real-money billing answers unpaid.
using System;
using UnityEngine;

public class StoreManager : MonoBehaviour
{
    [Serializable]
    public class Product
    {
        public string id;
        public int price;
    }

    public static StoreManager instance;
    public static event Action OnStoreInitialized;
    public static event Action<string, bool> OnPurchaseComplete;
    static bool initialized;

    public Product[] nonConsumableProducts;

    void Awake()
    {
        if (instance == null) instance = this;
    }

    void Start()
    {
        if (initialized) return;
        initialized = true;
        OnStoreInitialized?.Invoke();
    }

    public static int GetBalance(string currency) => PlayerPrefs.GetInt("store_" + currency);
    public static bool IsPurchased(string id) => PlayerPrefs.GetInt("store_" + id) > 0;
    public static bool IsPurchasedRemoveAd() => IsPurchased("remove_ads");

    public static void GiveProduct(string id, int amount = 1) => PlayerPrefs.SetInt("store_" + id, PlayerPrefs.GetInt("store_" + id) + amount);

    public static void Buy(string id)
    {
        Product product = Array.Find(instance.nonConsumableProducts, p => p.id == id);
        bool paid = product != null && GetBalance("VIRTUAL_CURRENCY") >= product.price;
        if (paid)
        {
            GiveProduct("VIRTUAL_CURRENCY", -product.price);
            GiveProduct(id);
        }
        OnPurchaseComplete?.Invoke(id, paid);
    }

    public static void BuyRemoveAd()
    {
        Debug.Log("Store: billing answers unpaid");
        OnPurchaseComplete?.Invoke("remove_ads", false);
    }

    public static void Restore() => Debug.Log("Store: nothing to restore");
}
