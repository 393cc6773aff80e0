/*
 * Shows one store tile, either a purchasable product or a free offer placement. The first Set
 * keeps the product, so Buy starts its purchase. The second Set leaves the product null, so Buy
 * shows the Get_Free ad; it also subscribes to placement readiness for logging, and OnDestroy
 * removes that subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRStoreItem : MonoBehaviour
{
    public Text title;
    public Image icon;

    public Text price;
    public Text currency;

    public Text money;

    PurchasableItem item;

    public void Set(PurchasableItem item, int index)
    {
        this.item = item;

        title.text = item.localizedTitle;
        price.text = item.localizedPriceString;
        currency.text = item.isoCurrencySymbol;

        ZRPurchasableItem pi = ZRStaff.GetPurchasableItem(item.Id);
        // A product with no matching local entry keeps its prefab icon and amount.
        if (pi != null)
        {
            icon.sprite = pi.icon;
            money.text = pi.value.ToString();
        }

        RectTransform tr = (RectTransform)transform;

        // Tiles step right by their width plus 192: a 200-wide tile at index 2 sits at 32 + 2 *
        // 392 = 816.
        tr.anchoredPosition = new Vector2(32 + index * (tr.rect.width + 32 + 160), 0);

        tr.localScale = Vector3.one;
    }

    public void Set(string placement, string text, string price, string money, Sprite icon, int index)
    {
        title.text = text.Translate();
        this.price.text = price.Translate();
        this.money.text = money.Translate();

        currency.text = placement;

        if (icon != null)
        {
            this.icon.sprite = icon;
        }

        RectTransform tr = (RectTransform)transform;

        tr.anchoredPosition = new Vector2(32 + index * (tr.rect.width + 32 + 160), 0);

        tr.localScale = Vector3.one;

        // The event is static and shared, so every tile set up this way logs every ready
        // placement.
        TapjoyUnity.TJPlacement.OnContentReady += HandlePlacementContentReady;
    }

    void OnDestroy()
    {
        TapjoyUnity.TJPlacement.OnContentReady -= HandlePlacementContentReady;
    }

    public void HandlePlacementContentReady(TapjoyUnity.TJPlacement placement)
    {
        Debug.Log(placement.GetName().SetFormating("color:green") + " Ready");
    }

    public void Buy()
    {
        if (item != null)
        {
            Unibiller.initiatePurchase(item, string.Empty);
        }
        else
        {
            ZRStaff.ShowAds("Get_Free");
        }
    }
}
