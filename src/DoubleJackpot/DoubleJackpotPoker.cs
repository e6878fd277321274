/*
 * Defines a video poker variant whose Awake fills the inherited paytable and whose GetHandType
 * turns the base class's hand counts (straight, flush, four, three, two, numInRank) into a hand
 * type. Four of a kind is split by rank and kicker into several tiers: number ranks, face ranks
 * with or without an ace kicker, and aces with or without a face kicker.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class DoubleJackpotPoker : VideoPokerGame
{
	public DoubleJackpotPoker () : base ()
	{

	}

	/// <summary>
	/// Calls base.Awake before adding entries; each entry maps a hand type to a label, a value and
	/// a colour field.
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();
		gameName = "Double Jackpot Poker";
		paytable.Add (PokerHandType.ONE_PAIR, new PaytableItem("JACKS OR BETTER", 1, redPink));
		paytable.Add (PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 2, magenta));
		paytable.Add (PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 3, purpleRed));
		paytable.Add (PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 4, purple));
		paytable.Add (PokerHandType.FLUSH, new PaytableItem("FLUSH", 5, navy));
		paytable.Add (PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 8, cyan));
		paytable.Add (PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 50, aqua));
		paytable.Add (PokerHandType.FOUR_NUMBERS, new PaytableItem("4 2's - 10's", 20, lime));
		paytable.Add (PokerHandType.FOUR_FACES, new PaytableItem("4 J,Q,K", 40, green));
		paytable.Add (PokerHandType.FOUR_FACES_ACE, new PaytableItem("4 J,Q,K + ACES", 80, yellow));
		paytable.Add (PokerHandType.FOUR_ACES, new PaytableItem("4 ACES", 80, lightOrange));
		paytable.Add (PokerHandType.FOUR_ACES_FACE, new PaytableItem("4 ACES + K,Q,J", 160, orange));
		paytable.Add (PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 800, red));

	}

	protected override PokerHandType GetHandType(){
		if (straight && flush) {

			// A straight flush holding both an ace (index 13) and a king (index 12) can only be
			// the ten-to-ace run, so it is royal.
			if (numInRank [13] == 1 && numInRank [12] == 1) {
				return PokerHandType.ROYAL_FLUSH;
			} else {
				return PokerHandType.STRAIGHT_FLUSH;
			}
		}

		if (four) {
			// With four aces, a kicker at indices 10-12 (J, Q, K) gives the 160 entry, e.g.
			// A,A,A,A,Q; any other kicker stays FOUR_ACES.
			if (numInRank [13] == 4) {
				for (int i = 10; i <= 12; i++) {
					if (numInRank [i] == 1)
						return PokerHandType.FOUR_ACES_FACE;
				}
				return PokerHandType.FOUR_ACES;
			} else {
				// Indices 1-9 hold 2 through 10 and 10-12 hold J, Q, K; with face quads, a lone
				// ace kicker selects FOUR_FACES_ACE, e.g. K,K,K,K,A.
				for (int i = 1; i <= 9; i++) {
					if (numInRank [i] == 4)
						return PokerHandType.FOUR_NUMBERS;
				}
				for (int i = 10; i <= 12; i++) {
					if (numInRank [i] == 4) {
						if (numInRank [13] == 1)
							return PokerHandType.FOUR_FACES_ACE;
						else
							return PokerHandType.FOUR_FACES;
					}
				}
			}
		}

		if (three && two > 0) {
			return PokerHandType.FULL_HOUSE;
		}

		if (flush) {
			return PokerHandType.FLUSH;
		}

		if (straight) {
			return PokerHandType.STRAIGHT;
		}

		if (three) {
			return PokerHandType.TRIPS;
		}

		if (two == 2) {
			return PokerHandType.TWO_PAIR;
		}

		if (two == 1) {
			bool jackBetter = false;
			// Only a pair of J, Q, K or A (indices 10-13) pays; lower pairs fall through to
			// HIGH_CARD.
			for (int i = 10; i <= 13; i++) {
				if (numInRank [i] > 1) {
					jackBetter = true;
				}
			}
			if (jackBetter)
				return PokerHandType.ONE_PAIR;
		}

		return PokerHandType.HIGH_CARD;
	}
}
