/*
 * One row of PSConfig's level table. GetProtoLevelForLevel compares level, GetProtoLevelForXp
 * compares xpRequirement, and rows leave unset fields at 0.
 */
using UnityEngine;
using Ixlaria;

namespace Ixlaria
{
public class ProtoLevel : ProtoData {
		public long level { get; set; }
		public long xpRequirement { get; set; }
		public long reward { get; set; }
		public long unlockType { get; set; }
		public long xpMultiple { get; set; }
		public long marketItemLevelReveal { get; set; }
		public long betLevelUnlock { get; set; }
}
}
