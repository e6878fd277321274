/*
 * Base type for every record kept in ProtoDatabase.datas and filtered by type in PSConfig.
 */
using UnityEngine;
using Ixlaria;

namespace Ixlaria
{
public class ProtoData {
	public string data;
} 
}
