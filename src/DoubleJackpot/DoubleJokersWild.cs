/*
 * Configures a two-joker variant: Awake fills the paytable and sets jokersWild to 2, and
 * GetHandType reads the base counts plus wilds, numSuited, isStraight() and highestStraightCard to
 * classify a hand. Checks run from strongest to weakest, so each branch is reached only after
 * every stronger combination has failed, and wild cards are counted into whichever combination
 * they complete.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class DoubleJokersWild : VideoPokerGame
{
	public DoubleJokersWild () : base ()
	{

	}

	public override void Awake ()
	{
		base.Awake ();
		gameName = "Double Joker Poker";
		paytable.Add (PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 1, redPink));
		paytable.Add (PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 2, magenta));
		paytable.Add (PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 3, purple));
		paytable.Add (PokerHandType.FLUSH, new PaytableItem("FLUSH", 4, navy));
		paytable.Add (PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 5, cyan));
		paytable.Add (PokerHandType.QUADS, new PaytableItem("4 OF A KIND", 9, aqua));
		paytable.Add (PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 25, lime));
		paytable.Add (PokerHandType.FIVE_OF_A_KIND, new PaytableItem("5 OF A KIND", 50, yellow));
		paytable.Add (PokerHandType.WILD_ROYAL_FLUSH, new PaytableItem("WILD ROYAL FLUSH", 100, orange));
		paytable.Add (PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 800, red));
		jokersWild = 2;
	}
	protected override PokerHandType GetHandType(){
		if (straight && flush) {

			if (numInRank [13] == 1 && numInRank [12] == 1) {
				return PokerHandType.ROYAL_FLUSH;
			} else {
				return PokerHandType.STRAIGHT_FLUSH;
			}
		}

		// Naturals plus wilds reaching five matching ranks: four plus one wild, three plus two, or
		// a pair plus three.
		if (four && wilds == 1 || three && wilds == 2 || two==1 && wilds==3) {
			return PokerHandType.FIVE_OF_A_KIND;
		}

		// Suited naturals plus wilds fill all five cards and isStraight() passes, giving a
		// straight flush; a top card of 13 to 16 is treated as royal, e.g. J,Q,K,A suited plus a
		// joker.
		if (numSuited + wilds == 5 && isStraight ()) {
			if (highestStraightCard == 13 || highestStraightCard == 14 || highestStraightCard == 15 || highestStraightCard == 16) {
				return PokerHandType.WILD_ROYAL_FLUSH;
			} else {
				return PokerHandType.STRAIGHT_FLUSH;
			}
		}

		// Three wilds make four of a kind with any card; a pair needs two wilds, trips one.
		if (four || wilds == 3 || two == 1 && wilds == 2 || three && wilds == 1) {
			return PokerHandType.QUADS;
		}

		if (three && two > 0 || two == 2 && wilds == 1 || two == 1 && wilds == 2) {
			return PokerHandType.FULL_HOUSE;
		}

		if (flush || numSuited + wilds == 5) {
			return PokerHandType.FLUSH;
		}

		if (straight || isStraight ()) {
			return PokerHandType.STRAIGHT;
		}

		if (three || two == 1 && wilds == 1 || wilds == 2) {
			return PokerHandType.TRIPS;
		}

		if (two == 2) {
			return PokerHandType.TWO_PAIR;
		}

		// With no wild involved, only a natural pair of kings or aces (indices 12-13) pays.
		if (two == 1) {
			bool kingsBetter = false;
			for (int i = 12; i <= 13; i++) {
				if (numInRank [i] > 1) {
					kingsBetter = true;
				}
			}
			if (kingsBetter)
				return PokerHandType.KINGS_OR_BETTER;
		}

		// A single wild pairs with a lone king or ace to reach the same tier.
		if (wilds == 1) {
			bool kingsBetter = false;
			for (int i = 12; i <= 13; i++) {
				if (numInRank [i] == 1) {
					kingsBetter = true;
				}
			}
			if (kingsBetter)
				return PokerHandType.KINGS_OR_BETTER;
		}



		return PokerHandType.HIGH_CARD;
	}
}
