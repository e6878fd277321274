/*
 * Plays the card games through a running game and checks piles, labels and saved prefs: High or
 * Low guessing with its streaks, the free-play deck with dealing and shuffling, and the double-up
 * dialog that multiplies a win through colour or suit guesses. The tests read the scenes' draw,
 * waste and deck piles directly, and one reorders the draw pile to force the coming outcomes. The
 * double-up tests share closes and closedWith, which OpenDoubleUp resets and then feeds from the
 * close event, so a test reads them only after opening through it.
 */
using System.Collections.Generic;
using System.Linq;
using Ixlaria;
using TMPro;
using UnityEngine;
using Xunit;
using static Seen;

// J9 High or Low, J10 free-play deck, J11 double-up card dialog, played through the host's scene.
public class DeckTests
{
    /// <summary>
    /// Written by the handler OpenDoubleUp subscribes: the result the double-up dialog last passed
    /// on closing, and how many times it closed.
    /// </summary>
    static long closedWith;
    static int closes;

    static bool AllFaceDown(Pile pile)
    {
        // An empty pile also counts as all face down, because TrueForAll is true on an empty list.
        return pile.getCardList().TrueForAll(card => !card.isVisible());
    }

    /// <summary>
    /// Taken from the scene list before it is shown, the scene has no cards. Opening it turns one
    /// card face up onto the waste pile, leaving 51; a guess leaves 50. Going back to the menu
    /// returns all 52 cards face down to the draw pile, and entering again starts at 51 with streak
    /// 0.
    /// </summary>
    [Fact]
    public void HighOrLowShowsACardAndShufflesTheCardsBackOnLeaving()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            HighOrLowScene game = (HighOrLowScene)PSSceneManager.Instance._sceneList["HighOrLowScene"];
            Assert.Equal(0, game.drawPile.count() + game.wastePile.count()); // it waits until it is shown
            Assert.True(Play.Click("HighOrLowButton"));
            Play.Wait(1f);
            Card shown = game.wastePile.lastCard();
            Assert.True(shown.isVisible());
            // The screen text lists a face-up card as its name followed by the name in brackets.
            Assert.Contains(shown.name + ": [" + shown.name + "]", Play.Screen());
            Assert.Equal("51", Text("CardCountText"));
            Assert.Equal("HIGHER OR LOWER", Text("GameOverMessage"));
            Assert.True(Play.Click("HigherButton"));
            Assert.Equal("50", Text("CardCountText"));

            Assert.True(Play.Click("MenuButton"));
            Play.Wait(1f);
            Assert.IsType<VideoPokerMenuState>(PSGlobals.GetManager<PSGameStateManager>().CurrentState());
            Assert.NotNull(GameObject.Find("VideoPokerMenuScene"));
            Assert.Null(GameObject.Find("HighOrLowScene"));
            Assert.Equal(0, game.wastePile.count());
            Assert.Equal(52, game.drawPile.count());
            Assert.True(AllFaceDown(game.drawPile));

            Assert.True(Play.Click("HighOrLowButton"));
            Play.Wait(1f);
            Assert.Equal("51", Text("CardCountText"));
            Assert.Equal("Streak 0", Text("StreakText"));
            Assert.True(game.wastePile.lastCard().isVisible());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void HighOrLowGuessesWinLoseOrTieThroughTheWholeDeckAndKeepsTheTopStreak()
    {
        // One folder for both runs, so the second sees the top streak saved by the first.
        string dir = World.NewPrefsFolder();
        World.Run(d =>
        {
            Play.Start(d);
            Play.Click("HighOrLowButton");
            Play.Wait(1f);
            HighOrLowScene game = Object.FindObjectOfType<HighOrLowScene>();
            // the next draws, guessed lower, higher, lower, ...: any, LOSEH, TIE, WINH, WINL, WINH, LOSEL
            foreach (Card.Rank rank in new[] { Card.Rank.King, Card.Rank.Four, Card.Rank.Three, Card.Rank.Five, Card.Rank.Two, Card.Rank.Two, Card.Rank.Ace })
            {
                // Each pass moves the first card of that rank still in the draw pile to its end,
                // which lastCard treats as the next draw, so the seven come out in reverse, Ace
                // first. Each rank has four cards and at most one is on the waste pile, so Find
                // always finds one, and the second pass for Two takes a different card.
                Card card = game.drawPile.cards.Find(c => c.rank == rank);
                game.drawPile.cards.Remove(card);
                game.drawPile.cards.Add(card);
            }
            int streak = 0, top = 0;
            string seen = "";
            for (int left = 51; left > 0; left--)
            {
                // Guesses alternate starting with lower, since 51 is odd, matching the order the
                // existing comment above lists.
                bool higher = left % 2 == 0;
                int last = (int)game.wastePile.lastCard().rank;
                int next = (int)game.drawPile.lastCard().rank;
                // A positive sign means the guess was right. The streak grows on a win, resets on
                // a loss and holds on a tie; win, win, tie, loss gives 1, 2, 2, 0, with top 2.
                int sign = higher ? next - last : last - next;
                string expected = sign > 0 ? "WIN" : sign < 0 ? "LOSE" : "TIE";
                streak = sign > 0 ? streak + 1 : sign < 0 ? 0 : streak;
                top = System.Math.Max(top, streak);
                Assert.True(Play.Click(higher ? "HigherButton" : "LowerButton"));
                Assert.Equal(expected, Text("GameOverMessage"));
                Assert.Equal("Streak " + streak, Text("StreakText"));
                // The top streak label stays blank until some streak above zero.
                Assert.Equal(top == 0 ? "" : top.ToString(), Text("TopStreakText"));
                Assert.Equal((left - 1).ToString(), Text("CardCountText"));
                Assert.True(game.wastePile.lastCard().isVisible());
                seen += expected + (higher ? "H " : "L ");
            }
            foreach (string outcome in new[] { "WINH", "WINL", "LOSEH", "LOSEL", "TIE" })
                Assert.Contains(outcome, seen);
            // The arranged TIE, WINH, WINL, WINH follows a loss, so the streak reaches at least 3.
            Assert.InRange(top, 3, 51);
            Assert.Equal(top, PlayerPrefs.GetInt("top_high_low_streak"));
            // The draw pile is empty after 51 guesses; one more click changes nothing, leaving the
            // count at 0 and all 52 cards on the waste pile.
            Play.Click("LowerButton");
            Assert.Equal("0", Text("CardCountText"));
            Assert.Equal(52, game.wastePile.count());
            Assert.Equal(0, Engine.ExceptionCount);
            Play.Quit();
        }, dir);
        // After the restart, the top streak comes back from top_high_low_streak while the current
        // streak starts at 0.
        World.Run(d =>
        {
            Play.Start(d);
            Play.Click("HighOrLowButton");
            Play.Wait(1f);
            Assert.InRange(int.Parse(Text("TopStreakText")), 3, 51);
            Assert.Equal(PlayerPrefs.GetInt("top_high_low_streak").ToString(), Text("TopStreakText"));
            Assert.Equal("Streak 0", Text("StreakText"));
        }, dir);
    }

    /// <summary>
    /// Opening the scene stacks 52 face-down cards. Each deal moves the top (last) card face up
    /// onto the waste pile. Shuffle gathers every card back face down, and Menu returns to the
    /// lobby.
    /// </summary>
    [Fact]
    public void FreePlayDealsFaceUpShufflesBackFaceDownAndReturnsToTheLobby()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            FreePlayScene game = (FreePlayScene)PSSceneManager.Instance._sceneList["FreePlayScene"];
            Assert.Equal(0, game.drawPile.count()); // it waits until it is shown
            Assert.True(Play.Click("FreePlayButton"));
            Play.Wait(1f);
            Assert.Equal(52, game.drawPile.count());
            Assert.True(AllFaceDown(game.drawPile));
            // Card names read like Rank of Suit in brackets only when face up, so no match means
            // none is showing.
            Assert.DoesNotMatch(@"\[\w+ of \w+\]", Play.Screen());
            for (int dealt = 1; dealt <= 3; dealt++)
            {
                Card top = game.drawPile.lastCard();
                Assert.True(Play.Click("DealCardButton"));
                Assert.Same(top, game.wastePile.lastCard());
                Assert.True(top.isVisible());
                Assert.Contains(top.name + ": [" + top.name + "]", Play.Screen());
                Assert.Equal(52 - dealt, game.drawPile.count());
            }
            Assert.True(Play.Click("ShuffleButton"));
            Assert.Equal(0, game.wastePile.count());
            Assert.Equal(52, game.drawPile.count());
            Assert.True(AllFaceDown(game.drawPile));

            Assert.True(Play.Click("MenuButton"));
            Play.Wait(1f);
            Assert.NotNull(GameObject.Find("VideoPokerMenuScene"));
            Assert.Null(GameObject.Find("FreePlayScene"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void FreePlayShuffleCanLeaveACardWhereItWas()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            Assert.True(Play.Click("FreePlayButton"));
            Play.Wait(1f);
            FreePlayScene game = Object.FindObjectOfType<FreePlayScene>();
            // Seeds UnityEngine.Random before twenty shuffles.
            Random.InitState(7);
            int stayed = 0;
            for (int shuffle = 0; shuffle < 20; shuffle++)
            {
                List<Card> before = new List<Card>(game.drawPile.cards);
                Assert.True(Play.Click("ShuffleButton"));
                Assert.Equal(52, game.drawPile.count());
                // Compares by reference at each index, counting a card object that kept its
                // position through this shuffle.
                stayed += before.Where((card, i) => ReferenceEquals(card, game.drawPile.cards[i])).Count();
            }
            // a fair shuffle leaves one card of the 52 where it was on average
            Assert.InRange(stayed, 5, 40);
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    static DoubleUpGameDialog OpenDoubleUp()
    {
        closes = 0;
        closedWith = -1;
        PSGameNotifications.DoubleUpCloseEventHandler += result =>
        {
            closes++;
            closedWith = result;
        };
        PSUIManager.Instance.OpenCustomDialog<DoubleUpGameDialog>();
        Play.Wait(1.5f);
        DoubleUpGameDialog dialog = Object.FindObjectOfType<DoubleUpGameDialog>();
        // After opening, six cards lie on the waste pile and 46 remain, and the starting win is
        // $1.
        Assert.Equal(6, dialog.wastePile.count());
        Assert.Equal(46, dialog.deckPile.count());
        Assert.Equal("$1", Text("CurrentWinLabel"));
        return dialog;
    }

    /// <summary>Clicks the colour (or suit) button that is right or wrong for the next card.</summary>
    static void Guess(DoubleUpGameDialog dialog, bool suit, bool right)
    {
        // The next card is the deck pile's last. For colour, Red is clicked when the card's
        // redness equals right. For suit, the card's own suit is clicked when right; otherwise
        // Club, or Spade if the card is a Club, so the guess is sure to miss. The button name is
        // the suit name plus sButton, so a wrong guess on a Diamond clicks ClubsButton.
        Card next = dialog.deckPile.lastCard();
        string button = next.isRed() == right ? "RedButton" : "BlackButton";
        if (suit)
            button = (right ? next.suit : next.suit == Card.Suit.Club ? Card.Suit.Spade : Card.Suit.Club) + "sButton";
        Assert.True(Play.Click(button));
        Play.Wait(1.6f);
    }

    /// <summary>
    /// From $1, a right colour guess doubles the win to $2, the labels then offer $4 and $8, and a
    /// right suit guess quadruples it to $8. Alternating five right guesses gives 1 × 2 × 4 × 2 × 4
    /// × 2 = 128, and the fifth closes the dialog once with 128.
    /// </summary>
    [Fact]
    public void DoubleUpRightGuessesMultiplyTheWinAndFiveEndTheGame()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            DoubleUpGameDialog dialog = OpenDoubleUp();
            Guess(dialog, false, true);
            Assert.Equal("$2", Text("CurrentWinLabel"));
            Assert.Equal("$4", Text("DoubleWinLabel"));
            Assert.Equal("$8", Text("QuadWinLabel"));
            Guess(dialog, true, true);
            Assert.Equal("$8", Text("CurrentWinLabel"));
            Guess(dialog, false, true);
            Guess(dialog, true, true);
            Assert.Equal(0, closes);
            Guess(dialog, false, true);
            Assert.Equal(1, closes);
            Assert.Equal(128, closedWith);
            Play.Wait(1.5f);
            Assert.Null(Object.FindObjectOfType<DoubleUpGameDialog>());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    /// <summary>
    /// After one right colour guess ($2), a wrong colour or suit guess drops the win to $0. The
    /// close event has not fired 1.6 s after the click, has fired by 3.3 s, and carries 0.
    /// </summary>
    [Theory]
    [InlineData("False")]
    [InlineData("True")]
    public void DoubleUpWrongGuessLosesTheWinAndClosesAfterTwoSeconds(string suit)
    {
        World.Run((dir, bySuit) =>
        {
            Play.Start(dir);
            DoubleUpGameDialog dialog = OpenDoubleUp();
            Guess(dialog, false, true);
            Guess(dialog, bool.Parse(bySuit), false);
            Assert.Equal("$0", Text("CurrentWinLabel"));
            Assert.Equal(0, closes);
            Play.Wait(1.7f);
            Assert.Equal(1, closes);
            Assert.Equal(0, closedWith);
            Play.Wait(1.5f);
            Assert.Null(Object.FindObjectOfType<DoubleUpGameDialog>());
            Assert.Equal(0, Engine.ExceptionCount);
        }, suit);
    }

    /// <summary>
    /// A right suit guess turns $1 into $4, and Take Winnings closes the dialog at once, passing 4.
    /// </summary>
    [Fact]
    public void DoubleUpTakeWinningsClosesWithTheCurrentWin()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            DoubleUpGameDialog dialog = OpenDoubleUp();
            Guess(dialog, true, true);
            Assert.True(Play.Click("TakeWinningsButton"));
            Assert.Equal(1, closes);
            Assert.Equal(4, closedWith);
            Play.Wait(1.5f);
            Assert.Null(Object.FindObjectOfType<DoubleUpGameDialog>());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }
}
