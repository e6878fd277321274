/*
 * Static lookup helpers that find manager components on the scene object named GameManager. They
 * cache name-to-GameObject lookups so GameObject.Find is not repeated. The class also holds two
 * shared strings for the current machine and video poker game, which stay null until assigned.
 */
using UnityEngine;
using System.Collections;
namespace Ixlaria
{
    public class PSGlobals : MonoBehaviour
    {
        public static string currentMachine = null;
        public static string currentVideoPokerGame = null;
        public static T GetManager<T>() where T : Component
        {
            T manager = null;
            T[] managers = GetManagers<T>();
            if (managers.Length > 0)
                manager = managers[0];

            return manager;
        }
        public static T GetManager<T>(string managerName) where T : Component
        {
            // GetComponent(string) matches by the component's type name. If no GameManager object
            // exists, this line throws NullReferenceException.
            Component component = GetGameObjectByName("GameManager").GetComponent(managerName);
            if(component is T)
            {
                return component as T;
            }

            Debug.Log("get the manager" + component);
            return null;
        }

        public static T[] GetManagers<T>() where T : Component
        {
            return GetManagersFromGameObject<T>(GetGameObjectByName("GameManager"));
        }

        public static T[] GetManagersFromGameObject<T>(GameObject gameObject) where T : Component
        {
            if (gameObject == null)
                return new T[0];
            return gameObject.GetComponents<T>();
        }

        private static Hashtable gameObjects = new Hashtable();

        private static GameObject GetGameObjectByName(string name)
        {
            GameObject gameObject = null;
            // Unity's != null is false for a destroyed object. So a cached object that has since
            // been destroyed, or a cached null, triggers a fresh Find and overwrites the entry.
            if (gameObjects.ContainsKey(name) && (GameObject)gameObjects[name] != null)
            {
                gameObject = (GameObject)gameObjects[name];
            }
            else
            {
                gameObject = GameObject.Find(name);
                gameObjects[name] = gameObject;
            }

            return gameObject;
        }
    }
}
