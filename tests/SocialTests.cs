/*
 * Plays the game's social features end to end. Each test starts the game in a prefs folder, drives
 * it by clicks and waits, and then checks saved prefs, the coin balance, which dialogs exist and
 * the text read from the screen. Facebook calls go to a test user whose friends and app requests
 * the tests fill before Play.Start and whose sent requests they inspect afterwards. The two
 * helpers seed that user and log in, so tests call them in that order: seed, start, log in.
 * Two-run tests share one prefs folder, so the second start reads what the first saved.
 */
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Facebook.Unity;
using Ixlaria;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Seen;

// J20: Facebook login, friends and gifts; J21: local notifications. Played through the host's scene.
public class SocialTests
{
    /// <summary>
    /// Call this before Play.Start so the login fetch sees the data. It adds two friends and three
    /// requests, all from the first friend. With the default gift, a logged-in player then holds
    /// four gifts.
    /// </summary>
    static void GiveFriendsAndRequests()
    {
        FacebookTestUser.Friends.Add(new FacebookTestFriend { id = "f1", name = "Ann Lee" });
        FacebookTestUser.Friends.Add(new FacebookTestFriend { id = "f2", name = "Bob Ray" });
        foreach (string id in new[] { "r1", "r2", "r3" })
            FacebookTestUser.AppRequests.Add(new FacebookTestAppRequest { id = id, fromId = "f1", fromName = "Ann Lee", message = "Gift" });
    }

    // logged out, the gifts button offers the login
    static void LogIn()
    {
        // Both clicks must hit, so the player must be in the lobby and logged out. The one-second
        // wait lets the login and its dialogs settle before the caller asserts.
        Assert.True(Play.Click("GiftsButton"));
        Assert.True(Play.Click("FacebookLoginButton"));
        Play.Wait(1f);
    }

    [Fact]
    public void FirstLoginGivesCoinsAndTheDefaultGiftOnceAndLogoutClearsTheToken()
    {
        World.Run(dir =>
        {
            // Only one request is seeded. While logged out no badge is drawn, and after login the
            // badge reads 2: this request plus the default gift.
            FacebookTestUser.AppRequests.Add(new FacebookTestAppRequest { id = "r1", fromId = "f1", fromName = "Ann Lee" });
            Play.Start(dir);
            Assert.DoesNotContain("BadgeLabel", Play.Screen());
            LogIn();
            Assert.Equal(FacebookTestUser.Token, PlayerPrefs.GetString("facebook_token"));
            Assert.Equal(FacebookTestUser.Id, PlayerPrefs.GetString("facebook_id"));
            // A fresh profile starts with 10000 coins, so 20000 means the first login added 10000.
            Assert.Equal(20000, Coins());
            Assert.True(PlayerPrefs.HasKey("default_gift"));
            Assert.Contains("BadgeLabel: 2", Play.Screen());
            Assert.NotNull(Object.FindObjectOfType<FacebookLoginCompleteDialog>());
            Assert.Null(Object.FindObjectOfType<FacebookLoginDialog>());
            // Closing must remove the completion dialog within the one-second wait.
            Assert.True(Play.Click("FacebookLoginCompleteClose"));
            Play.Wait(1f);
            Assert.Null(Object.FindObjectOfType<FacebookLoginCompleteDialog>());

            // Logging out must drop the saved token. The second login must not pay again (still
            // 20000 coins), but it still raises the login count to 2 and reopens the completion
            // dialog.
            PSFacebookManager.Instance.Logout();
            Assert.False(PlayerPrefs.HasKey("facebook_token"));
            LogIn();
            Assert.Equal(20000, Coins());
            Assert.Equal(2, PlayerPrefs.GetInt("facebook_login_count"));
            Assert.NotNull(Object.FindObjectOfType<FacebookLoginCompleteDialog>());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void FriendsAndRequestsAreCachedCountedAndConsumed()
    {
        World.Run(dir =>
        {
            GiveFriendsAndRequests();
            Play.Start(dir);
            LogIn();
            // Both counts read what the login fetched. The gift keys are sorted so the assertion
            // does not depend on dictionary order.
            Assert.Equal(2, PSFacebookManager.Instance.GetFriendCount());
            Assert.Equal(new[] { "r1", "r2", "r3" }, PSGiftManager.Instance.GetGifts().Keys.OrderBy(k => k));
            // Three requests plus the default gift give 4.
            Assert.Contains("BadgeLabel: 4", Play.Screen());

            // Marking r1 for deletion leaves r2 and r3 unprocessed, so the count is 2.
            PlayerPrefsX.SetStringArray("requests_to_delete", new[] { "r1" });
            Assert.Equal(2, PSFacebookManager.Instance.GetUnprocessedRequestCount());
            // Consuming a request must remove it from the gift cache and from the test user's
            // requests. With r1 marked and r2 gone, the badge counts r3 and the default gift: 2.
            PSGiftManager.Instance.ConsumeGift("r2");
            Assert.False(PSGiftManager.Instance.GetGifts().ContainsKey("r2"));
            Assert.DoesNotContain(FacebookTestUser.AppRequests, r => r.id == "r2");
            Assert.Contains("BadgeLabel: 2", Play.Screen());
            // The default gift is consumed by the key "default", which clears its pref and leaves
            // one gift.
            PSGiftManager.Instance.ConsumeGift("default");
            Assert.False(PlayerPrefs.HasKey("default_gift"));
            Assert.Equal(1, PSGiftManager.Instance.GetGiftCount());

            Play.Click("GiftsButton");
            Assert.Contains("TitleLabel: Gifts", Play.Screen());

            // The daily spin then runs with two friends cached. The 45-second wait covers the spin
            // before the friend row is read.
            Assert.True(Play.Click("DailyBonusButton"));
            Play.Wait(1f);
            Assert.True(Play.Click("DailySpinButton"));
            Play.Wait(45f);
            Assert.Contains("FriendValue: 200", Play.Screen());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void LoggingInAgainListsEachFriendOnce()
    {
        World.Run(dir =>
        {
            // Login, logout and login again must not add the friends a second time.
            GiveFriendsAndRequests();
            Play.Start(dir);
            LogIn();
            PSFacebookManager.Instance.Logout();
            LogIn();
            Play.Click("FacebookLoginCompleteClose");
            Play.Wait(1f);
            Assert.True(Play.Click("GiftsButton"));
            Assert.True(Play.Click("SendGiftsButton"));
            // The screen is split on NewLine so Assert.Single matches whole lines. The send list
            // shows first names only, and each must appear exactly once.
            string[] lines = Play.Screen().Split(Environment.NewLine);
            Assert.Single(lines, "FriendName: Ann");
            Assert.Single(lines, "FriendName: Bob");
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    // the login dialog left open in the lobby is used at a game table, where there is no gifts button
    [Fact]
    public void FirstLoginAtAGameTableCompletesAndFetchesTheFriends()
    {
        World.Run(dir =>
        {
            GiveFriendsAndRequests();
            Play.Start(dir);
            // The first click opens the login dialog in the lobby. The second enters a table while
            // that dialog stays open.
            Assert.True(Play.Click("GiftsButton"));
            Assert.True(Play.Click("JacksOrBetter"));
            Play.Wait(2f);
            Assert.True(Play.Click("FacebookLoginButton"));
            Play.Wait(1f);
            // Logging in from the table must still pay the first-login coins, replace the login
            // dialog with the completion dialog and fetch both friends.
            Assert.Equal(20000, Coins());
            Assert.Null(Object.FindObjectOfType<FacebookLoginDialog>());
            Assert.NotNull(Object.FindObjectOfType<FacebookLoginCompleteDialog>());
            Assert.Equal(2, PSFacebookManager.Instance.GetFriendCount());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void CollectingAGiftAddsItsCoinsAndConsumesIt()
    {
        World.Run(dir =>
        {
            GiveFriendsAndRequests();
            Play.Start(dir);
            LogIn();
            // With r2 and r3 marked, only the default gift and r1 remain. They are listed in that
            // order, each as a 1,000-coin row.
            PlayerPrefsX.SetStringArray("requests_to_delete", new[] { "r2", "r3" });
            Assert.True(Play.Click("GiftsButton"));
            Assert.Contains("FriendName: Blue Guy / AmountText: 1,000 / FriendName: Ann Lee / AmountText: 1,000 / ", Play.Screen().Replace(Environment.NewLine, " / "));
            // Once logged in, the gifts list must not offer a login.
            Assert.DoesNotContain("Log in", Play.Screen());

            long coins = Coins();
            // Each collect adds 1000 and takes the top row. The first takes the default gift,
            // clearing its pref and dropping the badge to 1. The second takes r1, which is also
            // deleted from the test user's requests.
            Assert.True(Play.Click("CollectGiftButton"));
            Assert.Equal(coins + 1000, Coins());
            Assert.False(PlayerPrefs.HasKey("default_gift"));
            Assert.Contains("BadgeLabel: 1", Play.Screen());
            Assert.True(Play.Click("CollectGiftButton"));
            Assert.Equal(coins + 2000, Coins());
            Assert.DoesNotContain(FacebookTestUser.AppRequests, r => r.id == "r1");
            // With both collected, the badge and the rows vanish, and the new balance is already
            // written to the currency pref.
            Assert.DoesNotContain("BadgeLabel", Play.Screen());
            Assert.DoesNotContain("FriendName", Play.Screen());
            Assert.Equal(coins + 2000, PlayerPrefsX.GetLong("currency"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void SendingAGiftRecordsTheFriendForADay()
    {
        World.Run(dir =>
        {
            GiveFriendsAndRequests();
            Play.Start(dir);
            LogIn();
            Assert.True(Play.Click("GiftsButton"));
            Assert.True(Play.Click("SendGiftsButton"));
            // The trailing NewLine makes the line end right after the first name, so only that
            // exact row matches.
            Assert.Contains("FriendName: Ann" + Environment.NewLine, Play.Screen());
            Assert.DoesNotContain("NoFriendsLabel", Play.Screen());

            // The send goes to the first friend listed, who receives one app request.
            Assert.True(Play.Click("SendGiftButton"));
            Assert.Equal(new[] { "f1" }, FacebookTestUser.SentAppRequests.Single().to);
            // The record is "f1_" followed by the tick time at which the block ends. Substring(3)
            // strips that prefix, and the end must lie between 23.99 and 24 hours ahead.
            string sent = PlayerPrefsX.GetStringArray("sent_gifts").Single();
            Assert.StartsWith("f1_", sent);
            long wait = long.Parse(sent.Substring(3)) - DateTime.UtcNow.Ticks;
            Assert.InRange(wait, TimeSpan.FromHours(23.99).Ticks, TimeSpan.FromHours(24).Ticks);
            // Only the recipient is blocked, and that friend drops off the send list.
            Assert.False(PSFacebookManager.Instance.EligibleToSendGift("f1"));
            Assert.True(PSFacebookManager.Instance.EligibleToSendGift("f2"));
            Assert.DoesNotContain("FriendName: Ann" + Environment.NewLine, Play.Screen());

            // The second send goes to the other friend and empties the list. NoFriendsLabel then
            // shows, and two records are kept.
            Assert.True(Play.Click("SendGiftButton"));
            Assert.Contains("NoFriendsLabel", Play.Screen());
            Assert.Equal(2, PlayerPrefsX.GetStringArray("sent_gifts").Length);

            // a day later the friend can be sent a gift again
            PlayerPrefsX.SetStringArray("sent_gifts", new[] { "f1_" + DateTime.UtcNow.AddSeconds(-1).Ticks });
            // An end time one second in the past makes the first friend eligible again.
            Assert.True(PSFacebookManager.Instance.EligibleToSendGift("f1"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void ARelaunchKeepsTheLoginAndDeletesConsumedRequests()
    {
        // One folder serves both runs, so the second start sees the first run's saved login and
        // delete list.
        string dir = World.NewPrefsFolder();
        World.Run(d =>
        {
            Play.Start(d);
            LogIn();
            PlayerPrefsX.SetStringArray("requests_to_delete", new[] { "r1" });
            PlayerPrefs.Save();
            Play.Quit();
        }, dir);
        World.Run(d =>
        {
            // The requests are seeded only for this second run. At start, the marked r1 must be
            // deleted from the test user, r2 and r3 must become gifts and the friends must be
            // fetched without a new login.
            GiveFriendsAndRequests();
            Play.Start(d);
            Assert.DoesNotContain(FacebookTestUser.AppRequests, r => r.id == "r1");
            Assert.Equal(new[] { "r2", "r3" }, PSGiftManager.Instance.GetGifts().Keys.OrderBy(k => k));
            Assert.Equal(2, PSFacebookManager.Instance.GetFriendCount());
            // Two requests plus the default gift, still unclaimed from the first run, give 3.
            Assert.Contains("BadgeLabel: 3", Play.Screen());
            Assert.Equal(0, Engine.ExceptionCount);
        }, dir);
    }

    [Fact]
    public void AStaleTokenLogsOutAtStart()
    {
        string dir = World.NewPrefsFolder();
        World.Run(d =>
        {
            Play.Start(d);
            // A made-up token is written straight to prefs. The next start must reject it, log out
            // and delete the saved key.
            PlayerPrefs.SetString("facebook_token", "expired");
            PlayerPrefs.Save();
            Play.Quit();
        }, dir);
        World.Run(d =>
        {
            Play.Start(d);
            Assert.False(PlayerPrefs.HasKey("facebook_token"));
            Assert.False(PSFacebookManager.Instance.IsLoggedIn());
            Assert.Equal(0, Engine.ExceptionCount);
        }, dir);
    }

    [Fact]
    public void NotificationsAreScheduledAtStartAndAfterEachBonusCollect()
    {
        string dir = World.NewPrefsFolder();
        World.Run(d =>
        {
            Play.Start(d);
            Play.Wait(3f);
            // Startup schedules four "Daily Bonus!" reminders with these delays in seconds. The
            // three-second wait lets that scheduling run.
            Assert.Equal(new[] { 86000.0, 3 * 86400, 7 * 86400, 14 * 86400 },
                NotificationManager.Scheduled.Select(n => n.Delay.TotalSeconds));
            Assert.All(NotificationManager.Scheduled, n => Assert.Equal("Daily Bonus!", n.Title));

            // Collecting the bonus appends a fifth reminder, "Daily Bonus Ready", about one day
            // out.
            DailyBonusManager.Instance.CollectBonus();
            Assert.Equal(5, NotificationManager.Scheduled.Count);
            NotificationParams daily = NotificationManager.Scheduled[4];
            Assert.Equal("Daily Bonus Ready", daily.Message);
            Assert.InRange(daily.Delay.TotalSeconds, 86399, 86400);
            // The bonus time is pushed two hours ahead so the next start also has an hourly
            // reminder to schedule.
            PlayerPrefs.SetString("bonus_time", DateTime.UtcNow.AddHours(2).Ticks.ToString());
            PlayerPrefs.Save();
            Play.Quit();
        }, dir);
        World.Run(d =>
        {
            Play.Start(d);
            // After the relaunch the list starts empty and fills only after the wait. It then
            // holds the four startup reminders, the hourly one at about 2 hours and the daily one
            // at about 24 hours.
            Assert.Empty(NotificationManager.Scheduled);
            Play.Wait(3f);
            Assert.Equal(6, NotificationManager.Scheduled.Count);
            Assert.Equal("Hourly Bonus Ready", NotificationManager.Scheduled[4].Message);
            Assert.InRange(NotificationManager.Scheduled[4].Delay.TotalHours, 1.99, 2);
            Assert.Equal("Daily Bonus Ready", NotificationManager.Scheduled[5].Message);
            Assert.InRange(NotificationManager.Scheduled[5].Delay.TotalHours, 23.9, 24);
            Assert.Equal(0, Engine.ExceptionCount);
        }, dir);
    }
}
