/*
 * Scale that shows the weight of a coin applied to it. Applying either coin looks up the item's
 * values in the inventory, shows its "weight", hands those values to both pickup objects and
 * disables the scale's collider. Picking a coin back up hides both pickups, resets the display to
 * 0 and re-enables the collider. The saved state is the current values plus whether the real-coin
 * pickup is active; IsComplete is always false, so this puzzle never completes.
 */
using UnityEngine;
using System.Collections;

public class ElectronicScale : PuzzleBase {

    public ApplyTrigger applyTrigger; 

    public ApplyTrigger realCoinApplyTrigger;

    public GameObject realCoinObj;

    public GameObject coinObj;

    public TextMesh massText;

    public AddToInventoryLogic coin;

    public AddToInventoryLogic realCoin;

    private Dict values;

    public override bool IsComplete {
        get {
            return false;
        }
    }

    void Awake() {
        massText.text = "0";
        applyTrigger.OnApply += coinApply;
        realCoinApplyTrigger.OnApply += coinApply;
        coin.OnApply += coinAdded;
        realCoin.OnApply += coinAdded;
    }

    private void coinAdded(InteractiveObjectLogic obj) {
        coin.gameObject.SetActive(false);
        realCoin.gameObject.SetActive(false);
        massText.text = "0";
        values = null;
        transform.FindChild("scale").collider2D.enabled = true;
    }

    private void coinApply(InteractiveObjectLogic obj) {
        transform.FindChild("scale").collider2D.enabled = false;
        // obj.interactWith serves as the inventory item id, and the item's InventoryItemValues
        // supply the dictionary whose "weight" entry is shown.
        InventoryItemValues iv = Singleton<Inventory>.instance.getItemById(obj.interactWith).GetComponent<InventoryItemValues>();
        values = iv.values;
        massText.text = values.GetItem<int>("weight").ToString();
        coin.valuesToPass = realCoin.valuesToPass = values;
    }

    void Update() {

    }

    public override void init(object data) {
        if (data == null) {
            return;
        }
        // A saved state with null values leaves the scale empty. Otherwise the flag decides which
        // pickup reappears, and the collider stays off until that pickup is taken.
        Dict d = (Dict)(data as Hashtable)["values"];
        if (d != null) {
            values = d;
            if ((bool)(data as Hashtable)["isRealCoin"]) {
                realCoin.gameObject.SetActive(true);
                transform.FindChild("scale").collider2D.enabled = false;
            } else {
                coin.gameObject.SetActive(true);
                transform.FindChild("scale").collider2D.enabled = false;
            }
            coin.valuesToPass = realCoin.valuesToPass = d;
            massText.text = d.GetItem<int>("weight").ToString();
        }
    }

    public override object getData() {
        Hashtable ht = new Hashtable();
        ht.Add("values", values);
        ht.Add("isRealCoin", realCoin.gameObject.activeSelf);
        return ht;
    }
}
