/*
 * Plays named sound events through a fixed pool of 16 AudioSources created on one new GameObject.
 * Start builds the pool, loads the event-to-sound map from PSConfig and subscribes to the engine
 * Sound notification. Each event id is looked up in that map and handed to PlaySoundFile, which
 * picks the first idle source. When the game finishes loading, the ambient event plays and the
 * pool object is moved under the main camera at zero offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using Ixlaria;
using Object = UnityEngine.Object;

public class PSSoundManager : MonoBehaviour
{
    public static PSSoundManager instance;

    public const int numberOfAudioSources = 16;
    private AudioSource[] audioSources = new AudioSource[numberOfAudioSources];
    
    private Dictionary<string,ProtoSound> eventSoundMap;

    public string ambientSoundEventId = null;
    public string musicSoundEventId = null;
	
	public static Camera mainCamera;

    public bool muteMusic = false;
    public bool muteFx = false;

    /// <summary>
    /// Only the first instance becomes the static instance. Later ones stay alive but cannot be
    /// reached through it.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        // create gameObject to store sources
        var soundManagerGameObject = new GameObject("SoundManager");

        //	create audio bank
        for (int i = 0; i < numberOfAudioSources; i++)
        {
            audioSources[i] = soundManagerGameObject.AddComponent<AudioSource>();
        }

        eventSoundMap = PSConfig.GetSounds();

        PSEngineNotifications.Sound += OnSoundEvent;
        
        PSEngineNotifications.GameDidLoad += delegate
        {
            Debug.Log("GameDidStart");

            if (this.ambientSoundEventId != null)
                PlaySoundEvent(this.ambientSoundEventId);

            Debug.Log("Sound Camera" + Camera.main.transform);

            soundManagerGameObject.transform.parent = Camera.main.transform;
            soundManagerGameObject.transform.localPosition = Vector3.zero;
        };
    }

    private void OnDestroy()
    {
        PSEngineNotifications.Sound -= OnSoundEvent;  
    }

    private void OnSoundEvent(string soundEventId)
    {
        PlaySoundEvent(soundEventId, false);
    }

         
    public void PlaySoundFile(string soundfile, bool loop, float volume, int type)
    {
        // The mute flags filter by the sound's type, so a muted category returns before its clip
        // is loaded.
        if (muteMusic && type == (int)ProtoSound.types.music) return;
        if (muteFx && type == (int)ProtoSound.types.fx) return;

        var clip = PSAssetManager.Load<AudioClip>("Sounds/" + soundfile);

         // If all 16 sources are playing, the sound is dropped without notice. Looping sources
         // stay busy and keep counting against the pool.
         for (int i = 0; i < numberOfAudioSources; i++)
           {
            if (audioSources[i].isPlaying == false)
            {
                audioSources[i].loop = loop;
                audioSources[i].clip = clip;
                audioSources[i].volume = volume;
                audioSources[i].Play();
                break;
                }
           }
    }

    public void PlaySoundEvent(string soundEventId, bool useLogMessage = true)
    {
        ProtoSound engSound;
        
        // TryGetValue leaves engSound null for an unknown id, which leads to the warning instead
        // of playback.
        eventSoundMap.TryGetValue(soundEventId, out engSound);

        if (engSound != null)
        {
            PlaySoundFile(engSound.soundFile, engSound.loop, engSound.volume, engSound.type);
        }
        else
        {
            Debug.LogWarning("missing sound event: " + soundEventId);
        }
    }
}
