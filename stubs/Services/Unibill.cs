// Stand-in for Unibill (Unibiller, PurchasableItem, PurchaseEvent): plain stand-in (billing); a purchase never completes
// by itself (unpaid), only the host's Unibiller.CompletePurchase raises onPurchaseCompleteEvent.
// Initialise reads <AppContext.BaseDirectory>/Resources/unibillInventory.json (a missing file gives no items):
//   { "items": [ { "id": "coins_1000", "title": "1000 coins", "price": "0.99", "currency": "USD", "available": true } ] }
// "price" is shown as it is (localizedPriceString); "available" may be left out (true).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public class PurchasableItem
{
    public string Id { get; internal set; }
    public string localizedTitle { get; internal set; }
    public string localizedPriceString { get; internal set; }
    public string isoCurrencySymbol { get; internal set; }
    public bool AvailableToPurchase { get; internal set; }
}

public class PurchaseEvent
{
    public PurchasableItem PurchasedItem { get; internal set; }
}

public static class Unibiller
{
    static PurchasableItem[] items = new PurchasableItem[0];

    // Host side: the ids of purchases asked for and not completed, in order.
    public static List<string> pendingPurchases = new List<string>();

    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

    public static PurchasableItem[] AllPurchasableItems { get { return items; } }

    public static void Initialise()
    {
        var list = new List<PurchasableItem>();
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "unibillInventory.json");
        if (File.Exists(path))
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (var e in doc.RootElement.GetProperty("items").EnumerateArray())
                {
                    JsonElement a;
                    list.Add(new PurchasableItem
                    {
                        Id = Str(e, "id"),
                        localizedTitle = Str(e, "title"),
                        localizedPriceString = Str(e, "price"),
                        isoCurrencySymbol = Str(e, "currency"),
                        AvailableToPurchase = !e.TryGetProperty("available", out a) || a.GetBoolean()
                    });
                }
            }
        }
        items = list.ToArray();
    }

    static string Str(JsonElement e, string key)
    {
        JsonElement v;
        return e.TryGetProperty(key, out v) ? v.GetString() : "";
    }

    // Unpaid: only recorded.
    public static void initiatePurchase(PurchasableItem item, string developerPayload)
    {
        pendingPurchases.Add(item.Id);
    }

    // Host side: the store reports the purchase of that id as done.
    public static void CompletePurchase(string id)
    {
        pendingPurchases.Remove(id);
        var item = Array.Find(items, i => i.Id == id) ?? new PurchasableItem { Id = id, AvailableToPurchase = true };
        if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent { PurchasedItem = item });
    }
}
