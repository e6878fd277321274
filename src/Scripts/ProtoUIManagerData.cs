/*
 * Config record holding two arrays of prefab name strings, both null until assigned.
 */
namespace Ixlaria
{
public class ProtoUIManagerData : ProtoData {
		public string[] atlasPrefabs { get; set; }
		public string[] dialogPrefabs { get; set; }
}
}
