/*
 * Resolves cache and manifest locations for asset bundles and loads assets by name. Loading
 * prefers the shared static list of loaded bundles and falls back to Resources. Load scans
 * mLoadedBundles in list order and returns from the first bundle that contains the path; with no
 * match, including when the list is empty, it uses Resources.Load.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

namespace Ixlaria
{
public class PSAssetManager : MonoBehaviour {
	public PSAssetManager () {
		
	}
	protected static List<AssetBundle> mLoadedBundles = new List<AssetBundle>();
	protected static List<AssetBundle> mLoadedSceneBundles = new List<AssetBundle>();

	private static string remoteRoot;

	private static string cachePath;
	private static string _downloadedProtoDBPath;
	public static string DownloadedProtoDBPath {
			get;
			private set;
		}

	public static bool NewFilesSinceLastStartup { get; private set; }
	public static bool ErrorLoadingDLC = false;
	public static bool ErrorLoadingLKG = false;

	public void Start()
	{

	}
	
	/// <summary>
	/// Resolves to the "bundles" folder under Application.persistentDataPath; ManifestPath and
	/// NewManifestPath sit inside it.
	/// </summary>
	public static string BundleCachingPath 
	{
		get {
			
			return (Path.Combine(Application.persistentDataPath, "bundles"));
		}
	}
	
	public static string ManifestPath {
		get {
			return Path.Combine(BundleCachingPath, "manifest");
		}
	}

	public static string NewManifestPath {
		get {
			return Path.Combine(BundleCachingPath, "newManifest");
		}
	}
	
	public static string StreamingAssetsManifestURI {
		get {
			
			return ToUri(Application.streamingAssetsPath + "/Bundles/manifest");
		}
	}
	
	private static string ToUri(string path) 
	{
		if (path.Contains("://")) return path;
			
		return new Uri( path ).AbsoluteUri;
	}
	
	private	static bool DecompressIfCompressed(string filePath){
		
		try {
			return true;
		}
		catch (Exception e) {
			Debug.Log("Decompress failure: " + e.Message);
			return false;
		}
	}
	
	#region Bundle Management
	
	/// <summary>
	/// Loads only when the reference is still null and a name is given, so repeated calls keep the
	/// first loaded object.
	/// </summary>
	public static void InitPrefabReference<T>(string name, ref T variable) where T : UnityEngine.Object{
		if(variable != null){
			return;
		}
		if(string.IsNullOrEmpty(name)){
			return;
		}
		variable = Load<T>(name);
	}

	
	public static T Load<T>( string path ) where T : UnityEngine.Object
	{
		foreach (var bundle in mLoadedBundles) {
			if (bundle.Contains(path)) {
				return (bundle.LoadAsset(path, typeof(T))) as T;
			}
		}
		return Resources.Load<T>(path);
	}
	
	#endregion // Bundle Management
}
}
