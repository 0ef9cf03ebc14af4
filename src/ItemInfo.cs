/*
 * Marks a store item prefab. Its PlayerView is kept inert as a preview, and the locker overlay
 * stays visible until the item, looked up by GameObject name, is purchased.
 */
using UnityEngine;

public class ItemInfo : MonoBehaviour
{
    public string key;

    public PlayerView playerView;

    public GameObject locker;

    private void Start()
    {
        playerView.enabled = false;
        playerView.rb.isKinematic = true;
        playerView.trailRenderer.enabled = false;

        if (StoreManager.IsPurchased(gameObject.name))
        {
            locker.SetActive(false);
        }
        else
        {
            locker.SetActive(true);
        }
    }

    public void Select()
    {
        // Passing false for ignoreBuying makes a tap on an unowned item attempt to buy it.
        PurchaseManager.Instance.Select(this, false);
    }
}
