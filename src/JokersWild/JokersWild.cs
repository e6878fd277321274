/*
 * Implements a one-joker game: Awake fills the paytable and sets jokersWild to 1, GetHandType
 * classifies the current hand, and RunTests feeds fixed hands to TestHand with the type each
 * should produce. GetHandType reads state the base class fills beforehand: natural flags and pair
 * counts, numInRank, wilds, numSuited, highestStraightCard and isStraight(). Its checks go from
 * strongest to weakest, so the first true condition decides.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class JokersWild : VideoPokerGame
{
	public JokersWild () : base()
	{

	}

	/// <summary>
	/// Registers eleven entries after base.Awake; KINGS_OR_BETTER and TWO_PAIR share the lowest
	/// value of 1.
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();
		gameName = "Joker Poker";
		paytable.Add (PokerHandType.KINGS_OR_BETTER, new PaytableItem("KINGS OR BETTER", 1, purpleRed));
		paytable.Add (PokerHandType.TWO_PAIR, new PaytableItem("TWO PAIR", 1, purple));
		paytable.Add (PokerHandType.TRIPS, new PaytableItem("3 OF A KIND", 2, navy));
		paytable.Add (PokerHandType.STRAIGHT, new PaytableItem("STRAIGHT", 3, aqua));
		paytable.Add (PokerHandType.FLUSH, new PaytableItem("FLUSH", 5, cyan));
		paytable.Add (PokerHandType.FULL_HOUSE, new PaytableItem("FULL HOUSE", 7, green));
		paytable.Add (PokerHandType.QUADS, new PaytableItem("4 OF A KIND", 20, lime));
		paytable.Add (PokerHandType.STRAIGHT_FLUSH, new PaytableItem("STRAIGHT FLUSH", 50, yellow));
		paytable.Add (PokerHandType.WILD_ROYAL_FLUSH, new PaytableItem("WILD ROYAL FLUSH", 80, lightOrange));
		paytable.Add (PokerHandType.FIVE_OF_A_KIND, new PaytableItem("5 OF A KIND", 150, orange));
		paytable.Add (PokerHandType.ROYAL_FLUSH, new PaytableItem("ROYAL FLUSH", 800, red));
		jokersWild = 1;
	}
	protected override PokerHandType GetHandType(){
		if (straight && flush) {

			// An ace (13) plus a king (12) inside a straight flush can only be the ten-to-ace run.
			if (numInRank [13] == 1 && numInRank [12] == 1) {
				return PokerHandType.ROYAL_FLUSH;
			} else {
				return PokerHandType.STRAIGHT_FLUSH;
			}
		}

		// Five matching ranks from naturals plus wilds, e.g. 4,4,4,4 and a joker gives four &&
		// wilds == 1, and 4,4,4 with two rank-0 cards gives three && wilds == 2.
		if (four && wilds == 1 || three && wilds == 2 || two==1 && wilds==3) {
			return PokerHandType.FIVE_OF_A_KIND;
		}

		// numSuited + wilds == 5 lets the joker stand in for the missing suited card, and
		// isStraight() checks the run with wilds. A top card from 13 to 16 counts as royal:
		// 10,J,Q,K suited plus a joker (ranks 9-12 and 0) is expected as WILD_ROYAL_FLUSH.
		if (numSuited + wilds == 5 && isStraight ()) {
			if (highestStraightCard == 13 || highestStraightCard == 14 || highestStraightCard == 15 || highestStraightCard == 16) {
				return PokerHandType.WILD_ROYAL_FLUSH;
			} else {
				return PokerHandType.STRAIGHT_FLUSH;
			}
		}

		// Four of a kind: natural quads, three wilds with anything, a pair with two wilds, or
		// trips with one.
		if (four || wilds == 3 || two == 1 && wilds == 2 || three && wilds == 1) {
			return PokerHandType.QUADS;
		}

		// Two pair plus a wild turns one pair into trips, e.g. K,K,8,8 and a joker.
		if (three && two > 0 || two == 2 && wilds == 1 || two == 1 && wilds == 2) {
			return PokerHandType.FULL_HOUSE;
		}

		// A flush is either natural or completed by the wild, as in the test with suit-1 cards and
		// a suit-2 joker.
		if (flush || numSuited + wilds == 5) {
			return PokerHandType.FLUSH;
		}

		// isStraight() also covers runs the joker completes, such as A,2,3,joker,4 making
		// ace-to-five.
		if (straight || isStraight ()) {
			return PokerHandType.STRAIGHT;
		}

		// Trips: natural, a pair plus one wild, or two wilds with anything.
		if (three || two == 1 && wilds == 1 || wilds == 2) {
			return PokerHandType.TRIPS;
		}

		if (two == 2) {
			return PokerHandType.TWO_PAIR;
		}

		if (two == 1) {
			bool kingsBetter = false;
			// A natural pair pays only when it is kings or aces (indices 12-13).
			for (int i = 12; i <= 13; i++) {
				if (numInRank [i] > 1) {
					kingsBetter = true;
				}
			}
			if (kingsBetter)
				return PokerHandType.KINGS_OR_BETTER;
		}

		// Logs the wild count for every hand that reaches the low-pair checks.
		Debug.Log ("Wilds "+wilds);

		// One wild with a single king or ace counts as a pair of that rank, e.g. 8,4,joker,K,7.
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

	/// <summary>
	/// Each card is written {suit, rank}; the expected types treat rank 0 as the joker and ranks
	/// 9-13 as ten to ace, as the ROYAL_FLUSH rows show. Returns true whatever the checks find, so
	/// any mismatch has to be reported by TestHand itself.
	/// </summary>
	public bool RunTests(){
		TestHand (VideoPokerGame.PokerHandType.HIGH_CARD, new int[,] { {1, 8}, {2, 4}, {3, 0}, {2, 11}, {2, 7} });
		TestHand (VideoPokerGame.PokerHandType.KINGS_OR_BETTER, new int[,] { {1, 8}, {2, 4}, {3, 0}, {2, 12}, {2, 7} });
		TestHand (VideoPokerGame.PokerHandType.KINGS_OR_BETTER, new int[,] { {1, 8}, {2, 4}, {3, 0}, {2, 13}, {2, 7} });

		TestHand (VideoPokerGame.PokerHandType.TRIPS, new int[,] { {1, 4}, {2, 4}, {3, 4}, {2, 5}, {2, 7} });
		TestHand (VideoPokerGame.PokerHandType.TRIPS, new int[,] { {1, 4}, {2, 4}, {3, 0}, {2, 5}, {2, 7} });
		TestHand (VideoPokerGame.PokerHandType.TRIPS, new int[,] { {1, 4}, {2, 0}, {3, 0}, {2, 5}, {2, 9} });

		TestHand (VideoPokerGame.PokerHandType.FLUSH, new int[,] { {1, 4}, {1, 5}, {1, 6}, {1, 7}, {1, 11} });
		TestHand (VideoPokerGame.PokerHandType.FLUSH, new int[,] { {1, 10}, {1, 5}, {1, 6}, {1, 7}, {1, 8} });
		TestHand (VideoPokerGame.PokerHandType.FLUSH, new int[,] { {1, 13}, {1, 5}, {1, 6}, {1, 7}, {1, 8} });
		TestHand (VideoPokerGame.PokerHandType.FLUSH, new int[,] { {1, 13}, {1, 0}, {1, 6}, {1, 7}, {1, 9} });
		TestHand (VideoPokerGame.PokerHandType.FLUSH, new int[,] { {1, 13}, {2, 0}, {1, 6}, {1, 7}, {1, 9} });

		TestHand (VideoPokerGame.PokerHandType.FULL_HOUSE, new int[,] { {1, 13}, {2, 13}, {3, 13}, {0, 7}, {1, 7} });
		TestHand (VideoPokerGame.PokerHandType.FULL_HOUSE, new int[,] { {1, 13}, {2, 0}, {3, 13}, {0, 7}, {1, 7} });

		TestHand (VideoPokerGame.PokerHandType.QUADS, new int[,] { {1, 4}, {2, 4}, {3, 4}, {0, 4}, {1, 7} });
		TestHand (VideoPokerGame.PokerHandType.QUADS, new int[,] { {1, 4}, {2, 4}, {3, 0}, {0, 4}, {1, 7} });
		TestHand (VideoPokerGame.PokerHandType.QUADS, new int[,] { {1, 4}, {2, 4}, {3, 0}, {0, 4}, {1, 7} });
		TestHand (VideoPokerGame.PokerHandType.QUADS, new int[,] { {1, 4}, {2, 4}, {3, 0}, {0, 0}, {1, 7} });

		// Straights with jokers in different positions and suits, including ace-low runs where
		// rank 13 sits below rank 2.
		TestHand (VideoPokerGame.PokerHandType.STRAIGHT, new int[,] { {0, 4}, {0, 5}, {3, 6}, {0, 7}, {0, 8} });
		TestHand (VideoPokerGame.PokerHandType.STRAIGHT, new int[,] { {0, 4}, {3, 5}, {0, 6}, {0, 0}, {0, 8} });
		TestHand (VideoPokerGame.PokerHandType.STRAIGHT, new int[,] { {0, 0}, {1, 5}, {0, 6}, {0, 7}, {0, 8} });
		TestHand (VideoPokerGame.PokerHandType.STRAIGHT, new int[,] { {0, 4}, {3, 5}, {0, 6}, {0, 7}, {0, 0} });
		TestHand (VideoPokerGame.PokerHandType.STRAIGHT, new int[,] { {0, 4}, {3, 5}, {0, 6}, {0, 7}, {1, 0} });
		TestHand (VideoPokerGame.PokerHandType.STRAIGHT, new int[,] { {1, 0}, {0, 5}, {1, 6}, {0, 7}, {1, 0} });
		TestHand (VideoPokerGame.PokerHandType.STRAIGHT, new int[,] { {0, 2}, {3, 3}, {0, 4}, {0, 5}, {1, 0} });
		TestHand (VideoPokerGame.PokerHandType.STRAIGHT, new int[,] { {0, 13}, {3, 2}, {0, 3}, {0, 0}, {0, 4} });
		TestHand (VideoPokerGame.PokerHandType.STRAIGHT, new int[,] { {0, 13}, {3, 2}, {0, 0}, {0, 0}, {0, 4} });

		// The same kinds of runs in one suit, so the joker completes both the run and the flush;
		// its own suit is not expected to matter.
		TestHand (VideoPokerGame.PokerHandType.STRAIGHT_FLUSH, new int[,] { {0, 4}, {0, 5}, {0, 6}, {0, 7}, {0, 8} });
		TestHand (VideoPokerGame.PokerHandType.STRAIGHT_FLUSH, new int[,] { {0, 4}, {0, 5}, {0, 6}, {0, 0}, {0, 8} });
		TestHand (VideoPokerGame.PokerHandType.STRAIGHT_FLUSH, new int[,] { {0, 0}, {0, 5}, {0, 6}, {0, 7}, {0, 8} });
		TestHand (VideoPokerGame.PokerHandType.STRAIGHT_FLUSH, new int[,] { {0, 4}, {0, 5}, {0, 6}, {0, 7}, {0, 0} });
		TestHand (VideoPokerGame.PokerHandType.STRAIGHT_FLUSH, new int[,] { {0, 4}, {0, 5}, {0, 6}, {0, 7}, {1, 0} });
		TestHand (VideoPokerGame.PokerHandType.STRAIGHT_FLUSH, new int[,] { {1, 0}, {0, 5}, {0, 6}, {0, 7}, {2, 0} });


		TestHand (VideoPokerGame.PokerHandType.FIVE_OF_A_KIND, new int[,] { {0, 4}, {1, 4}, {3, 4}, {3, 4}, {0, 0} });
		TestHand (VideoPokerGame.PokerHandType.FIVE_OF_A_KIND, new int[,] { {0, 4}, {1, 4}, {3, 4}, {3, 0}, {0, 0} });

		// Wild royals: three or four ten-to-ace cards in suit 1 plus one or two rank-0 cards.
		TestHand (VideoPokerGame.PokerHandType.WILD_ROYAL_FLUSH, new int[,] { {1, 10}, {1, 11}, {1, 12}, {1, 13}, {0, 0} });
		TestHand (VideoPokerGame.PokerHandType.WILD_ROYAL_FLUSH, new int[,] { {1, 10}, {1, 11}, {1, 12}, {1, 9}, {0, 0} });
		TestHand (VideoPokerGame.PokerHandType.WILD_ROYAL_FLUSH, new int[,] { {0, 0}, {1, 11}, {1, 12}, {1, 13}, {0, 0} });
		TestHand (VideoPokerGame.PokerHandType.WILD_ROYAL_FLUSH, new int[,] { {1, 9}, {1, 10}, {1, 11}, {1, 12}, {0, 0} });
		TestHand (VideoPokerGame.PokerHandType.WILD_ROYAL_FLUSH, new int[,] { {1, 9}, {1, 13}, {1, 11}, {1, 12}, {0, 0} });
		TestHand (VideoPokerGame.PokerHandType.WILD_ROYAL_FLUSH, new int[,] { {1, 9}, {1, 13}, {1, 11}, {1, 0}, {0, 0} });

		TestHand (VideoPokerGame.PokerHandType.ROYAL_FLUSH, new int[,] { {0, 10}, {0, 11}, {0, 12}, {0, 13}, {0, 9} });
		TestHand (VideoPokerGame.PokerHandType.ROYAL_FLUSH, new int[,] { {1, 10}, {1, 11}, {1, 12}, {1, 13}, {1, 9} });
		TestHand (VideoPokerGame.PokerHandType.ROYAL_FLUSH, new int[,] { {2, 10}, {2, 11}, {2, 12}, {2, 13}, {2, 9} });
		TestHand (VideoPokerGame.PokerHandType.ROYAL_FLUSH, new int[,] { {3, 10}, {3, 11}, {3, 12}, {3, 13}, {3, 9} });
		return true;

	}

}
