/*
 * Defines the Double Bonus Draw Poker variant of VideoPokerGame. Awake sets the game's name and
 * fills the inherited paytable. GetHandType turns the counts kept by the base class (straight,
 * flush, four, three, two and the per-index numInRank tallies) into a single PokerHandType. It
 * reads only those inherited fields, so its answer depends on them describing the current hand.
 */
using System;
using UnityEngine;

public class DoubleBonusDrawPoker : VideoPokerGame
{
	public DoubleBonusDrawPoker()
	{
	}

	public override void Awake()
	{
		base.Awake();

		gameName = "Double Bonus Draw Poker";

		// Each entry pairs a hand type with its label, an amount and an inherited color. Here the
		// pair tier is keyed JACKS_OR_BETTER, which is the value GetHandType returns for a high
		// pair.
		paytable.Add(PokerHandType.JACKS_OR_BETTER, new PaytableItem("JACKS OR BETTER", 1, redPink));
		paytable.Add(PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 1, magenta));
		paytable.Add(PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 3, purple));
		paytable.Add(PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 5, navy));
		paytable.Add(PokerHandType.FLUSH, new PaytableItem("FLUSH", 6, cyan));
		paytable.Add(PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 9, green));
		paytable.Add(PokerHandType.FOUR_HIGH, new PaytableItem("FOUR HIGH", 50, lime));
		paytable.Add(PokerHandType.FOUR_LOW, new PaytableItem("FOUR LOW", 80, yellow));
		paytable.Add(PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 50, lightOrange));
		paytable.Add(PokerHandType.FOUR_ACES, new PaytableItem("FOUR ACES", 160, orange));
		paytable.Add(PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 250, red));
	}

	protected override PokerHandType GetHandType()
	{
		// Tests run from the best hand down and the first match returns. A straight flush holding
		// both index 13 (the rank FOUR_ACES checks) and index 12 is the royal.
		if (straight && flush)
		{
			if (numInRank[13] == 1 && numInRank[12] == 1)
				return PokerHandType.ROYAL_FLUSH;

			return PokerHandType.STRAIGHT_FLUSH;
		}
		else if (four)
		{
			if (numInRank[13] == 4)
				return PokerHandType.FOUR_ACES;

			// Indices 1 to 3 are scanned before 3 to 12, so four of index 3 returns FOUR_LOW.
			for (int i = 1; i <= 3; i++)
			{
				if (numInRank[i] == 4)
					return PokerHandType.FOUR_LOW;
			}

			for (int i = 3; i <= 12; i++)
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

			// This is reached only with exactly one pair. A count above one at index 10 to 13
			// makes it JACKS_OR_BETTER; a lower pair falls through to HIGH_CARD.
			for (int i = 10; i <= 13; i++)
			{
				if (numInRank[i] > 1)
					hasJacks = true;
			}

			if (hasJacks)
			{
				return PokerHandType.JACKS_OR_BETTER;
			}
		}

		return PokerHandType.HIGH_CARD;
	}
}
