/*
 * Config record for an inventory item that implements IProtoItem and IProtoMarketItem. PSConfig
 * creates the "coin" and "xp" items setting only icon, so every other property keeps its default
 * of null, 0 or false.
 */
using System.Collections.Generic;
namespace Ixlaria
{
public class ProtoInventoryItem : ProtoData, IProtoItem, IProtoMarketItem {
	
	//Add this variable to all Proto Items
	public string marketIcon{ get; set;}
	
	public KeyValuePair<string, int>[] purchaseCosts { get; set; }

	public int levelUnlock {get; set; }
	
	public bool showInSpecial { get; set; }
	
	public bool showInMarket { get; set; }
	
	public int marketPriority { get; set; }
	
	public int maxInstances { get; set; }
	
	public string icon { get; set; }
		
	public bool showInInventory { get; set; }
		
	public string rarity { get; set; }		
	
	public string source1 { get; set; }		
	
	public string source2 { get; set; }		
	
	public string source3 { get; set; }
		
	public int creationTimeSeconds { get; set; }
	
	public int creationAccelerationCashCost { get; set; }
	
	public int sellPrice { get; set; }
	
	public int hardCashPrice { get; set; }
	
	public string craftingLoot { get; set; }

	public int vaultLimitBase { get; set; }

	public int vaultLimitMultiplier { get; set; }

}
}
