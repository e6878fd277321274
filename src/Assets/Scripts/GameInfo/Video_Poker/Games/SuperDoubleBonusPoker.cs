/*
 * Scores hands for a bonus game with no wilds that splits four of a kind into rank bands. Awake
 * fills the inherited paytable, and GetHandType returns the first PokerHandType whose test matches
 * the base's hand counters. The bands are aces, TWO to FOUR, FIVE to TEN and JACK to KING; for
 * example, four 7s return FOUR_MID and four queens return FOUR_FACES.
 */
using UnityEngine;
using PokerHandType = VideoPokerGame.PokerHandType;

public class SuperDoubleBonusPoker : VideoPokerGame
{
    public override void Awake()
    {
        base.Awake();
        gameName = "Super Double Bonus Poker";
        // The ONE_PAIR key carries the "JACKS OR BETTER" label, and GetHandType returns ONE_PAIR
        // only for a pair from JACK to ACE.
        paytable.Add(PokerHandType.ONE_PAIR, new PaytableItem("JACKS OR BETTER", 1, redPink));
        paytable.Add(PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 1, magenta));
        paytable.Add(PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 3, purpleRed));
        paytable.Add(PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 4, purple));
        paytable.Add(PokerHandType.FLUSH, new PaytableItem("FLUSH", 5, navy));
        paytable.Add(PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 9, cyan));
        paytable.Add(PokerHandType.FOUR_MID, new PaytableItem("4 5's - 10's", 50, aqua));
        paytable.Add(PokerHandType.FOUR_LOW, new PaytableItem("4 2's - 4's", 80, green));
        paytable.Add(PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 80, lime));
        paytable.Add(PokerHandType.FOUR_FACES, new PaytableItem("4 J's - K's", 120, yellow));
        paytable.Add(PokerHandType.FOUR_ACES, new PaytableItem("4 ACES", 160, orange));
        paytable.Add(PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 800, red));
    }

    protected override PokerHandType GetHandType()
    {
        if (straight && flush)
        {
            // The royal test requires one card each at numInRank indexes 13 and 12; other straight
            // flushes give STRAIGHT_FLUSH.
            if (numInRank[13] == 1 && numInRank[12] == 1)
            {
                return PokerHandType.ROYAL_FLUSH;
            }
            return PokerHandType.STRAIGHT_FLUSH;
        }
        if (four)
        {
            // Aces are tested first, so the three band loops below only see other ranks.
            if (numInRank[(int)Card.CardValue.ACE] == 4)
            {
                return PokerHandType.FOUR_ACES;
            }
            for (int i = (int)Card.CardValue.TWO; i <= (int)Card.CardValue.FOUR; i++)
            {
                if (numInRank[i] == 4)
                {
                    return PokerHandType.FOUR_LOW;
                }
            }
            // The middle band runs from FIVE to TEN, so four 7s, for example, give FOUR_MID.
            for (int i = (int)Card.CardValue.FIVE; i <= (int)Card.CardValue.TEN; i++)
            {
                if (numInRank[i] == 4)
                {
                    return PokerHandType.FOUR_MID;
                }
            }
            // The face band runs from JACK to KING, so four queens, for example, give FOUR_FACES.
            for (int i = (int)Card.CardValue.JACK; i <= (int)Card.CardValue.KING; i++)
            {
                if (numInRank[i] == 4)
                {
                    return PokerHandType.FOUR_FACES;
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
        // A pair of jacks through aces returns ONE_PAIR. A lower pair, such as 9s, leaves the flag
        // false and ends at HIGH_CARD.
        if (two == 1)
        {
            bool pairJacksOrBetter = false;
            for (int i = (int)Card.CardValue.JACK; i <= (int)Card.CardValue.ACE; i++)
            {
                if (numInRank[i] > 1) pairJacksOrBetter = true;
            }
            if (pairJacksOrBetter) return PokerHandType.ONE_PAIR;
        }
        return PokerHandType.HIGH_CARD;
    }
}
