/*
 * Holds the id-to-record map; PSConfig creates it and exposes the same dictionary as its datas.
 */
using System.Collections.Generic;
using Ixlaria;

namespace Ixlaria
{
public class ProtoDatabase {
	
	public Dictionary<string, ProtoData> datas;
}
}
