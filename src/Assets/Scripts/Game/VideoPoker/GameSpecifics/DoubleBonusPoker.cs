/*
 * Defines the Double Bonus Poker variant of VideoPokerGame. Awake names the game and fills the
 * inherited paytable. GetHandType classifies the hand from the base class's straight and flush
 * flags, its four, three and two counts, and numInRank. Four of a kind is split into aces, indices
 * 1 to 3, and indices 4 to 12, each with its own paytable key.
 */
using System;
using UnityEngine;


public class DoubleBonusPoker : VideoPokerGame
{
	public DoubleBonusPoker()
	{
	}

	public override void Awake()
	{
		base.Awake();

		gameName = "Double Bonus Poker";

		// The pair tier is keyed ONE_PAIR but labelled JACKS OR BETTER. GetHandType returns
		// ONE_PAIR only for a pair at index 10 or above.
		paytable.Add(PokerHandType.ONE_PAIR, new PaytableItem("JACKS OR BETTER", 1, purpleRed));
		paytable.Add(PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 1, purple));
		paytable.Add(PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 3, navy));
		paytable.Add(PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 5, cyan));
		paytable.Add(PokerHandType.FLUSH, new PaytableItem("FLUSH", 7, aqua));
		paytable.Add(PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 10, green));
		paytable.Add(PokerHandType.FOUR_HIGH, new PaytableItem("4 5's - K's", 50, lime));
		paytable.Add(PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 50, yellow));
		paytable.Add(PokerHandType.FOUR_LOW, new PaytableItem("4 2's - 4's", 80, lightOrange));
		paytable.Add(PokerHandType.FOUR_ACES, new PaytableItem("4 ACES", 160, orange));
		paytable.Add(PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 800, red));
	}

	protected override PokerHandType GetHandType()
	{
		if (straight && flush)
		{
			// The royal needs both index 13 and index 12 inside a straight flush; any other
			// straight flush pays STRAIGHT_FLUSH.
			if (numInRank[13] == 1 && numInRank[12] == 1)
				return PokerHandType.ROYAL_FLUSH;

			return PokerHandType.STRAIGHT_FLUSH;
		}
		else if (four)
		{
			if (numInRank[13] == 4)
				return PokerHandType.FOUR_ACES;

			// The low scan covers indices 1 to 3, matching the 2's - 4's label. The high scan then
			// starts at 4 for the 5's - K's label.
			for (int i = 1; i <= 3; i++)
			{
				if (numInRank[i] == 4)
					return PokerHandType.FOUR_LOW;
			}

			for (int i = 4; i <= 12; i++)
			{
				if (numInRank[i] == 4)
					return PokerHandType.FOUR_HIGH;
			}
		}
		else if (three && two > 0)
			return PokerHandType.FULL_HOUSE;
		else if (flush)
			return PokerHandType.FLUSH;
		else if (straight)
			return PokerHandType.STRAIGHT;
		else if (three)
			return PokerHandType.TRIPS;
		else if (two == 2)
			return PokerHandType.TWO_PAIR;
		else if (two == 1)
		{
			bool hasJacks = false;

			// Only one pair exists here, so a count above one at index 10 to 13 identifies it as a
			// high pair.
			for (int i = 10; i <= 13; i++)
			{
				if (numInRank[i] > 1)
					hasJacks = true;
			}

			if (hasJacks)
			{
				return PokerHandType.ONE_PAIR;
			}
		}

		return PokerHandType.HIGH_CARD;
	}
}
