/*
 * Scores hands for a game with no wilds that pays from a pair of tens up. Awake fills the
 * inherited paytable with nine hand types. GetHandType returns the first PokerHandType whose test
 * matches the base's counters, checking from straight flushes down to one pair.
 */
using UnityEngine;
using PokerHandType = VideoPokerGame.PokerHandType;

public class TensOrBetter : VideoPokerGame
{
    public override void Awake()
    {
        // Base setup runs first; the name and the paytable entries are set after it.
        base.Awake();
        gameName = "Tens or Better";
        paytable.Add(PokerHandType.ONE_PAIR, new PaytableItem("TENS OR BETTER", 1, purpleRed));
        paytable.Add(PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 2, purple));
        paytable.Add(PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 3, navy));
        paytable.Add(PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 4, cyan));
        paytable.Add(PokerHandType.FLUSH, new PaytableItem("FLUSH", 5, green));
        paytable.Add(PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 6, lime));
        paytable.Add(PokerHandType.QUADS, new PaytableItem("4 OF A KIND", 20, yellow));
        paytable.Add(PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 50, orange));
        paytable.Add(PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 800, red));
    }

    protected override PokerHandType GetHandType()
    {
        if (straight && flush)
        {
            // The royal test requires exactly one card at numInRank index 13 and one at index 12;
            // any other straight flush returns STRAIGHT_FLUSH.
            if (numInRank[13] == 1 && numInRank[12] == 1)
            {
                return PokerHandType.ROYAL_FLUSH;
            }
            return PokerHandType.STRAIGHT_FLUSH;
        }
        // Every four of a kind is the single QUADS type, whatever its rank.
        if (four)
        {
            return PokerHandType.QUADS;
        }
        if (three && two > 0)
        {
            return PokerHandType.FULL_HOUSE;
        }
        if (flush)
        {
            return PokerHandType.FLUSH;
        }
        if (straight)
        {
            return PokerHandType.STRAIGHT;
        }
        if (three)
        {
            return PokerHandType.TRIPS;
        }
        if (two == 2)
        {
            return PokerHandType.TWO_PAIR;
        }
        // The loop starts at TEN, so a pair of tens returns ONE_PAIR while a pair of 9s falls
        // through to HIGH_CARD.
        if (two == 1)
        {
            bool pairTensOrBetter = false;
            for (int i = (int)Card.CardValue.TEN; i <= (int)Card.CardValue.ACE; i++)
            {
                if (numInRank[i] > 1) pairTensOrBetter = true;
            }
            if (pairTensOrBetter) return PokerHandType.ONE_PAIR;
        }
        return PokerHandType.HIGH_CARD;
    }
}
