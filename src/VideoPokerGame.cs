/*
 * Base evaluator for five-card video poker variants. ReadHand resets the per-hand counters and
 * tallies ranks and suits, counting deuces or jokers as wilds when those options are on. It then
 * runs AnalyzeHand to set the straight, flush and pair flags. Next it asks the virtual
 * GetHandType, which a subclass overrides, to name the hand, and looks that name up in the
 * paytable a subclass fills in Awake. The result is left in winString, winAmount, winColor,
 * winResult and winningHand; CalcOdds and TestHand both reuse ReadHand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VideoPokerGame : MonoBehaviour
{
	// The winning combination of this hand
	public string winString { get; set; }
	// Amount won for this hand
	public long winAmount { get; set; }
	public bool winningHand { get; set; }
    public PokerHandType winResult { get; set; }
    /// <summary>
    /// Filled by subclasses in Awake; hand types missing from it never pay.
    /// </summary>
    public Dictionary<PokerHandType, PaytableItem> paytable;
	public Color winColor { get; set; } // Display Colour.
	
	protected bool straight = false; // 5 consecutive cards
	protected bool flush = false; // identical suits
	protected bool four = false; // 4 of a kind
	protected bool three = false; // 3 of a kind, pairs all over the place	
	/// <summary>
	/// Number of ranks holding exactly two cards, so two pair gives 2.
	/// </summary>
	protected int two = 0; // pairs count
	protected int maxRank, minRank; // highest and lowest rank scores
	/// <summary>
	/// Largest count of non-wild cards sharing one suit; reset to 1 for each hand.
	/// </summary>
	protected int numSuited = 1; // pair suited count
	protected int wilds = 0;	// number of wilds in current hand
	protected int deuces = 0;	// number of wild deuces in current hand
	public int jokersWild { get; set; }
	protected bool blackjack = false; // hand contains JACK OF SPADES or JACK OF CLUBS 
	/// <summary>
	/// Length of the run of present ranks that starts at the lowest one, set by AnalyzeHand.
	/// </summary>
	protected int numConsec = 0; // consecutive cards
    /// <summary>
    /// Top rank of the straight found by isWildStraightNew, including any wilds spent above the
    /// highest card.
    /// </summary>
    protected int highestStraightCard = 0;
    public bool deucesWild { get; set; }
    public bool sequentialRoyal { get; set; }

    public string gameName { get; set; }

    public static Color maroon = new Color32(144, 0, 0, 255);
    public static Color red = new Color32(254, 28, 38, 255);
    public static Color orange = new Color32(249, 129, 33, 255);
    public static Color lightOrange = new Color32(255, 185, 0, 255);
    public static Color yellow = new Color32(255, 242, 0, 255);
    public static Color yellowGreen = new Color32(255, 180, 0, 255);
    public static Color lime = new Color32(111, 212, 20, 255);
    public static Color green = new Color32(0, 169, 0, 255);
    public static Color aqua = new Color32(0, 170, 138, 255);
    public static Color cyan = new Color32(72, 221, 225, 255);
    public static Color navy = new Color32(62, 121, 246, 255);
    public static Color purple = new Color32(146, 74, 255, 255);
    public static Color purpleRed = new Color32(172, 27, 176, 255);
    public static Color magenta = new Color32(239, 23, 185, 255);
    public static Color redPink = new Color32(237, 19, 94, 255);
    public static Color black = new Color32(0, 0, 0, 255);
    public static Color white = new Color32(255, 255, 255, 255);


    /// <summary>
    /// Non-wild ranks of the current hand, sorted ascending by ReadHand.
    /// </summary>
    protected List<Card.Rank> ranks;
	protected Dictionary<int, int> numInRank, numInSuit; // counts for cards with this rank / suit

    /// <summary>
    /// Working hand for CalcOdds; it is the caller's own array, so its last two slots get
    /// overwritten.
    /// </summary>
    protected Card[] pHand;
    protected Card[] pRemainingCards;
    /// <summary>
    /// Number of complete hands scored by calcPayouts, used as the divisor for the average.
    /// </summary>
    protected int handsChecked;

    public struct PaytableItem
    {
        public string name;
        public int payout;
        public Color color;

        /// <summary>
        /// Rows built without a color are shown in black.
        /// </summary>
        public PaytableItem(string name, int payout)
        {
            this.name = name;
            this.payout = payout;
            this.color = VideoPokerGame.black;
        }
        public PaytableItem(string name, int payout, Color color)
        {
            this.name = name;
            this.payout = payout;
            this.color = color;
        }
    }

    public enum PokerHandType
    {
         HIGH_CARD,
         ONE_PAIR,
         TENS_OR_BETTER,
         JACKS_OR_BETTER,
         KINGS_OR_BETTER,
         PAIR_OF_ACES,
         TWO_PAIR,
         TRIPS,
         STRAIGHT,
         FLUSH,
         FULL_HOUSE,
         FOUR_LOW,
         FOUR_LOW_LOW_CARD,
         FOUR_LOW_HIGH_CARD,
         FOUR_LOW_BLACK_JACK,
         FOUR_MID,
         FOUR_HIGH,
         FOUR_HIGH_ACE,
         FOUR_HIGH_BLACK_JACK,
         FOUR_NUMBERS,
         FOUR_SEVENS,
         FOUR_ACES_EIGHTS,
         FOUR_ACES_JACKS,
         FOUR_ACES_BLACK_JACK,
         FOUR_FACES,
         FOUR_FACES_ACE,
         FOUR_FACES_FACE_ACE,
         FOUR_ACES_LOW_CARD,
         FOUR_ACES_HIGH_CARD,
         FOUR_ACES,
         FOUR_ACES_FACE,
         QUADS,
         STRAIGHT_FLUSH,
         FIVE_LOW,
         FIVE_MID,
         FIVE_HIGH,
         FIVE_ACES,
         FIVE_OF_A_KIND,
         FIVE_OF_A_KIND_WITH_DEUCE,
         WILD_ROYAL_FLUSH,
         FOUR_DEUCES,
         FOUR_DEUCES_PLUS_ACE,
         FOUR_DEUCES_PLUS_JOKER,
         ROYAL_FLUSH,
         ROYAL_FLUSH_LOW,
         SEQUENTIAL_ROYAL_FLUSH
         
     }

    /// <summary>
    /// Subclasses call this first and then add their paytable entries, since it creates the empty
    /// paytable and turns off jokers, deuces and the sequential royal.
    /// </summary>
    public virtual void Awake()
    {
        Debug.Log("start video poker game");
        paytable = new Dictionary<PokerHandType, PaytableItem>();
        numInRank = new Dictionary<int, int>();
        numInSuit = new Dictionary<int, int>();
        ranks = new List<Card.Rank>();
        
	    jokersWild = 0;
        deucesWild = false;
        sequentialRoyal = false;
    }

    public void ReadHand(Card[] hand)
	{
		
		// initialise arrays
		numInRank = new Dictionary<int, int>();
		numInSuit = new Dictionary<int, int>();
		ranks = new List<Card.Rank>();
		
		// Rank counts get keys 1–13 and suit counts get keys 0–3, so the lookups in AnalyzeHand
		// and GetHandType find every key even when its count is zero.
		for (int i = 1; i <= 13; i++)
		{
			numInRank.Add(i, 0);
		}
		for (int i = 0; i <= 3; i++)
		{
			numInSuit.Add(i, 0);
		}

		// variables
		blackjack = false;
		straight = false;
		flush = false;
		four = false;
		three = false;
		two = 0;
		maxRank = 0;
		// minRank starts at 13 and maxRank at 0, so the first non-wild card sets both.
		minRank = 13;
		wilds = 0;
		deuces = 0;
		numConsec = 0;
        numSuited = 1;
        highestStraightCard = 0;
		
		foreach (var c in hand)
        {
			// With deuces wild, each two counts as a wild and as a deuce, and is left out of the
			// rank, suit and range tallies; jokers are handled the same way when jokersWild is
			// above zero.
			if(deucesWild && c.rank == Card.Rank.Two)
            {
				wilds++;
				deuces++;
            }
			else if(jokersWild > 0 && c.rank == Card.Rank.Joker)
            {
				wilds++;
            }
			else
            {
                if (maxRank < (int)(c.rank))
                {
                    maxRank = (int)c.rank;
                }
                if (minRank > (int)c.rank)
                {
                    minRank = (int)c.rank;
                }

				numInSuit[(int)c.suit]++;
				numInRank[(int)c.rank]++;

				ranks.Add(c.rank);
            }
			
			// The black-jack flag is checked for every card, wild or not.
			if(c.rank == Card.Rank.Jack)
            {
				if (c.suit == Card.Suit.Spade || c.suit == Card.Suit.Club)
					blackjack = true;
            }
		}

		// Sorting lets the straight checks walk the ranks from lowest to highest.
		ranks.Sort();
		
		AnalyzeHand();

        // The base hand type comes first. A royal flush is upgraded to a sequential royal only
        // when that option is on and the cards sit in Ten, Jack, Queen, King, Ace order by array
        // position.
        PokerHandType handType = GetHandType();
        // check the pay table, make sure it conatians the royal flush royal jackpot
        if (sequentialRoyal && handType == PokerHandType.ROYAL_FLUSH &&
            hand[0].rank == Card.Rank.Ten &&
            hand[1].rank == Card.Rank.Jack &&
            hand[2].rank == Card.Rank.Queen &&
            hand[3].rank == Card.Rank.King &&
            hand[4].rank == Card.Rank.Ace)
        {
            handType = PokerHandType.SEQUENTIAL_ROYAL_FLUSH;
        }

        // A hand type missing from the paytable reports HIGH_CARD with no win. A listed type with
        // a zero payout keeps its name and result but is not marked as a winning hand.
        if (paytable.ContainsKey(handType))
        {
            PaytableItem paytableItem = paytable[handType];
            winString = paytableItem.name;
            winAmount = paytableItem.payout;
            winColor = paytableItem.color;
            winResult = handType;
            if (winAmount != 0)
                winningHand = true;
            else
                winningHand = false;
        }
        else
        {
            winString = "Play 5 Credits";
            winAmount = 0;
            winResult = PokerHandType.HIGH_CARD;
            winColor = new Color(0, 0, 1, 1);
            winningHand = false;
        }
    }

    /// <summary>
    /// Default names every hand HIGH_CARD; variants override this to map the flags and counts from
    /// AnalyzeHand to a hand type.
    /// </summary>
    protected virtual PokerHandType GetHandType()
    {
        return PokerHandType.HIGH_CARD;
    }

    /// <summary>
    /// Sets flush and numSuited from the suit counts, then measures the run of ranks starting at
    /// the lowest present one. A run of five, or the ace-low wheel, sets straight and returns
    /// before the pair counting, so four, three and two stay unset for that hand.
    /// </summary>
    void AnalyzeHand()
	{
		for (int i = 0; i < 4; i++)
		{
			if (numSuited < numInSuit[i]) // maximum number of same suit cards
			{
				numSuited = numInSuit[i];
			}

			if (numInSuit[i] == 5)
			{
				flush = true;
			}
		}
		
		int rank = 1;
		// catch ace (only matters for straights)
		while(rank <= 13 && numInRank[rank] == 0) rank++;
		// Example: with cards at ranks 1, 2, 3, 4 and 13, the run from 1 stops at 5 with numConsec
		// 4, and the wraparound check below accepts it because ranks 13 and 1 each hold one card.
		while(rank <= 13 && numInRank[rank] > 0) // "loop" for wraparound
		{
			rank++;
			numConsec++;
		}

		if (numConsec == 5)  // Ace high straight
		{
			straight = true;
			return;
		}

		if (numConsec == 4 && numInRank[13] == 1 && numInRank[1] == 1)  // wrap around straight
		{
			straight = true;
			return;
		}

		// Exactly four of a rank sets four, exactly three sets three, and each exact pair adds one
		// to two, so a full house leaves three true and two at 1.
		for (rank = 1; rank <= 13; rank++)
		{
			if (numInRank[rank] == 4)
			{
				four = true;
			}
			if (numInRank[rank] == 3)
			{
				three = true;
			}
			if (numInRank[rank] == 2)
			{
				two++;
			}
		}
	}

    /// <summary>
    /// Expects slots 0–2 of hand to hold the kept cards and remainingCards to hold at least 47
    /// cards. It fills slots 3 and 4 with every unordered pair of remaining cards, 47 choose 2 =
    /// 1081 hands, and returns their average winAmount.
    /// </summary>
    public double CalcOdds(Card[] hand, Card[] remainingCards)
    {
        pHand = hand;
        pRemainingCards = remainingCards; 
        handsChecked = 0;
        Debug.Log("calc payouts");
        double totalWinAmount = calcPayouts(3,0);
        Debug.Log("expected paytout " + totalWinAmount / handsChecked);
        return totalWinAmount / handsChecked;
    }

    /// <summary>
    /// Each level places one remaining card in handSlot and recurses from the next index, so no
    /// card repeats and order does not matter. The bound 47 - (4 - handSlot) leaves room for the
    /// slots still to fill: i stops at 45 for slot 3, so slot 4 can still take index 46.
    /// </summary>
    double calcPayouts(int handSlot, int remainingIndex)
    {
        if(handSlot == 5)
        {
            handsChecked++;
            // Scoring through ReadHand overwrites the win fields, so after CalcOdds they hold the
            // last enumerated hand rather than the caller's original one.
            ReadHand(pHand);
            return winAmount;
        }

        double totalWinAmount = 0.0;

        for (int i = remainingIndex; i < 47 - (4 - handSlot); i++)
        {
            Debug.Log("handSlot " + handSlot + " remainingIndex " + remainingIndex + " i " + i);

            pHand[handSlot] = pRemainingCards[i];

            totalWinAmount += calcPayouts(handSlot + 1, i+1);
        }
        return totalWinAmount;
    }

    /// <summary>
    /// Plays a single ace low by setting minRank to 0 and dropping the last (highest) entry from
    /// ranks, which changes ranks, minRank and maxRank for the rest of this hand. It accepts when
    /// the run plus the wilds makes five, when the remaining ranks span at most 4 with no pairs, or
    /// when a run of three comes with an ace, a rank-2 card and one wild.
    /// </summary>
    protected bool isWildStraight()
    {
        if (numInRank[13] == 1)
        {
            minRank = 0;
            ranks.RemoveAt(ranks.Count - 1);
            maxRank = ranks.Count > 0 ? (int)ranks[ranks.Count - 1] : 0;
        }

        // if the top and bottom ranks are not within 5 of each other, we are lame
        // also, any pair cannot take part in a straight
        if (numConsec + wilds == 5 || (maxRank - minRank <= 4 && two == 0) || (numConsec == 3 && numInRank[13] == 1 && numInRank[2] == 1 && wilds == 1))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tests an ace-low straight on a copy of ranks. It drops the last entry, which is the ace
    /// because isStraight calls this only when the top rank is an ace, and puts Joker first as the
    /// starting rank. It then walks upward, spending one wild per missing rank, and fails at a gap
    /// with no wild left.
    /// </summary>
    protected bool isLowWildStraight()
    {
        List<Card.Rank> testRanks = new List<Card.Rank>(ranks);
        testRanks.RemoveAt(testRanks.Count - 1);
        testRanks.Insert(0, Card.Rank.Joker);

        int wildsToUse = wilds;
        int wildsUsed = 0;
        int rank = (int)testRanks[0]; //start by looking for a 1 -> Ace
        for (int i = 0; i < testRanks.Count; )
        {
            if (rank != (int)testRanks[i])  // missing rank
            {
                if (wildsUsed >= wildsToUse)
                {
                    Debug.Log("return false for low rank straight");
                    return false;
                }
                //use a wild
                wildsUsed++;
            }
            else
                i++;  // card exists, look for next rank

            rank++;
        }
        Debug.Log("return true for low rank straight");
        return true;
    }

    /// <summary>
    /// Walks upward from the lowest non-wild rank, matching the cards in order and spending a wild
    /// on each missing rank. Example: ranks 5, 6, 8, 9 with one wild use the wild for 7, the walk
    /// ends at 10, and highestStraightCard becomes 9. A duplicate rank can never be matched again,
    /// so any pair uses up the wilds and returns false.
    /// </summary>
    protected bool isWildStraightNew()
    {
        int wildsToUse = wilds;
        int wildsUsed = 0;
        int rank = (int)ranks[0];
        for (int i = 0; i < ranks.Count; )
        {
            if (rank != (int)ranks[i])  // missing rank
            {
                if (wildsUsed >= wildsToUse)
                {
                    Debug.Log("return false for wild straight");
                    return false;
                }
                //use a wild
                wildsUsed++;
                Debug.Log("used wild " + wildsUsed + "  " + wildsToUse + " rank " + rank);
            }
            else
                i++;  // card exists, look for next rank

            rank++;
        }
        Debug.Log("used wild " + wildsUsed + " wilds " + wildsToUse + " rank " + rank);
        if (wildsUsed < wildsToUse)
        {
            // Leftover wilds extend the straight above the top card, raising highestStraightCard
            // by one each.
            for (; wildsUsed < wildsToUse; wildsUsed++)  // use up remaingin wilds
            {
                rank++;
            }
        }
        highestStraightCard = rank - 1;
        Debug.Log("self.highestStraightCard " + highestStraightCard);
        return true;
    }

    /// <summary>
    /// True if the wild walk succeeds, if AnalyzeHand found a natural straight, or, when the top
    /// card is an ace, if the ace-low walk succeeds.
    /// </summary>
    protected bool isStraight()
    {
        bool lowWildStraight = false;
        if (ranks[ranks.Count - 1] == Card.Rank.Ace)
        {
            lowWildStraight = isLowWildStraight();
        }

        return isWildStraightNew() || straight || lowWildStraight;
    }

    /// <summary>
    /// Builds five cards from a 5×2 array: a zero in the second column gives a joker from
    /// CardFactory, and otherwise both numbers go to getCard. It then runs ReadHand and compares
    /// winResult, which is HIGH_CARD for any type missing from the paytable, with the expected
    /// type.
    /// </summary>
    public bool TestHand(PokerHandType expectedResult, int[,] handValues)
    {
        List<Card> testCards = new List<Card>();
        for (int i = 0; i < 5; i++)
        {
            if (handValues[i, 1] == 0)
            {
                Card wildCard = CardFactory.Instance.getJoker(1);
                testCards.Add(wildCard);
            }
            else
            {
                Card card = CardFactory.Instance.getCard(handValues[i, 0], handValues[i, 1]);
                testCards.Add(card);
            }
        }
        ReadHand(testCards.ToArray());
        bool passed = expectedResult == this.winResult;
        if (passed)
        {
            Debug.Log("PASS - hand expected " + expectedResult + " Actual " + this.winResult);
        }
        else
        {
            Debug.LogError("FAIL - hand expected " + expectedResult + " Actual " + this.winResult);
        }
        return passed;
    }
}
