using UnityEngine;
using TMPro;

/// <summary>
/// Holds the title and summary labels. isClosing is public state with no logic here.
/// </summary>
public class VideoAwardDialog : MonoBehaviour
{
	public TextMeshProUGUI titleLabel;
	public TextMeshProUGUI summaryLabel;
	public bool isClosing = false;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
