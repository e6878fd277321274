/*
 * Switches between scene objects inside one Unity scene by activating one registered PSScene and
 * deactivating the previous one; it also creates UI elements under the main canvas. Start
 * deactivates every scene in the scenes array and registers it by object name. SwitchScene runs
 * InnerLoad as a coroutine. From the second switch on it shows a loading screen that Update
 * removes after half a second, and one frame later it swaps the active scene. fadeIn and fadeOut
 * fade a full-screen image and use a DOTween sequence as a timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using Ixlaria;

public class PSSceneManager : MonoBehaviour
{
    public static PSSceneManager Instance
    {
        // On first use this finds the first PSSceneManager in the scene and caches it; it stays
        // null while none exists.
        get
        {
            // Assign the manager.
            if (instance == null)
            {
                var manager = (PSSceneManager)FindObjectOfType(typeof(PSSceneManager));
                if (manager != null)
                {
                    instance = manager;
                }
                else
                {
                    Debug.LogWarning("PSUIManager needs to be attached to a GameObject in editor mode so a Main Panel can be specified!");
                }
            }

            // Return the manager.
            return instance;
        }
    }

    public T CreateUIElement<T>(GameObject prefab) where T : Component
    {
        Debug.Log("create the scene from prefab " + prefab);
        var uiObject = CreateUIElement(prefab);
        return uiObject.GetComponent<T>();
    }

    public GameObject CreateUIElement(GameObject prefab)
    {
        var go = Instantiate(prefab);
        // The new object is parented under MainCanvas, so MainCanvas must be set, as Awake warns.
        go.transform.parent = MainCanvas.transform;

        return go;
    }
    
    
    // variables
    private PSScene _currentScene;
    /// <summary>
    /// Keyed by GameObject name; a later scene with the same name replaces the earlier entry.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, PSScene> _sceneList = new System.Collections.Generic.Dictionary<string, PSScene>();
    private bool firstSceneLoaded = false;
    private float sceneChangeTimer = 0;
    private GameObject loadingObj;
    private GameObject loading;

    // public variables
    public GameObject MainCanvas;
    public GameObject LoadingCanvas;
    public Image fadeLayer;
    public PSScene[] scenes;

    private static PSSceneManager instance; 

    void Awake()
    {
        if (MainCanvas == null)
        {
            Debug.LogWarning("Main Panel must be set!");
        }
    }

    // Use this for initialization
    void Start()
    {
        foreach (PSScene scene in scenes)
        {
            if (scene.isActiveAndEnabled == true)
                scene.gameObject.SetActive(false);
            _sceneList[scene.name] = scene;
        }
        
    }

    private void fadeInComplete()
    {
        fadeLayer.gameObject.SetActive(false);
    }

    private void fadeOutComplete()
    {
    }

    public void fadeIn(float duration)
    {
        fadeLayer.transform.localScale = PSUIManager.Instance.FullScreenDimensions;
        // The sequence only waits as long as the alpha fade and then calls the completion
        // callback, which here hides the fade layer.
        Sequence seq = DOTween.Sequence();
        fadeLayer.CrossFadeAlpha(1f, duration, true);
        seq.AppendInterval(duration);
        seq.AppendCallback(fadeInComplete);
        seq.Play();
    }

    public void fadeOut(float duration)
    {
        fadeLayer.transform.localScale = PSUIManager.Instance.FullScreenDimensions;
        // The layer is activated before its alpha fades to 0, and fadeOutComplete does nothing, so
        // the layer stays active.
        fadeLayer.gameObject.SetActive(true);
        Sequence seq = DOTween.Sequence();
        fadeLayer.CrossFadeAlpha(0f, duration, true);
        seq.AppendInterval(duration);
        seq.AppendCallback(fadeOutComplete);
        seq.Play();
    }

    // actions

    public void SwitchScene(GameObject nextScene)
    {
        StartCoroutine(InnerLoad(nextScene));
    }

    IEnumerator InnerLoad(GameObject nextScene)
    {
        // The first switch skips the loading screen; every later one loads the LoadingScreen
        // prefab from Resources under LoadingCanvas.
        if (firstSceneLoaded)
        {
            loading = (GameObject)Instantiate(Resources.Load("LoadingScreen"));
            loading.transform.SetParent(LoadingCanvas.gameObject.transform, false);

            PSLoadingUI psLoadingUI = loading.GetComponent<PSLoadingUI>();
            
            const float delayInSeconds = .5f;
            psLoadingUI.SetDisplayAmount(100, delayInSeconds);
            
            // Update counts this down each frame and destroys the loading screen when it reaches
            // 0.
            sceneChangeTimer = delayInSeconds;
        }
        else
        {
            firstSceneLoaded = true;
        }

        yield return null;

        PSScene scene;
        // Scenes not in the scenes array are registered the first time they are switched to. If
        // nextScene has no PSScene component, scene is null: the current scene is still hidden and
        // no scene is shown.
        if (!_sceneList.ContainsKey(nextScene.name))
        {
            print("nextScene " + nextScene.name);
            scene = nextScene.GetComponent<PSScene>();

            _sceneList[nextScene.name] = scene;
        }
        else
        {
            scene = _sceneList[nextScene.name];
        }
        // Switching to the scene that is already current leaves it active.
        if (_currentScene != scene && _currentScene)
        {
            Debug.Log("Set the current scene to inactive");
            _currentScene.gameObject.SetActive(false);
        }

        if (scene)
        {
            Debug.Log("Set the next scene to active " + scene.name);
                    
            _currentScene = scene;
            _currentScene.gameObject.SetActive(true);
        }

        yield return null;
    }

    void OnEnable()
    {
    }

    void OnDestroy()
    {
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Pausing or resuming zeroes the timer, so the loading screen is destroyed on the next
        // Update.
        sceneChangeTimer = 0.0f; 
    }

    void Update()
    {
        if( loading){
            sceneChangeTimer -= Time.deltaTime;
            if( sceneChangeTimer <= 0f){
                DestroyImmediate(loading);
                loading = null;
            }
        }
    }
}
