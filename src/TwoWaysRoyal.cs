/*
 * Sets up a variant: Awake fills the paytable, and GetHandType classifies the base class's hand
 * state. It pays two royal forms at 250 each: a suited run holding indices 13 and 12, and a suited
 * run holding indices 1 and 5. Other hands follow the usual order from quads down to a pair at
 * index 10 or higher, and the first match wins.
 */
using UnityEngine.SceneManagement;

public class TwoWaysRoyal : VideoPokerGame
{
    public override void Awake()
    {
        base.Awake();

        gameName = "2 Ways Royal";
        paytable.Add (PokerHandType.ONE_PAIR, new PaytableItem("JACKS OR BETTER", 1, redPink));
        paytable.Add (PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 2, magenta));
        paytable.Add (PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 3, purple));
        paytable.Add (PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 4, navy));
        paytable.Add (PokerHandType.FLUSH, new PaytableItem("FLUSH", 5, cyan));
        paytable.Add (PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 6, green));
        paytable.Add (PokerHandType.QUADS, new PaytableItem("4 OF A KIND", 40, yellow));
        paytable.Add (PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 50, orange));
        paytable.Add (PokerHandType.ROYAL_FLUSH_LOW, new PaytableItem("ROYAL FLUSH LOW", 250, red));
        paytable.Add (PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH HIGH", 250,red));
    }

    protected override PokerHandType GetHandType()
    {
        if (straight && flush)
        {
            // In a straight flush, holding both index 13 and index 12 fixes the run at the top.
            if (numInRank[13] == 1 && numInRank[12] == 1)
                return PokerHandType.ROYAL_FLUSH;
            // Five consecutive indices that include both 1 and 5 can only be indices 1 to 5, so
            // this is the low royal; any other straight flush returns STRAIGHT_FLUSH.
            if (numInRank[1] == 1 && numInRank[5] == 1)
                return PokerHandType.ROYAL_FLUSH_LOW;

            return PokerHandType.STRAIGHT_FLUSH;
        }

        // Quads are one flat entry here, with no split by rank or kicker.
        if (four)
            return PokerHandType.QUADS;

        // This must come before the trips check, because a full house also sets three.
        if (three && two > 0)
            return PokerHandType.FULL_HOUSE;

        if (flush)
            return PokerHandType.FLUSH;

        if (straight)
            return PokerHandType.STRAIGHT;

        if (three)
            return PokerHandType.TRIPS;

        if (two == 2)
            return PokerHandType.TWO_PAIR;

        if (two == 1)
        {
            bool hasJackOrAce = false;

            // Indices 10 to 13 qualify, so a pair at index 9 falls through to HIGH_CARD.
            for (int i = 10; i <= 13; i++)
            {
                if(numInRank[i] > 1)
                    hasJackOrAce = true;
            }

            if(hasJackOrAce)
                return PokerHandType.ONE_PAIR;
        }

        return PokerHandType.HIGH_CARD;
    }
}
