/*
 * Boot-scene component that draws a loading texture, loads the "Main" scene and destroys itself.
 * In debug builds it also overlays, in the bottom fifth of the screen, a rolling log kept by
 * AppendMessage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.MiniJSON;
using System.Collections;
using System.Collections.Generic;
using Ixlaria;

namespace Ixlaria
{
public class PSBoot : MonoBehaviour
{
  	public string[] SceneNames;
	public GUIStyle style;
	public Texture2D LoadingScreen;
	
    #region Unity Monobehaviour 

	List<string> messageQueue = new List<string>();
	GUIContent combinedMessage = new GUIContent();

	/// <summary>
	/// Drops the oldest messages until the joined text fits in a fifth of the screen height, e.g.
	/// 200 pixels on a 1000-pixel screen; a single message stays even if it is taller.
	/// </summary>
	void AppendMessage(string message)
	{
		messageQueue.Add(message);
		do
		{
			combinedMessage.text = string.Join("\n", messageQueue.ToArray());
			if (messageQueue.Count <= 1) break;
			if (style.CalcHeight(combinedMessage, Screen.width) <= Screen.height / 5) break;
			messageQueue.RemoveAt(0);
		}while(true);
	}
	
	
	
	IEnumerator Start()
	{
		Debug.Log ("Loading Bundles");
		Debug.Log ("Load new level");
		
		// LoadScene takes effect on the next frame, so this object is destroyed before Main
		// appears.
		SceneManager.LoadScene("Main");
		
		Destroy( gameObject );
		return null;
	}

	void OnGUI()
	{
		
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),LoadingScreen, ScaleMode.ScaleToFit);
		if (Debug.isDebugBuild && messageQueue.Count > 0)
		{
			GUI.Label(
				new Rect(0, Screen.height - Screen.height / 5, Screen.width, Screen.height / 5),
				combinedMessage, style);
		}
	}
    #endregion // Unity Monobehaviour
}
}
