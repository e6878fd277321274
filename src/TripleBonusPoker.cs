/*
 * Sets up a video poker variant: Awake fills the inherited paytable with hand types, labels,
 * payouts and colours, and GetHandType maps the hand state held by the base class to one of those
 * types. That state is the straight, flush, four, three and two flags and the per-rank counts in
 * numInRank. Hands are tested from strongest down and the first match wins, so the order of the
 * checks decides the result.
 */
using UnityEngine.SceneManagement;

public class TripleBonusPoker : VideoPokerGame
{
    public override void Awake()
    {
        // base.Awake runs first so that the inherited paytable and colour fields are ready before
        // entries are added here.
        base.Awake();

        gameName = "Triple Bonus Poker";
        // The paying pair needs kings or better, which matches the check on indices 12 and 13 at
        // the end of GetHandType.
        paytable.Add (PokerHandType.ONE_PAIR, new PaytableItem("KINGS OR BETTER", 1, redPink));
        paytable.Add (PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 1, magenta));
        paytable.Add (PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 3, purple));
        paytable.Add (PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 5, navy));
        paytable.Add (PokerHandType.FLUSH, new PaytableItem("FLUSH", 7, cyan));
        paytable.Add (PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 10, green));
        paytable.Add (PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 50, lime));
        paytable.Add (PokerHandType.FOUR_HIGH, new PaytableItem("4 5's - K's", 75, yellow));
        paytable.Add (PokerHandType.FOUR_LOW, new PaytableItem("4 2's - 4's", 120, lightOrange));
        paytable.Add (PokerHandType.FOUR_ACES, new PaytableItem("4 ACES", 240, orange));
        paytable.Add (PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 800, red));
    }

    protected override PokerHandType GetHandType()
    {
        if (straight && flush)
        {
            // In a straight flush, holding both index 13 and index 12 fixes the run at the top, so
            // this marks the royal.
            if (numInRank[13] == 1 && numInRank[12] == 1)
                return PokerHandType.ROYAL_FLUSH;

            return PokerHandType.STRAIGHT_FLUSH;
        }

        if (four)
        {
            // Quads are split by rank: index 13 (labelled aces) first, then indices 1–3 (labelled
            // 2's–4's), then indices 4–12.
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
            bool hasKingOrAce = false;

            // Only indices 12 and 13 qualify, so a pair at index 11 falls through to HIGH_CARD.
            for (int i = 12; i <= 13; i++)
            {
                if(numInRank[i] > 1)
                    hasKingOrAce = true;
            }

            if(hasKingOrAce)
                return PokerHandType.ONE_PAIR;
        }

        return PokerHandType.HIGH_CARD;
    }
}
