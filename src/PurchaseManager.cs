/*
 * Manages owned characters and the current selection. It toggles each item's locker by purchase
 * state, saves the chosen item's name under the item's key, buys items for 100 currency, and
 * reports choices through the static OnSelectItem delegate. When the store reports it is
 * initialized, it grants char0, subscribes to purchase completions, and starts ads and
 * notifications. Each completed purchase then refreshes the remove-ad state, both currency
 * displays and the incentive offer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PurchaseManager : MonoBehaviour
{
	public static PurchaseManager Instance;

	public delegate void OnSelect(ItemInfo info, bool notEnoughCurrency = false);
	public static OnSelect OnSelectItem;

	const string last_player_saved = "last_player_saved_";

	List<string> notPurchasedItemList = new List<string>();

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	private void Start()
	{
	}

	private void OnEnable()
	{
		StoreManager.OnStoreInitialized += OnStoreInitialized;
	}

	public ItemInfo GetCurrentItemInfo(string path, string key, string defaultItem = "char0")
	{
		string item = PlayerPrefs.GetString(key);

		// PlayerPrefs.GetString returns an empty string for a missing key, so an unset choice
		// falls back to defaultItem.
		if (item == string.Empty)
		{
			item = defaultItem;
		}

		Debug.Log(item);

		GameObject prefab = Resources.Load(path + item, typeof(GameObject)) as GameObject;

		return prefab.GetComponent<ItemInfo>();
	}

	public void CheckLockUnlock(List<GameObject> infos)
	{
		int count = infos.Count;
		for (int i = 0; i < count; i++)
		{
			var item = infos[i].GetComponent<ItemInfo>();

			if (StoreManager.IsPurchased(item.gameObject.name))
			{
				Unlock(item);
			}
			else
			{
				Lock(item);
			}
		}
	}

	public ItemInfo GetLastSelectedItem(ItemInfo[] infos, string key)
	{
		var name = PlayerPrefs.GetString(key);

		for (var i = 0; i < infos.Length; i++)
		{
			var player = infos[i];

			if (player.gameObject.name == name)
			{
				return player;
			}
		}

		// The first item is the fallback when no name matches, so infos must not be empty.
		return infos[0];
	}

	public void SetLastSelectedItem(ItemInfo info)
	{
		// The key comes from the item, so categories save separately. For SetPlayer to load a
		// chosen car, that item's key must equal CONSTANT.CAR_PREFAB_KEY.
		PlayerPrefs.SetString(info.key, info.gameObject.name);
	}

	void OnStoreInitialized()
	{
		StoreManager.OnPurchaseComplete += OnPurchaseComplete;

		if (!StoreManager.IsPurchased("char0"))
		{
			// Grants char0 for free, matching SetPlayer's default car.
			StoreManager.GiveProduct("char0");
		}

		AdService.Instance.Init();
		AdService.CheckToRemoveAd();
		Debug.Log("OnStoreInitialized");

		PushNotification.Init();
	}

	private void OnPurchaseComplete(string id, bool success)
	{
		AdService.CheckToRemoveAd();
		UIGamePlayCurrency.UpdateCurrency(StoreManager.GetBalance("VIRTUAL_CURRENCY"));
		UIPurchasePageCurrency.UpdateCurrency(StoreManager.GetBalance("VIRTUAL_CURRENCY"));

		IncentiveService.Instance.CheckOffer();
	}

	/// <summary>
	/// With ignoreBuying true, the default, an unowned item is left alone. With false, a balance of
	/// at least 100 buys it; otherwise listeners get notEnoughCurrency true.
	/// </summary>
	public void Select(ItemInfo info, bool ignoreBuying = true)
	{
		if (StoreManager.IsPurchased(info.gameObject.name))
		{
			Unlock(info);
			SetLastSelectedItem(info);

			if (OnSelectItem != null)
			{
				OnSelectItem(info);
			}
		}
		else if (!ignoreBuying)
		{
			if (StoreManager.GetBalance("VIRTUAL_CURRENCY") >= 100)
			{
				StoreManager.Buy(info.gameObject.name);
				Unlock(info);
				SetLastSelectedItem(info);

				SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);

				if (OnSelectItem != null)
				{
					OnSelectItem(info);
				}
			}
			else
			{
				if (OnSelectItem != null)
				{
					OnSelectItem(info, notEnoughCurrency: true);
				}
			}
		}
	}

	float GetItemXPos(ScrollRectSnap scrollRectSnap, string id)
	{
		var count = scrollRectSnap.items.Length;
		for (int i = 0; i < count; i++)
		{
			if (scrollRectSnap.items[i].name == id)
			{
				return -(i * scrollRectSnap.padding.x);
			}
		}

		return 0;
	}

	void Lock(ItemInfo info)
	{
		info.locker.SetActive(true);
	}

	void Unlock(ItemInfo info)
	{
		info.locker.SetActive(false);
	}

	public bool IsCharacterAvailable()
	{
		var products = StoreManager.instance.nonConsumableProducts;

		// True only with at least 100 currency and at least one non-consumable product not yet
		// owned.
		if (StoreManager.GetBalance("VIRTUAL_CURRENCY") >= 100)
		{
			int count = products.Length;
			for (int i = 0; i < count; i++)
			{
				if (!StoreManager.IsPurchased(products[i].id))
				{
					return true;
				}
			}
		}

		return false;
	}

	public ItemInfo UnlockRandomCharacter(string path, string key)
	{
		var products = StoreManager.instance.nonConsumableProducts;

		var count = products.Length;
		// The list field is cleared and refilled on each call rather than allocated.
		notPurchasedItemList.Clear();

		for (int i = 0; i < count; i++)
		{
			if (!StoreManager.IsPurchased(products[i].id))
			{
				notPurchasedItemList.Add(products[i].id);
			}
		}

		// The list must not be empty: with every product owned, Random.Range(0, 0) returns 0 and
		// indexing the empty list throws. IsCharacterAvailable reports whether one remains.
		var id = notPurchasedItemList[Random.Range(0, notPurchasedItemList.Count)];
		StoreManager.Buy(id);

		Debug.Log(id);

		// Product ids double as prefab names under path.
		GameObject prefab = Resources.Load(path + id, typeof(GameObject)) as GameObject;

		return prefab.GetComponent<ItemInfo>();
	}

	public void RestorePurchase()
	{
		StoreManager.Restore();
	}

	public void RemoveAd()
	{
		StoreManager.BuyRemoveAd();
	}
}
