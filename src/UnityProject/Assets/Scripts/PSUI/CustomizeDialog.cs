/*
 * Keeps the video poker customisation controls and their PlayerPrefs values in step. Start reads
 * each saved setting into its control or, when a key is missing, saves the control's current state
 * as the default. The On... handlers save each later change as it happens and call
 * PlayerPrefs.Save. The background colour handler also repaints the main camera straight away.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CustomizeDialog : MonoBehaviour
{
    public ToggleGroup cardBackGroup;
    public ToggleGroup backgroundColorGroup;
    public Slider dealSpeedSetting;
    public Toggle doubleUpGameSetting;
    public TextMeshProUGUI dealSpeedValueLabel;

    private void Start()
    {
        if (PlayerPrefs.HasKey("video_poker_card_back"))
        {
            string showedBackName = PlayerPrefs.GetString("video_poker_card_back");

            // Card backs are matched by the toggle's GameObject name, and that name is also the
            // stored value.
            var toggles = cardBackGroup.GetComponentsInChildren<Toggle>();
            foreach (Toggle t in toggles)
            {
                Debug.Log("Check Toggle " + t.name + " " + showedBackName);
                if (t.name == showedBackName)
                {
                    t.isOn = true;
                }
            }
        }
        else
        {
            Debug.LogWarning("video_poker_card_back not set properly");
            var toggles = cardBackGroup.GetComponentsInChildren<Toggle>();
            foreach (Toggle t in toggles)
            {
                // With no saved value, the name of the toggle that is already on becomes the saved
                // card back. If several are on, the last one in child order wins.
                if (t.isOn)
                {
                    string name = t.name;
                    PlayerPrefs.SetString("video_poker_card_back", name);
                }
            }
        }

        if (PlayerPrefs.HasKey("video_poker_background_color"))
        {
            Color savedColor = PlayerPrefsX.GetColor("video_poker_background_color");
            var toggles = backgroundColorGroup.GetComponentsInChildren<Toggle>();
            foreach (Toggle t in toggles)
            {
                // A colour toggle's value is the colour of the first Image found under it, and it
                // must match the saved colour exactly to be turned on.
                var image = t.GetComponentsInChildren<Image>()[0];
                var color = image.color;
                Debug.Log("Check Toggle " + color + " " + savedColor);
                if (color == savedColor)
                {
                    t.isOn = true;
                }
            }
        }
        else
        {
            Debug.LogWarning("video_poker_background_color not set properly");
            var toggles = backgroundColorGroup.GetComponentsInChildren<Toggle>();
            foreach (Toggle t in toggles)
            {
                if (t.isOn)
                {
                    var image = t.GetComponentsInChildren<Image>()[0];
                    var color = image.color;
                    PlayerPrefsX.SetColor("video_poker_background_color", color);
                }
            }
        }

        if (PlayerPrefs.HasKey("video_poker_deal_speed"))
        {
            dealSpeedSetting.value = PlayerPrefs.GetInt("video_poker_deal_speed");
        }
        else
        {
            // The default speed is 2, which setDealSpeedValueText shows as "Medium".
            dealSpeedSetting.value = 2;
            PlayerPrefs.SetInt("video_poker_deal_speed", 2);
        }

        setDealSpeedValueText((int)dealSpeedSetting.value);

        if (PlayerPrefs.HasKey("video_poker_double_up_game_on"))
        {
            doubleUpGameSetting.isOn = PlayerPrefsX.GetBool("video_poker_double_up_game_on");
        }
        else
        {
            doubleUpGameSetting.isOn = true;
            PlayerPrefsX.SetBool("video_poker_double_up_game_on", true);
        }
    }

    /// <summary>
    /// Maps a slider step from 0 to 4 to its label, from "Slowest" to "Instant". Values outside
    /// that range leave the label unchanged and log a warning.
    /// </summary>
    public void setDealSpeedValueText(int value)
    {
        if (dealSpeedValueLabel == null)
            return;

        switch (value)
        {
            case 0:
                dealSpeedValueLabel.text = "Slowest";
                break;
            case 1:
                dealSpeedValueLabel.text = "Slow";
                break;
            case 2:
                dealSpeedValueLabel.text = "Medium";
                break;
            case 3:
                dealSpeedValueLabel.text = "Fast";
                break;
            case 4:
                dealSpeedValueLabel.text = "Instant";
                break;
            default:
                Debug.LogWarning("should not be here");
                break;
        }

        Debug.Log("setDealSpeedValueText " + value);
    }

    /// <summary>
    /// Stores whichever toggle fired without checking isOn, unlike OnBackgroundColorSelect.
    /// </summary>
    public void OnCardBackSelect(Toggle selectedBack)
    {
        Debug.Log("OnCardBackSelect " + selectedBack.name);
        string name = selectedBack.name;
        PlayerPrefs.SetString("video_poker_card_back", name);
        PlayerPrefs.Save();
    }

    public void OnBackgroundColorSelect(Toggle selectedColorToggle)
    {
        // A toggle group also fires this handler for the toggle being switched off, so only the
        // newly selected toggle is saved.
        if (selectedColorToggle.isOn)
        {
            var images = selectedColorToggle.GetComponentsInChildren<Image>();
            var image = images[0];
            var selectedColor = image.color;
            Debug.Log("OnBackgroundColorSelect " + selectedColorToggle.name + " " + selectedColor);
            PlayerPrefsX.SetColor("video_poker_background_color", selectedColor);
            PlayerPrefs.Save();

            // Needs a GameObject named "Main Camera" with a Camera component.
            Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
            cam.backgroundColor = selectedColor;
        }
    }

    public void OnDealSpeedSelect()
    {
        // The float slider value is truncated to an int; for example, 2.0 is stored as 2.
        PlayerPrefs.SetInt("video_poker_deal_speed", (int)dealSpeedSetting.value);
        setDealSpeedValueText((int)dealSpeedSetting.value);
        PlayerPrefs.Save();
    }

    public void OnDoubleUpGameSetting()
    {
        PlayerPrefsX.SetBool("video_poker_double_up_game_on", doubleUpGameSetting.isOn);
        PlayerPrefs.Save();
    }

    private void Update()
    {

    }
}
