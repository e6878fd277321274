/*
 * Scores hands for a deuces-wild game with extra top hands. Awake fills the inherited paytable and
 * sets deucesWild. GetHandType converts the base's counters, including wilds, numSuited and
 * highestStraightCard, into the first matching PokerHandType. Four wilds are split by whether the
 * fifth card is an ace, and four naturals plus one wild get their own type ahead of plain five of
 * a kind. The order of the checks decides overlapping cases.
 */
using UnityEngine;
using PokerHandType = VideoPokerGame.PokerHandType;

public class SuperDeucesWild : VideoPokerGame
{
    public override void Awake()
    {
        // Base setup runs before the name, paytable and flag below are set.
        base.Awake();
        gameName = "Super Deuces Wild";
        paytable.Add(PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 1, redPink));
        paytable.Add(PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 2, magenta));
        paytable.Add(PokerHandType.FLUSH, new PaytableItem("FLUSH", 2, purple));
        paytable.Add(PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 3, navy));
        paytable.Add(PokerHandType.QUADS, new PaytableItem("4 OF A KIND", 4, cyan));
        paytable.Add(PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 10, aqua));
        paytable.Add(PokerHandType.FIVE_OF_A_KIND, new PaytableItem("5 OF A KIND", 16, green));
        paytable.Add(PokerHandType.WILD_ROYAL_FLUSH, new PaytableItem("WILD ROYAL FLUSH", 25, lime));
        paytable.Add(PokerHandType.FIVE_OF_A_KIND_WITH_DEUCE, new PaytableItem("5 OF A KIND WITH DEUCE", 160, yellow));
        paytable.Add(PokerHandType.FOUR_DEUCES, new PaytableItem("FOUR DEUCES", 200, lightOrange));
        paytable.Add(PokerHandType.FOUR_DEUCES_PLUS_ACE, new PaytableItem("4 DEUCES PLUS ACE", 400, orange));
        paytable.Add(PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 800, red));
        deucesWild = true;
    }

    protected override PokerHandType GetHandType()
    {
        if (straight && flush)
        {
            // With straight and flush both set, exactly one card at numInRank indexes 13 and 12
            // makes the royal; otherwise the hand is STRAIGHT_FLUSH.
            if (numInRank[13] == 1 && numInRank[12] == 1)
            {
                return PokerHandType.ROYAL_FLUSH;
            }
            return PokerHandType.STRAIGHT_FLUSH;
        }
        // With all four wilds, an ace as the other card gives FOUR_DEUCES_PLUS_ACE and any other
        // card gives FOUR_DEUCES.
        if (wilds == 4)
        {
            if (numInRank[(int)Card.CardValue.ACE] == 1)
            {
                return PokerHandType.FOUR_DEUCES_PLUS_ACE;
            }
            return PokerHandType.FOUR_DEUCES;
        }
        // Four natural cards of one rank plus one wild are split off before the general
        // five-of-a-kind test.
        if (four && wilds == 1)
        {
            return PokerHandType.FIVE_OF_A_KIND_WITH_DEUCE;
        }
        // Three plus two wilds, or a pair plus three wilds, make the remaining kinds of five of a
        // kind.
        if ((three && wilds == 2) || (two == 1 && wilds == 3))
        {
            return PokerHandType.FIVE_OF_A_KIND;
        }
        // All five are suited cards or wilds and isStraight() accepts them; a highestStraightCard
        // of 13 to 16 scores as the wild royal.
        if (numSuited + wilds == 5 && isStraight())
        {
            if (highestStraightCard == 13 || highestStraightCard == 14 || highestStraightCard == 15 || highestStraightCard == 16)
            {
                return PokerHandType.WILD_ROYAL_FLUSH;
            }
            return PokerHandType.STRAIGHT_FLUSH;
        }
        // Five of a kind is ruled out by now, so wilds == 3 here means the other two cards hold no
        // pair.
        if (four || wilds == 3 || (two == 1 && wilds == 2) || (three && wilds == 1))
        {
            return PokerHandType.QUADS;
        }
        if ((three && two > 0) || (two == 2 && wilds == 1) || (two == 1 && wilds == 2))
        {
            return PokerHandType.FULL_HOUSE;
        }
        if (flush || numSuited + wilds == 5)
        {
            return PokerHandType.FLUSH;
        }
        if (straight || isStraight())
        {
            return PokerHandType.STRAIGHT;
        }
        // One pair plus one wild makes trips. Two wilds alone also make trips here, because their
        // pair and triple cases already returned as quads or five of a kind.
        if (three || (two == 1 && wilds == 1) || wilds == 2)
        {
            return PokerHandType.TRIPS;
        }
        if (two == 2)
        {
            return PokerHandType.TWO_PAIR;
        }
        if (two == 1)
        {
            bool pairJacksOrBetter = false;
            for (int i = (int)Card.CardValue.JACK; i <= (int)Card.CardValue.ACE; i++)
            {
                if (numInRank[i] > 1) pairJacksOrBetter = true;
            }
            if (pairJacksOrBetter) return PokerHandType.ONE_PAIR;
        }
        // A single wild without a qualifying pair still returns ONE_PAIR.
        if (wilds == 1)
        {
            return PokerHandType.ONE_PAIR;
        }
        return PokerHandType.HIGH_CARD;
    }
}
