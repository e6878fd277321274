/*
 * Drives Keno from the lobby through the real scene: picking numbers, setting the bet, starting
 * rounds, and reading results from labels, cell colours, the drawn balls and the player's
 * currency. Each test enters Keno with EnterKeno after Play.Start, then clicks named buttons and
 * waits long enough for the draw to finish. Coin checks use a factor of five: the credit label
 * shows coins / 5, and a bet or win of n credits moves 5n coins. Random.InitState fixes the draw
 * where a test needs exact balls or wins.
 */
using System.Collections.Generic;
using System.Linq;
using Ixlaria;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Seen;

// J8: Keno, played through the host's scene from the lobby's Keno button.
public class KenoTests
{
    /// <summary>
    /// Reads each drawn ball's number from the TextMeshPro text among its children, in the order
    /// KenoScene keeps them in kenoBalls.
    /// </summary>
    static List<int> Balls()
    {
        return Object.FindObjectOfType<KenoScene>().kenoBalls.Select(b => int.Parse(b.GetComponentInChildren<TextMeshPro>().text)).ToList();
    }

    /// <summary>
    /// Cell colour is how the tests read card state: white for unpicked, yellow (1,1,0) for picked,
    /// and red (1,0,0) for a picked number that was drawn.
    /// </summary>
    static Color Cell(int number)
    {
        return GameObject.Find("Number" + number).GetComponent<Image>().color;
    }

    /// <summary>
    /// Clicks the lobby's Keno button and waits a second; every Keno test relies on the current
    /// state being KenoState before it touches the card.
    /// </summary>
    static void EnterKeno()
    {
        Assert.True(Play.Click("KenoButton"));
        Play.Wait(1f);
        Assert.IsType<KenoState>(PSGlobals.GetManager<PSGameStateManager>().CurrentState());
    }

    [Fact]
    public void PlayedRoundTakesTheBetDrawsTwentyAndPaysThePaytable()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            EnterKeno();
            long coins = Currency().GetCount("coin");
            Assert.Equal("CREDIT " + coins / 5, Text("CreditsLabel"));
            // Start stays disabled until at least one number is picked.
            Assert.False(GameObject.Find("StartButton").GetComponent<Button>().IsInteractable());
            foreach (int number in new[] { 16, 5, 35, 67, 1 })
                Assert.True(Play.Click("Number" + number));
            Assert.Equal(new Color(1, 1, 0), Cell(16));
            Assert.Equal("BET 1", Text("BetMultiplierLabel"));
            Assert.True(Play.Click("BetOneButton"));
            Assert.Equal("BET 2", Text("BetMultiplierLabel"));

            // With seed 1 and these five picks, 16, 5, 35 and 67 appear among the twenty balls but
            // 1 does not, so four of five hit. The win is PAYTABLE[5][4] times the bet of 2, and
            // the 2-credit bet costs 10 coins at Start, which also adds one xp.
            Random.InitState(1);
            Assert.True(Play.Click("StartButton"));
            Assert.Equal(coins - 2 * 5, Currency().GetCount("coin"));
            Assert.Equal(1, Currency().GetCount("xp"));
            Play.Wait(8f);

            List<int> balls = Balls();
            Assert.Equal(new[] { 16, 5, 35, 67, 65, 40, 32, 80, 60, 9, 10, 43, 71, 63, 27, 52, 15, 33, 45, 69 }, balls);
            Assert.Equal(new Color(1, 0, 0), Cell(67));
            Assert.Equal(new Color(1, 1, 0), Cell(1));
            int win = KenoPaytableView.PAYTABLE[5][4] * 2;
            Assert.Equal("WIN " + win, Text("WinLabel"));
            Assert.Equal(coins - 2 * 5 + win * 5, Currency().GetCount("coin"));
            // On fresh prefs, the stored history after one round equals that round's twenty balls
            // in draw order.
            Assert.Equal(balls, PlayerPrefsX.GetIntArray("keno_hit_history"));
            Assert.True(GameObject.Find("StartButton").GetComponent<Button>().IsInteractable());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void QuickPickFillsTheCardAndEraseClearsIt()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            EnterKeno();
            Assert.True(Play.Click("QuikPickButton"));
            // Quick pick marks exactly ten of the eighty cells, leaves the bet at 1 and enables
            // Start; Erase returns every cell to white and disables Start again.
            Assert.Equal(10, Enumerable.Range(1, 80).Count(n => Cell(n) == new Color(1, 1, 0)));
            Assert.Equal("BET 1", Text("BetMultiplierLabel"));
            Assert.True(GameObject.Find("StartButton").GetComponent<Button>().IsInteractable());
            Assert.True(Play.Click("EraseButton"));
            Assert.Equal(0, Enumerable.Range(1, 80).Count(n => Cell(n) != Color.white));
            Assert.False(GameObject.Find("StartButton").GetComponent<Button>().IsInteractable());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void StartWithNoPickOrNoBetSaysSoAndTakesNothing()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            EnterKeno();
            long coins = Currency().GetCount("coin");
            // bet one steps past the top to no bet
            Assert.True(Play.Click("Number7"));
            // Nine clicks take the bet from 1 to 10, with the loop variable naming the bet each
            // click reaches; the single click after BET 10 is the one checked next.
            for (int bet = 2; bet <= 10; bet++)
                Assert.True(Play.Click("BetOneButton"));
            Assert.Equal("BET 10", Text("BetMultiplierLabel"));
            Assert.True(Play.Click("BetOneButton"));
            Assert.Equal("BET 0", Text("BetMultiplierLabel"));
            // Starting at bet 0 opens the message dialog instead of playing; it must be closed and
            // given a second to leave. Coins are compared only at the end, showing neither refusal
            // took any.
            Assert.True(Play.Click("StartButton"));
            Assert.Equal("You must bet at least 1 credit", Object.FindObjectOfType<TapjoyAwardDialog>().summaryLabel.text);
            Assert.True(Play.Click("TapjoyAwardClose"));
            Play.Wait(1f);
            Assert.Null(Object.FindObjectOfType<TapjoyAwardDialog>());

            // erase leaves no pick and bet max off; auto spin with no pick says so
            Assert.True(Play.Click("EraseButton"));
            Assert.False(Play.Click("BetMaxButton"));
            Assert.True(Play.Click("AutoSpinButton"));
            Assert.Equal("You must pick at least 1 number", Object.FindObjectOfType<TapjoyAwardDialog>().summaryLabel.text);
            Assert.Equal(coins, Currency().GetCount("coin"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void HotAndColdListsFollowTheHistory()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            // 1..10 drawn three times, 11..70 once, 71..80 never
            List<int> history = new List<int>();
            // Numbers 1 to 10 get three entries each and 11 to 70 one each, 90 in all. The ten
            // most frequent are then 1 to 10 and the ten never drawn are 71 to 80.
            for (int number = 1; number <= 70; number++)
                history.AddRange(Enumerable.Repeat(number, number <= 10 ? 3 : 1));
            PlayerPrefsX.SetIntArray("keno_hit_history", history.ToArray());
            EnterKeno();
            Assert.Null(GameObject.Find("HotColdPopup"));
            Assert.True(Play.Click("HotColdButton"));
            // Hot and cold labels are sorted before comparing, so only which numbers appear is
            // checked, not their order on screen.
            Assert.Equal(Enumerable.Range(1, 10), Enumerable.Range(1, 10).Select(i => int.Parse(Text("Hot" + i))).OrderBy(n => n));
            Assert.Equal(Enumerable.Range(71, 10), Enumerable.Range(1, 10).Select(i => int.Parse(Text("Cold" + i))).OrderBy(n => n));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void BetMaxPlaysTenAtOnce()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            EnterKeno();
            long coins = Currency().GetCount("coin");
            // Bet Max both sets BET 10 and starts the round with no Start click, taking 50 coins.
            // No seed is fixed here, so the expected win covers both cases: PAYTABLE[1][1] times
            // 10 if 20 was drawn, otherwise zero.
            Assert.True(Play.Click("Number20"));
            Assert.True(Play.Click("BetMaxButton"));
            Assert.Equal("BET 10", Text("BetMultiplierLabel"));
            Assert.Equal(coins - 10 * 5, Currency().GetCount("coin"));
            Play.Wait(8f);
            int win = Balls().Contains(20) ? KenoPaytableView.PAYTABLE[1][1] * 10 : 0;
            Assert.Equal("WIN " + win, Text("WinLabel"));
            Assert.Equal(coins - 10 * 5 + win * 5, Currency().GetCount("coin"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void TooFewCoinsOpensOutOfCoins()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            EnterKeno();
            // Leaves 4 coins, one short of the 5 a one-credit bet costs, so Start must open the
            // out-of-coins dialog and take nothing.
            Currency().Remove("coin", Currency().GetCount("coin") - 4);
            Assert.True(Play.Click("Number20"));
            Assert.True(Play.Click("StartButton"));
            Assert.NotNull(Object.FindObjectOfType<OutOfCoinsDialog>());
            Assert.Equal(4, Currency().GetCount("coin"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void AutoSpinKeepsPlayingUntilStartIsPressedAgain()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            EnterKeno();
            Assert.True(Play.Click("Number20"));
            // Auto spin relabels Start as STOP and keeps starting rounds; three xp after 15 s
            // means three rounds began. Pressing Start again returns the label to START, and xp
            // stays at 3 through another 15 s.
            Random.InitState(1);
            Assert.True(Play.Click("AutoSpinButton"));
            Assert.Equal("STOP", GameObject.Find("StartButton").GetComponent<SpinButton>().buttonLabel.text);
            Play.Wait(15f);
            Assert.Equal(3, Currency().GetCount("xp"));
            Assert.True(Play.Click("StartButton"));
            Assert.Equal("START", GameObject.Find("StartButton").GetComponent<SpinButton>().buttonLabel.text);
            Play.Wait(15f);
            Assert.Equal(3, Currency().GetCount("xp"));
            Assert.True(GameObject.Find("StartButton").GetComponent<Button>().IsInteractable());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void LastBallHitThatWinsPlaysThreeBonusSpinsAndPaysTheirTotal()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            EnterKeno();
            long coins = Currency().GetCount("coin");
            Assert.Null(GameObject.Find("BonusSpinStatus"));
            Assert.True(Play.Click("Number36"));
            // Seed 45 makes the single pick 36 the twentieth ball, which the test asserts. That
            // last-ball hit pays 3 and shows three bonus spins left with a zero total.
            Random.InitState(45);
            Assert.True(Play.Click("StartButton"));
            Play.Wait(6.5f);
            Assert.Equal(36, Balls()[19]);
            Assert.Equal("WIN 3", Text("WinLabel"));
            Assert.Equal("3", Text("SpinsLeftLabel"));
            Assert.Equal("0", Text("TotalWonLabel"));
            Play.Wait(30f);
            // each bonus spin hits 36: it pays 3 and adds twice that to the bonus total
            Assert.Equal("BONUS WIN 18", Text("WinLabel"));
            Assert.Null(GameObject.Find("BonusSpinStatus"));
            // In credits: minus 1 for the bet, plus 3 for the base win, plus 3 for each of the
            // three bonus spins, plus the bonus total of 18, all times five coins. xp stays at 1.
            // The 80 history entries are the base draw and three bonus draws of twenty each.
            Assert.Equal(coins + (-1 + 3 + 3 * 3 + 18) * 5, Currency().GetCount("coin"));
            Assert.Equal(1, Currency().GetCount("xp"));
            Assert.Equal(80, PlayerPrefsX.GetIntArray("keno_hit_history").Length);
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }
}
