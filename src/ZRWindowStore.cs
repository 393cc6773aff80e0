/*
 * Store window. Start initialises ads through the staff and subscribes to the billing library's
 * purchase-complete event. Each completed purchase is mapped by id to the staff's purchasable
 * item, whose Buy applies it. Show(true) rebuilds the entries: one free-video entry plus one per
 * available library item. It then sizes the slider to fit them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZRWindowStore : ZRWindow
{
    public static ZRWindowStore instance;

    public GameObject itemStorePrefab;
    public GameObject slider;

    public List<ZRStoreItem> itemsStore = new List<ZRStoreItem>();

    void Start()
    {
        instance = this;
        ZRStaff.instance.InitAds();

        Unibiller.onPurchaseCompleteEvent -= OnPurchaseCompleteReaction;
        Unibiller.onPurchaseCompleteEvent += OnPurchaseCompleteReaction;
        
        Show(false);
    }

    void OnDestroy()
    {
        Unibiller.onPurchaseCompleteEvent -= OnPurchaseCompleteReaction;
    }

    void OnPurchaseCompleteReaction(PurchaseEvent e)
    {
        Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
        // The lookup gives null when staff has no item for the id; OnComplete then logs and stops.
        OnComplete(ZRStaff.GetPurchasableItem(e.PurchasedItem.Id));
    }

    void OnComplete(ZRPurchasableItem item)
    {
        if(item == null)
        {
            Debug.Log("item is null!");
            return;
        }

        item.Buy();
    }

    public override void Show(bool value)
    {
        if(value)
        {
            PurchasableItem[] items = Unibiller.AllPurchasableItems;

            // Rebuilds when the count differs from the library item count plus one.
            if(itemsStore.Count != items.Length+1)
            {
                for (int i = 0; i < itemsStore.Count; i++)
                {
                    Destroy(itemsStore[i].gameObject);
                }

                itemsStore.Clear();


                // PREMIUM FREE
                GameObject freeObj = Instantiate(itemStorePrefab);
                freeObj.transform.SetParent(slider.transform);
                ZRStoreItem item = freeObj.GetComponent<ZRStoreItem>();
                // The free entry gets index 0. Regular entries get their library index plus one,
                // so skipped items leave gaps.
                item.Set("Get_Free", "lblGetFreeExpa", "lblWatchVideo", "lblTill1000", null, itemsStore.Count);
                itemsStore.Add(item);

                // REGULAR
                for (int i = 0; i < items.Length; i++)
                {
                    if (!items[i].AvailableToPurchase)
                        continue;

                    GameObject obj = Instantiate(itemStorePrefab);
                    obj.transform.SetParent(slider.transform);
                    item = obj.GetComponent<ZRStoreItem>();
                    item.Set(items[i], i+1);
                    itemsStore.Add(item);
                }
            }

            if (itemsStore.Count > 0)
            {
                RectTransform t = (RectTransform)slider.transform;
                // Every entry is sized by the first one's width. Three 200-wide entries give 32 +
                // 3*(200+192) = 1208.
                t.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 32 + itemsStore.Count * (((RectTransform)itemsStore[0].transform).rect.width + 32 + 160));
            }
        }

        base.Show(value);
    }


}
