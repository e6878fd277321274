/*
 * Sets up a variant: Awake fills the paytable, and GetHandType classifies hands from the base
 * class's flags and numInRank counts. Four of a kind is split by the quad rank and by the fifth
 * card. Quads of index 13, and quads of indices 1–3, pay more with a low kicker, while other quads
 * pay one flat rate. Checks run from strongest down and return on the first match.
 */
using UnityEngine.SceneManagement;

public class TripleDoubleBonusPoker : VideoPokerGame
{
    public override void Awake()
    {
        base.Awake();

        gameName = "Triple Double Bonus Poker";
        paytable.Add (PokerHandType.ONE_PAIR, new PaytableItem("JACKS OR BETTER", 1, redPink));
        paytable.Add (PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 1, magenta));
        paytable.Add (PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 2, purpleRed));
        paytable.Add (PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 4, purple));
        paytable.Add (PokerHandType.FLUSH, new PaytableItem("FLUSH", 7, navy));
        paytable.Add (PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 9, cyan));
        paytable.Add (PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 50, aqua));
        paytable.Add (PokerHandType.FOUR_HIGH, new PaytableItem("4 5's - K's", 50, green));
        paytable.Add (PokerHandType.FOUR_LOW_HIGH_CARD, new PaytableItem("4 2-4 + 5-K", 80, lime));
        paytable.Add (PokerHandType.FOUR_ACES_HIGH_CARD, new PaytableItem("4 ACES + 5-K", 160, yellow));
        paytable.Add (PokerHandType.FOUR_LOW_LOW_CARD, new PaytableItem("4 2-4 + A-4", 400, lightOrange));
        paytable.Add (PokerHandType.FOUR_ACES_LOW_CARD, new PaytableItem("4 ACES + 2-4", 800, orange));
        paytable.Add (PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 800, red));
    }

    protected override PokerHandType GetHandType()
    {
        if (straight && flush)
        {
            if (numInRank[13] == 1 && numInRank[12] == 1)
                return PokerHandType.ROYAL_FLUSH;

            return PokerHandType.STRAIGHT_FLUSH;
        }

        if (four)
        {
            if (numInRank[13] == 4)
            {
                // With four of index 13, the one remaining card is the kicker. A kicker at index 2
                // returns FOUR_ACES_LOW_CARD (800), while a kicker at index 8 reaches the
                // FOUR_ACES_HIGH_CARD return (160).
                for (int i = 1; i <= 3; i++)
                {
                    if (numInRank[i] == 1)
                        return PokerHandType.FOUR_ACES_LOW_CARD;
                }

                return PokerHandType.FOUR_ACES_HIGH_CARD;
            }
            // hasLow marks quads of index 1, 2 or 3; any other quad rank returns FOUR_HIGH.
            bool hasLow = false;
            for (int i = 1; i <= 3; i++)
            {
                if (numInRank[i] == 4)
                    hasLow = true;
            }

            if(!hasLow)
                return PokerHandType.FOUR_HIGH;

            //all 2-4
            for (int i = 1; i <= 3; i++)
            {
                // The quad rank has a count of four, so only the kicker can have a count of one
                // here. For example, four of index 3 with a kicker at index 1 returns
                // FOUR_LOW_LOW_CARD.
                if (numInRank[i] == 1)
                    return PokerHandType.FOUR_LOW_LOW_CARD;
            }
            //ace
            if (numInRank[13] == 1)
                return PokerHandType.FOUR_LOW_LOW_CARD;

            // This is reached only when the kicker is in indices 4–12. For example, four of index
            // 2 with a kicker at index 12 pays 80.
            return PokerHandType.FOUR_LOW_HIGH_CARD;
        }

        // Full house follows the quads checks and must precede trips, because a full house also
        // sets three.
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

            // Indices 10 to 13 qualify: a pair at index 10 pays, while a pair at index 9 falls
            // through to HIGH_CARD.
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
