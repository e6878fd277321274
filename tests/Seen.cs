using Ixlaria;
using TMPro;
using UnityEngine;

/// <summary>What a player sees or owns, read the same way by every test.</summary>
public static class Seen
{
    public static PSInventory Currency()
    {
        return PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
    }

    public static long Coins()
    {
        return Currency().GetCount("coin");
    }

    public static PSGameState CurrentState()
    {
        return PSGlobals.GetManager<PSGameStateManager>().CurrentState();
    }

    /// <summary>
    /// GameObject.Find returns null for a missing or inactive object, so this throws rather than
    /// returning an empty string.
    /// </summary>
    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<TMP_Text>().text;
    }
}
