/*
 * Keeps only a stored "payer" flag: AddPurchase sets it for any item, and IsPayer reads it,
 * returning false when it is absent. The other queries return fixed false or zero values whatever
 * is passed.
 */
using UnityEngine;

public class PurchaseStats : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{

	}

    public static bool IsPayer() {
        if (PlayerPrefs.HasKey("payer"))
        {
            return PlayerPrefsX.GetBool("payer");
        }

        return false;
    }

    public static bool OwnsItem(string itemId) {
		return false;
    }

    public static int GetPurchaseCount() {
		return 0;
    }

    public static int GetPurchaseCountForItem(string itemId) {
        return 0;
        
    }

    public static bool HasPurchasedItem(string itemId) {
        return false;
	}

	public static double GetTotalPurchases() {
		return 0;
	}

	public static double GetAveragePurchase() {
		return 0;
	}

	/// <summary>
	/// The item id is not stored; only the payer flag changes.
	/// </summary>
	public static void AddPurchase(string itemId) {
		PlayerPrefsX.SetBool("payer",true);
    }

    // Update is called once per frame
    void Update () 
	{	
	}
}
