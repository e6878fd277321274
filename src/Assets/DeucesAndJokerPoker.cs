/*
 * Sets up Deuces And Joker Poker, turning on deucesWild and one wild joker, and ranks hands from
 * the inherited counts plus wilds, deuces, numSuited, isStraight() and highestStraightCard. Each
 * else-if clause combines natural counts with a number of wilds, best hand first, so a hand takes
 * the first branch it fits.
 */
using UnityEngine;

public class DeucesAndJokerPoker : VideoPokerGame {
    public DeucesAndJokerPoker() {
    }

    public override void Awake() {
        base.Awake();
        gameName = "Deuces And Joker Poker";
        paytable.Add(PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 1, redPink));
        paytable.Add(PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 2, magenta));
        paytable.Add(PokerHandType.FLUSH, new PaytableItem("FLUSH", 3, purple));
        paytable.Add(PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 3, navy));
        paytable.Add(PokerHandType.QUADS, new PaytableItem("4 OF A KIND", 3, cyan));
        paytable.Add(PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 6, aqua));
        paytable.Add(PokerHandType.FIVE_OF_A_KIND, new PaytableItem("5 OF A KIND", 9, green));
        paytable.Add(PokerHandType.WILD_ROYAL_FLUSH, new PaytableItem("WILD ROYAL FLUSH", 12, lime));
        paytable.Add(PokerHandType.FOUR_DEUCES, new PaytableItem("FOUR DEUCES", 25, lightOrange));
        paytable.Add(PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 800, red));
        paytable.Add(PokerHandType.FOUR_DEUCES_PLUS_JOKER, new PaytableItem("4 DEUCES PLUS JOKER", 2000, orange));
        // These flags are set after base.Awake, which runs first.
        deucesWild = true;
        jokersWild = 1;
    }

    protected override PokerHandType GetHandType()
    {
        if (straight && flush) // straight or royal flush
        {

            if (numInRank[13] == 1 && numInRank[12] == 1)
            {
                return PokerHandType.ROYAL_FLUSH;
            }
            return PokerHandType.STRAIGHT_FLUSH;
        } else if (deuces == 4) {
            // four deuces + joker
            if (wilds == 5) {
                return PokerHandType.FOUR_DEUCES_PLUS_JOKER;
            }
            return PokerHandType.FOUR_DEUCES;
        } else if (three && (wilds == 2) || (two == 1 && wilds == 3) || (wilds == 4)) {
            // five of a kind: three of a kind + two wilds / a pair + three wilds / four wilds + an extra card
            return PokerHandType.FIVE_OF_A_KIND;
        } else if ((numSuited + wilds == 5) && isStraight()) {
            // A wild straight flush with highestStraightCard from 13 to 16 ranks as
            // WILD_ROYAL_FLUSH, paying 12 against 800 for the natural royal above.
            if (highestStraightCard == 13 || highestStraightCard == 14 || highestStraightCard == 15 || highestStraightCard == 16) {
                return PokerHandType.WILD_ROYAL_FLUSH;
            }
            return PokerHandType.STRAIGHT_FLUSH;
        } else if (four || (wilds == 3) || (two == 1 && wilds == 2) || (three && wilds == 1)) {
            return PokerHandType.QUADS;
        } else if ((three && two > 0) || (two == 2 && wilds == 1) || (two == 1 && wilds == 2)) { // full house
            return PokerHandType.FULL_HOUSE;
        } else if (flush || numSuited + wilds == 5) {
            return PokerHandType.FLUSH;
        } else if (straight || isStraight()) {
            return PokerHandType.STRAIGHT;
        } else if (three || (two == 1 && wilds == 1) || (wilds == 2)) {
            return PokerHandType.TRIPS;
        } else if (two == 2) { // two pairs
            return PokerHandType.TWO_PAIR;
        } else if (two == 1) { // pair, check if jacks or better
            bool jbOrBetter = false;
            for (int x = 10; x <= 13; x++) {
                if (numInRank[x] > 1) {
                    jbOrBetter = true;
                }
            }
            if (jbOrBetter) {
                return PokerHandType.ONE_PAIR;
            }
        }
        // A single wild with nothing better is ranked ONE_PAIR.
        if (wilds == 1) {
            return PokerHandType.ONE_PAIR;
        }
        return PokerHandType.HIGH_CARD;
    }
}
