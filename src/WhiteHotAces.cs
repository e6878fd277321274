/*
 * White Hot Aces variant. Awake adds eleven paytable rows, and GetHandType maps the flags and
 * counts from AnalyzeHand to a hand type, checking from straight flushes downward. Wild counts
 * play no part in this mapping.
 */
using UnityEngine;

public class WhiteHotAces : VideoPokerGame {


    public override void Awake()
    {
        base.Awake();
        gameName = "White Hot Aces";
        paytable.Add(PokerHandType.ONE_PAIR, new PaytableItem("JACKS OR BETTER", 1, redPink));
        paytable.Add(PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 1, magenta));
        paytable.Add(PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 3, purple));
        paytable.Add(PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 4, navy));
        paytable.Add(PokerHandType.FLUSH, new PaytableItem("FLUSH", 5, cyan));
        paytable.Add(PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 9, aqua));
        paytable.Add(PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 50, green));
        paytable.Add(PokerHandType.FOUR_LOW, new PaytableItem("4 2's - 4's", 50, lime));
        paytable.Add(PokerHandType.FOUR_HIGH, new PaytableItem("4 5's - K's", 120, yellow));
        paytable.Add(PokerHandType.FOUR_ACES, new PaytableItem("4 ACES", 250, orange));
        paytable.Add(PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 250, red));
    }

    protected override PokerHandType GetHandType()
    {
        if (straight && flush) {
            // A straight flush with both rank indexes 13 and 12 present is the royal; the ace-low
            // wheel has 13 but not 12, so it stays a straight flush.
            if (numInRank[13] == 1 && numInRank[12] == 1)
                return PokerHandType.ROYAL_FLUSH;
            else
                return PokerHandType.STRAIGHT_FLUSH;
        }
        if (four)
        {
            // Four of a kind is split by rank index: 13 is four aces, 1–3 is four low and 4–12 is
            // four high, matching the "4 2's - 4's" and "4 5's - K's" rows.
            if (numInRank[13] == 4)
                return PokerHandType.FOUR_ACES;
            for (int rank = 1; rank <= 3; rank++)
            {
                if (numInRank[rank] == 4)
                    return PokerHandType.FOUR_LOW;
            }
            for (int rank = 4; rank <= 12; rank++)
            {
                if (numInRank[rank] == 4)
                    return PokerHandType.FOUR_HIGH;
            }
        }
        // Trips with a pair is the full house; this test comes before the plain trips check.
        if (three && two > 0)
            return PokerHandType.FULL_HOUSE;
        if (flush)
            return PokerHandType.FLUSH;
        if (straight)
            return PokerHandType.STRAIGHT;

        // We need three of a kind
        if (three)
            return PokerHandType.TRIPS;
        if (two == 2)
            return PokerHandType.TWO_PAIR;

        //  One pair, but it has to be some kind of value pair
        if (two == 1)
        {
            bool pairWins = false;
            // Only pairs at rank indexes 10–13 pay as ONE_PAIR, labelled jacks or better; lower
            // pairs fall through to HIGH_CARD.
            for (int rank = 10; rank <= 13; rank++)
            {
                if (numInRank[rank] > 1)  // pair of jack or better
                    pairWins = true;
            }
            if (pairWins)
                return PokerHandType.ONE_PAIR;
        }

        return PokerHandType.HIGH_CARD;
    }

}
