// Stand-in for the Unibill in-app billing plug-in. Billing is not rebuilt here: the products come
// from the inventory file shipped with the game code (src/Resources/unibillInventory.json, embedded
// as "unibillInventory.json"), no store is ever reached and no purchase is ever paid. Initialise
// answers ready, every purchase fails and a restore succeeds with nothing new, each on a later
// frame. Purchases are counted in memory only; the one way to record one is the test hook
// CompletePurchaseForTest, which only a test's own call may use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>How initialisation ended; here it always succeeds.</summary>
public enum UnibillState { SUCCESS, CRITICAL_ERROR }

public enum PurchaseType { Consumable, NonConsumable }

/// <summary>One product of the inventory.</summary>
public class PurchasableItem
{
    internal PurchasableItem(string id, string displayName, PurchaseType purchaseType)
    {
        Id = id;
        name = displayName;
        PurchaseType = purchaseType;
    }

    /// <summary>The store product id, e.g. "com.ducc.slot3_unlock".</summary>
    public string Id { get; private set; }

    /// <summary>The display name.</summary>
    public string name { get; private set; }

    public PurchaseType PurchaseType { get; private set; }
}

public static class Unibiller
{
    const string InventoryResource = "unibillInventory.json";

    // All static state starts empty (null) and is built on first need, so a new play session,
    // which puts every static field back to its starting value, also starts billing afresh.
    static PurchasableItem[] items;
    static Dictionary<string, int> purchaseCounts;
    static Runner runner;

    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchasableItem> onPurchaseComplete;
#pragma warning disable 0067 // Nobody cancels here, but callers subscribe to it.
    public static event Action<PurchasableItem> onPurchaseCancelled;
#pragma warning restore 0067
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<bool> onTransactionsRestored;

    /// <summary>Reads the inventory and raises onBillerReady(SUCCESS) on a later frame.</summary>
    public static void Initialise()
    {
        LoadInventory();
        Later(delegate
        {
            Action<UnibillState> handler = onBillerReady;
            if (handler != null) handler(UnibillState.SUCCESS);
        });
    }

    /// <summary>
    /// Nothing is ever paid here: onPurchaseFailed is raised for the item on a later frame. An id
    /// that is not in the inventory is logged as an error and raises nothing.
    /// </summary>
    public static void initiatePurchase(string id)
    {
        PurchasableItem item = Find(id);
        if (item == null)
        {
            Debug.LogError("Unibill: unknown product id: " + id);
            return;
        }
        Debug.Log("Unibill: no store here, purchase of " + id + " fails");
        Later(delegate
        {
            Action<PurchasableItem> handler = onPurchaseFailed;
            if (handler != null) handler(item);
        });
    }

    /// <summary>Raises onTransactionsRestored(true) on a later frame; the counts are left as they are.</summary>
    public static void restoreTransactions()
    {
        Later(delegate
        {
            Action<bool> handler = onTransactionsRestored;
            if (handler != null) handler(true);
        });
    }

    /// <summary>How many times the item has been bought; 0 for an id not in the inventory.</summary>
    public static int GetPurchaseCount(string id)
    {
        int count;
        if (id == null || purchaseCounts == null || !purchaseCounts.TryGetValue(id, out count)) return 0;
        return count;
    }

    public static int GetPurchaseCount(PurchasableItem item)
    {
        return item == null ? 0 : GetPurchaseCount(item.Id);
    }

    /// <summary>Forgets every recorded purchase.</summary>
    public static void clearTransactions()
    {
        purchaseCounts = null;
    }

    /// <summary>No store is reached, so there are no errors to report.</summary>
    public static string[] Errors
    {
        get { return new string[0]; }
    }

    /// <summary>Every product of the inventory, in the file's order.</summary>
    public static PurchasableItem[] AllPurchasableItems
    {
        get
        {
            LoadInventory();
            return (PurchasableItem[])items.Clone();
        }
    }

    /// <summary>
    /// Test hook, for a test's own call only: no start, setting or scene may call it. Records one
    /// purchase of the item and raises onPurchaseComplete(item) at once, as a store that was paid
    /// would. Throws ArgumentException for an id not in the inventory.
    /// </summary>
    public static void CompletePurchaseForTest(string id)
    {
        PurchasableItem item = Find(id);
        if (item == null) throw new ArgumentException("not in the Unibill inventory: " + id, "id");
        if (purchaseCounts == null) purchaseCounts = new Dictionary<string, int>();
        purchaseCounts[item.Id] = GetPurchaseCount(item.Id) + 1;
        Action<PurchasableItem> handler = onPurchaseComplete;
        if (handler != null) handler(item);
    }

    static PurchasableItem Find(string id)
    {
        LoadInventory();
        foreach (PurchasableItem item in items)
            if (item.Id == id) return item;
        return null;
    }

    static void LoadInventory()
    {
        if (items != null) return;
        List<PurchasableItem> found = new List<PurchasableItem>();
        using (Stream stream = typeof(Unibiller).Assembly.GetManifestResourceStream(InventoryResource))
        using (JsonDocument doc = JsonDocument.Parse(stream))
        {
            foreach (JsonElement e in doc.RootElement.EnumerateArray())
                found.Add(new PurchasableItem(e.GetProperty("id").GetString(), e.GetProperty("name").GetString(),
                    (PurchaseType)Enum.Parse(typeof(PurchaseType), e.GetProperty("purchaseType").GetString())));
        }
        items = found.ToArray();
    }

    /// <summary>Runs the callback on a later frame, from a coroutine on the hidden runner object.</summary>
    static void Later(Action callback)
    {
        if (runner == null || !runner.gameObject.activeInHierarchy)
            runner = new GameObject("Unibill (billing stand-in)").AddComponent<Runner>();
        runner.StartCoroutine(NextFrame(callback));
    }

    static IEnumerator NextFrame(Action callback)
    {
        yield return null;
        callback();
    }

    /// <summary>Carries the coroutines; it has no behaviour of its own.</summary>
    sealed class Runner : MonoBehaviour { }
}
