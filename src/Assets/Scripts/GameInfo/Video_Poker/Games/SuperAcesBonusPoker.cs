/*
 * Scores hands for a bonus game with no wilds. Awake fills the inherited paytable, and GetHandType
 * maps the base's per-hand counters to the first matching PokerHandType, checking from straight
 * flushes down to a single pair. Four of a kind is split into aces, ranks TWO to FOUR, and all
 * others. The smallest hand returned is a jacks-or-better pair, reported as JACKS_OR_BETTER to
 * match its paytable key.
 */
using UnityEngine;
using PokerHandType = VideoPokerGame.PokerHandType;

public class SuperAcesBonusPoker : VideoPokerGame
{
    public override void Awake()
    {
        // Base setup runs first; the name and paytable entries below are applied after it.
        base.Awake();
        gameName = "Super Aces Bonus Poker";
        paytable.Add(PokerHandType.JACKS_OR_BETTER, new PaytableItem("JACKS OR BETTER", 1, redPink));
        paytable.Add(PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 1, magenta));
        paytable.Add(PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 3, purple));
        paytable.Add(PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 4, navy));
        paytable.Add(PokerHandType.FLUSH, new PaytableItem("FLUSH", 5, cyan));
        paytable.Add(PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 8, green));
        paytable.Add(PokerHandType.FOUR_HIGH, new PaytableItem("FOUR HIGH", 50, lime));
        paytable.Add(PokerHandType.FOUR_LOW, new PaytableItem("FOUR LOW", 80, yellow));
        paytable.Add(PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 60, lightOrange));
        paytable.Add(PokerHandType.FOUR_ACES, new PaytableItem("FOUR ACES", 400, orange));
        paytable.Add(PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 250, red));
    }

    protected override PokerHandType GetHandType()
    {
        // Royal is recognised when exactly one card sits at numInRank index 13 and one at index
        // 12; other straight flushes return STRAIGHT_FLUSH.
        if (straight && flush)
        {
            if (numInRank[13] == 1 && numInRank[12] == 1)
            {
                return PokerHandType.ROYAL_FLUSH;
            }
            return PokerHandType.STRAIGHT_FLUSH;
        }
        if (four)
        {
            if (numInRank[(int)Card.CardValue.ACE] == 4)
            {
                return PokerHandType.FOUR_ACES;
            }
            // FOUR_LOW covers ranks TWO to FOUR. The high loop also starts at FOUR, but four 4s
            // have already returned here.
            for (int i = (int)Card.CardValue.TWO; i <= (int)Card.CardValue.FOUR; i++)
            {
                if (numInRank[i] == 4)
                {
                    return PokerHandType.FOUR_LOW;
                }
            }
            for (int i = (int)Card.CardValue.FOUR; i < (int)Card.CardValue.ACE; i++)
            {
                if (numInRank[i] == 4)
                {
                    return PokerHandType.FOUR_HIGH;
                }
            }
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
        // The loop flags any rank from JACK to ACE holding more than one card. A pair of queens
        // returns JACKS_OR_BETTER, and a pair of tens falls through to HIGH_CARD.
        if (two == 1)
        {
            bool pairJacksOrBetter = false;
            for (int i = (int)Card.CardValue.JACK; i <= (int)Card.CardValue.ACE; i++)
            {
                if (numInRank[i] > 1) pairJacksOrBetter = true;
            }
            if (pairJacksOrBetter) return PokerHandType.JACKS_OR_BETTER;
        }
        return PokerHandType.HIGH_CARD;
    }
}
