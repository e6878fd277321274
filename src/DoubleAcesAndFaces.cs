/*
 * Scores hands for a game with no wild cards that pays four of a kind by rank group. Awake fills
 * the paytable without setting deucesWild. GetHandType reads the base class's natural counts and
 * returns the first match from the top hand down.
 */
using System;
using UnityEngine;

public class DoubleAcesAndFaces : VideoPokerGame
{
    public override void Awake()
    {
        base.Awake();
        gameName = "Double Aces and Faces";
        paytable.Add(PokerHandType.ONE_PAIR, new PaytableItem("JACKS OR BETTER", 1, redPink));
        paytable.Add(PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 1, magenta));
        paytable.Add(PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 3, purple));
        paytable.Add(PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 5, cyan));
        paytable.Add(PokerHandType.FLUSH, new PaytableItem("FLUSH", 7, aqua));
        paytable.Add(PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 9, green));
        paytable.Add(PokerHandType.FOUR_NUMBERS, new PaytableItem("4 2's - 10's", 50, lime));
        paytable.Add(PokerHandType.FOUR_FACES, new PaytableItem("4 J's - K's", 80, yellow));
        paytable.Add(PokerHandType.FOUR_ACES, new PaytableItem("4 ACES", 160, orange));
        paytable.Add(PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 50, lightOrange));
        paytable.Add(PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 800, red));
    }

    protected override PokerHandType GetHandType()
    {
        // Royal needs cards at both index 13 and index 12, so a straight flush that holds an ace
        // without a king scores STRAIGHT_FLUSH.
        if (straight && flush)
        {
            if (numInRank[13] == 1 && numInRank[12] == 1)
                return PokerHandType.ROYAL_FLUSH;
            else
                return PokerHandType.STRAIGHT_FLUSH;
        }
        // Four of a kind is split by the index that holds the four cards: 13 for aces, 1 to 9 for
        // 2's to 10's, and 10 to 12 for J's to K's.
        if (four)
        {
            if (numInRank[13] == 4)
                return PokerHandType.FOUR_ACES;
            for (int i = 1; i <= 9; i++)
            {
                if (numInRank[i] == 4)
                    return PokerHandType.FOUR_NUMBERS;
            }
            for (int i = 10; i <= 12; i++)
            {
                if (numInRank[i] == 4)
                    return PokerHandType.FOUR_FACES;
            }
        }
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
        // Only a pair at indices 10 to 13, jacks up to aces, pays ONE_PAIR. A pair of 10's at
        // index 9 falls through to HIGH_CARD.
        if (two == 1)
        {
            bool pairJacksOrBetter = false;
            for (int i = 10; i <= 13; i++)
            {
                if (numInRank[i] > 1)
                    pairJacksOrBetter = true;
            }
            if (pairJacksOrBetter)
                return PokerHandType.ONE_PAIR;
        }
        return PokerHandType.HIGH_CARD;
    }
}
