/*
 * Drives the car purchase screen. On start it resets the player's tint, scrolls the car carousel
 * to the stored car, and shows the currency balance. Choosing an already-purchased car in the
 * carousel goes to PurchaseManager.Select. OnSelectItem, subscribed only while enabled, then
 * either refreshes the player or, when currency is short, opens the coin pop-up and shakes the
 * coin display. Instance keeps the first created copy.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class UIPurchase : MonoBehaviour {
    public static UIPurchase Instance;
    public Transform coinRoot;
    Sequence notEnoughCurrencySequence;
    public ScrollSnapLayoutGroup carScrollSnapLayoutGroup;

    void Awake() {
        if (Instance == null) Instance = this;
    }

    public void OnUIDisabling(Action<bool> isFinished) {        
        isFinished(true);
    }

    void Start() {
        Controller.self.playerController.playerView.material.color = Color.white;
        AdService.CheckToRemoveAd();
        SetPositions(carScrollSnapLayoutGroup);
        carScrollSnapLayoutGroup.gameObject.SetActive(true);
        carScrollSnapLayoutGroup.OnSelect += CarScrollSnapLayoutGroup_OnSelect;
        UIGamePlayCurrency.UpdateCurrency(StoreManager.GetBalance("VIRTUAL_CURRENCY"));
        UIPurchasePageCurrency.UpdateCurrency(StoreManager.GetBalance("VIRTUAL_CURRENCY"));
    }

    void CarScrollSnapLayoutGroup_OnSelect(GameObject item) {
        if (!StoreManager.IsPurchased(item.name)) return;

        ItemInfo itemInfo = item.GetComponent<ItemInfo>();

        PurchaseManager.Instance.Select(itemInfo,true);
    }

    void OnDestroy() {
        carScrollSnapLayoutGroup.OnSelect -= CarScrollSnapLayoutGroup_OnSelect;
    }

    void SetPositions(ScrollSnapLayoutGroup slg) {
        // The key of item 0 is treated as the key for the whole list. If no item name matches the
        // stored value, the carousel keeps its position.
        string item = PlayerPrefs.GetString(slg.items[0].GetComponent<ItemInfo>().key);
        for (int i = 0; i < slg.items.Count; i++) {
            if (slg.items[i].name == item) {
                slg.MoveTo(slg.items[i]);
                break;
            }
        }
    }

    void OnEnable() {
        AnalyticsService.Report("purchase_scene");
        PurchaseManager.OnSelectItem += OnSelectItem;
    }

    void OnDisable() {
        PurchaseManager.OnSelectItem -= OnSelectItem;
    }

    void OnSelectItem(ItemInfo info, bool notEnoughCurrency) {
        if (!notEnoughCurrency) {
            Select(info);
        }
        else {
            NotEnoughVC();
        }
    }

    public void Select(ItemInfo info) {
        Controller.self.playerController.SetPlayer();
    }

   
    public void NotEnoughVC() {
        IncentivePopUp.Instance.OpenCoinPopUp();
        // A running shake is killed first so two sequences never move coinRoot at once. The new
        // shake moves to local x -9, then 9, then 0, each step taking 0.1 s.
        if (notEnoughCurrencySequence != null && notEnoughCurrencySequence.IsPlaying()) {
            notEnoughCurrencySequence.Kill();
        }
        notEnoughCurrencySequence = DOTween.Sequence();
        notEnoughCurrencySequence.Append(coinRoot.DOLocalMoveX(-9, 0.1f)).Append(coinRoot.DOLocalMoveX(9, 0.1f)).Append(coinRoot.DOLocalMoveX(0, 0.1f));
        SoundManager.Instance.PlaySound(SoundManager.Instance.notEnoughVC);
    }
}
