// Stand-in for the Tenjin attribution SDK (Tenjin, BaseTenjin): connections are counted and printed.
using System.Collections.Generic;
using UnityEngine;

public static class Tenjin
{
    static readonly Dictionary<string, BaseTenjin> instances = new Dictionary<string, BaseTenjin>();

    public static BaseTenjin getInstance(string apiKey)
    {
        BaseTenjin instance;
        if (!instances.TryGetValue(apiKey, out instance))
            instances[apiKey] = instance = new BaseTenjin(apiKey);
        return instance;
    }
}

public class BaseTenjin
{
    readonly string apiKey;
    int connects;

    public BaseTenjin(string key) { apiKey = key; }

    /// <summary>
    /// Connect only logs a running count per key; the real SDK reports the session to Tenjin.
    /// </summary>
    public void Connect() { Debug.Log($"[Tenjin] connect #{++connects} ({apiKey})"); }
}
