/*
 * Sets up Bonus Draw Poker on top of VideoPokerGame. Awake fills the inherited paytable, and
 * GetHandType turns inherited hand counts (straight, flush, four, three, two, numInRank) into one
 * PokerHandType. The checks run from the best-paying hand down and return at the first match, so
 * their order decides the result. Four of a kind is split by rank into aces, low and high.
 */
using UnityEngine;

public class BonusDrawPoker : VideoPokerGame {

	public BonusDrawPoker () {
	}

	public override void Awake() {
        base.Awake();
        gameName = "Bonus Draw Poker";
        // Entries are added in ascending order of their number, from 1 for a jacks-or-better pair
        // up to 250 for a royal flush, each with an inherited colour.
        paytable.Add(PokerHandType.JACKS_OR_BETTER, new PaytableItem("JACKS OR BETTER", 1, redPink));
        paytable.Add(PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR",            2, magenta));
        paytable.Add(PokerHandType.TRIPS, new PaytableItem("3 OF A KIND",            3, purple));
        paytable.Add(PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT",            4, navy));
        paytable.Add(PokerHandType.FLUSH, new PaytableItem("FLUSH",                  5, cyan));
        paytable.Add(PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE",        8, green));
        paytable.Add(PokerHandType.FOUR_HIGH, new PaytableItem("FOUR HIGH", 24, lime));
        paytable.Add(PokerHandType.FOUR_LOW, new PaytableItem("FOUR LOW",            40, yellow));
        paytable.Add(PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH",50, lightOrange));
        paytable.Add(PokerHandType.FOUR_ACES, new PaytableItem("FOUR ACES",          80, orange));
        paytable.Add(PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH",      250, red));
    }

    protected override PokerHandType GetHandType()
    {
        if (straight && flush) // straight or royal flush
        {

            // Index 13 is the ace and 12 the king, so only the ten-to-ace run has both; an
            // ace-to-five straight flush has no king and stays STRAIGHT_FLUSH.
            if (numInRank[13] == 1 && numInRank[12] == 1)
            {
                return PokerHandType.ROYAL_FLUSH;
            }
            return PokerHandType.STRAIGHT_FLUSH;
        }
        if (four)
        {
            if (numInRank[13] == 4) // four aces
            {
                return PokerHandType.FOUR_ACES;
            }
            // Index 3 is also in the next loop but returns here first, so FOUR_HIGH in effect
            // covers 4 to 12.
            for (int x = 1; x <= 3; x++) // four low
            {
                if (numInRank[x] == 4)
                {
                    return PokerHandType.FOUR_LOW;
                }
            }
            for (int x = 3; x <= 12; x++) // four high
            {
                if (numInRank[x] == 4)
                {
                    return PokerHandType.FOUR_HIGH;
                }
            }
        }
        if (three && two > 0) // full house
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
        if (two == 2) // two pairs
        {
            return PokerHandType.TWO_PAIR;
        }
        if (two == 1) // pair, check if jacks or better
        {
            bool jbOrBetter = false;
            // Only a pair at index 10 to 13, jacks through aces, pays; a lower pair falls through
            // to HIGH_CARD.
            for (int x = 10; x <= 13; x++)
            {
                if (numInRank[x] > 1)
                {
                    jbOrBetter = true;
                }
            }
            if (jbOrBetter)
            {
                return PokerHandType.JACKS_OR_BETTER;
            }
        }
        return PokerHandType.HIGH_CARD;
    }

}
