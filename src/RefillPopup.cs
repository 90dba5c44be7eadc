/*
 * Sells a refill of keys through the store: while enabled it listens to store purchase events. It
 * shows a processing window when a purchase starts and hides it on cancel. On a "pr_refill_keys"
 * purchase it closes itself and adds TotalManas keys to GameEnergy.
 */
using UnityEngine;
using Soomla.Store;
using GA;

public class RefillPopup : MonoBehaviour {

    public GameObject processingWindow;
    public TweenRotation processTween;
	// Use this for initialization
	void Start () 
    {

       
	}

    void Update()
    {
    }

    void OnEnable()
    {
        API.Design.NewEvent("DialogOpen:RefillPopup");
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps store events from reaching
        // the popup while it is hidden.
        StoreEvents.OnItemPurchased += onItemPurchased;
        StoreEvents.OnItemPurchaseStarted += onPurchaseStarted;
        StoreEvents.OnMarketPurchaseCancelled += onPurchaseCancelled;
    }
    void OnDisable()
    {
        StoreEvents.OnItemPurchased -= onItemPurchased;
        StoreEvents.OnItemPurchaseStarted -= onPurchaseStarted;
        StoreEvents.OnMarketPurchaseCancelled -= onPurchaseCancelled;
    }

    public void onCancelBtnClicked()
    {
        gameObject.SetActive(false);
        API.Design.NewEvent("DialogClose:RefillPopup:Cancel");
    }

    public void onRefillBtnClicked()
    {
       
        // Keys are not added here; they come from onItemPurchased once the store reports the
        // purchase.
        StoreInventory.BuyItem("pr_refill_keys");
        API.Design.NewEvent("DialogClose:RefillPopup:Refill");

    }
    private void onPurchaseStarted(PurchasableVirtualItem obj)
    {
        processingWindow.SetActive(true);
        processTween.PlayForward();
    }

    void onPurchaseCancelled(PurchasableVirtualItem obj)
    {
        processingWindow.SetActive(false);
    }
    public void cancelPurchase()
    {
        processingWindow.SetActive(false);
    }

    void onItemPurchased(PurchasableVirtualItem obj, string payload)
    {
        // Other items bought while the popup is open are ignored.
        if (obj != null && obj.ItemId == "pr_refill_keys")
        {
            processingWindow.SetActive(false);
            gameObject.SetActive(false);
            // Adds the full TotalManas amount.
            GameEnergy.instance.AddMana(GameEnergy.instance.TotalManas);
        }
    }
}
