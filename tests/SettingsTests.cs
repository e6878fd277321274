/*
 * Plays the settings, customize, rating and bug-report dialogs through the scene, checking what
 * each writes to prefs, the audio mixer, the last opened URL and the player's coins. Controls are
 * found by GameObject name. Volumes are read back from master mixer parameters, which the tests
 * expect at -80 when a sound is switched off and 0 when on. Two tests pass one prefs folder to two
 * World.Run calls, ending the first with Play.Quit, so the second start must show what the first
 * stored. Remote awards and send failure are driven through RemoteSettings and the
 * UnityBugReporting test flag.
 */
using System.IO;
using Ixlaria;
using Unity.Cloud.BugReporting.Plugin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Seen;

// J17 settings and customize, J18 rating prompt and support, J19 bug report, played through the host's scene.
public class SettingsTests
{
    /// <summary>
    /// Page both the settings rate button and the high-rating dialog's rate button are expected to
    /// open.
    /// </summary>
    const string RatePage = "https://play.google.com/store/apps/details?id=com.welsafen.keno4card";

    /// <summary>
    /// Reads an exposed mixer parameter by name; the bool GetFloat returns is not checked.
    /// </summary>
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

            // Each toggle updates the mixer and its pref together. After music is switched back on
            // only sound stays off, and reopening the dialog must show exactly that.
            Assert.True(Play.Click("MusicToggle"));
            Assert.Equal(-80f, Volume("MusicVolume"));
            Assert.False(PlayerPrefsX.GetBool("game_music"));
            Assert.True(Play.Click("SoundToggle"));
            Assert.Equal(-80f, Volume("SoundVolume"));
            Assert.False(PlayerPrefsX.GetBool("game_sound"));
            Assert.True(Play.Click("MusicToggle"));
            Assert.Equal(0f, Volume("MusicVolume"));
            Assert.True(PlayerPrefsX.GetBool("game_music"));

            // The close takes 1.5 s before the dialog is gone, hence the wait before checking it
            // no longer exists.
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
        // With the shared folder, the second start must set the music volume to -80 from the
        // stored pref without settings being opened, while sound, never switched, stays at 0.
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
            // Prefs are written after start but before the dialog opens, so it must read them on
            // opening. The test expects the dark red to select Color3 and speed 0 to show Slowest.
            PlayerPrefs.SetString("video_poker_card_back", "Back_2");
            PlayerPrefsX.SetColor("video_poker_background_color", new Color(0.6f, 0f, 0f));
            PlayerPrefs.SetInt("video_poker_deal_speed", 0);
            PlayerPrefsX.SetBool("video_poker_double_up_game_on", false);
            Assert.True(Play.Click("SettingsButton"));
            Assert.True(Play.Click("CustomizeButton"));
            CustomizeDialog dialog = Object.FindObjectOfType<CustomizeDialog>();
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
            // Choosing Color2 must both store this blue and paint the main camera's background.
            Color blue = new Color(0f, 0.3f, 0.7f);
            Assert.True(PlayerPrefsX.GetColor("video_poker_background_color") == blue);
            Assert.True(Camera.main.backgroundColor == blue);
            // The pref is written at once, but the label is checked only after a 0.1 s wait.
            Assert.True(Play.Set("DealSpeedSlider", 4));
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
            // Hand-count toggles are named by their count; 1 is on at first start, and choosing 25
            // stores it and turns 1 off.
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

    [Theory]
    [InlineData("5")]
    [InlineData("3")]
    public void RatingOpensTheHighOrLowDialogAndClosingItAddsCoins(string stars)
    {
        World.Run((dir, rating) =>
        {
            Play.Start(dir);
            long coins = Coins();
            PSUIManager.Instance.OpenCustomDialog<ReviewPrePromtDialog>();
            Play.Wait(0.1f);
            // Submit is not clickable before a star is chosen. Clicking Star5 and then the tested
            // star checks that a lower choice turns the higher stars off, leaving stars 1 to n on.
            Assert.False(Play.Click("SubmitRating"));
            Assert.True(Play.Click("Star5"));
            Assert.True(Play.Click("Star" + rating));
            for (int i = 1; i <= 5; i++)
                Assert.Equal(i <= int.Parse(rating), IsOn("Star" + i));
            Assert.True(Play.Click("SubmitRating"));
            Play.Wait(1.5f);
            Assert.Null(Object.FindObjectOfType<ReviewPrePromtDialog>());
            Assert.Equal(int.Parse(rating), PlayerPrefs.GetInt("app_rating"));
            Assert.Equal("1.0", PlayerPrefs.GetString("app_rated_version"));
            // A rating of 5 leads to the high dialog with its rate button, and 3 to the low dialog
            // with a support email. The email body carries URL-encoded lines, where "%3a%20"
            // stands for ": ".
            if (rating == "5")
            {
                Assert.Null(Object.FindObjectOfType<ReviewLowDialog>());
                Assert.True(Play.Click("RateButton"));
                Assert.Equal(RatePage, Application.lastOpenedURL);
                Assert.True(Play.Click("ReviewHighClose"));
            }
            else
            {
                Assert.Null(Object.FindObjectOfType<ReviewHighDialog>());
                Assert.True(Play.Click("SupportEmailButton"));
                string url = Application.lastOpenedURL;
                Assert.StartsWith("mailto:support@game.example?subject=Rating%20Feedback&body=", url);
                foreach (string part in new[] { "Bundle%3a%20com.welsafen.keno4card", "Build%20Number%3a%201", "Platform%3a%20Android",
                    "User%20ID%3a%20" + PlayerPrefs.GetString("user_id"), "Device%20Model%3a%20" })
                    Assert.Contains(part, url);
                Assert.True(Play.Click("ReviewLowClose"));
            }
            // Closing either dialog adds 5000 coins, and the same total is written to the currency
            // pref.
            Assert.Equal(coins + 5000, Coins());
            Assert.Equal(coins + 5000, PlayerPrefsX.GetLong("currency"));
            Assert.Equal(0, Engine.ExceptionCount);
        }, stars);
    }

    [Fact]
    public void SupportAwardsForThisUserShowOnceAndAddTheirCoinsWhenClosed()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            Play.Wait(3f);
            long coins = Coins();
            string user = PlayerPrefs.GetString("user_id");
            // Awards are keyed by user id, then by award id. Only this user's two entries show:
            // the one with a message shows it, the other a default text. Coins are added only as
            // each dialog is closed, and the loop closes dialogs until Click finds none, giving
            // 3000. The other user's 500 never appears. A second ForceUpdate must show and add
            // nothing.
            RemoteSettings.Set("user_support_awards", "{ \"" + user + "\" : { \"72\" : { \"message\" : \"i win!\", \"amount\" : 1000 }, "
                + "\"42\" : { \"amount\" : 2000 } }, \"someone-else\" : { \"91\" : { \"amount\" : 500 } } }");
            RemoteSettings.ForceUpdate();
            Play.Wait(1f);
            string screen = Play.Screen();
            Assert.Contains("SummaryLabel: i win! 1000", screen);
            Assert.Contains("SummaryLabel: You've been awarded: 2000", screen);
            Assert.Equal(coins, Coins());
            while (Play.Click("TapjoyAwardClose"))
                Play.Wait(1.5f);
            Assert.Equal(coins + 3000, Coins());

            RemoteSettings.ForceUpdate();
            Play.Wait(1f);
            Assert.Null(Object.FindObjectOfType<TapjoyAwardDialog>());
            Assert.Equal(coins + 3000, Coins());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void BugReportIsSentWithTheFormAndUserDataThenTheSupportEmailOpens()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            // The form opens in ShowingForm with a Platform.Version dimension. Submitting must
            // write a report under BugReports in the run folder with the form text, user id and
            // purchase_total_count, close the dialog, then open a support email. Its subject
            // carries the summary, and its body the description, version, user id and session
            // count, all URL-encoded.
            Assert.True(Play.Click("SettingsButton"));
            Assert.True(Play.Click("BugReportButton"));
            BugReportDialog dialog = Object.FindObjectOfType<BugReportDialog>();
            Assert.Equal(BugReportingState.ShowingForm, dialog.State);
            Assert.Contains(dialog.CurrentBugReport.Dimensions, v => v.Name == "Platform.Version" && v.Value == "Android.1.0");
            Assert.True(Play.Type("SummaryInput", "Cards stuck"));
            Assert.True(Play.Type("DescriptionInput", "After the deal"));
            Assert.True(Play.Click("SubmitBugReport"));
            Play.Wait(1.5f);
            Assert.Null(Object.FindObjectOfType<BugReportDialog>());

            string report = File.ReadAllText(Directory.GetFiles(Path.Combine(dir, "BugReports"))[0]);
            foreach (string part in new[] { "Cards stuck", "After the deal", PlayerPrefs.GetString("user_id"), "com.welsafen.keno4card", "purchase_total_count" })
                Assert.Contains(part, report);
            string url = Application.lastOpenedURL;
            Assert.StartsWith("mailto:support@game.example?subject=Help%20Request%3a%20Cards%20stuck&body=", url);
            foreach (string part in new[] { "After%20the%20deal", "Version%3a%201.0.1", "User%20ID%3a%20" + PlayerPrefs.GetString("user_id"), "Session%3a%201" })
                Assert.Contains(part, url);
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void BugReportSendFailureShowsAndKeepsTheForm()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            // With sends set to fail, the dialog must stay open showing Send Failure, leave the
            // submitting state, open no URL and create no BugReports folder.
            UnityBugReporting.FailSendsForTests = true;
            Assert.True(Play.Click("SettingsButton"));
            Assert.True(Play.Click("BugReportButton"));
            BugReportDialog dialog = Object.FindObjectOfType<BugReportDialog>();
            Assert.True(Play.Type("SummaryInput", "Cards stuck"));
            Assert.True(Play.Click("SubmitBugReport"));
            Play.Wait(1.5f);
            Assert.Contains("TitleLabel: Send Failure", Play.Screen());
            Assert.NotNull(Object.FindObjectOfType<BugReportDialog>());
            Assert.False(dialog.IsSubmitting());
            Assert.Null(Application.lastOpenedURL);
            Assert.False(Directory.Exists(Path.Combine(dir, "BugReports")));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }
}
