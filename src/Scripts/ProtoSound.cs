/*
 * Sound record whose int type holds a types value cast to int, as PSConfig.GetSounds stores it.
 */
namespace Ixlaria
{
public class ProtoSound : ProtoData
{
	public string soundFile { get; set;  }

	public bool loop { get; set; }

	public float volume{ get; set; }
	
	public int type { get; set; }

	public enum types
	{
		music,
		fx
	}
}
}
