/*
 * Singleton that builds the game's configuration in memory. Awake sets instance and fills a
 * ProtoDatabase with two inventory items, plus a static table of level rows keyed by integer.
 * Every static lookup goes through instance or levelData, so Awake must have run first.
 * GetDataByType filters the shared datas dictionary by type and caches the result per type, while
 * the level lookups walk the table rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Ixlaria
{
public class PSConfig : MonoBehaviour
{

    #region Static Members and Methods
    static public PSConfig instance = null;
    #endregion

    #region Members and Methods

   	public ProtoDatabase protoDB {
		get {
			return _protoDB;
		}
	}
	
	public Dictionary<string, ProtoData> datas{
		get {
			return _datas;
		}
	}

	private ProtoDatabase _protoDB;
	private Dictionary<string, ProtoData> _datas;

	/// <summary>
	/// Holds one Dictionary&lt;string, T&gt; per requested type, filled on the first request.
	/// </summary>
	private Dictionary<System.Type, System.Collections.IDictionary> _cachedSearches;

	private static Dictionary<int, ProtoLevel> levelData;

	public void Awake()
	{
		Debug.Log("PSConfig Awake");
		instance = this;
		Load();
	}


	void Load(){
	
		_protoDB = new ProtoDatabase();
		_protoDB.datas = new Dictionary<string, ProtoData>();
		_datas = protoDB.datas;
		
		levelData = new Dictionary<int, ProtoLevel>();
			
			// Keys run from 0 to 10 with no 5, and keys 0 to 2 all carry level 1, so lookups by
			// key and by level differ; for example, key 4 holds level 3.
			levelData.Add(0, new ProtoLevel{level=1, xpRequirement=0, unlockType=1, betLevelUnlock=0});
			levelData.Add(1, new ProtoLevel{level=1, xpRequirement=0, unlockType=1, betLevelUnlock=1});
			levelData.Add(2, new ProtoLevel{level=1, xpRequirement=0, unlockType=1, betLevelUnlock=2});
			levelData.Add(3, new ProtoLevel{level=2, xpRequirement=20, unlockType=1, betLevelUnlock=3});
			levelData.Add(4, new ProtoLevel{level=3, xpRequirement=40, unlockType=2, xpMultiple=2});
			levelData.Add(6, new ProtoLevel{level=4, xpRequirement=80, unlockType=3, reward=100});
			levelData.Add(7, new ProtoLevel{level=5, xpRequirement=160, unlockType=1, betLevelUnlock=4});
			levelData.Add(8, new ProtoLevel{level=6, xpRequirement=200, unlockType=1, betLevelUnlock=5});
			levelData.Add(9, new ProtoLevel{level=7, xpRequirement=320, unlockType=1});
			levelData.Add(10, new ProtoLevel{level=8, xpRequirement=400, unlockType=4});
			
			//proto inventory items
			instance.datas.Add("coin", new ProtoInventoryItem{icon="Images/Lobby/coin-icon"});
			instance.datas.Add("xp", new ProtoInventoryItem{icon="diamond"});
			
			_cachedSearches = new Dictionary<System.Type, System.Collections.IDictionary>();
			
		}
	
    #region IMonobehaviour Methods

    // Initialization
	private void Start()
	{
	}

    public static string GetSetting(string name){
        return "test";
    }


	/// <summary>
	/// The first call for a type scans datas and caches the matches. Later calls return the cached
	/// dictionary, so entries added to datas afterwards are not seen for that type.
	/// </summary>
	public static Dictionary<string, T> GetDataByType<T>() where T:class
	{
			IDictionary dictionary = null;
			if(!instance._cachedSearches.TryGetValue(typeof(T), out dictionary))
			{	
				dictionary = new Dictionary<string, T>();
				foreach(string id in instance.datas.Keys)
				{
					ProtoData protoData = instance.datas[id];
					if(protoData is T)
					{
						T protoDataAsT = protoData as T; 
						dictionary.Add(id, protoDataAsT);
					}
				}
				instance._cachedSearches.Add(typeof(T), dictionary);
			}
			
			return dictionary as Dictionary<string, T>;
		}

		/// <summary>
		/// Returns null when the id is missing or its data isn't a T.
		/// </summary>
		public static T GetDataByTypeAndId<T>(string id) where T:class
		{
			ProtoData data = null;
			instance.datas.TryGetValue(id, out data);
			if(data != null && data is T)
			{
				return data as T;
			}
			return null;
		}

		#region Level Logic 
		/// <summary>
		/// Looks up by table key, not by ProtoLevel.level: 4 gives 40 (the level-3 row), and a
		/// missing key such as 5 or 11 gives 99999.
		/// </summary>
		public static long GetXPForLevel(int level)
		{
			
			
			if(levelData.ContainsKey(level)){
				ProtoLevel protoLevel = levelData[level];
				return protoLevel.xpRequirement;
			}
				
			
			
			return 99999;
		}

		/// <summary>
		/// Walks the rows in enumeration order, keeping the last one whose level is at or below the
		/// argument and stopping at the first one above it. Level 1 returns the key-2 row, and 0
		/// returns null.
		/// </summary>
		public static ProtoLevel GetProtoLevelForLevel(long level){
			var levelValues = levelData.Values;
			
			ProtoLevel prevLevel = null;
			
			foreach(ProtoLevel protoLevel in levelValues){
				
				if(protoLevel.level <= level){
					prevLevel = protoLevel;
				}
				else {
					break;
				}
			}
			
			return prevLevel;
		}
		
		/// <summary>
		/// Same walk on xpRequirement: 100 xp stops after the 80 row and returns level 4, xp of 400
		/// or more gives level 8, and negative xp gives null.
		/// </summary>
		public static ProtoLevel GetProtoLevelForXp(long xp){
			var levelValues = levelData.Values;
			
			ProtoLevel prevLevel = null;
			
			foreach(ProtoLevel protoLevel in levelValues){
				
				if(protoLevel.xpRequirement <= xp){
					prevLevel = protoLevel;
				}
				else {
					break;
				}
			}
			
			return prevLevel;
		}
		
		#endregion
		


    #endregion

    #region Protocol Buffer Data Handling
/// <summary>
/// Builds a new dictionary on every call, with type holding the ProtoSound.types value cast to int.
/// </summary>
public static Dictionary<string, ProtoSound> GetSounds(){
		
		Dictionary<string, ProtoSound> sounds = new Dictionary<string, ProtoSound>();
		sounds.Add("sndForest", new ProtoSound{soundFile="amb_loops_forest.wav", loop=true, type=(int)ProtoSound.types.music, volume=1.0f});
		sounds.Add("sndTap", new ProtoSound{soundFile="menu_tap_generic.wav", loop=false, type=(int)ProtoSound.types.fx, volume=1.0f});
		return sounds;
	}

	/// <summary>
	/// Returns the live values view of levelData.
	/// </summary>
	public static IEnumerable<ProtoLevel> GetLevels(){
		
		return levelData.Values;
	}

    #endregion

	private void Update()
	{
	}

    #endregion
    }
}
