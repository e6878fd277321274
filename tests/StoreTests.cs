/*
 * Tests the store, the startup and lobby offers and the ads. Each test seeds a returning player's
 * prefs, starts the game and counts dialogs, coin changes and ad events. Payments and ad
 * availability are switched on through test flags on the store manager and the ad SDK's classes,
 * which the tests set after Play.Start. The theories pack each case into a comma-separated row
 * split inside the run. Profile is called before Play.Start so the start reads the seeded session,
 * age and payer flag.
 */
using System;
using System.Text.RegularExpressions;
using Ixlaria;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Seen;

// J15, J16: the store, the offers and the ads, played through the host's scene.
public class StoreTests
{
    /// <summary>A returning player's saved prefs: this run is session `session`, `days` after install.</summary>
    static void Profile(string dir, int session, int days, bool payer)
    {
        // Set first so the prefs written here belong to the folder that Play.Start(dir) then uses.
        Application.persistentDataPath = dir;
        PlayerPrefs.SetString("user_id", "returning-player");
        // Stored one lower because each start increments it, so a row with session 7 runs as
        // session 7.
        PlayerPrefs.SetInt("session", session - 1);
        // The extra minute puts the age just past `days` whole days rather than exactly on the
        // boundary.
        PlayerPrefs.SetString("player_creation_time", DateTime.UtcNow.AddDays(-days).AddMinutes(-1).Ticks.ToString());
        if (payer)
            PlayerPrefsX.SetBool("payer", true);
        PlayerPrefs.Save();
    }

    [Fact]
    public void StoreOpensFromTheLobbyAndAnUnpaidPurchaseFailsWithoutCoins()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            long coins = Coins();
            Assert.True(Play.Click("StoreButton"));
            Play.Wait(1f);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<PurchaseDialog>());
            // Without the pay flag the purchase fails. It shows "Purchasing Not Available", adds
            // no coins, sets no payer flag and opens no completion dialog.
            Assert.True(Play.Click("BuyCoinPackage1"));
            Play.Wait(1f);
            Assert.Contains("TitleLabel: Purchasing Not Available", Play.Screen());
            Assert.Equal(coins, Coins());
            Assert.False(PSApplication.IsPayer());
            Assert.Null(UnityEngine.Object.FindObjectOfType<PurchaseCompleteDialog>());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void PaidPurchasesAddCoinsMarkThePayerKeepTheStatsAndOpenPurchaseComplete()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            IAPButton.IAPButtonStoreManager.PayForTests = true;
            int completed = 0;
            // Counts how often OnPurchaseComplete is raised; each paid package must raise it once.
            PSPurchaseManager.OnPurchaseComplete += () => completed++;
            long coins = Coins();
            Play.Click("StoreButton");
            Play.Wait(1f);
            Play.Click("BuyCoinPackage2");
            Play.Wait(1f);
            // Package 2 adds 120000 coins, and the currency pref is saved at once.
            Assert.Equal(coins + 120000, Coins());
            Assert.Equal(coins + 120000, PlayerPrefsX.GetLong("currency"));
            Assert.True(PSApplication.IsPayer());
            Assert.Equal(1, completed);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<PurchaseCompleteDialog>());
            Play.Click("BuyCoinPackage1");
            Play.Wait(1f);
            // Package 1 adds 20000 more coins. From the stats, max 4.99 and total 5.98 mean
            // package 1 cost 0.99, and the average is 5.98 / 2 = 2.99.
            Assert.Equal(coins + 140000, Coins());
            Assert.Equal(2, completed);
            Assert.Equal(4.99f, PSPurchaseManager.GetPurchaseMax(), 3);
            Assert.Equal(5.98f, PSPurchaseManager.GetPurchaseTotalAmount(), 3);
            Assert.Equal(2, PSPurchaseManager.GetPurchaseTotalCount());
            Assert.Equal(2.99f, PSPurchaseManager.GetPurchaseAverage(), 3);
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void BuyingTheNewPlayerOfferClosesItWithoutTheDealEvent()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            IAPButton.IAPButtonStoreManager.PayForTests = true;
            int deals = 0;
            PSGameNotifications.NewPlayerDealEventHandler += () => deals++;
            // The wait lets the new player offer open before its buy button is clicked.
            Play.Wait(1f);
            long coins = Coins();
            Assert.True(Play.Click("BuyNewPlayerOffer"));
            Play.Wait(1f);
            // Buying adds 100000 coins and closes the offer without raising the new-player-deal
            // event.
            Assert.Equal(coins + 100000, Coins());
            Assert.Null(UnityEngine.Object.FindObjectOfType<NewPlayerOfferDialog>());
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<PurchaseCompleteDialog>());
            Assert.Equal(0, deals);
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    // An offer's countdown runs from its stored end time, shows LAST CHANCE after it, and closing it unbought
    // raises the new-player-deal event.
    [Theory]
    [InlineData("NewPlayerOfferDialog,new_player_deal_time,1,0")]
    [InlineData("LastChanceOfferDialog,last_chance_deal_time,7,4")]
    public void OfferCountsDownToLastChanceAndClosingItUnboughtRaisesTheDeal(string row)
    {
        World.Run((dir, arg) =>
        {
            // The row fields are the dialog type, the pref holding its end time, the session and
            // the day count.
            string[] f = arg.Split(',');
            Profile(dir, int.Parse(f[2]), int.Parse(f[3]), false);
            // The offer ends six seconds from now, so after one second the countdown reads between
            // 0 and 6 seconds.
            PlayerPrefs.SetString(f[1], DateTime.UtcNow.AddSeconds(6).Ticks.ToString());
            int deals = 0;
            PSGameNotifications.NewPlayerDealEventHandler += () => deals++;
            Play.Start(dir);
            Play.Wait(1f);
            Assert.Matches(new Regex("CountdownLabel: 00:00:0[0-6]"), Play.Screen());
            // Thread.Sleep lets the wall clock pass the stored end time. The short Play.Wait then
            // lets the label update to LAST CHANCE.
            System.Threading.Thread.Sleep(6100);
            Play.Wait(0.1f);
            Assert.Contains("CountdownLabel: LAST CHANCE", Play.Screen());
            // The close button is named after the dialog with "Dialog" replaced by "Close", for
            // example NewPlayerOfferClose.
            Assert.True(Play.Click(f[0].Replace("Dialog", "Close")));
            Play.Wait(1f);
            Assert.Equal(1, deals);
            Assert.DoesNotContain("CountdownLabel", Play.Screen());
            Assert.Equal(0, Engine.ExceptionCount);
        }, row);
    }

    [Fact]
    public void AnExpiredDealStartsANewCountdownWhenTheOfferOpens()
    {
        World.Run(dir =>
        {
            Profile(dir, 2, 0, false);
            // The end time is five minutes past. Opening the offer must set a fresh 30-minute end,
            // shown as 00:29:5x or 00:30:00 and stored 1790 to 1800 seconds ahead.
            PlayerPrefs.SetString("new_player_deal_time", DateTime.UtcNow.AddMinutes(-5).Ticks.ToString());
            Play.Start(dir);
            Play.Wait(1f);
            Assert.Matches(new Regex("CountdownLabel: 00:(29:5[0-9]|30:00)"), Play.Screen());
            long end = Convert.ToInt64(PlayerPrefs.GetString("new_player_deal_time"));
            Assert.InRange(end - DateTime.UtcNow.Ticks, TimeSpan.FromSeconds(1790).Ticks, TimeSpan.FromSeconds(1800).Ticks);
        });
    }

    // At start: the new player offer in sessions 1..6, else the last chance offer on days 3..5, for a non-payer;
    // the startup interstitial for a non-payer from session 4 and day 3, beside an offer too.
    [Theory]
    [InlineData("1,0,N,NewPlayerOfferDialog,0")]
    [InlineData("6,4,N,NewPlayerOfferDialog,1")]
    [InlineData("3,4,N,NewPlayerOfferDialog,0")]
    [InlineData("7,3,N,LastChanceOfferDialog,1")]
    [InlineData("7,6,N,,1")]
    [InlineData("8,2,N,,0")]
    [InlineData("5,4,Y,,0")]
    public void StartupOffersAndAdsFollowSessionDayAndPayer(string row)
    {
        World.Run((dir, arg) =>
        {
            // The row fields are session, days since install, payer, expected offer (empty for
            // none) and expected interstitials. For example, 7,3,N is past the new-player sessions
            // and on day 3, so the last chance offer shows. The same session and day also meet the
            // ad's session 4 and day 3 minimum, giving one interstitial.
            string[] f = arg.Split(',');
            Profile(dir, int.Parse(f[0]), int.Parse(f[1]), f[2] == "Y");
            int ads = 0;
            IronSourceEvents.onInterstitialAdOpenedEvent += () => ads++;
            Play.Start(dir);
            // The interstitial is made ready after start but before the wait, so an ad shown at
            // startup within that second is counted.
            IronSource.InterstitialReadyForTests = true;
            Play.Wait(1f);
            bool newPlayer = UnityEngine.Object.FindObjectOfType<NewPlayerOfferDialog>() != null;
            bool lastChance = UnityEngine.Object.FindObjectOfType<LastChanceOfferDialog>() != null;
            Assert.Equal(f[3] == "NewPlayerOfferDialog", newPlayer);
            Assert.Equal(f[3] == "LastChanceOfferDialog", lastChance);
            Assert.Equal(int.Parse(f[4]), ads);
            Assert.Equal(0, Engine.ExceptionCount);
        }, row);
    }

    [Fact]
    public void BackInTheLobbyAnOldNonPayerSeesOneRewardedVideoThenInterstitials()
    {
        World.Run(dir =>
        {
            // Session 9 and day 14 put the player past both offer windows and within the ad
            // limits.
            Profile(dir, 9, 14, false);
            int ads = 0, videos = 0;
            IronSourceEvents.onInterstitialAdOpenedEvent += () => ads++;
            IronSourceEvents.onRewardedVideoAdOpenedEvent += () => videos++;
            Play.Start(dir);
            Play.Wait(1f);
            IronSource.RewardedVideoAvailableForTests = true;
            IronSource.InterstitialReadyForTests = true;
            // The count is reset so any startup interstitial is ignored and only the returns to
            // the lobby count.
            ads = 0;
            PSGameStateManager states = PSGlobals.GetManager<PSGameStateManager>();
            // Each pass enters a free play table and pops back to the lobby. The first return must
            // show a rewarded video and the second an interstitial.
            for (int i = 0; i < 2; i++)
            {
                Assert.True(Play.Click("FreePlayButton"));
                Play.Wait(2f);
                states.PopGameState();
                Play.Wait(2f);
            }
            Assert.Equal(1, videos);
            Assert.Equal(1, ads);
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    // Closing the store shows the special offer to a non-payer in sessions 8..19, at most
    // SPECIAL_OFFER_TIMES_SHOWN_PER_SESSION (3) times a session.
    [Theory]
    [InlineData("8,N,3")]
    [InlineData("7,N,0")]
    [InlineData("20,N,0")]
    [InlineData("10,Y,0")]
    public void ClosingTheStoreShowsTheSpecialOfferByItsSessionWindowAndCount(string row)
    {
        World.Run((dir, arg) =>
        {
            // The row fields are session, payer and the expected number of special offers over
            // five store closes.
            string[] f = arg.Split(',');
            Profile(dir, int.Parse(f[0]), 0, f[1] == "Y");
            Play.Start(dir);
            Play.Wait(1f);
            int offers = 0;
            for (int i = 0; i < 5; i++)
            {
                Play.Click("StoreButton");
                Play.Wait(0.6f);
                Assert.True(Play.Click("PurchaseDialogClose"));
                Play.Wait(1.1f);
                Assert.Null(UnityEngine.Object.FindObjectOfType<PurchaseDialog>());
                // Play.Click returns false when the special offer is not on screen, so each true
                // result counts one showing. Session 8 must give 3, while sessions 7 and 20 and
                // the payer row give 0.
                if (Play.Click("SpecialOfferClose"))
                    offers++;
                Play.Wait(1.1f);
            }
            Assert.Equal(int.Parse(f[2]), offers);
            Assert.Equal(0, Engine.ExceptionCount);
        }, row);
    }

    // A rewarded video runs its callback when one is ready, else "No Videos Available" shows and a later
    // More Games video does not run it.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RewardedVideoRunsItsCallbackOnlyWhenOneIsReady(bool ready)
    {
        World.Run((dir, available) =>
        {
            Play.Start(dir);
            IronSource.RewardedVideoAvailableForTests = available;
            bool rewarded = false;
            // With no video ready, the callback must not run, and "No Videos Available" shows
            // instead.
            AdManager.Instance.ShowRewarded(AdManager.PlacementName.SPEED_UP, () => rewarded = true);
            Play.Wait(1f);
            Assert.Equal(available, rewarded);
            Assert.Equal(!available, Play.Screen().Contains("TitleLabel: No Videos Available"));
            // The close result is not asserted, because that message only appears in the unready
            // case.
            Play.Click("TapjoyAwardClose");
            Play.Wait(1f);
            // A video is then made ready and More Games plays it. The earlier callback must still
            // not have run, so it is not kept for a later video.
            IronSource.RewardedVideoAvailableForTests = true;
            Assert.True(Play.Click("MoreGamesButton"));
            Play.Wait(1f);
            Assert.Equal(available, rewarded);
            Assert.Equal(0, Engine.ExceptionCount);
        }, ready);
    }

    [Fact]
    public void CrossPromoOpensTheSiblingAppsStorePageAndTakesTheTableColour()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            Assert.True(Play.Click("CrossPromoButton"));
            // The click opens the sibling app's store page and records a post_ad_action event for
            // the Lobby_Native placement.
            Assert.Equal("https://play.google.com/store/apps/details?id=com.welsafen.videopokercasino", Application.lastOpenedURL);
            Assert.Contains(UnityEngine.Analytics.Analytics.RecordedEvents, e => e.name == "post_ad_action" && (string)e.parameters["placement_id"] == "Lobby_Native");

            Color blue = new Color(0f, 0.3f, 0.7f);
            // The colour is set in prefs while in the lobby. After a round trip to a table, the
            // cross promo background must show it.
            PlayerPrefsX.SetColor("video_poker_background_color", blue);
            Assert.True(Play.Click("FreePlayButton"));
            Play.Wait(2f);
            PSGlobals.GetManager<PSGameStateManager>().PopGameState();
            Play.Wait(2f);
            Assert.True(UnityEngine.Object.FindObjectOfType<CrossPromoView>().background.color == blue);
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void MoreGamesWithNoVideoReadySaysNoGamesAvailable()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            // With the video flag left off, More Games shows "No Games Available", and its close
            // button must remove the dialog.
            Assert.True(Play.Click("MoreGamesButton"));
            Play.Wait(1f);
            Assert.Contains("TitleLabel: No Games Available", Play.Screen());
            Assert.True(Play.Click("TapjoyAwardClose"));
            Play.Wait(1f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<TapjoyAwardDialog>());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }
}
