/*
 * Sets up a variant: Awake fills the paytable, and GetHandType maps the base class's straight,
 * flush, four, three and two flags and numInRank counts to a hand type. Quads are graded by rank
 * into three payouts, and pairs pay from index 10 upward. Checks run from the strongest hand down
 * and return on the first match.
 */
using UnityEngine.SceneManagement;

public class UltraBonusPoker : VideoPokerGame
{
    public override void Awake()
    {
        base.Awake();

        gameName = "Ultra Bonus Poker";
        paytable.Add (PokerHandType.ONE_PAIR, new PaytableItem("JACKS OR BETTER", 1, purpleRed));
        paytable.Add (PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 1, purple));
        paytable.Add (PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 2, navy));
        paytable.Add (PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 4, cyan));
        paytable.Add (PokerHandType.FLUSH, new PaytableItem("FLUSH", 6, aqua));
        paytable.Add (PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 9, green));
        paytable.Add (PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 50, lime));
        paytable.Add (PokerHandType.FOUR_HIGH, new PaytableItem("4 5's - K's", 50, yellow));
        paytable.Add (PokerHandType.FOUR_LOW, new PaytableItem("4 2's - 4's", 160, lightOrange));
        paytable.Add (PokerHandType.FOUR_ACES, new PaytableItem("4 ACES", 400, orange));
        paytable.Add (PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 800, red));
    }

    protected override PokerHandType GetHandType()
    {
        if (straight && flush)
        {
            // In a straight flush, holding both index 13 and index 12 can only be the top run, so
            // this returns the royal.
            if (numInRank[13] == 1 && numInRank[12] == 1)
                return PokerHandType.ROYAL_FLUSH;

            return PokerHandType.STRAIGHT_FLUSH;
        }

        if (four)
        {
            // Index 13 quads are checked first and pay 400. Indices 1–3 (labelled 2's–4's) pay
            // 160, and indices 4–12 pay 50.
            if (numInRank[13] == 4)
                return PokerHandType.FOUR_ACES;

            for (int c = 1; c <= 3; c++)
            {
                if (numInRank[c] == 4)
                    return PokerHandType.FOUR_LOW;

            }

            for (int c = 4; c <= 12; c++)
            {
                if (numInRank[c] == 4)
                    return PokerHandType.FOUR_HIGH;
            }
        }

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

            // Indices 10 to 13 qualify: a pair at index 10 pays 1, while a pair at index 9 returns
            // HIGH_CARD.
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
