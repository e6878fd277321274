/*
 * Plays particle effects from prefabs and recycles their instances. Play takes an instance from a
 * per-prefab pool or instantiates one, attaches it to a target transform and pulls it along the
 * camera ray. It then starts the instance's ParticleSystem and records the instance in _effects
 * with its prefab. The PruneEffects coroutine, started in Start, walks the recorded effects one
 * per frame. It returns instances whose ParticleSystem has stopped to their prefab's pool under
 * ParticlePool, destroys tracked objects with no ParticleSystem and forgets destroyed ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PSParticleEffectManager : MonoBehaviour {
    
    public Transform ParticlePool;
    public GameObject[] ParticlePrefabs;

    public float DepthOffset = -64f;

    /// <summary>
    /// Built in Start from ParticlePrefabs, keyed by object name; two prefabs with the same name
    /// make Dictionary.Add throw.
    /// </summary>
    private Dictionary<string, GameObject> _particlesDictionary = new Dictionary<string, GameObject>();
    /// <summary>
    /// Maps each live instance to the prefab it came from, so the pruner knows which pool to return
    /// it to.
    /// </summary>
    private Dictionary<GameObject, GameObject> _effects = new Dictionary<GameObject, GameObject>();
    private Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>();
    
    public GameObject Play(Transform t, string prefabName, Vector3 offset = default(Vector3)) {
        if (prefabName == null || !_particlesDictionary.ContainsKey(prefabName))
        {
            return null;
        }
               
        GameObject go = _particlesDictionary[prefabName];
       
        if (go != null) {            
            return Play(t, go, offset);
        }

        return null;
    }

    public GameObject Play(Transform t, GameObject prefab, Vector3 offset = default(Vector3)) {
        if (prefab == null) {
            return null;
        }

        if (t == null) {
            return null;
        }

        GameObject effectObj = null;

        // Pools are used last in, first out. Pooled instances are only reparented, not
        // deactivated, so they are reused in whatever state they were left.
        if (_pools.ContainsKey(prefab) && _pools[prefab].Count > 0) {
            effectObj = _pools[prefab][_pools[prefab].Count - 1];
            _pools[prefab].RemoveAt(_pools[prefab].Count - 1);
        }
        if (effectObj == null) {
            effectObj = Instantiate(prefab);
        }

        effectObj.transform.parent = t;
        effectObj.transform.localPosition = offset;
		effectObj.transform.localScale = Vector3.one;

        Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        Vector3 worldPosition = effectObj.transform.position;
        Vector3 pos = cam.WorldToScreenPoint(worldPosition);
        Ray ray = cam.ScreenPointToRay(pos);

        // The ray runs from the camera through the effect, so the default DepthOffset of -64 moves
        // the effect 64 units toward the camera along that line while keeping its screen position.
        // This step needs an object named "Main Camera" with a Camera component.
        effectObj.transform.position = worldPosition + ray.direction * DepthOffset;
        
        
        ParticleSystem particleSystem = effectObj.GetComponent<ParticleSystem>();
        
        if (particleSystem != null) {
            particleSystem.Play();
        }
        

        _effects[effectObj] = prefab;
        return effectObj;
    }

    public void Stop(GameObject go) {
        ParticleSystem particleSystem = go.GetComponent<ParticleSystem>();
        
        if (particleSystem != null) {
            // Stopping is enough for recycling: once isPlaying is false, the pruner returns the
            // instance to its pool.
            particleSystem.Clear();
            particleSystem.Stop();
        }
    }
    
    void Start () {
        foreach (GameObject go in ParticlePrefabs)
        {
            
            _particlesDictionary.Add(go.name, go);
            
        }
        
        this.StartCoroutine("PruneEffects");
    }

    IEnumerator PruneEffects()
    {
        while (true)
        {
            // create lists to hold the objects we want to remove and add back to the pole
            List<GameObject> effectsToSave = new List<GameObject>();
            List<GameObject> effectsToRemove = new List<GameObject>();
            // Keys are copied before the first yield, so effects played during this pass wait for
            // the next one.
            List<GameObject> effectsKeys = new List<GameObject>(_effects.Keys);

            yield return null;

            foreach (GameObject go in effectsKeys)
            {
                if (go == null)
                {
                    _effects.Remove(go);
                }
                else
                {
                    ParticleSystem particleSystem = go.GetComponent<ParticleSystem>();
                    if (particleSystem != null)
                    {
                        if (!particleSystem.isPlaying)
                        {
                            effectsToSave.Add(go);
                        }
                    }
                    else
                    {
                        effectsToRemove.Add(go);
                    }
                }

                // Yielding after each object spreads the work over frames, one object per frame.
                yield return null;
            }

            foreach (GameObject go in effectsToRemove)
            {
                Destroy(go);
                _effects.Remove(go);

                yield return null;
            }

            foreach (GameObject go in effectsToSave)
            {
                // return the items to the pool
                GameObject prefab = _effects[go];
                _effects.Remove(go);

                if (!_pools.ContainsKey(prefab))
                {
                    _pools[prefab] = new List<GameObject>();
                }
                _pools[prefab].Add(go);

                go.transform.parent = ParticlePool;

                yield return null;
            }
        }
    }
}
