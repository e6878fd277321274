/*
 * Checks hand scoring for each video poker variant by adding the game's component by type name and
 * feeding it five cards from CardFactory. Each theory row may replace some of the sample hands in
 * Hands. Each paytable line's key name then picks a sample, which is scored with ReadHand and
 * compared with the line's payout and name. Further tests cover a hand no line pays, the expected
 * payout CalcOdds gives for held cards, and each game's own RunTests output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// J3: scoring a poker hand, through each game's own component (awake on a GameObject) fed CardFactory cards.
public class ScoringTests
{
    // One hand for each paytable line, by the line's hand type; a game's row gives the hands that differ.
    static readonly Dictionary<string, string> Hands = new Dictionary<string, string>
    {
        { "ONE_PAIR", "JS JH 4C 7D 9S" }, { "JACKS_OR_BETTER", "JS JH 4C 7D 9S" },
        { "KINGS_OR_BETTER", "KS KH 4C 7D 9S" }, { "PAIR_OF_ACES", "AS AH 4C 7D 9S" },
        { "TWO_PAIR", "KS KH 4C 4D 9S" }, { "TRIPS", "7S 7H 7C 3D 9S" }, { "STRAIGHT", "5S 6H 7C 8D 9S" },
        { "FLUSH", "3H 6H 9H JH KH" }, { "FULL_HOUSE", "QS QH QC 9D 9S" },
        { "QUADS", "8S 8H 8C 8D 3S" }, { "FOUR_HIGH", "5S 5H 5C 5D 8S" }, { "FOUR_MID", "TS TH TC TD 8S" },
        { "FOUR_NUMBERS", "TS TH TC TD 8S" }, { "FOUR_HIGH_ACE", "KS KH KC KD AS" },
        { "FOUR_LOW", "4S 4H 4C 4D 8S" }, { "FOUR_LOW_HIGH_CARD", "4S 4H 4C 4D 5S" },
        { "FOUR_LOW_LOW_CARD", "4S 4H 4C 4D AS" }, { "FOUR_FACES", "JS JH JC JD 8S" },
        { "FOUR_FACES_ACE", "KS KH KC KD AS" }, { "FOUR_FACES_FACE_ACE", "QS QH QC QD JS" },
        { "FOUR_ACES", "AS AH AC AD 5S" }, { "FOUR_ACES_HIGH_CARD", "AS AH AC AD 5S" },
        { "FOUR_ACES_LOW_CARD", "AS AH AC AD 4S" }, { "FOUR_ACES_FACE", "AS AH AC AD JS" },
        { "STRAIGHT_FLUSH", "5C 6C 7C 8C 9C" }, { "ROYAL_FLUSH", "TS JS QS KS AS" },
        { "ROYAL_FLUSH_LOW", "2H 3H 4H 5H 6H" },
        { "FIVE_OF_A_KIND", "8S 8H 8C 2D 2S" }, { "FIVE_OF_A_KIND_WITH_DEUCE", "8S 8H 8C 8D 2S" },
        { "FIVE_LOW", "5S 5H 5C 2D 2S" }, { "FIVE_HIGH", "6S 6H 6C 2D 2S" }, { "FIVE_ACES", "AS AH AC 2D 2S" },
        { "WILD_ROYAL_FLUSH", "TS JS QS KS 2D" }, { "FOUR_DEUCES", "2S 2H 2C 2D 8S" },
        { "FOUR_DEUCES_PLUS_ACE", "2S 2H 2C 2D AS" }, { "FOUR_DEUCES_PLUS_JOKER", "2S 2H 2C 2D X" },
    };

    /// <summary>
    /// Shared override for the single-joker games, where five of a kind and a wild royal are made
    /// with one joker instead of the default deuces.
    /// </summary>
    const string JokerHands = "FIVE_OF_A_KIND:8S 8H 8C 8D X,WILD_ROYAL_FLUSH:TS JS QS KS X";

    // "AS" = ace of spades (ranks 23456789TJQKA, suits CDSH), "X" = a joker
    static Card[] Deal(string hand)
    {
        // Rank index plus one gives deuce 1 through ace 13, and the suit number is its position in
        // CDSH. For example, "KS" becomes getCard(2, 12), and every X becomes getJoker(0).
        return hand.Split(' ').Select(c => c == "X" ? CardFactory.Instance.getJoker(0)
            : CardFactory.Instance.getCard("CDSH".IndexOf(c[1]), "23456789TJQKA".IndexOf(c[0]) + 1)).ToArray();
    }

    static VideoPokerGame Game(string dir, string name)
    {
        // persistentDataPath points at the run's folder before AddComponent, so the component's
        // awake work uses that folder. GetType is called with throwOnError true, so a misspelt
        // game name fails the row.
        Application.persistentDataPath = dir;
        Type type = typeof(VideoPokerGame).Assembly.GetType(name, true);
        return (VideoPokerGame)new GameObject(name).AddComponent(type);
    }

    [Theory]
    [InlineData("BonusDrawPoker", "")]
    [InlineData("BonusPoker", "")]
    [InlineData("BonusPokerDeluxe", "")]
    [InlineData("DeucesAndJokerPoker", "")]
    [InlineData("DoubleBonusDrawPoker", "")]
    [InlineData("DoubleBonusPoker", "")]
    [InlineData("DoubleDeucesWild", "")]
    [InlineData("DoubleDoubleAcesAndFaces", "")]
    [InlineData("DoubleDoubleBonusPoker", "")]
    [InlineData("DoubleDoubleBonusPokerPlus", "")]
    [InlineData("DoubleDoubleDrawPoker", "")]
    [InlineData("LooseDeuces", "")]
    [InlineData("RoyalAcesBonusPoker", "")]
    [InlineData("SuperAcesBonusPoker", "")]
    [InlineData("SuperDeucesWild", "")]
    [InlineData("SuperDoubleBonusPoker", "")]
    [InlineData("SuperDoubleDoubleBonusPoker", "")]
    [InlineData("TensOrBetter", "ONE_PAIR:TS TH 4C 7D 9S")]
    [InlineData("DeucesWild", "")]
    [InlineData("DeucesWildBonusPoker", "")]
    [InlineData("DoubleJackpotPoker", "")]
    [InlineData("DoubleJokersWild", "FIVE_OF_A_KIND:8S 8H 8C X X,WILD_ROYAL_FLUSH:TS JS QS KS X")]
    [InlineData("DoubleAcesAndFaces", "")]
    [InlineData("DoubleBonusDeucesWild", "")]
    [InlineData("JacksOrBetter", "")]
    [InlineData("JokersWild", JokerHands)]
    [InlineData("JokersWildAcesOrBetter", JokerHands)]
    [InlineData("TripleBonusPoker", "ONE_PAIR:KS KH 4C 7D 9S")]
    [InlineData("TripleBonusPokerPlus", "")]
    [InlineData("TripleDeucesWild", "")]
    [InlineData("TripleDoubleBonusPoker", "")]
    [InlineData("TripleDoubleDrawPoker", "")]
    [InlineData("TwoWaysRoyal", "")]
    [InlineData("UltraBonusPoker", "")]
    [InlineData("WhiteHotAces", "")]
    public void EachPaytableLineIsReachedByAHandAndPaysItsAmount(string gameName, string hands)
    {
        // The game name and override list arrive joined by '|' as the run argument. The list is
        // split on commas with empty entries dropped, so "" keeps the defaults. The text before
        // ':' names the hand type to replace; TensOrBetter, for example, swaps ONE_PAIR for a pair
        // of tens.
        World.Run((dir, arg) =>
        {
            string[] row = arg.Split('|');
            Dictionary<string, string> table = new Dictionary<string, string>(Hands);
            foreach (string entry in row[1].Split(',', StringSplitOptions.RemoveEmptyEntries))
                table[entry.Split(':')[0]] = entry.Split(':')[1];
            VideoPokerGame game = Game(dir, row[0]);
            Assert.NotEmpty(game.paytable);
            foreach (KeyValuePair<VideoPokerGame.PokerHandType, VideoPokerGame.PaytableItem> line in game.paytable)
            {
                // The dictionary lookup throws if a paytable line's hand type has no sample,
                // failing that game. The hand is put in front of both sides of the comparison so a
                // mismatch names the cards.
                string hand = table[line.Key.ToString()];
                game.ReadHand(Deal(hand));
                Assert.Equal(hand + " " + line.Key + " " + line.Value.payout, hand + " " + game.winResult + " " + game.winAmount);
                Assert.Equal(line.Value.name, game.winString);
            }
            Assert.Equal(0, Engine.ExceptionCount);
        }, gameName + "|" + hands);
    }

    [Fact]
    public void AHandWithoutAPaytableLineGivesHighCardAndNothing()
    {
        World.Run(dir =>
        {
            // DeucesWild has no line for two pair, so the expected result is HIGH_CARD with zero
            // amount and winningHand false.
            VideoPokerGame game = Game(dir, "DeucesWild");
            game.ReadHand(Deal("KS KH 4C 4D 9S"));
            Assert.Equal(VideoPokerGame.PokerHandType.HIGH_CARD, game.winResult);
            Assert.Equal(0, game.winAmount);
            Assert.False(game.winningHand);
        });
    }

    [Fact]
    public void CalcOddsGivesTheExpectedPayoutOfTheHeldCards()
    {
        World.Run(dir =>
        {
            VideoPokerGame game = Game(dir, "JacksOrBetter");
            Card[] hand = Deal("AS AH AD 7C 2D");
            // Builds all 52 cards from every rank and suit pair, then drops the five dealt,
            // matched by rank and suit, leaving 47.
            Card[] deck = Deal(string.Join(" ", "23456789TJQKA".SelectMany(r => "CDSH".Select(s => r + "" + s))));
            Card[] remaining = deck.Where(c => !hand.Any(h => h.rank == c.rank && h.suit == c.suit)).ToArray();
            // three aces held, two cards drawn from 47: the last ace with any card (46 draws) is four of a
            // kind (25); a pair among the other 46 (ten ranks of 4 cards, sevens and deuces of 3) a full
            // house (9); the rest of the 1081 draws three of a kind (3)
            int fullHouses = 10 * 6 + 2 * 3;
            // 1081 is 47·46/2 two-card draws. fullHouses is 66: six pairs from each of ten
            // four-card ranks and three from each three-card rank. So expected = (46·25 + 66·9 +
            // 969·3) / 1081, compared to nine decimal places.
            double expected = (46 * 25 + fullHouses * 9 + (1081 - 46 - fullHouses) * 3) / 1081.0;
            Assert.Equal(expected, game.CalcOdds(hand, remaining), 9);
        });
    }

    [Theory]
    [InlineData("DeucesWild")]
    [InlineData("JokersWild")]
    [InlineData("BonusPoker")]
    public void TheGamesOwnTestHandsPass(string gameName)
    {
        World.Run((dir, name) =>
        {
            VideoPokerGame game = Game(dir, name);
            // RunTests is found by reflection and its standard-error output captured. No line may
            // contain "FAIL - ", and at least one must start with "PASS - ", so a run that prints
            // nothing fails.
            StringWriter log = new StringWriter();
            TextWriter console = Console.Error;
            Console.SetError(log);
            try
            {
                game.GetType().GetMethod("RunTests").Invoke(game, null);
            }
            finally
            {
                Console.SetError(console);
            }
            string[] lines = log.ToString().Split('\n');
            Assert.Equal(new string[0], lines.Where(l => l.Contains("FAIL - ")).ToArray());
            Assert.Contains(lines, l => l.StartsWith("PASS - "));
        }, gameName);
    }
}
