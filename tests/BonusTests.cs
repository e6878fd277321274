/*
 * Drives the bonus features through a running game and checks what the screen, the currency counts
 * and the saved prefs show: the hourly bonus with its countdown, speed-up and review buttons,
 * doobers that credit a resource as they land, the daily bonus wheel with its streak and doubling,
 * XP and level normalization, the level-up dialog and the bonus-game prize wheel. Every test runs
 * inside World.Run with a prefs folder, starts play, then clicks named objects or calls managers
 * and waits before checking. The two-session test reuses one folder from World.NewPrefsFolder so
 * its second run sees what the first saved. Static fields catch values from the event handlers the
 * tests subscribe.
 */
using System;
using System.Linq;
using Ixlaria;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Seen;

// J12 hourly bonus, J13 daily bonus wheel, J14 XP and level up, J22 bonus game dialog, through the host's scene.
public class BonusTests
{
    /// <summary>
    /// Relies on GameObject.Find giving null for an object that is absent or inactive, so a hidden
    /// button reads as not shown.
    /// </summary>
    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    static long Ticks(string key)
    {
        // Time prefs hold DateTime ticks as a decimal string, the same form these tests write with
        // Ticks.ToString().
        return Convert.ToInt64(PlayerPrefs.GetString(key));
    }

    static void Near(DateTime expected, long ticks)
    {
        // Accepts ticks within one minute either side of the expected time, which leaves room for
        // the delay between the game setting a deadline and this check; for expected now+2h,
        // anything from 1h59m to 2h01m ahead passes.
        Assert.InRange(ticks, expected.AddMinutes(-1).Ticks, expected.AddMinutes(1).Ticks);
    }

    /// <summary>Prefs a returning player holds before the game starts (a profile, and the given session count so far).</summary>
    static void Returning(string dir, int sessions)
    {
        Application.persistentDataPath = dir;
        PlayerPrefs.SetString("user_id", "returning-player");
        PlayerPrefs.SetInt("level", 1);
        // The 10000 seeded here equals the starting coin count the fresh-profile tests check, so
        // every bonus test can assert against the same base.
        PlayerPrefsX.SetLong("currency", 10000);
        PlayerPrefs.SetInt("session", sessions);
    }

    /// <summary>
    /// Two sessions share one folder. In the first, on a fresh profile, collecting the hourly bonus
    /// sends ten doobers; coins stay at 10000 until they land, then become 15000 and are saved, and
    /// bonus_time is set about two hours ahead. In the second, the countdown is still running, and
    /// the review button replaces the normal one and opens the rating pre-prompt without paying
    /// coins.
    /// </summary>
    [Fact]
    public void HourlyBonusSendsDoobersThatCreditTheHudThenCountsDownAndAsksForARatingNextSession()
    {
        string dir = World.NewPrefsFolder();
        World.Run(d =>
        {
            Play.Start(d);
            Assert.Equal("COLLECT", Text("BonusLabel"));
            Assert.True(Shown("NormalBonusButton"));
            Assert.False(Shown("ReviewBonusButton") || Shown("SpeedUpBonusButton"));
            Assert.True(Play.Click("NormalBonusButton"));
            Assert.Equal(10, GameObject.Find("CanvasDoober").GetComponentsInChildren<PSBonusResource>().Length);
            // The bonus is credited by the doobers as they arrive, not by the click, so the count
            // is unchanged here.
            Assert.Equal(10000, Currency().GetCount("coin"));
            // The label shows the time left as hh:mm:ss; moments after collecting a two-hour bonus
            // it reads 01:59:5x, so only the prefix is fixed.
            Assert.StartsWith("01:59:5", Text("BonusLabel"));
            Near(DateTime.UtcNow.AddHours(2), Ticks("bonus_time"));
            Play.Wait(3f);
            Assert.Empty(GameObject.Find("CanvasDoober").GetComponentsInChildren<PSBonusResource>());
            Assert.Equal(15000, Currency().GetCount("coin"));
            Assert.Equal(15000, PlayerPrefsX.GetLong("currency"));
            Assert.True(Shown("NormalBonusButton"));
            // A click during the countdown pays nothing: coins stay at 15000 and no rating prompt
            // opens in this first session.
            Play.Click("NormalBonusButton");
            Play.Wait(3f);
            Assert.Equal(15000, Currency().GetCount("coin"));
            Assert.Null(UnityEngine.Object.FindObjectOfType<ReviewPrePromtDialog>());
            Assert.Equal(0, Engine.ExceptionCount);
            // Ends this session so that the next World.Run starts the game again on the same
            // folder.
            Play.Quit();
        }, dir);
        World.Run(d =>
        {
            Play.Start(d);
            // The countdown resumes from the saved bonus_time and is still just under two hours.
            Assert.StartsWith("01:59:", Text("BonusLabel"));
            Assert.True(Shown("ReviewBonusButton"));
            Assert.False(Shown("NormalBonusButton") || Shown("SpeedUpBonusButton"));
            Assert.True(Play.Click("ReviewBonusButton"));
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<ReviewPrePromtDialog>());
            Assert.Equal(15000, Currency().GetCount("coin"));
            Assert.Equal(0, Engine.ExceptionCount);
        }, dir);
    }

    /// <summary>
    /// A returning player on session 3 who has already rated, with the bonus an hour away, sees
    /// only the speed-up button. With a rewarded video available, the click makes the bonus ready
    /// and sets a one-day cooldown. Collecting then adds 5000 to the seeded 10000.
    /// </summary>
    [Fact]
    public void SpeedUpWithARewardedVideoMakesTheHourlyBonusReady()
    {
        World.Run(dir =>
        {
            Returning(dir, 3);
            PlayerPrefs.SetInt("app_rating", 5);
            PlayerPrefs.SetString("bonus_time", DateTime.UtcNow.AddHours(1).Ticks.ToString());
            // Zero ticks lies long in the past, so no cooldown blocks the speed-up.
            PlayerPrefs.SetString("speed_up_cooldown_time", "0");
            Play.Start(dir);
            Assert.True(Shown("SpeedUpBonusButton"));
            Assert.False(Shown("NormalBonusButton") || Shown("ReviewBonusButton"));
            Assert.StartsWith("00:59:", Text("BonusLabel"));
            // Set before the click; the half-second wait after it comes before the label is read.
            IronSource.RewardedVideoAvailableForTests = true;
            Assert.True(Play.Click("SpeedUpBonusButton"));
            Play.Wait(0.5f);
            Assert.Equal("COLLECT", Text("BonusLabel"));
            Assert.True(Shown("NormalBonusButton"));
            Assert.False(Shown("SpeedUpBonusButton"));
            Near(DateTime.UtcNow.AddDays(1), Ticks("speed_up_cooldown_time"));
            Play.Click("NormalBonusButton");
            Play.Wait(3f);
            Assert.Equal(15000, Currency().GetCount("coin"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    /// <summary>
    /// The spray puts three doobers on the doober canvas for this call. Coins stay at 10000 while
    /// they fly, rise by the full 250 once all have landed within eight seconds, and the new total
    /// is saved.
    /// </summary>
    [Fact]
    public void DoobersSprayedForAResourceCreditAndSaveItWhenCollected()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            PSUIManager.Instance.SprayDoobersForResource("coin", 250, 100, new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
            Play.Wait(0.1f);
            Assert.Equal(3, GameObject.Find("CanvasDoober").GetComponentsInChildren<PSDoober>().Length);
            Assert.Equal(10000, Coins());
            Play.Wait(8f);
            Assert.Empty(GameObject.Find("CanvasDoober").GetComponentsInChildren<PSDoober>());
            Assert.Equal(10250, Coins());
            Assert.Equal(10250, PlayerPrefsX.GetLong("currency"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    /// <summary>
    /// The values a wheel result may take in the daily and bonus-game spin checks. 5000 appears
    /// twice, so a value does not name one wedge, which is why WedgeAtPointer compares the wedge's
    /// text.
    /// </summary>
    static readonly long[] WheelValues = { 10000, 2000, 5000, 1000, 7500, 3000, 9000, 5000, 8000, 1500 };

    /// <summary>The value on the wedge the wheel's pointer (its default angle) shows.</summary>
    static string WedgeAtPointer(WheelBonusCore wheel)
    {
        // Takes the wedge whose z rotation is nearest DefaultAngle. The +540 keeps the dividend
        // positive, because C# % keeps the sign of the left operand, and the final -180 maps the
        // gap to -180..180. For example, a wedge at 350 against DefaultAngle 10 gives (340 + 540)
        // % 360 - 180 = -20, so its gap is 20; a difference of -350 gives (-350 + 540) % 360 - 180
        // = 10.
        GameObject wedge = wheel.WheelPiecesReference
            .OrderBy(w => Math.Abs(((w.transform.eulerAngles.z - wheel.DefaultAngle) % 360f + 540f) % 360f - 180f)).First();
        return wedge.GetComponentInChildren<TMP_Text>().text;
    }

    /// <summary>Opens the daily bonus, spins and waits for the result window's count-up; answers the spin value.</summary>
    static long SpinDailyBonus()
    {
        // The lobby button hides once clicked. Just under three seconds after the spin the wheel
        // still turns and no result window is up. After the long wait the wheel has stopped, and
        // the shown spin value must be a wheel value and match the wedge under the pointer.
        Assert.True(Play.Click("DailyBonusButton"));
        Assert.False(Shown("DailyBonusButton"));
        Play.Wait(1f);
        // Looked up only after the one-second wait, once the dialog has opened.
        DailyBonusWheel wheel = UnityEngine.Object.FindObjectOfType<DailyBonusWheel>();
        Assert.True(Play.Click("DailySpinButton"));
        Play.Wait(2.9f);
        Assert.True(wheel.IsSpinning());
        Assert.False(Shown("ResultWindow"));
        Play.Wait(40f);
        Assert.False(wheel.IsSpinning());
        long spin = long.Parse(Text("SpinValue"));
        Assert.Contains(spin, WheelValues);
        Assert.Equal(spin.ToString(), WedgeAtPointer(wheel));
        // FriendValue is 0 for the profiles used here.
        Assert.Equal("0", Text("FriendValue"));
        return spin;
    }

    /// <summary>
    /// On a first daily bonus the streak part is 100 and the total is the spin plus 100; with spin
    /// 5000 the total is 5100 and coins become 15100. Without a rewarded video the double button
    /// stays hidden. Collecting saves the coins, sets the next bonus a day ahead and the streak to
    /// 1, and the dialog is gone two seconds later.
    /// </summary>
    [Fact]
    public void DailyBonusSpinShowsSpinFriendsAndStreakThenCollectsTheTotalForTomorrow()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            long spin = SpinDailyBonus();
            Assert.Equal("100", Text("StreakValue"));
            Assert.Equal((spin + 100).ToString(), Text("TotalValue"));
            Assert.False(Shown("DailyDoubleButton"));
            Assert.True(Play.Click("DailyCollectButton"));
            Assert.Equal(10000 + spin + 100, Currency().GetCount("coin"));
            Assert.Equal(10000 + spin + 100, PlayerPrefsX.GetLong("currency"));
            Near(DateTime.UtcNow.AddDays(1), Ticks("next_daily_bonus_time"));
            Assert.Equal(1, PlayerPrefs.GetInt("daily_bonus_streak"));
            Play.Wait(2f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<DailyBonusDialog>());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void DailyBonusButtonIsHiddenUntilTheNextBonusIsDue()
    {
        World.Run(dir =>
        {
            Application.persistentDataPath = dir;
            // The next bonus is due an hour from now, so the lobby does not offer it.
            PlayerPrefs.SetString("next_daily_bonus_time", DateTime.UtcNow.AddHours(1).Ticks.ToString());
            Play.Start(dir);
            Assert.False(Shown("DailyBonusButton"));
        });
    }

    [Theory]
    [InlineData(1, 3, 4)]   // collected within 24 h of the due time: the streak goes on
    [InlineData(25, 3, 1)]  // later: it starts again
    public void DailyBonusStreakIsKeptWithinADayOfTheDueTime(int hoursSinceDue, int streak, int newStreak)
    {
        // The case values arrive as one space-separated string and are split back: v[0] hours
        // since due, v[1] saved streak, v[2] expected streak.
        World.Run((dir, data) =>
        {
            int[] v = data.Split(' ').Select(int.Parse).ToArray();
            Application.persistentDataPath = dir;
            // The due time is set v[0] hours in the past. One hour late, streak 3 becomes 4, so
            // the streak part shows 400; 25 hours late, it resets to 1 and shows 100.
            PlayerPrefs.SetString("next_daily_bonus_time", DateTime.UtcNow.AddHours(-v[0]).Ticks.ToString());
            PlayerPrefs.SetInt("daily_bonus_streak", v[1]);
            Play.Start(dir);
            long spin = SpinDailyBonus();
            Assert.Equal((v[2] * 100).ToString(), Text("StreakValue"));
            Play.Click("DailyCollectButton");
            Assert.Equal(10000 + spin + v[2] * 100, Currency().GetCount("coin"));
            Assert.Equal(v[2], PlayerPrefs.GetInt("daily_bonus_streak"));
        }, hoursSinceDue + " " + streak + " " + newStreak);
    }

    /// <summary>
    /// A player created four days ago, with a rewarded video available, is offered double and
    /// normal collect instead of plain collect. Doubling adds twice the total: with spin 2000,
    /// 10000 + 2 × 2100 = 14200. The streak still advances only to 1.
    /// </summary>
    [Fact]
    public void DailyBonusDoubledWithARewardedVideoAddsTwiceTheTotal()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            PlayerPrefs.SetString("player_creation_time", DateTime.UtcNow.AddDays(-4).Ticks.ToString());
            IronSource.RewardedVideoAvailableForTests = true;
            long spin = SpinDailyBonus();
            Assert.False(Shown("DailyCollectButton"));
            Assert.True(Shown("DailyNormalCollectButton"));
            Assert.True(Play.Click("DailyDoubleButton"));
            Assert.Equal(10000 + 2 * (spin + 100), Currency().GetCount("coin"));
            Assert.Equal(1, PlayerPrefs.GetInt("daily_bonus_streak"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    /// <summary>
    /// Last level passed to the LevelUp handler; stays 0 until the event fires.
    /// </summary>
    static long levelUps;

    /// <summary>
    /// Nineteen xp keep level 1 and raise no event; the twentieth makes level 2 and fires LevelUp
    /// with 2, so level 2 needs 20 xp here. After the wait, both level and xp are saved.
    /// </summary>
    [Fact]
    public void XpFromDealsRaisesTheLevelAndTheLevelUpEvent()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            PSLevelManager.LevelUp += (manager, level) => levelUps = level.level;
            for (int deal = 0; deal < 19; deal++)
                Currency().Add("xp", 1); // as each deal does
            Assert.Equal(1, Currency().GetCount("level"));
            Assert.Equal(0, levelUps);
            Currency().Add("xp", 1);
            Assert.Equal(2, Currency().GetCount("level"));
            Assert.Equal(2, levelUps);
            Play.Wait(8f);
            Assert.Equal(2, PlayerPrefsX.GetLong("level"));
            Assert.Equal(20, PlayerPrefsX.GetLong("xp"));
        });
    }

    /// <summary>
    /// The call shows two doobers using the sprite named diamond; once they land, xp is 2 and
    /// saved.
    /// </summary>
    [Fact]
    public void XpDoobersShowTheXpIconAndCreditTheXp()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            PSUIManager.Instance.AnimateXpDrop("xp", 2, 1, new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
            Play.Wait(0.1f);
            PSBonusResource[] doobers = GameObject.Find("CanvasDoober").GetComponentsInChildren<PSBonusResource>();
            Assert.Equal(2, doobers.Length);
            Assert.All(doobers, d => Assert.Equal("diamond", d.GetComponentInChildren<Image>().sprite.name));
            Play.Wait(3f);
            Assert.Equal(2, Currency().GetCount("xp"));
            Assert.Equal(2, PlayerPrefsX.GetLong("xp"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    /// <summary>
    /// A saved xp and level that disagree are reconciled at start: 50 xp at level 1 becomes level 3
    /// with 50 xp kept, and level 5 with 10 xp keeps its level while xp rises to 160.
    /// </summary>
    [Theory]
    [InlineData(50, 1, 50, 3)]   // more xp than its level: the level rises
    [InlineData(10, 5, 160, 5)]  // a level above its xp: the xp rises to the level's requirement
    public void RestoredProfileIsNormalizedToItsXp(long xp, long level, long normalXp, long normalLevel)
    {
        World.Run((dir, data) =>
        {
            long[] v = data.Split(' ').Select(long.Parse).ToArray();
            Returning(dir, 1);
            // Written after Returning, so these replace its level of 1.
            PlayerPrefsX.SetLong("xp", v[0]);
            PlayerPrefsX.SetLong("level", v[1]);
            Play.Start(dir);
            Assert.Equal(v[2], Currency().GetCount("xp"));
            Assert.Equal(v[3], Currency().GetCount("level"));
        }, xp + " " + level + " " + normalXp + " " + normalLevel);
    }

    /// <summary>
    /// Opens the dialog straight at a level and checks its summary and buttons. Level 8 shows a
    /// new-slot button and a no-thanks button; the others show only OK and no no-thanks. Level 3
    /// saves xp_multiple as 2, and the other cases leave it 0. Clicking the button closes the
    /// dialog within a second.
    /// </summary>
    [Theory]
    [InlineData(2, "Max Bet Increased!", "LevelUpOkButton")]
    [InlineData(3, "Bets earn more diamonds", "LevelUpOkButton")]
    [InlineData(4, "Super Coin Bonus! 100", "LevelUpOkButton")]
    [InlineData(8, "Unlock new slot machine!", "LevelUpNewSlotButton")]
    public void LevelUpDialogShowsWhatTheLevelUnlocks(int level, string summary, string button)
    {
        World.Run((dir, data) =>
        {
            // Split on '|' because the summaries contain spaces.
            string[] v = data.Split('|');
            Play.Start(dir);
            PSUIManager.Instance.OpenCustomDialog<LevelUpDialog>().SetLevelUnlocked(int.Parse(v[0]));
            Assert.Equal(v[1], Text("LevelUpSummaryLabel"));
            Assert.True(Shown(v[2]));
            Assert.Equal(v[2] == "LevelUpNewSlotButton", Shown("LevelUpNoThanksButton"));
            Assert.Equal(v[0] == "3" ? 2 : 0, PlayerPrefsX.GetLong("xp_multiple"));
            Assert.True(Play.Click(v[2]));
            Play.Wait(1f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<LevelUpDialog>());
            Assert.Equal(0, Engine.ExceptionCount);
        }, level + "|" + summary + "|" + button);
    }

    /// <summary>
    /// Holds -1 until the close event fires, so an early event would show before the close click.
    /// </summary>
    static long closedWith = -1;

    /// <summary>
    /// The win label reads $0 while the prize wheel turns. Once it stops, PrizeFlipper.ptsVal is a
    /// wheel value under the pointer, and it appears in both the win total and the complete dialog.
    /// DoubleUpCloseEventHandler has not fired before the close click; after it, the event carries
    /// that prize, and both dialogs are gone two seconds later.
    /// </summary>
    [Fact]
    public void BonusGameWheelStopsOnAPrizeThatTheCompleteDialogShowsAndTheCloseEventHands()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            PSGameNotifications.DoubleUpCloseEventHandler += result => closedWith = result;
            PSUIManager.Instance.OpenCustomDialog<BonusGameDialog>();
            Play.Wait(1f);
            PrizeWheel wheel = UnityEngine.Object.FindObjectOfType<PrizeWheel>();
            Assert.True(Play.Click("BonusSpinButton"));
            Assert.Equal("$0", Text("WinTotal"));
            Play.Wait(2.9f);
            Assert.True(wheel.IsSpinning());
            Play.Wait(30f);
            Assert.False(wheel.IsSpinning());
            long won = UnityEngine.Object.FindObjectOfType<PrizeFlipper>().ptsVal;
            Assert.Contains(won, WheelValues);
            Assert.Equal(won.ToString(), WedgeAtPointer(wheel));
            Assert.Equal("$" + won, Text("WinTotal"));
            Assert.Equal("You won \n" + won, Text("BonusCompleteSummaryLabel"));
            Assert.Equal(-1, closedWith);
            Assert.True(Play.Click("BonusCompleteCloseButton"));
            Assert.Equal(won, closedWith);
            Play.Wait(2f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<BonusGameDialog>());
            Assert.Null(UnityEngine.Object.FindObjectOfType<BonusCompleteDialog>());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }
}
