/*
 * Plays video poker rounds through the host and checks the results: each scenario runs inside
 * World.Run with a fresh prefs folder, starts play, clicks named scene objects, waits game time,
 * and then asserts on labels, coin counts, card faces and the current state. Theory parameters
 * reach the lambdas only as the string argument, joined with spaces and split again inside. The
 * helpers find the scene and enter a game from the menu. They also rig the draw pile so that the
 * next draws are known, which lets a round's hand and payout be predicted exactly. Every scenario
 * ends by checking that Engine.ExceptionCount stayed zero.
 */
using System.Collections.Generic;
using System.Linq;
using Ixlaria;
using TMPro;
using UnityEngine;
using Xunit;
using static Seen;

// J4, J5, J6, J7: a round of video poker, double-up, multi-hand and change bet, played through the host's scene.
public class VideoPokerTests
{
    /// <summary>
    /// Searches the loaded objects on every call, so it is only meaningful once a game scene has
    /// been entered; Unity returns null when no such object exists.
    /// </summary>
    static VideoPokerScene Table()
    {
        return Object.FindObjectOfType<VideoPokerScene>();
    }

    /// <summary>
    /// The button names double as object names: the hand-count button ("1", "3", …) is clicked
    /// first, then the game, and the one-second wait lets the scene switch finish before callers
    /// look for its objects.
    /// </summary>
    static void Enter(string dir, string hands, string game)
    {
        Play.Start(dir);
        Assert.True(Play.Click(hands));
        Assert.True(Play.Click(game));
        Play.Wait(1f);
    }

    /// <summary>Ranks whose four cards are all still in the draw pile.</summary>
    static List<Card.Rank> FullRanks()
    {
        // Sorted ascending, so index 0 is the lowest such rank. Because every suit of these ranks
        // is still in the pile, Stack can ask for any suit without First throwing.
        return Table().drawPile.cards.GroupBy(c => c.rank).Where(g => g.Count() == 4).Select(g => g.Key).OrderBy(r => r).ToList();
    }

    /// <summary>Orders the draw pile so that the next draws give these cards, in this order.</summary>
    static void Stack(params (Card.Rank rank, Card.Suit suit)[] cards)
    {
        // Cards are moved to the end of the list in reverse order, so the first requested card
        // ends up last; for (A, B, C), the pile ends …, C, B, A, and A is drawn first.
        pileDeck deck = Table().drawPile;
        foreach (var wanted in cards.Reverse())
        {
            Card card = deck.cards.First(c => c.rank == wanted.rank && c.suit == wanted.suit);
            deck.cards.Remove(card);
            deck.cards.Add(card);
        }
    }

    /// <summary>Deals and draws a hand of three of a kind, holding the second card.</summary>
    static void PlayTrips()
    {
        // Deal, then hold the second card (Pile2 is index 1), so four cards get replaced on the
        // draw.
        Assert.True(Play.Click("DealButton"));
        Play.Wait(1f);
        Assert.True(Play.Click("Pile2"));
        // The held card's rank cannot be full[0] or full[1], because those ranks still have all
        // four cards in the pile; three of full[0] plus one of full[1] therefore make exactly
        // three of a kind.
        List<Card.Rank> full = FullRanks();
        Stack((full[0], Card.Suit.Club), (full[0], Card.Suit.Diamond), (full[0], Card.Suit.Spade), (full[1], Card.Suit.Heart));
        Assert.True(Play.Click("DealButton"));
        Play.Wait(2f);
    }

    [Theory]
    [InlineData("1", typeof(VideoPokerState), "VideoPokerScene")]
    [InlineData("3", typeof(MultihandVideoPokerState), "ThreeHandVideoPokerScene")]
    [InlineData("5", typeof(FiveHandVideoPokerState), "FiveHandVideoPokerScene")]
    [InlineData("10", typeof(TenHandVideoPokerState), "TenHandVideoPokerScene")]
    [InlineData("25", typeof(TwentyHandVideoPokerState), "TwentyFiveHandVideoPokerScene")]
    [InlineData("50", typeof(FiftyHandVideoPokerState), "FiftyHandVideoPokerScene")]
    public void EachHandCountLeadsToItsStateAndBack(string handCount, System.Type state, string scene)
    {
        World.Run((d, arg) =>
        {
            string[] args = arg.Split(' ');
            Play.Start(d);
            Assert.True(Play.Click(args[0]));
            Assert.True(Play.Click("JacksOrBetter"));
            Play.Wait(1f);
            // Types are compared by name because the state type in the freshly loaded world is not
            // the same System.Type object as the one in the attribute.
            Assert.Equal(args[1], CurrentState().GetType().Name);
            Assert.NotNull(GameObject.Find(args[2]));
            Assert.Null(GameObject.Find("VideoPokerMenuScene"));
            Assert.NotNull(GameObject.Find("VideoPokerHud"));
            Assert.True(Play.Click("MenuButton"));
            Play.Wait(1f);
            Assert.IsType<VideoPokerMenuState>(CurrentState());
            Assert.NotNull(GameObject.Find("VideoPokerMenuScene"));
            Assert.Null(GameObject.Find(args[2]));
            Assert.Equal(0, Engine.ExceptionCount);
        }, handCount + " " + state.Name + " " + scene);
    }

    [Fact]
    public void WinningAndLosingRoundsTakeTheBetAndPayThePaytable()
    {
        World.Run(dir =>
        {
            Enter(dir, "1", "JacksOrBetter");
            VideoPokerScene table = Table();
            Assert.Equal("Jacks or Better", Text("GameNameLabel"));
            Assert.Equal("DEAL", Text("DealLabel"));
            // At the default $.05 bet, one credit costs 5 coins, so 10000 coins show as 2000
            // credits.
            Assert.Equal("CREDIT 2000", Text("CreditLabel"));
            // BetOneButton steps the bet from 1 up to 5 and wraps back to 1; six clicks starting
            // from BET 1 leave BET 2.
            foreach (string bet in new[] { "BET 2", "BET 3", "BET 4", "BET 5", "BET 1", "BET 2" })
            {
                Assert.True(Play.Click("BetOneButton"));
                Assert.Equal(bet, Text("BetMultiplierLabel"));
            }

            Assert.True(Play.Click("DealButton"));
            Play.Wait(1f);
            // Dealing takes the bet at once: 2 credits × 5 coins = 10 coins, and the deal also
            // grants one xp.
            Assert.Equal(10000 - 2 * 5, Coins());
            Assert.Equal(1, Currency().GetCount("xp"));
            Assert.Equal("DRAW", Text("DealLabel"));
            // Every dealt card is face up, and its sprite is named after the card.
            Assert.All(table.tablePiles, p => Assert.Equal(p.firstCard().name, p.firstCard().GetComponent<SpriteRenderer>().sprite.name));
            // Each click on a pile toggles its hold label, so the third click leaves the second
            // card held for the draw.
            Assert.True(Play.Click("Pile2"));
            Assert.True(table.holdLabels[1].gameObject.activeSelf);
            Assert.True(Play.Click("Pile2"));
            Assert.False(table.holdLabels[1].gameObject.activeSelf);
            Assert.True(Play.Click("Pile2"));
            Card held = table.tablePiles[1].firstCard();
            List<Card.Rank> full = FullRanks();
            Stack((full[0], Card.Suit.Club), (full[0], Card.Suit.Diamond), (full[0], Card.Suit.Spade), (full[1], Card.Suit.Heart));
            Assert.True(Play.Click("DealButton"));
            Play.Wait(2f);
            Assert.Same(held, table.tablePiles[1].firstCard());
            Assert.Equal(new[] { full[0], full[0], full[0], full[1] }, new[] { 0, 2, 3, 4 }.Select(i => table.tablePiles[i].firstCard().rank));
            Assert.All(table.holdLabels, l => Assert.False(l.gameObject.activeSelf));
            Assert.Equal("3 OF A KIND", Text("WinTitleLabel"));
            // Three of a kind pays 3 per credit, and at BET 2 that is WIN 6. In coins this is 3 ×
            // 2 × 5 = 30, giving 10020 coins, which shows as CREDIT 2004.
            Assert.Equal("WIN 6", Text("CurrentWinLabel"));
            Assert.Equal(10000 - 10 + 3 * 2 * 5, Coins());
            Assert.Equal("CREDIT 2004", Text("CreditLabel"));
            Assert.Equal("DEAL", Text("DealLabel"));
            // "PayoutName" is ten characters long, so Substring(10) gives the row suffix shared
            // with that row's PayoutColumn1Item; both labels turn white for the winning row.
            TextMeshPro line = Object.FindObjectsOfType<TextMeshPro>().First(t => t.name.StartsWith("PayoutName") && t.text == "3 OF A KIND");
            Assert.Equal(Color.white, line.color);
            Assert.Equal(Color.white, GameObject.Find("PayoutColumn1Item" + line.name.Substring(10)).GetComponent<TextMeshPro>().color);
            Assert.NotNull(GameObject.Find("DoubleButton"));

            // The next deal takes the 10 coins again: 10020 − 10 = 10010.
            Assert.True(Play.Click("DealButton"));
            Play.Wait(1f);
            Assert.Equal(10010, Coins());
            full = FullRanks();
            // No card is held, so all five are replaced by cards of distinct ranks in mixed suits;
            // the round is asserted to lose.
            Stack((full[0], Card.Suit.Club), (full[1], Card.Suit.Diamond), (full[2], Card.Suit.Spade), (full[3], Card.Suit.Heart), (full[full.Count - 2], Card.Suit.Club));
            Assert.True(Play.Click("DealButton"));
            Play.Wait(2f);
            Assert.Equal("GAME OVER", Text("WinTitleLabel"));
            Assert.Null(GameObject.Find("CurrentWinLabel"));
            Assert.Null(GameObject.Find("DoubleButton"));
            // A losing draw takes nothing more, because the bet was already paid at the deal.
            Assert.Equal(10010, Coins());

            // BetMaxButton sets BET 5 and deals immediately, charging 5 × 5 = 25 coins and leaving
            // the round waiting to DRAW.
            Assert.True(Play.Click("BetMaxButton"));
            Play.Wait(1f);
            Assert.Equal("BET 5", Text("BetMultiplierLabel"));
            Assert.Equal(10010 - 5 * 5, Coins());
            Assert.Equal("DRAW", Text("DealLabel"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void TooFewCoinsOpensOutOfCoinsAndDealsNothing()
    {
        World.Run(dir =>
        {
            Enter(dir, "1", "JacksOrBetter");
            // This leaves 4 coins, fewer than the 5 coins one credit costs.
            Currency().Remove("coin", Coins() - 4);
            Assert.True(Play.Click("DealButton"));
            Play.Wait(1f);
            Assert.NotNull(Object.FindObjectOfType<OutOfCoinsDialog>());
            Assert.Equal(4, Coins());
            Assert.Equal(0, Currency().GetCount("xp"));
            Assert.Equal("DEAL", Text("DealLabel"));
            // No deal happened, so all table cards stay face down and no xp is granted.
            Assert.All(Table().tablePiles, p => Assert.False(p.firstCard().isVisible()));
            // After a further wait, the flashing label asks for the credits needed to play.
            Play.Wait(1.5f);
            Assert.Equal("Play 5 Credits", Text("FlashingLabel"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    /// <summary>Puts a card of that rank from the draw pile on the pile, face up or down as the card it replaces.</summary>
    static void Put(int pile, Card.Rank rank)
    {
        // Swaps the pile's card for one of the given rank taken from the draw pile; the old card
        // goes back into the draw pile.
        VideoPokerScene table = Table();
        Card old = table.tablePiles[pile].getCard();
        bool faceUp = old.isVisible();
        Card card = table.drawPile.cards.First(c => c.rank == rank);
        table.drawPile.removeCard(card);
        table.drawPile.addCard(old, true);
        if (faceUp)
            card.flip();
        table.tablePiles[pile].addCard(card, false);
    }

    [Theory]
    [InlineData("higher")]
    [InlineData("equal")]
    [InlineData("lower")]
    public void DoubleUpPicksACardAgainstTheDealers(string pick)
    {
        World.Run((dir, outcome) =>
        {
            Enter(dir, "1", "JacksOrBetter");
            PlayTrips();
            // In a fresh world the bet is 1 credit, so the trips pay 3 × 5 = 15 coins on top of
            // the 5-coin bet.
            Assert.Equal(10000 - 5 + 15, Coins());
            Assert.True(Play.Click("DoubleButton"));
            Play.Wait(1f);
            // Starting the double-up stakes the win, putting the coins back to 10000 − 5.
            Assert.Equal(10000 - 5, Coins());
            Assert.Equal("Select Higher Card", Text("WinTitleLabel"));
            VideoPokerScene table = Table();
            Assert.True(table.tablePiles[0].firstCard().isVisible());
            Assert.All(table.tablePiles.Skip(1), p => Assert.False(p.firstCard().isVisible()));
            List<Card> deck = table.drawPile.cards;
            // The dealer's rank is the first of the rank values 6 through 10 that still has at
            // least two cards in the pile, so the "equal" case can draw a second card of that
            // rank.
            Card.Rank dealer = Enumerable.Range(6, 5).Select(r => (Card.Rank)r).First(r => deck.Count(c => c.rank == r) >= 2);
            // "Higher" takes the first pile card ranked above the dealer's card. "Lower" takes the
            // first card ranked below it, skipping Joker.
            Card.Rank picked = outcome == "equal" ? dealer
                : outcome == "higher" ? deck.First(c => c.rank > dealer).rank : deck.First(c => c.rank < dealer && c.rank != Card.Rank.Joker).rank;
            // The dealer's card goes on pile 0 and the player's pick on pile 2, which is the pile
            // named Pile3 that gets clicked.
            Put(0, dealer);
            Put(2, picked);
            Assert.True(Play.Click("Pile3"));
            Play.Wait(3f);
            Assert.All(table.tablePiles, p => Assert.True(p.firstCard().isVisible()));
            if (outcome == "higher")
            {
                Assert.Equal("YOU WIN", Text("WinTitleLabel"));
                Assert.Equal("WIN 6", Text("CurrentWinLabel"));
                // A win doubles the stake: WIN 6 shows the doubled 3 credits, which are 30 coins,
                // and another double-up is offered.
                Assert.Equal(10000 - 5 + 30, Coins());
                Assert.NotNull(GameObject.Find("DoubleButton"));
            }
            else
            {
                Assert.Equal(outcome == "equal" ? "PUSH" : "GAME OVER", Text("WinTitleLabel"));
                // A push hands the 15 coins back, while a loss keeps them; both cases end the
                // double-up and offer BuyCreditsButton instead.
                Assert.Equal(outcome == "equal" ? 10000 - 5 + 15 : 10000 - 5, Coins());
                Assert.Null(GameObject.Find("DoubleButton"));
                Assert.NotNull(GameObject.Find("BuyCreditsButton"));
            }
            Assert.Equal("DEAL", Text("DealLabel"));
            Assert.Equal(0, Engine.ExceptionCount);
        }, pick);
    }

    static string[] Deck(VideoPokerScene table)
    {
        // Names of all cards across the draw, waste and table piles, so the deck can be counted
        // wherever the cards lie.
        return table.drawPile.cards.Concat(table.wastePile.cards).Concat(table.tablePiles.SelectMany(p => p.cards)).Select(c => c.name).ToArray();
    }

    [Fact]
    public void WildGamesChangeTheDeckAndLeavingPutsItBack()
    {
        World.Run(dir =>
        {
            Enter(dir, "1", "DeucesWild");
            VideoPokerScene table = Table();
            string[] deck = Deck(table);
            Assert.Equal(52, deck.Length);
            // Deuces Wild keeps 52 cards but replaces the four twos with wild twos, and going back
            // to the menu restores the plain twos.
            Assert.Equal(new[] { "Wild Two of Clubs", "Wild Two of Diamonds", "Wild Two of Hearts", "Wild Two of Spades" }, deck.Where(n => n.Contains("Two")).OrderBy(n => n));
            Assert.True(Play.Click("MenuButton"));
            Play.Wait(1f);
            deck = Deck(table);
            Assert.Equal(52, deck.Length);
            Assert.Equal(new[] { "Two of Clubs", "Two of Diamonds", "Two of Hearts", "Two of Spades" }, deck.Where(n => n.Contains("Two")).OrderBy(n => n));

            Assert.True(Play.Click("DoubleJokersWild"));
            Play.Wait(1f);
            deck = Deck(table);
            // Double Jokers Wild adds two jokers for 54 cards; leaving removes them and any wild
            // card.
            Assert.Equal(54, deck.Length);
            Assert.Equal(new[] { "Black Joker", "Red Joker" }, deck.Where(n => n.Contains("Joker")).OrderBy(n => n));
            Assert.True(Play.Click("MenuButton"));
            Play.Wait(1f);
            Assert.Equal(52, Deck(table).Length);
            Assert.DoesNotContain(Deck(table), n => n.Contains("Joker") || n.Contains("Wild"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Theory]
    [InlineData(0, 0.5f)]
    [InlineData(1, 0.4f)]
    [InlineData(2, 0.3f)]
    [InlineData(3, 0.1f)]
    [InlineData(4, 0f)]
    public void PrefsSetTheDealTimeAndTheCardBack(int speed, float dealTime)
    {
        World.Run((dir, arg) =>
        {
            Play.Start(dir);
            // The card back sprite is registered as a resource and both prefs are set before the
            // game is picked, because the assertions read dealTime and the card backs right after
            // entry.
            Resources.Add("Cards/Back_2", Scenes.Sprite("Back_2"));
            PlayerPrefs.SetInt("video_poker_deal_speed", int.Parse(arg.Split(' ')[0]));
            PlayerPrefs.SetString("video_poker_card_back", "Back_2");
            Assert.True(Play.Click("JacksOrBetter"));
            Play.Wait(1f);
            // Parsing with InvariantCulture matches the formatting of the argument, so a value
            // such as 0.5 survives the round trip in any locale.
            Assert.Equal(float.Parse(arg.Split(' ')[1], System.Globalization.CultureInfo.InvariantCulture), Table().dealTime);
            Assert.All(Table().tablePiles, p => Assert.Equal("Back_2", p.firstCard().GetComponent<SpriteRenderer>().sprite.name));
            Assert.True(Play.Click("DealButton"));
            // The wait covers the slowest tested deal speed before DRAW is checked.
            Play.Wait(3.5f);
            Assert.Equal("DRAW", Text("DealLabel"));
            Assert.Equal(0, Engine.ExceptionCount);
        }, speed + " " + dealTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    [Fact]
    public void ChangeBetStoresTheBetAndUpdatesTheLabels()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            Assert.Equal("$.05", Text("BetAmountLabel"));
            Assert.True(Play.Click("ChangeBetButton"));
            Play.Wait(1f);
            Assert.True(Play.Click("Bet 1"));
            Play.Wait(1f);
            // The bet is stored as a count of cents: $1 is kept as 100, and $.25 further down as
            // 25.
            Assert.Equal(100, PlayerPrefsX.GetLong("video_poker_bet"));
            Assert.Equal("$1", Text("BetAmountLabel"));
            Assert.Equal("10000", Text("AmountLabel"));

            Assert.True(Play.Click("JacksOrBetter"));
            Play.Wait(1f);
            Assert.Equal("$1", Text("BetAmountLabel"));
            // At a $1 bet, 100 coins make one credit, so 10000 coins show as CREDIT 100.
            Assert.Equal("CREDIT 100", Text("CreditLabel"));
            // This leaves 2000 coins; the dialog then refuses the Bet 25 and Bet 100 buttons but
            // accepts $.25.
            Currency().Remove("coin", 8000);
            Assert.True(Play.Click("ChangeBetButton"));
            Play.Wait(1f);
            Assert.False(Play.Click("Bet 25"));
            Assert.False(Play.Click("Bet 100"));
            Assert.True(Play.Click("Bet .25"));
            Play.Wait(1f);
            Assert.Null(Object.FindObjectOfType<PokerBetSelectDialog>());
            Assert.Equal(25, PlayerPrefsX.GetLong("video_poker_bet"));
            Assert.Equal("$.25", Text("BetAmountLabel"));
            // At $.25, 2000 coins show as 80 credits, and a 1-credit deal costs 25 coins.
            Assert.Equal("CREDIT 80", Text("CreditLabel"));
            Assert.True(Play.Click("DealButton"));
            Play.Wait(1f);
            Assert.Equal(2000 - 25, Coins());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Theory]
    [InlineData(3)]
    [InlineData(5)]
    [InlineData(10)]
    [InlineData(25)]
    [InlineData(50)]
    public void MultiHandRoundDrawsEachHandFromItsOwnDeckAndPaysEveryHand(int hands)
    {
        World.Run((dir, count) =>
        {
            int n = int.Parse(count);
            Enter(dir, count, "JacksOrBetter");
            VideoPokerScene table = Table();
            // The table piles form one hand, and the hands array holds the other n − 1.
            Assert.Equal(n - 1, table.hands.Length);
            Assert.True(Play.Click("DealButton"));
            Play.Wait(1f);
            // Each of the n hands is charged a 1-credit bet of 5 coins.
            Assert.Equal(10000 - 5 * n, Coins());
            string[] dealt = table.tablePiles.Select(p => p.firstCard().name).ToArray();
            Assert.True(Play.Click("Pile2"));
            // Holding the second card copies it face up into position 1 of every extra hand, while
            // the unheld positions stay face down.
            Assert.All(table.hands, h => Assert.Equal(dealt[1], h.handPiles[1].firstCard().name));
            Assert.All(table.hands, h => Assert.True(h.handPiles[1].firstCard().isVisible()));
            Assert.All(table.hands, h => Assert.False(h.handPiles[0].firstCard().isVisible()));
            // The stacked cards are drawn first and go to the table's own hand, which becomes four
            // of a kind.
            Card.Rank quads = FullRanks()[0];
            Stack((quads, Card.Suit.Club), (quads, Card.Suit.Diamond), (quads, Card.Suit.Spade), (quads, Card.Suit.Heart));
            Assert.True(Play.Click("DealButton"));
            // Rounds with 25 or more hands get a longer wait so that every hand finishes drawing.
            Play.Wait(n >= 25 ? 12f : 6f);

            Assert.Equal("4 OF A KIND", Text("WinTitleLabel"));
            VideoPokerGame game = table.videoPokerGame;
            // The results list starts with the table hand's quads, and won starts at 25, the
            // credits those quads pay at a 1-credit bet.
            var results = new List<VideoPokerGame.PokerHandType> { VideoPokerGame.PokerHandType.QUADS };
            long won = 25;
            foreach (VideoPokerHandView hand in table.hands)
            {
                Card[] cards = hand.handPiles.Select(p => p.firstCard()).ToArray();
                Assert.All(cards, c => Assert.True(c.isVisible()));
                Assert.Equal(dealt[1], cards[1].name);
                // Each extra hand has five distinct cards, and none of its replaced cards is among
                // those dealt to the table hand, which shows it drew from its own deck.
                Assert.Equal(5, cards.Select(c => c.name).Distinct().Count());
                Assert.DoesNotContain(cards.Where((c, i) => i != 1), c => dealt.Contains(c.name));
                // Each extra hand is scored with the game's own evaluator, and its win label and
                // credits are checked against that result.
                game.ReadHand(cards);
                Assert.Equal(game.winAmount > 0 ? game.winString : "", hand.winString.text);
                won += game.winAmount;
                if (game.winAmount > 0)
                    results.Add(game.winResult);
            }
            // The expected coins are the start, minus n hands × 5 coins, plus all credits won × 5
            // coins.
            Assert.Equal(10000 - 5 * n + won * 5, Coins());
            foreach (MultihandPaytableItem item in Object.FindObjectsOfType<MultihandPaytableItem>())
                Assert.Equal(results.Count(r => r == item.winResult).ToString(), item.countLabel.text);

            Assert.True(Play.Click("DealButton"));
            Play.Wait(2f);
            // The next deal turns every extra hand face down and clears its win text.
            Assert.All(table.hands, h => Assert.All(h.handPiles, p => Assert.False(p.firstCard().isVisible())));
            Assert.All(table.hands, h => Assert.Equal("", h.winString.text));
            Assert.Equal(0, Engine.ExceptionCount);
        }, hands.ToString());
    }

    [Fact]
    public void MultiHandPaytableRowsFollowTheBetRaisedBeforeTheGameWasPicked()
    {
        World.Run(dir =>
        {
            Enter(dir, "3", "JacksOrBetter");
            // The bet is raised to 2 in one game before switching to Deuces Wild.
            Assert.True(Play.Click("BetOneButton"));
            Assert.True(Play.Click("MenuButton"));
            Play.Wait(1f);
            Assert.True(Play.Click("DeucesWild"));
            Play.Wait(1f);
            Assert.Equal("BET 2", Text("BetMultiplierLabel"));
            VideoPokerGame game = Table().videoPokerGame;
            MultihandPaytableItem[] rows = Object.FindObjectsOfType<MultihandPaytableItem>();
            Assert.Equal(game.paytable.Count, rows.Length);
            // One row exists per paytable entry, and each row shows its payout at the carried-over
            // bet of 2; for example, the royal flush row shows 1600.
            Assert.All(rows, row => Assert.Equal((game.paytable[row.winResult].payout * 2).ToString(), row.valueLabel.text));
            Assert.Contains(rows, row => row.nameLabel.text == "ROYAL FLUSH" && row.valueLabel.text == "1600");
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }
}
