/*
 * Scores five-card hands for a deuces-wild video poker game. Awake fills the inherited paytable
 * with the hands this game pays and sets deucesWild. GetHandType turns the counts the base class
 * already holds (straight, flush, four, three, two, wilds, numSuited, numInRank,
 * highestStraightCard) into one PokerHandType. It is a chain of checks from the highest hand down,
 * and the first match wins, so the order of the checks is part of the scoring. RunTests sends
 * fixed hands, written as {suit, rank} pairs, through TestHand along with the type each one should
 * score; rank 1 marks a deuce.
 */
using UnityEngine;

public class DeucesWild : VideoPokerGame
{
    public override void Awake()
    {
        base.Awake();
        gameName = "Deuces Wild";
        // Only TRIPS and higher get entries; TWO_PAIR, ONE_PAIR and HIGH_CARD can still come back
        // from GetHandType but have no entry in this game.
        paytable.Add(PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 1, redPink));
        paytable.Add(PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 2, magenta));
        paytable.Add(PokerHandType.FLUSH, new PaytableItem("FLUSH", 2, purple));
        paytable.Add(PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 3, navy));
        paytable.Add(PokerHandType.QUADS, new PaytableItem("4 OF A KIND", 5, cyan));
        paytable.Add(PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 9, green));
        paytable.Add(PokerHandType.FIVE_OF_A_KIND, new PaytableItem("5 OF A KIND", 15, lime));
        paytable.Add(PokerHandType.WILD_ROYAL_FLUSH, new PaytableItem("WILD ROYAL FLUSH", 25, yellow));
        paytable.Add(PokerHandType.FOUR_DEUCES, new PaytableItem("4 DEUCES", 200, orange));
        paytable.Add(PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 800, red));
        // Only the wild-card games set deucesWild; DoubleAcesAndFaces does not, and its
        // GetHandType never reads wilds.
        deucesWild = true;
    }

    /// <summary>
    /// A natural group of n cards plus w wilds counts as n+w of a kind, which is why each rank test
    /// pairs a group flag with a wild count.
    /// </summary>
    protected override PokerHandType GetHandType()
    {
        // A natural straight flush is checked before any wild count. It is royal only when indices
        // 13 and 12 both hold a card, so a straight flush that holds index 13 without index 12
        // stays STRAIGHT_FLUSH.
        if (straight && flush)
        {
            if (numInRank[13] == 1 && numInRank[12] == 1)
                return PokerHandType.ROYAL_FLUSH;
            else
                return PokerHandType.STRAIGHT_FLUSH;
        }
        // Four deuces are their own hand, ranked above five of a kind, whatever the fifth card is.
        if (wilds == 4)
            return PokerHandType.FOUR_DEUCES;
        // Each term adds up to five of one rank: four plus one wild, three plus two, or a pair
        // plus three. The RunTests hand with four rank-4 cards and one deuce matches the first
        // term.
        if ((four && wilds == 1) || (three && wilds == 2) || (two == 1 && wilds == 3))
            return PokerHandType.FIVE_OF_A_KIND;
        // Suited cards plus wilds fill all five, and isStraight confirms the run. This check sits
        // above QUADS so that two suited cards at ranks 10 and 11 with three deuces, which
        // RunTests expects to be WILD_ROYAL_FLUSH, are not stopped by the wilds == 3 test below.
        if (numSuited + wilds == 5 && isStraight())
        {
            // A highestStraightCard from 13 to 16 scores as wild royal, and any lower value as a
            // plain straight flush. RunTests expects suited ranks 9 to 12 plus one deuce to land
            // here as wild royal.
            if (highestStraightCard == 13 || highestStraightCard == 14 || highestStraightCard == 15 || highestStraightCard == 16)
                return PokerHandType.WILD_ROYAL_FLUSH;
            else
                return PokerHandType.STRAIGHT_FLUSH;
        }
        // Four of a kind comes from a natural four, three wilds with any card, a pair with two
        // wilds, or trips with one wild. Five-card combinations were taken above, so a hand of a
        // rank-4 card, three deuces and a rank-9 card arrives here.
        if (four || wilds == 3 || (two == 1 && wilds == 2) || (three && wilds == 1))
            return PokerHandType.QUADS;
        // A natural three with a pair, or two pairs where one wild turns one pair into three.
        if ((three && two > 0) || (two == 2 && wilds == 1) || (two == 1 && wilds == 2))
            return PokerHandType.FULL_HOUSE;
        // numSuited + wilds == 5 lets deuces complete a flush. For example, four suit-1 cards plus
        // a deuce of suit 2 score FLUSH in RunTests.
        if (flush || numSuited + wilds == 5)
            return PokerHandType.FLUSH;
        // Either the straight flag or isStraight() makes a straight. Because this comes after
        // FLUSH, a hand that meets both scores as FLUSH.
        if (straight || isStraight())
            return PokerHandType.STRAIGHT;
        // Two deuces make three of a kind with any cards, and one deuce lifts a natural pair to
        // trips.
        if (three || (two == 1 && wilds == 1) || (wilds == 2))
            return PokerHandType.TRIPS;
        if (two == 2)
            return PokerHandType.TWO_PAIR;
        // A natural pair counts only at indices 10 to 13; a lower pair falls through to the wilds
        // check and then to HIGH_CARD.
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
        // By now a wild with a pair or with two pairs has already scored higher, so a single deuce
        // here means there is no natural pair and the deuce pairs with any card.
        if (wilds == 1)
            return PokerHandType.ONE_PAIR;
        return PokerHandType.HIGH_CARD;
    }

    /// <summary>
    /// Each row is {suit, rank}, and the first argument is the type the row should score. The
    /// method returns true in every case, whatever TestHand finds.
    /// </summary>
    public bool RunTests()
    {
        TestHand(PokerHandType.TRIPS, new int[,] { { 1, 4 }, { 2, 4 }, { 3, 4 }, { 2, 5 }, { 2, 7 } });
        TestHand(PokerHandType.TRIPS, new int[,] { { 1, 4 }, { 2, 4 }, { 3, 1 }, { 2, 5 }, { 2, 7 } });
        TestHand(PokerHandType.TRIPS, new int[,] { { 1, 4 }, { 2, 1 }, { 3, 1 }, { 2, 5 }, { 2, 9 } });
        TestHand(PokerHandType.FLUSH, new int[,] { { 1, 4 }, { 1, 5 }, { 1, 6 }, { 1, 7 }, { 1, 11 } });
        TestHand(PokerHandType.FLUSH, new int[,] { { 1, 10 }, { 1, 5 }, { 1, 6 }, { 1, 7 }, { 1, 8 } });
        TestHand(PokerHandType.FLUSH, new int[,] { { 1, 13 }, { 1, 5 }, { 1, 6 }, { 1, 7 }, { 1, 8 } });
        TestHand(PokerHandType.FLUSH, new int[,] { { 1, 13 }, { 1, 1 }, { 1, 6 }, { 1, 7 }, { 1, 9 } });
        TestHand(PokerHandType.FLUSH, new int[,] { { 1, 13 }, { 2, 1 }, { 1, 6 }, { 1, 7 }, { 1, 9 } });
        TestHand(PokerHandType.FULL_HOUSE, new int[,] { { 1, 13 }, { 2, 13 }, { 3, 13 }, { 0, 7 }, { 1, 7 } });
        TestHand(PokerHandType.FULL_HOUSE, new int[,] { { 1, 13 }, { 2, 1 }, { 3, 13 }, { 0, 7 }, { 1, 7 } });
        TestHand(PokerHandType.QUADS, new int[,] { { 1, 4 }, { 2, 4 }, { 3, 4 }, { 0, 4 }, { 1, 7 } });
        TestHand(PokerHandType.QUADS, new int[,] { { 1, 4 }, { 2, 4 }, { 3, 1 }, { 0, 4 }, { 1, 7 } });
        TestHand(PokerHandType.QUADS, new int[,] { { 1, 4 }, { 2, 4 }, { 3, 1 }, { 0, 4 }, { 1, 7 } });
        TestHand(PokerHandType.QUADS, new int[,] { { 1, 4 }, { 2, 4 }, { 3, 1 }, { 0, 1 }, { 1, 7 } });
        TestHand(PokerHandType.QUADS, new int[,] { { 1, 4 }, { 2, 1 }, { 3, 1 }, { 0, 1 }, { 2, 9 } });
        // STRAIGHT rows mix suits so that no flush applies, and they put deuces at different
        // places in the run.
        TestHand(PokerHandType.STRAIGHT, new int[,] { { 0, 4 }, { 0, 5 }, { 3, 6 }, { 0, 7 }, { 0, 8 } });
        TestHand(PokerHandType.STRAIGHT, new int[,] { { 0, 4 }, { 3, 5 }, { 0, 6 }, { 0, 1 }, { 0, 8 } });
        TestHand(PokerHandType.STRAIGHT, new int[,] { { 0, 1 }, { 1, 5 }, { 0, 6 }, { 0, 7 }, { 0, 8 } });
        TestHand(PokerHandType.STRAIGHT, new int[,] { { 0, 4 }, { 3, 5 }, { 0, 6 }, { 0, 7 }, { 0, 1 } });
        TestHand(PokerHandType.STRAIGHT, new int[,] { { 0, 4 }, { 3, 5 }, { 0, 6 }, { 0, 7 }, { 1, 1 } });
        TestHand(PokerHandType.STRAIGHT, new int[,] { { 1, 1 }, { 0, 5 }, { 1, 6 }, { 0, 7 }, { 1, 1 } });
        TestHand(PokerHandType.STRAIGHT, new int[,] { { 0, 2 }, { 3, 3 }, { 0, 4 }, { 0, 5 }, { 1, 1 } });
        TestHand(PokerHandType.STRAIGHT, new int[,] { { 0, 13 }, { 3, 2 }, { 0, 3 }, { 0, 1 }, { 0, 4 } });
        TestHand(PokerHandType.STRAIGHT, new int[,] { { 0, 13 }, { 3, 2 }, { 0, 1 }, { 0, 1 }, { 0, 4 } });
        TestHand(PokerHandType.STRAIGHT_FLUSH, new int[,] { { 0, 4 }, { 0, 5 }, { 0, 6 }, { 0, 7 }, { 0, 8 } });
        TestHand(PokerHandType.STRAIGHT_FLUSH, new int[,] { { 0, 4 }, { 0, 5 }, { 0, 6 }, { 0, 1 }, { 0, 8 } });
        TestHand(PokerHandType.STRAIGHT_FLUSH, new int[,] { { 0, 1 }, { 0, 5 }, { 0, 6 }, { 0, 7 }, { 0, 8 } });
        TestHand(PokerHandType.STRAIGHT_FLUSH, new int[,] { { 0, 4 }, { 0, 5 }, { 0, 6 }, { 0, 7 }, { 0, 1 } });
        TestHand(PokerHandType.STRAIGHT_FLUSH, new int[,] { { 0, 4 }, { 0, 5 }, { 0, 6 }, { 0, 7 }, { 1, 1 } });
        TestHand(PokerHandType.STRAIGHT_FLUSH, new int[,] { { 1, 1 }, { 0, 5 }, { 0, 6 }, { 0, 7 }, { 2, 1 } });
        TestHand(PokerHandType.STRAIGHT_FLUSH, new int[,] { { 0, 4 }, { 0, 1 }, { 2, 1 }, { 0, 7 }, { 0, 1 } });
        TestHand(PokerHandType.STRAIGHT_FLUSH, new int[,] { { 1, 10 }, { 1, 11 }, { 1, 12 }, { 1, 8 }, { 0, 1 } });
        // These rows cover each wild split: four naturals with one deuce, three with two, and a
        // pair with three.
        TestHand(PokerHandType.FIVE_OF_A_KIND, new int[,] { { 0, 4 }, { 1, 4 }, { 3, 4 }, { 3, 4 }, { 0, 1 } });
        TestHand(PokerHandType.FIVE_OF_A_KIND, new int[,] { { 0, 4 }, { 1, 4 }, { 3, 4 }, { 3, 1 }, { 0, 1 } });
        TestHand(PokerHandType.FIVE_OF_A_KIND, new int[,] { { 0, 4 }, { 1, 4 }, { 3, 1 }, { 2, 1 }, { 0, 1 } });
        // Wild royal rows change which high cards the deuces replace and use one, two or three
        // deuces.
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 10 }, { 1, 11 }, { 1, 12 }, { 1, 13 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 9 }, { 1, 11 }, { 1, 12 }, { 1, 13 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 10 }, { 1, 11 }, { 1, 12 }, { 1, 9 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 0, 1 }, { 1, 11 }, { 1, 12 }, { 1, 13 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 9 }, { 1, 10 }, { 1, 11 }, { 1, 12 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 9 }, { 1, 13 }, { 1, 11 }, { 1, 12 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 10 }, { 1, 13 }, { 1, 11 }, { 1, 12 }, { 3, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 10 }, { 1, 9 }, { 1, 11 }, { 1, 12 }, { 3, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 9 }, { 1, 13 }, { 1, 11 }, { 1, 1 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 10 }, { 1, 12 }, { 1, 11 }, { 1, 1 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 11 }, { 1, 13 }, { 1, 12 }, { 1, 1 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 9 }, { 1, 11 }, { 1, 10 }, { 1, 1 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 9 }, { 1, 13 }, { 2, 1 }, { 1, 1 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 9 }, { 1, 13 }, { 2, 1 }, { 1, 1 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 10 }, { 1, 13 }, { 2, 1 }, { 1, 1 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 10 }, { 1, 9 }, { 2, 1 }, { 1, 1 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 10 }, { 1, 11 }, { 2, 1 }, { 1, 1 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 9 }, { 1, 13 }, { 2, 1 }, { 1, 1 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 12 }, { 1, 13 }, { 2, 1 }, { 1, 1 }, { 0, 1 } });
        TestHand(PokerHandType.WILD_ROYAL_FLUSH, new int[,] { { 1, 9 }, { 1, 10 }, { 2, 1 }, { 1, 1 }, { 0, 1 } });
        // Four rank-1 cards with a rank-4 card expect FOUR_DEUCES, which is how the rows mark a
        // deuce.
        TestHand(PokerHandType.FOUR_DEUCES, new int[,] { { 0, 4 }, { 1, 1 }, { 3, 1 }, { 1, 1 }, { 0, 1 } });
        // Suited ranks 9 to 13 expect ROYAL_FLUSH, with one row for each suit from 0 to 3.
        TestHand(PokerHandType.ROYAL_FLUSH, new int[,] { { 0, 10 }, { 0, 11 }, { 0, 12 }, { 0, 13 }, { 0, 9 } });
        TestHand(PokerHandType.ROYAL_FLUSH, new int[,] { { 1, 10 }, { 1, 11 }, { 1, 12 }, { 1, 13 }, { 1, 9 } });
        TestHand(PokerHandType.ROYAL_FLUSH, new int[,] { { 2, 10 }, { 2, 11 }, { 2, 12 }, { 2, 13 }, { 2, 9 } });
        TestHand(PokerHandType.ROYAL_FLUSH, new int[,] { { 3, 10 }, { 3, 11 }, { 3, 12 }, { 3, 13 }, { 3, 9 } });
        return true;
    }
}
