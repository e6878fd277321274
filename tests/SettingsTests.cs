using System.IO;
using Ixlaria;
using Unity.Cloud.BugReporting.Plugin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J17 settings and customize, J18 rating prompt and support, J19 bug report, played through the host's scene.
public class SettingsTests
{
    const string RatePage = "https://play.google.com/store/apps/details?id=com.welsafen.keno4card";

    static long Coins()
    {
        return PSGlobals.GetManager<PSPlayer>().GetInventory("currency").GetCount("coin");
    }

    static float Volume(string name)
    {
        PSGameSoundControl.instance.masterMixer.GetFloat(name, out float value);
        return value;
    }

    static bool IsOn(string toggle)
    {
        return GameObject.Find(toggle).GetComponent<Toggle>().isOn;
    }

    [Fact]
    public void SettingsShowThePrefsSwitchMusicAndSoundAndOpenTheRatingPage()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            Assert.True(Play.Click("SettingsButton"));
            Assert.True(IsOn("MusicToggle"));
            Assert.True(IsOn("SoundToggle"));
            Assert.Contains("VersionLabel: Version 1.0.1", Play.Screen());

            Assert.True(Play.Click("MusicToggle"));
            Assert.Equal(-80f, Volume("MusicVolume"));
            Assert.False(PlayerPrefsX.GetBool("game_music"));
            Assert.True(Play.Click("SoundToggle"));
            Assert.Equal(-80f, Volume("SoundVolume"));
            Assert.False(PlayerPrefsX.GetBool("game_sound"));
            Assert.True(Play.Click("MusicToggle"));
            Assert.Equal(0f, Volume("MusicVolume"));
            Assert.True(PlayerPrefsX.GetBool("game_music"));

            Assert.True(Play.Click("RateButton"));
            Assert.Equal(RatePage, Application.lastOpenedURL);
            Assert.True(Play.Click("SettingsClose"));
            Play.Wait(1.5f);
            Assert.Null(Object.FindObjectOfType<SettingsDialog>());

            Assert.True(Play.Click("SettingsButton"));
            Assert.True(IsOn("MusicToggle"));
            Assert.False(IsOn("SoundToggle"));
            Assert.Equal(-80f, Volume("SoundVolume"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void SoundPrefsAreAppliedToTheMixerAtTheNextStart()
    {
        string dir = World.NewPrefsFolder();
        World.Run(d =>
        {
            Play.Start(d);
            Play.Click("SettingsButton");
            Play.Click("MusicToggle");
            Play.Quit();
        }, dir);
        World.Run(d =>
        {
            Play.Start(d);
            Assert.Equal(-80f, Volume("MusicVolume"));
            Assert.Equal(0f, Volume("SoundVolume"));
        }, dir);
    }

    [Fact]
    public void CustomizeOpensWithTheStoredChoicesAndStoresEachChange()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            PlayerPrefs.SetString("video_poker_card_back", "Back_2");
            PlayerPrefsX.SetColor("video_poker_background_color", new Color(0.6f, 0f, 0f));
            PlayerPrefs.SetInt("video_poker_deal_speed", 0);
            PlayerPrefsX.SetBool("video_poker_double_up_game_on", false);
            CustomizeDialog dialog = PSUIManager.Instance.OpenCustomDialog<CustomizeDialog>();
            Play.Wait(0.1f);
            Assert.True(IsOn("Back_2"));
            Assert.False(IsOn("Back_5"));
            Assert.True(IsOn("Color3"));
            Assert.False(IsOn("Color1"));
            Assert.Equal(0f, dialog.dealSpeedSetting.value);
            Assert.Contains("DealSpeedLabel: Slowest", Play.Screen());
            Assert.False(IsOn("DoubleUpToggle"));

            Assert.True(Play.Click("Back_4"));
            Assert.Equal("Back_4", PlayerPrefs.GetString("video_poker_card_back"));
            Assert.False(IsOn("Back_2"));
            Assert.True(Play.Click("Color2"));
            Color blue = new Color(0f, 0.3f, 0.7f);
            Assert.True(PlayerPrefsX.GetColor("video_poker_background_color") == blue);
            Assert.True(Camera.main.backgroundColor == blue);
            dialog.dealSpeedSetting.value = 4;
            Assert.Equal(4, PlayerPrefs.GetInt("video_poker_deal_speed"));
            Play.Wait(0.1f);
            Assert.Contains("DealSpeedLabel: Instant", Play.Screen());
            Assert.True(Play.Click("DoubleUpToggle"));
            Assert.True(PlayerPrefsX.GetBool("video_poker_double_up_game_on"));

            // the next deal makes its cards with the chosen back
            Card card = CardFactory.Instance.getCard(0, 13);
            Assert.Equal("Back_4", card.GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void HandCountSelectionIsStoredAndShownAtTheNextStart()
    {
        string dir = World.NewPrefsFolder();
        World.Run(d =>
        {
            Play.Start(d);
            Assert.True(IsOn("1"));
            Assert.True(Play.Click("25"));
            Assert.Equal(25, PlayerPrefs.GetInt("video_poker_hand_count"));
            Assert.False(IsOn("1"));
            Play.Quit();
        }, dir);
        World.Run(d =>
        {
            Play.Start(d);
            Assert.Equal(25, PlayerPrefs.GetInt("video_poker_hand_count"));
            Assert.True(IsOn("25"));
            Assert.False(IsOn("1"));
            Assert.Equal(0, Engine.ExceptionCount);
        }, dir);
    }
}
