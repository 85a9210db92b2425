// Stand-in for the in-app billing plugins (InAppConsoli, IAPPlugin): nothing is ever bought; requests are refused and recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InAppConsoli
{
    static InAppConsoli s_Instance;

    // Never set by this stand-in: it answers unpaid; only a test may set it.
    public bool adPurchased;

    static InAppConsoli()
    {
        Engine.ResetHooks += () => s_Instance = null;
    }

    public static InAppConsoli Instance
    {
        get { return s_Instance ?? (s_Instance = new InAppConsoli()); }
    }

    public bool isAdPurchased()
    {
        return adPurchased;
    }

    public static implicit operator bool(InAppConsoli i)
    {
        return !ReferenceEquals(i, null);
    }
}

public class IAPPlugin
{
    static IAPPlugin s_Instance;

    // Every request in order: "buy:<product id>" or "restore".
    public static readonly List<string> requests = new List<string>();

    static IAPPlugin()
    {
        Engine.ResetHooks += () =>
        {
            s_Instance = null;
            requests.Clear();
        };
    }

    public static IAPPlugin instance
    {
        get { return s_Instance ?? (s_Instance = new IAPPlugin()); }
    }

    public static void BuyProduct(string productId)
    {
        requests.Add("buy:" + productId);
        Console.WriteLine("[IAPPlugin] purchase of " + productId + " refused: billing stand-in answers unpaid");
    }

    public static void RestorePurchases()
    {
        requests.Add("restore");
        Console.WriteLine("[IAPPlugin] restore refused: billing stand-in answers unpaid");
    }
}
