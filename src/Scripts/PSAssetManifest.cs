/*
 * Parses a manifest of "Key: value" lines into a build time, a ProtoDB name and lists of asset and
 * scene bundles. AllFiles then yields the ProtoDB name first, followed by the asset bundles and
 * then the scene bundles, each in file order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Ixlaria
{
public class PSAssetManifest 
{
	public long BuildTime
	{
		get; private set;
	}

	public string ProtoDB
	{
		get; private set;
	}
	
	public List<string> AssetBundles
	{
		get; private set;
	}
	
	public List<string> SceneBundles
	{
		get; private set;
	}
	
	public IEnumerable<string> AllFiles 
	{
		get {
			// Yields ProtoDB even when no ProtoDB line was read, in which case it is null.
			yield return ProtoDB;
			foreach(var bundle in AssetBundles){
				yield return bundle;
			}
			foreach(var sceneBundle in SceneBundles){
				yield return sceneBundle;
			}
		}
	}

	static char[] lineSplitters = {'\n', '\r'};
	static char[] tokenSplitters = {':'};

	public PSAssetManifest ( string manifestFileText )
	{
		AssetBundles = new List<string>();
		SceneBundles = new List<string>();
		
		string[] lines = manifestFileText.Split(lineSplitters, StringSplitOptions.RemoveEmptyEntries);
		foreach (string lineText in lines)
		{
			// Read the file
			string[] tokens = lineText.Split(tokenSplitters, StringSplitOptions.RemoveEmptyEntries);
			// Only the text between the first and second colon is kept, so "Bundle: a:b" stores
			// "a". The key is not trimmed, so "Bundle :x" falls through to the warning.
			if (tokens.Length < 2) continue;

			string key = tokens[0];
			string val = tokens[1].Trim();
			if (String.IsNullOrEmpty(val)) continue;

			switch (key)
			{
			case "BuildTime": {
				long time = 0;
				// An unparsable time leaves BuildTime at 0.
				long.TryParse(val, out time);
				BuildTime = time;
				break;
			}
			case "ProtoDB": {
				ProtoDB = val;
				break;
			}
			case "Bundle":{
				AssetBundles.Add(val);
				break;
			}
			case "Scenes":{
				SceneBundles.Add(val);
				break;
			}
			default:
				Debug.LogWarning("Unhandled manifest line: '" + lineText + "'");
				break;
			}
		}
	}
}
}
