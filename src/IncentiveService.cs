/*
 * When PurchaseManager reports a car still to unlock, CheckOffer opens the shared popup with a car
 * offer. The buy button unlocks a random car and selects it; the close button does nothing.
 */
using UnityEngine;

/// <summary>
/// Offers a random car for coins when one can be bought.
/// </summary>
public class IncentiveService : MonoBehaviour
{
    public static IncentiveService Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void CheckOffer()
    {
        if (!PurchaseManager.Instance.IsCharacterAvailable())
        {
            return;
        }

        IncentivePopUp.Instance.Open("A RANDOM CAR FOR 100 COINS?", "BUY", true,
            (isButtonClicked) =>
            {
                if (isButtonClicked)
                {
                    ItemInfo info = PurchaseManager.Instance.UnlockRandomCharacter(CONSTANT.CAR_PREFAB_PATH, CONSTANT.CAR_PREFAB_KEY);
                    PurchaseManager.Instance.Select(info);
                }
            });
    }
}
