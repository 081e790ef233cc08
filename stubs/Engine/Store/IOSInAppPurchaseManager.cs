// Stand-in for the iOS StoreKit in-app purchase plugin: the store loads, but no purchase is ever paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CEvent
{
    public string name;
    public object data;

    public CEvent(string name, object data)
    {
        this.name = name;
        this.data = data;
    }
}

public class IOSStoreKitResponse
{
    public string productIdentifier;
    public string receipt;
}

public class IOSInAppPurchaseManager
{
    static IOSInAppPurchaseManager _instance;
    public static IOSInAppPurchaseManager instance { get { return _instance ?? (_instance = new IOSInAppPurchaseManager()); } }

    readonly List<string> products = new List<string>();
    readonly List<(string name, Delegate handler)> listeners = new List<(string, Delegate)>();

    public void addProductId(string productId) { products.Add(productId); Debug.Log("Store: product id '" + productId + "'"); }

    public void addEventListener(string name, Action handler) { listeners.Add((name, handler)); }
    public void addEventListener(string name, Action<CEvent> handler) { listeners.Add((name, handler)); }
    public void removeEventListener(string name, Action handler) { listeners.Remove((name, handler)); }

    public void loadStore()
    {
        Debug.Log("Store: loading " + products.Count + " products");
        Dispatch("store_kit_initialized", null);
    }

    public void buyProduct(string productId)
    {
        Debug.Log("Store: buy " + productId);
        Dispatch("transaction_failed", "payment not made: " + productId);
    }

    public void restorePurchases()
    {
        Debug.Log("Store: restore purchases");
        Dispatch("restore_transaction_failed", "no purchases to restore");
    }

    void Dispatch(string name, object data)
    {
        Host.Post(() =>
        {
            Debug.Log("Store: " + name + (data == null ? "" : " (" + data + ")"));
            var e = new CEvent(name, data);
            foreach (var (n, h) in listeners.ToArray())
            {
                if (n != name) continue;
                if (h is Action a) a();
                else ((Action<CEvent>)h)(e);
            }
        });
    }
}
