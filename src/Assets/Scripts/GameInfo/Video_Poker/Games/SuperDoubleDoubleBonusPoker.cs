/*
 * Scores hands for a bonus game with no wilds, where four of a kind pays by rank and by the fifth
 * card. Awake fills the inherited paytable, and GetHandType maps the base's hand counters to the
 * first matching PokerHandType. Four aces, four of JACK to KING and four of TWO to FOUR are each
 * checked for a kicker, found as the rank whose count is exactly 1. Below quads the ladder runs
 * full house, flush, straight, trips, two pair, then a jacks-or-better pair.
 */
using UnityEngine;
using PokerHandType = VideoPokerGame.PokerHandType;

public class SuperDoubleDoubleBonusPoker : VideoPokerGame
{
    public override void Awake()
    {
        base.Awake();
        gameName = "Super Double Double Bonus Poker";
        paytable.Add(PokerHandType.ONE_PAIR, new PaytableItem("JACKS OR BETTER", 1, maroon));
        paytable.Add(PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 1, redPink));
        paytable.Add(PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 3, magenta));
        paytable.Add(PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 4, purpleRed));
        paytable.Add(PokerHandType.FLUSH, new PaytableItem("FLUSH", 5, purple));
        paytable.Add(PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 8, navy));
        paytable.Add(PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 50, cyan));
        paytable.Add(PokerHandType.FOUR_HIGH, new PaytableItem("4 5's - K's", 50, aqua));
        paytable.Add(PokerHandType.FOUR_LOW, new PaytableItem("4 2-4", 80, green));
        paytable.Add(PokerHandType.FOUR_ACES, new PaytableItem("4 ACES", 80, lime));
        paytable.Add(PokerHandType.FOUR_FACES_FACE_ACE, new PaytableItem("4 J-K + J-A", 160, yellowGreen));
        paytable.Add(PokerHandType.FOUR_LOW_LOW_CARD, new PaytableItem("4 2-4 + A-4", 160, yellow));
        paytable.Add(PokerHandType.FOUR_ACES_FACE, new PaytableItem("4 ACES + J-K", 320, lightOrange));
        paytable.Add(PokerHandType.FOUR_ACES_LOW_CARD, new PaytableItem("4 ACES + 2-4", 400, orange));
        paytable.Add(PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 800, red));
    }

    protected override PokerHandType GetHandType()
    {
        if (straight && flush)
        {
            // A straight flush is royal when exactly one card is counted at index 13 and one at
            // index 12 of numInRank.
            if (numInRank[13] == 1 && numInRank[12] == 1)
            {
                return PokerHandType.ROYAL_FLUSH;
            }
            return PokerHandType.STRAIGHT_FLUSH;
        }
        if (four)
        {
            // For four aces, a TWO to FOUR kicker is tested first, then JACK to KING. Any other
            // kicker, for example a 7, leaves plain FOUR_ACES.
            if (numInRank[(int)Card.CardValue.ACE] == 4)
            {
                for (int i = (int)Card.CardValue.TWO; i <= (int)Card.CardValue.FOUR; i++)
                {
                    if (numInRank[i] == 1)
                    {
                        return PokerHandType.FOUR_ACES_LOW_CARD;
                    }
                }
                for (int i = (int)Card.CardValue.JACK; i <= (int)Card.CardValue.KING; i++)
                {
                    if (numInRank[i] == 1)
                    {
                        return PokerHandType.FOUR_ACES_FACE;
                    }
                }
                return PokerHandType.FOUR_ACES;
            }
            // Four jacks, queens or kings with a kicker from JACK to ACE give FOUR_FACES_FACE_ACE,
            // for example four kings and an ace. The quad rank itself holds 4, so the inner loop
            // cannot match it.
            for (int i = (int)Card.CardValue.JACK; i <= (int)Card.CardValue.KING; i++)
            {
                if (numInRank[i] == 4)
                {
                    for (int j = (int)Card.CardValue.JACK; j <= (int)Card.CardValue.ACE; j++)
                    {
                        if (numInRank[j] == 1)
                        {
                            return PokerHandType.FOUR_FACES_FACE_ACE;
                        }
                    }
                    // A face quad whose kicker is below JACK is scored FOUR_HIGH.
                    return PokerHandType.FOUR_HIGH;
                }
            }
            // For four 2s, 3s or 4s, a kicker from TWO to FOUR or an ace gives FOUR_LOW_LOW_CARD.
            // For example, four 3s and an ace give FOUR_LOW_LOW_CARD, while four 3s and a 9 give
            // FOUR_LOW.
            for (int i = (int)Card.CardValue.TWO; i <= (int)Card.CardValue.FOUR; i++)
            {
                if (numInRank[i] == 4)
                {
                    for (int j = (int)Card.CardValue.TWO; j <= (int)Card.CardValue.FOUR; j++)
                    {
                        if (numInRank[j] == 1)
                        {
                            return PokerHandType.FOUR_LOW_LOW_CARD;
                        }
                    }
                    if (numInRank[(int)Card.CardValue.ACE] == 1) return PokerHandType.FOUR_LOW_LOW_CARD;
                    return PokerHandType.FOUR_LOW;
                }
            }
            // Quads outside the aces, face and TWO-to-FOUR checks, for example four 8s, score
            // FOUR_HIGH.
            return PokerHandType.FOUR_HIGH;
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
        // A single pair from JACK to ACE returns ONE_PAIR; a pair of 10s falls to HIGH_CARD.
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
