/*
 * Shows the keys of two number-count lists in fixed sets of hot and cold labels, writing up to ten
 * labels for each list.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TMPro;


public class HotColdPopup : MonoBehaviour
{
    public TextMeshProUGUI[] hotLabels;
    public TextMeshProUGUI[] coldLabels;

    void Start()
    {

    }

    /// <summary>
    /// Reverses the caller's list in place, then labels the first ten entries, which are the last
    /// ten in the original order. For example, keys 3, 7, 12 show as 12, 7, 3. hotLabels needs at
    /// least as many entries as are shown, and the counts are not displayed.
    /// </summary>
    public void SetHotWithList(List<KeyValuePair<int, int>> numberList)
    {
        int i = 0;
        numberList.Reverse();
        foreach (var pair in numberList.Take(10))
        {
            hotLabels[i].text = pair.Key.ToString();
            i++;
        }
    }

    public void SetColdWithList(List<KeyValuePair<int, int>> numberList)
    {
        int i = 0;
        // The list is used in its given order, without reversing, and coldLabels needs as many
        // entries as are shown.
        foreach (var pair in numberList.Take(10))
        {
            coldLabels[i].text = pair.Key.ToString();
            i++;
        }
    }

    void Update()
    {

    }


}
