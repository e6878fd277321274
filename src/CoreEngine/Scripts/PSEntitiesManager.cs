/*
 * Singleton MonoBehaviour that owns entity zones and spawns objects under its own transform. Zones
 * register through AddZone, which stores them by ZoneKey and reparents them with unit local scale
 * and zero local position. The static CreateGameObject and CreateEntity forward to Instance, so
 * the manager's Awake must have run before they are called.
 */
using System.Collections.Generic;
using UnityEngine;

public class PSEntitiesManager : MonoBehaviour {
	public static PSEntitiesManager Instance;
	private Dictionary<string, Ixlaria.PSEntityZone> _zoneDictionary;
	void Awake ( )
	{
		// A second manager only logs an error. It still builds its own dictionary and subscribes,
		// while Instance keeps the first manager.
		if ( Instance == null )
		{
			Instance = this;
		}
		else
		{
			Debug.LogError( "More than one instance of entities manager detected!" );
		}
		_zoneDictionary = new Dictionary<string, Ixlaria.PSEntityZone>();

        Ixlaria.PSEngineNotifications.GameDidLoad += AddObstructionForAllEntities;
	}
	void OnDestroy ( )
	{
		Ixlaria.PSEngineNotifications.GameDidLoad -= AddObstructionForAllEntities;
	}
	public void AddZone(Ixlaria.PSEntityZone newZone) {

		// Dictionary.Add throws on a duplicate ZoneKey or a null key, and it does so before any
		// reparenting happens.
		_zoneDictionary.Add(newZone.ZoneKey, newZone);
		newZone.transform.parent = transform;
		newZone.transform.localScale = Vector3.one;
		newZone.transform.localPosition = Vector3.zero;
	}

	private GameObject _CreateGameObject(Vector3 gameCoord)
    { 
        // The initializer assigns parent before localPosition, so gameCoord is taken relative to
        // the manager's transform.
        return new GameObject() { transform = { parent = transform, localPosition = gameCoord } }; 
    }
    private GameObject _CreateEntity(GameObject prefab, Vector3 position, float scale = 1f)
    {
        GameObject go = Instantiate(prefab);
        go.transform.parent = transform;
        // Assigning parent keeps the world transform, so the factor scales the resulting local
        // scale. For example, a local scale of (2,2,2) with scale 0.5 becomes (1,1,1).
        go.transform.localScale *= scale;
        go.transform.position = position;

        return go;
    }
    public void AddObstructionForAllEntities()
    {
    }
    public static GameObject CreateGameObject(Vector3 gameCoord) {
        Debug.Log("gameCoord" + gameCoord);
	    return Instance._CreateGameObject(gameCoord); 
	}
    public static GameObject CreateEntity(GameObject prefab, Vector3 position, float scale = 1f) { return Instance._CreateEntity(prefab, position, scale); }
}
