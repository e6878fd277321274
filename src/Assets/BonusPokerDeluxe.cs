/*
 * Sets up Bonus Poker Deluxe on top of VideoPokerGame: Awake fills the inherited paytable and
 * GetHandType ranks a hand from inherited counts, best hand first, returning at the first match.
 * Unlike the bonus games, every four of a kind is one QUADS entry paying 80, whatever its rank.
 */
using UnityEngine;

public class BonusPokerDeluxe : VideoPokerGame {
	public BonusPokerDeluxe () {
	}

	public override void Awake() {
        base.Awake();
        gameName = "Bonus Poker Deluxe";
        // Keyed ONE_PAIR, the type GetHandType returns for a jacks-or-better pair; it pays 1, the
        // same as TWO PAIR.
        paytable.Add(PokerHandType.ONE_PAIR, new PaytableItem("JACKS OR BETTER", 1, purpleRed));
        paytable.Add(PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 1, purple));
        paytable.Add(PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 3, navy));
        paytable.Add(PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 4, cyan));
        paytable.Add(PokerHandType.FLUSH, new PaytableItem("FLUSH", 6, green));
        paytable.Add(PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 9, lime));
        paytable.Add(PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 50, yellow));
        paytable.Add(PokerHandType.QUADS, new PaytableItem("4 OF A KIND", 80, orange));
        paytable.Add(PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 250, red));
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
        }
        // Comes after the straight flush check, so any other four of a kind is QUADS.
        if (four)
        {
            return PokerHandType.QUADS;
        }
        if (three && two > 0) // full house
        {
            return PokerHandType.FULL_HOUSE;
        }
        if (flush)
        {
            return PokerHandType.FLUSH;
        }
        if (straight)
        {
            return PokerHandType.STRAIGHT;
        }
        if (three)
        {
            return PokerHandType.TRIPS;
        }
        if (two == 2) // two pairs
        {
            return PokerHandType.TWO_PAIR;
        }
        if (two == 1) // pair, check if jacks or better
        {
            bool jbOrBetter = false;
            for (int x = 10; x <= 13; x++)
            {
                if (numInRank[x] > 1)
                {
                    jbOrBetter = true;
                }
            }
            if (jbOrBetter)
            {
                // A pair at index 10 to 13 returns ONE_PAIR; a lower pair falls to HIGH_CARD.
                return PokerHandType.ONE_PAIR;
            }
        }
        return PokerHandType.HIGH_CARD;
    }
}
