/*
 * Scores hands for a deuces-wild bonus game that splits five of a kind by rank and pays more for
 * four deuces when an ace comes with them. Awake fills the paytable and sets deucesWild.
 * GetHandType walks the base class's counts from the top hand down and returns the first match, so
 * the order of the checks decides the result.
 */
using UnityEngine;

public class DeucesWildBonusPoker : VideoPokerGame
{
    public override void Awake()
    {
        base.Awake();
        gameName = "Deuces Wild Bonus Poker";
        paytable.Add(PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 1, redPink));
        paytable.Add(PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 1, magenta));
        paytable.Add(PokerHandType.FLUSH, new PaytableItem("FLUSH", 3, purpleRed));
        paytable.Add(PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 4, purple));
        paytable.Add(PokerHandType.QUADS, new PaytableItem("4 OF A KIND", 4, navy));
        paytable.Add(PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 9, cyan));
        paytable.Add(PokerHandType.FIVE_HIGH, new PaytableItem("5 6's - K's", 20, aqua));
        paytable.Add(PokerHandType.WILD_ROYAL_FLUSH, new PaytableItem("WILD ROYAL FLUSH", 25, green));
        paytable.Add(PokerHandType.FIVE_LOW, new PaytableItem("5 3's - 5's", 40, lime));
        paytable.Add(PokerHandType.FIVE_ACES, new PaytableItem("5 ACES", 80, yellow));
        paytable.Add(PokerHandType.FOUR_DEUCES, new PaytableItem("4 DEUCES", 200, lightOrange));
        paytable.Add(PokerHandType.FOUR_DEUCES_PLUS_ACE, new PaytableItem("4 DEUCES WITH ACE", 400, orange));
        paytable.Add(PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 800, red));
        deucesWild = true;
    }

    protected override PokerHandType GetHandType()
    {
        if (straight && flush)
        {
            if (numInRank[13] == 1 && numInRank[12] == 1)
                return PokerHandType.ROYAL_FLUSH;
            else
                return PokerHandType.STRAIGHT_FLUSH;
        }
        // With four deuces the fifth card decides the hand: a card at index 13, the ace, makes
        // FOUR_DEUCES_PLUS_ACE, and any other card makes FOUR_DEUCES.
        if (wilds == 4)
        {
            if (numInRank[13] == 1)
                return PokerHandType.FOUR_DEUCES_PLUS_ACE;
            else
                return PokerHandType.FOUR_DEUCES;
        }
        // The scans run low, then high, then index 13, and the first index that holds a card
        // decides. This follows the labels: indices 2 to 4 are 3's to 5's, and 5 to 12 are 6's to
        // K's. Three cards at index 3 with two deuces return FIVE_LOW. If no index from 2 to 13
        // holds a card, control falls through to the checks below.
        if ((four && wilds == 1) || (three && wilds == 2) || (two == 1 && wilds == 3))
        {
            for (int i = 2; i <= 4; i++)
            {
                if (numInRank[i] >= 1)
                    return PokerHandType.FIVE_LOW;
            }
            for (int i = 5; i <= 12; i++)
            {
                if (numInRank[i] >= 1)
                    return PokerHandType.FIVE_HIGH;
            }
            if (numInRank[13] >= 1)
                return PokerHandType.FIVE_ACES;
        }
        // Suited cards plus wilds that fill a run score as a wild straight flush. This is checked
        // above QUADS so that three deuces with two suited, connected cards do not stop at four of
        // a kind.
        if (numSuited + wilds == 5 && isStraight())
        {
            if (highestStraightCard == 13 || highestStraightCard == 14 || highestStraightCard == 15 || highestStraightCard == 16)
                return PokerHandType.WILD_ROYAL_FLUSH;
            else
                return PokerHandType.STRAIGHT_FLUSH;
        }
        if (four || wilds == 3 || (two == 1 && wilds == 2) || (three && wilds == 1))
            return PokerHandType.QUADS;
        if ((three && two > 0) || (two == 2 && wilds == 1) || (two == 1 && wilds == 2))
            return PokerHandType.FULL_HOUSE;
        if (flush || numSuited + wilds == 5)
            return PokerHandType.FLUSH;
        if (straight || isStraight())
            return PokerHandType.STRAIGHT;
        if (three || (two == 1 && wilds == 1) || (wilds == 2))
            return PokerHandType.TRIPS;
        if (two == 2)
            return PokerHandType.TWO_PAIR;
        // Only a pair at indices 10 to 13 becomes ONE_PAIR, and this paytable has no entry for
        // that type.
        if (two == 1)
        {
            bool pairIsHigh = false;
            for (int i = 10; i <= 13; i++)
            {
                if (numInRank[i] > 1)
                    pairIsHigh = true;
            }
            if (pairIsHigh)
                return PokerHandType.ONE_PAIR;
        }
        if (wilds == 1)
            return PokerHandType.ONE_PAIR;
        return PokerHandType.HIGH_CARD;
    }
}
