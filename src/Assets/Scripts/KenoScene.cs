/*
 * Runs a keno round on one or more paytable cards. The button handlers let the player pick numbers
 * and bet multiples per card, DoDeal charges the summed bet, and PlayKeno builds one DOTween
 * sequence that draws a unique number per ball, lets each card mark hits, then pays out and
 * re-enables the UI. The coin balance lives in the player's currency inventory, while the per-unit
 * bet and the draw history are kept in PlayerPrefs. The uiEnabled flag gates number picking and
 * decides whether the deal button starts a round or stops auto-spin. Bonus spins and auto-spin
 * chain further rounds from the sequence's last callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics.Experimental;


namespace Ixlaria
{
    public class KenoScene : PSScene
    {
        /// <summary>
        /// Compared against selectedCard to skip per-card work in updatePickCount and
        /// OnQuikPickButton.
        /// </summary>
        private const int CONTROL_CARD_INDEX = -1;
        /// <summary>
        /// Highest bet multiple at which the bet-max button is still offered; at 10 or above it is
        /// switched off.
        /// </summary>
        private const int KENO_MAX_BET_MULTIPLE = 10;

        public AudioSource dropSound;
        public AudioSource hitSound;
        public HotColdPopup hotColdPopup;
        public RectTransform bottomPaytable;
        public TextMeshProUGUI winLabel;
        public TextMeshProUGUI betMultiplierLabel;
        public VideoPokerCreditsDisplay creditsValue;

        /// <summary>
        /// One sprite per drawn ball, so the length of this array is the number of draws per round.
        /// It must not exceed 80, or GetKenoNumberHit can never find an unused number.
        /// </summary>
        public SpriteRenderer[] kenoBalls;
        /// <summary>
        /// Indexed by selectedCard in parallel with cardButtons, so a toggle and its card must
        /// share an index.
        /// </summary>
        public KenoPaytableView[] kenoCards;
        /// <summary>
        /// Combined paytable. When it is null the scene uses the single-card layout, where bet max
        /// deals at once and buttons are re-enabled through enableUI.
        /// </summary>
        public KenoPaytableSwitch controlCard;
        public Toggle[] cardButtons;

        private bool autoSpinActive = false;


        public Button startButton;
        public Button menuButton;
        public Button betControlButton;
        public Button buyCreditsButton;
        public Button hotColdButton;
        public Button quikPickButton;
        public Button eraseButton;
        public Button betOneButton;
        public Button betMaxButton;
        public Button eraseAllButton;
        public Button quikPickAllButton;


        public List<int> hitHistory;
        public TextMeshProUGUI betAmount;
        /// <summary>
        /// Per-round flags for numbers 1 to 80, stored at index number-1. Set by GetKenoNumberHit
        /// and cleared by resetKenoBalls.
        /// </summary>
        private bool[] hitNumbers = new bool[80];
        /// <summary>
        /// False while a round's sequence runs. SelectNumber ignores input then, and OnDealButton
        /// treats a press as a request to stop auto-spin.
        /// </summary>
        private bool uiEnabled = true;
        /// <summary>
        /// Stays false until the first draw, because the balls only need lifting back above the
        /// screen after they have been dropped once.
        /// </summary>
        private bool roundOnePlayed = false;
        /// <summary>
        /// True from the payout until the next reset. Pick and bet handlers clear the old hit marks
        /// first when it is set.
        /// </summary>
        private bool resultDisplayed = false;
        private int selectedCard = 0;
        public bool kenoBonusSpinsEnabled = false;
        private bool bonusSpinsActive = false;
        private int bonusSpinsTotal = 0;
        /// <summary>
        /// Remaining bonus rounds. PlayKeno's last callback decrements it, and DoBonusGameLogic
        /// ends the bonus when it reads 0.
        /// </summary>
        private int bonusSpinsLeft = 0;
        public TextMeshProUGUI selectedCardText;
        public KenoBonusSpinView bonusSpinStatus;

        // Use this for initialization
        void Start()
        {
            Debug.Log("KenoScene Start");
            InitGame();

            // Runs after InitGame, so the analytics event is sent once the saved bet, credits and
            // history are loaded.
            AnalyticsEvent.GameStart();
        }

        /// <summary>
        /// Every subscription here is removed in OnDisable. The notifications are static events
        /// that would otherwise keep calling a disabled scene. Both the deal and the spin
        /// notifications route to OnDealButton.
        /// </summary>
        void OnEnable()
        {
            PSGameNotifications.VideoPokerChangeBetHandler += OnChangeBetButton;
            PSGameNotifications.VideoPokerMenuEventHandler += OnMenuButton;
            PSGameNotifications.VideoPokerBet1EventHandler += OnBet1Button;
            PSGameNotifications.VideoPokerDealEventHandler += OnDealButton;
            PSGameNotifications.EraseEventHandler += OnEraseButton;
            PSGameNotifications.QuikPickEventHandler += OnQuikPickButton;
            PSGameNotifications.BetMaxEventHandler += OnBetMaxButton;
            PSGameNotifications.HotColdMenuEventHandler += OnHotColdMenuButton;
            PSGameNotifications.SpinEventHandler += OnDealButton;
            PSGameNotifications.AutoSpinEventHandler += OnAutoSpin;

        }

        void OnDisable()
        {
            PSGameNotifications.VideoPokerChangeBetHandler -= OnChangeBetButton;
            PSGameNotifications.VideoPokerMenuEventHandler -= OnMenuButton;
            PSGameNotifications.VideoPokerBet1EventHandler -= OnBet1Button;
            PSGameNotifications.VideoPokerDealEventHandler -= OnDealButton;
            PSGameNotifications.EraseEventHandler -= OnEraseButton;
            PSGameNotifications.QuikPickEventHandler -= OnQuikPickButton;
            PSGameNotifications.BetMaxEventHandler -= OnBetMaxButton;
            PSGameNotifications.HotColdMenuEventHandler -= OnHotColdMenuButton;
            PSGameNotifications.SpinEventHandler -= OnDealButton;
            PSGameNotifications.AutoSpinEventHandler -= OnAutoSpin;
        }

        /// <summary>
        /// Restores the saved bet and coins, rebuilds the hot/cold lists from stored history,
        /// resets cards in the control-card layout, and selects card 0.
        /// </summary>
        private void InitGame()
        {
            // The stored bet is in hundredths. For example, 250 becomes 2.5 and, with the ".##"
            // format, displays as "$2.5".
            long storedBetAmount = PlayerPrefsX.GetLong("video_poker_bet");
            double betAmountDisplay = storedBetAmount / 100f;
            betAmount.text = "$" + betAmountDisplay.ToString(".##");

            winLabel.text = string.Empty;

            PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
            long coinCount = inventory.GetCount("coin");

            // Load credits from saved data
            creditsValue.SetAmount(coinCount);

            //Load hit history
            RetreiveHitHistory();
            UpdateHotColdList();
            if (controlCard != null)
            {

                // Clears each card's bet multiple and picks, so a round starts with nothing
                // selected in the control-card layout.
                foreach (KenoPaytableView card in kenoCards)
                {
                    card.SetBetMultiple(0);
                    card.ClickErase();
                }
            }

            OnCardSelect(0);
            UpdateBetDisplay();

            // Start stays off until a pick makes some card playable. SelectNumber,
            // OnQuikPickButton and the other handlers turn it back on.
            startButton.interactable = false;

            if (controlCard == null)
            {
                betMaxButton.interactable = false;
            }

            if (kenoBonusSpinsEnabled)
            {
                bonusSpinStatus.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Shows only the chosen card and copies its toggle's colour onto the card's image. Start
        /// is enabled if any card, not just this one, is playable. The bet buttons are disabled
        /// while the chosen card has no picks.
        /// </summary>
        public void OnCardSelect(int cardNumber)
        {
            selectedCard = cardNumber;

            foreach (KenoPaytableView card in kenoCards)
            {
                card.gameObject.SetActive(false);

            }
            if (controlCard != null)
            {
                controlCard.gameObject.SetActive(false);
            }


            if (cardButtons.Length > 0)
            {
                kenoCards[cardNumber].GetComponent<Image>().color = cardButtons[cardNumber].GetComponent<Image>().color;
            }
            kenoCards[cardNumber].gameObject.SetActive(true);

            UpdateBetDisplay();
            quikPickButton.interactable = true;
            eraseButton.interactable = true;

            bool startIsPlayable = false;
            foreach (KenoPaytableView card in kenoCards) {
                if (card.isPlayable()) {
                    startIsPlayable = true;
                }
            }

            if (selectedCardText != null)
            {
                // Card 0 is labelled "CURRENT". Other cards take the text of the TextMeshPro under
                // their toggle.
                if (cardNumber == 0)
                {
                    selectedCardText.text = "CURRENT";
                }
                else
                {
                    selectedCardText.text = cardButtons[cardNumber].GetComponentInChildren<TextMeshPro>().text;
                }
            }
            startButton.interactable = startIsPlayable;
            if (kenoCards[cardNumber].pickCount == 0)
            {
                betMaxButton.interactable = false;
                betOneButton.interactable = false;
            } else {
                betMaxButton.interactable = true;
                betOneButton.interactable = true;
            }
            
        }


        /// <summary>
        /// Erases only cards that hold picks, then clears and redraws the combined paytable. This
        /// needs controlCard to be assigned.
        /// </summary>
        public void OnEraseAll() {
            foreach (KenoPaytableView card in kenoCards)
            {
                if (card.pickCount > 0) {
                    card.ClickErase();
                }
            }

            controlCard.clearResult();
            controlCard.Refresh();
        }

        /// <summary>
        /// Re-rolls quick picks only on cards that already hold picks, so empty cards stay empty.
        /// </summary>
        public void OnQuikPickAll() {
            foreach (KenoPaytableView card in kenoCards)
            {
                if (card.pickCount > 0)
                {
                    card.QuickPick();
                }
            }
            controlCard.Refresh();            
        }

        /// <summary>
        /// Shows the combined paytable. It is refreshed only when no result is on display, so the
        /// last draw's hit marks survive a switch back to it.
        /// </summary>
        public void OnSwitchSelect() {
            controlCard.gameObject.SetActive(true);
            if (!resultDisplayed) {
                controlCard.Refresh();
            }
            enableControlCardUI();
        }

        /// <summary>
        /// Sums the bet multiples of playable cards, e.g. 2 and 5 give "BET 7", and hides the
        /// individual cards. It turns off the per-card pick and bet buttons and re-enables the
        /// global controls. Start is switched on only for a positive total and left unchanged
        /// otherwise.
        /// </summary>
        private void enableControlCardUI() {
            // compute bet
            int controlCardBetMultiple = 0;
            foreach (KenoPaytableView card in kenoCards) {
                if (card.isPlayable())
                {
                    controlCardBetMultiple += card.getBetMultiple();
                }
                card.gameObject.SetActive(false);
            }
            betMultiplierLabel.text = "BET " + controlCardBetMultiple.ToString();

            eraseButton.interactable = false;
            quikPickButton.interactable = false;
            betOneButton.interactable = false;
            betMaxButton.interactable = false;

            if (cardButtons.Count() > 0)
            {
                foreach (Toggle card in cardButtons)
                {
                    card.interactable = true;
                }
            }
            menuButton.interactable = true;
            betControlButton.interactable = true;
            buyCreditsButton.interactable = true;
            hotColdButton.interactable = true;

            if (controlCardBetMultiple > 0)
            {
                startButton.interactable = true;
            }

            if (quikPickAllButton != null) {
                quikPickAllButton.interactable = true;
                eraseAllButton.interactable = true;
            }
            uiEnabled = true;
        }

        /// <summary>
        /// Counts how often each number 1 to 80 appears in hitHistory and sorts the pairs by
        /// ascending count. Both popup lists take the same sorted list. A history entry outside 1
        /// to 80 has no key, and reading it throws.
        /// </summary>
        public void UpdateHotColdList() {
            Dictionary<int, int> dict = new Dictionary<int, int>();

            for (int i=1; i<= 80; i++)
            {
                dict[i] = 0;
            }

            foreach (int hitNumber in hitHistory) {
                dict[hitNumber] = dict[hitNumber] + 1;
            }

            List<KeyValuePair<int, int>> list = dict.ToList();
            list.Sort((pair1, pair2) => pair1.Value.CompareTo(pair2.Value));
            hotColdPopup.SetColdWithList(list);
            hotColdPopup.SetHotWithList(list);
        }

        /// <summary>
        /// Restores the draw history saved by UpdateHitHistory, or starts an empty list when none
        /// is stored.
        /// </summary>
        private void RetreiveHitHistory()
        {
            if (PlayerPrefs.HasKey("keno_hit_history"))
            {
                Debug.Log("RetreiveHitHistory has key keno_hit_history");
 
                hitHistory = PlayerPrefsX.GetIntArray("keno_hit_history").ToList();
            }
            else
            {
                Debug.LogWarning("RetreiveHitHistory has no key keno_hit_history");
                hitHistory = new List<int>();
            }

        }

        /// <summary>
        /// Appends this round's draws and trims the front of the list. Once the count passes 1000,
        /// the oldest 20 entries are removed. For example, with 20 balls, 990 + 20 = 1010 becomes
        /// 990. The result is saved at once.
        /// </summary>
        private void UpdateHitHistory(List<int> hitList)
        {

            hitHistory.AddRange(hitList);

            // only save last 1000 hits
            if (hitHistory.Count > 1000)
            {
                hitHistory.RemoveRange(0, 20);
            }
            PlayerPrefsX.SetIntArray("keno_hit_history",hitHistory.ToArray());
        }

        private void updatePickCount() {
            if (selectedCard != CONTROL_CARD_INDEX)
            {
                kenoCards[selectedCard].updatePickCount();
            }
        }

        private void UpdateButtonState()
        {
        }

        /// <summary>
        /// Only starts when auto-spin is off. Each finished round's last callback calls DoDeal
        /// again while autoSpinActive is set. The lookup needs an object named "StartButton"
        /// carrying a SpinButton.
        /// </summary>
        public void OnAutoSpin()
        {
            Debug.Log("SlotMachineScene AutoSpin");
            if (!autoSpinActive)
            {
                SpinButton spinButton = GameObject.Find("StartButton").GetComponent<SpinButton>();
                spinButton.EnableAutoSpin();
                autoSpinActive = true;
                DoDeal();
            }
        }

        public void DisableAutospin()
        {

            SpinButton spinButton = GameObject.Find("StartButton").GetComponent<SpinButton>();
            spinButton.DisableAutoSpin();
            autoSpinActive = false;
        }

        /// <summary>
        /// When the UI is idle, a press either stops auto-spin or deals. During a round, a press
        /// can only stop auto-spin; disabling start then leaves the running round to finish without
        /// another DoDeal.
        /// </summary>
        public void OnDealButton()
        {
            if (uiEnabled){
                if (autoSpinActive) {
                    DisableAutospin();
                } else {
                    DoDeal();
                }
            } else {
                if (autoSpinActive)
                {
                    DisableAutospin();
                    startButton.interactable = false;
                }
            }
        }

        /// <summary>
        /// Rejects a deal when no card has picks or the summed multiple is 0. Otherwise it charges
        /// the multiple times the per-unit bet. For example, multiples 2 and 3 at a stored bet of
        /// 25 deduct 125 coins. On success it adds 1 xp, saves and plays; otherwise it opens the
        /// out-of-coins dialog.
        /// </summary>
        private void DoDeal()
        {

            int pickCount = 0;
            foreach (KenoPaytableView card in kenoCards)
            {
                pickCount += card.pickCount;
            }

            if (pickCount == 0)
            {
                TapjoyAwardDialog dialog = PSUIManager.Instance.OpenCustomDialog<TapjoyAwardDialog>();
                dialog.titleLabel.text = "Pick a Number";
                dialog.summaryLabel.text = "You must pick at least 1 number";
                return;
            }

            int betMultiple = 0;
            foreach (KenoPaytableView card in kenoCards)
            {
                if (card.getPickCount() > 0) {
                    betMultiple = card.getBetMultiple() + betMultiple;
                }
            }

            if (betMultiple == 0)
            {
                TapjoyAwardDialog dialog = PSUIManager.Instance.OpenCustomDialog<TapjoyAwardDialog>();
                dialog.titleLabel.text = "Pick a Number";
                dialog.summaryLabel.text = "You must bet at least 1 credit";
                return;
            }


            PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
            long storedBetAmount = PlayerPrefsX.GetLong("video_poker_bet");
            long bet = betMultiple * storedBetAmount;
            Debug.Log("Play with Bet: " + bet);
            Dictionary<string, long> items = new Dictionary<string, long>();
            items.Add("coin", bet);

            if (inventory.DeductInventory(items))
            {
                PSGlobals.GetManager<PSPlayer>().GetInventory("currency").Add("xp", 1);
                PSApplication.SaveProfileToPrefs();
                PlayKeno();
            }
            else
            {
                Debug.Log("no more coins!");
                PSUIManager.Instance.OpenCustomDialog<OutOfCoinsDialog>();
                return;
            }

         
        }
        
        /// <summary>
        /// Builds one sequence whose callbacks run in the order they were appended: disable UI, an
        /// optional 0.3 s pause, ball drops, payout, a 1 s pause, then continuation. The code
        /// between the appends, including the draw itself and the history update, runs immediately
        /// when the method is called.
        /// </summary>
        private void PlayKeno()
        {
            Sequence kenoPick = DOTween.Sequence();
            kenoPick.AppendCallback(() =>
            {
                disableUI();
            });
            if (controlCard != null)
            {
                // To show the paytable we switch to it. The player can toggle between paytables using the
                // control card paytable and the individual paytable
                OnSwitchSelect();
                kenoPick.AppendInterval(0.3f);
            }

            winLabel.text = "WIN 0";

            // reset the ui state to prepare for a new game
            foreach (KenoPaytableView card in kenoCards)
            {
                card.resetGame();
            }

            if (controlCard != null)
            {
                controlCard.setPicking(true);
            }
            resetKenoBalls();
            dropKenoBalls(kenoPick);
            roundOnePlayed = true;

            // Pays out and updates the hot/cold lists. When bonus spins are enabled,
            // DoBonusGameLogic alone decides when the UI is re-enabled.
            kenoPick.AppendCallback(() =>
            {
                showPayout();
                UpdateHotColdList();
                resultDisplayed = true;
                if (kenoBonusSpinsEnabled)
                {
                    DoBonusGameLogic();
                }
                else if (controlCard != null)
                {
                    controlCard.setPicking(false);
                    enableControlCardUI();
                }
                else
                {
                    enableUI();
                }

            });

            kenoPick.AppendInterval(1f);
            // Bonus rounds replay through PlayKeno and skip DoDeal, so they charge no coins.
            // Auto-spin continues through DoDeal, which charges again.
            kenoPick.AppendCallback(() =>
            {
                if (bonusSpinsActive)
                {
                    bonusSpinsLeft--;
                    bonusSpinStatus.SetSpinsLeft(bonusSpinsLeft);
                    PlayKeno();
                }
                else if (autoSpinActive)
                {
                    DoDeal();
                }

            });
            kenoPick.Play();
        }

        /// <summary>
        /// Looks only at card 0. A win whose last drawn ball hit starts 3 bonus spins. For example,
        /// 3 then becomes 2, 1 and 0 in PlayKeno's last callback, and after the third spin this
        /// method reads 0 and ends the bonus. Each bonus spin's gross win is added doubled to the
        /// bonus total, on top of the normal payout showPayout already credited.
        /// </summary>
        private void DoBonusGameLogic()
        {
            int grossWin = kenoCards[0].getPayout() * kenoCards[0].getBetMultiple();
            if (!bonusSpinsActive && kenoCards[0].isLastBallHit() && grossWin > 0)
            {
                bonusSpinsActive = true;
                bonusSpinsLeft = 3;
                bonusSpinsTotal = 0;
                bonusSpinStatus.SetTotalWon(bonusSpinsTotal);
                bonusSpinStatus.SetSpinsLeft(bonusSpinsLeft);
                bonusSpinStatus.gameObject.SetActive(true);

                kenoCards[0].EnterBonusMode();
            }
            else if (bonusSpinsActive)
            {
                // A hit on the last ball during a bonus spin adds 12 more spins.
                if (kenoCards[0].isLastBallHit() && grossWin > 0) 
                {
                    bonusSpinsLeft = bonusSpinsLeft + 12;
                }

                bonusSpinsTotal = bonusSpinsTotal + (grossWin * 2);
                bonusSpinStatus.SetTotalWon(bonusSpinsTotal);
                bonusSpinStatus.SetSpinsLeft(bonusSpinsLeft);
                // The UI stays disabled for the whole bonus and is only re-enabled here, after the
                // bonus total is awarded.
                if (bonusSpinsLeft == 0)
                {
                    kenoCards[0].ExitBonusMode();
                    awardTotalPayout(bonusSpinsTotal);
                    bonusSpinStatus.gameObject.SetActive(false);

                    winLabel.text = "BONUS WIN " + bonusSpinsTotal;

                    bonusSpinsActive = false;
                    if (controlCard != null)
                    {
                        controlCard.setPicking(false);
                        enableControlCardUI();
                    }
                    else
                    {
                        enableUI();
                    }


                }
            }
            else {
                if (controlCard != null)
                {
                    controlCard.setPicking(false);
                    enableControlCardUI();
                }
                else
                {
                    enableUI();
                }

            }

        }


        /// <summary>
        /// Sums payout times bet multiple over cards with picks. For example, payout 4 at multiple
        /// 3 gives 12. The label shows these units, while awardTotalPayout converts them to coins.
        /// </summary>
        private void showPayout() {

            int grossWin = 0;
            foreach (KenoPaytableView card in kenoCards)
            {
                if (card.getPickCount() > 0) {
                    grossWin = card.getPayout() * card.getBetMultiple()+grossWin;
                }
            }

            if (controlCard != null)
            {
                controlCard.showPayout();
            }

            awardTotalPayout(grossWin);

            winLabel.text = "WIN " + grossWin;
        }

        /// <summary>
        /// Converts payout units to coins with the stored per-unit bet. For example, 12 units at 25
        /// credit 300 coins, and the profile is saved right away.
        /// </summary>
        private void awardTotalPayout(int totalPayout) {
            long payoutAmt = (long)totalPayout;
            long betAmt = PlayerPrefsX.GetLong("video_poker_bet");
            Debug.Log("total win " +  (payoutAmt * betAmt));
            PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
            inventory.Add("coin", payoutAmt * betAmt);
            PSApplication.SaveProfileToPrefs();

        }

        private void resetKenoBalls()
        {
            // reset the hit numbers
            for (int i = 0; i < hitNumbers.Length; i++)
            {
                hitNumbers[i] = false;
            }


            // After a drop, each ball is lifted by the outermost parent canvas's height (the last
            // entry GetComponentsInParent returns), then hidden and reset to white. This places it
            // back above the view for the next drop.
            if (roundOnePlayed)
            {
                Canvas[] parentCanvas = gameObject.GetComponentsInParent<Canvas>();
                Canvas topCanvas = parentCanvas[parentCanvas.Length - 1];

                foreach (SpriteRenderer ball in kenoBalls)
                {
                    ball.transform.localPosition = new Vector3(
                        ball.transform.localPosition.x,
                        ball.transform.localPosition.y + topCanvas.GetComponent<RectTransform>().rect.height,
                        ball.transform.localPosition.z
                    );
                    ball.gameObject.SetActive(false);
                    ball.color = new Color(1, 1, 1);
                }
            }




            // reset the pay tables
            foreach (KenoPaytableView card in kenoCards)
            {
                card.clearResult();
            }
            if (controlCard != null)
            {
                controlCard.clearResult();
            }

            resultDisplayed = false;
        }

        /// <summary>
        /// For each ball, draws a number, lets every card and the combined paytable register it at
        /// its 1-based draw position, and appends the red-tint and hit-sound callback if any card
        /// hit. It then appends the ball's 0.3 s fall.
        /// </summary>
        private void dropKenoBalls(Sequence kenoPick)
        {
            List<int> kenoHitNumbers = new List<int>();
            int ctr = 0;
            foreach (SpriteRenderer ball in kenoBalls)
            {
                int kenoNumber = GetKenoNumberHit();
                kenoHitNumbers.Add(kenoNumber);
                SpriteRenderer ballObject = ball;

                int pos = ctr + 1;
                var isHit = false;

                foreach (KenoPaytableView card in kenoCards)
                {
                    var hit = card.dropKenoBall(kenoNumber, kenoPick, pos);
                    if (hit == true)
                    {
                        isHit = hit;
                    }

                }

                if (controlCard != null)
                {
                    controlCard.dropKenoBall(kenoNumber, kenoPick, pos);
                }

                if (isHit)
                {
                    kenoPick.AppendCallback(() =>
                    {
                        ballObject.color = new Color(1, 0, 0);
                        hitSound.Play();
                    });

                }



                ballObject.GetComponentInChildren<TextMeshPro>(true).text = kenoNumber.ToString();
                ballObject.gameObject.SetActive(true);
                // Ball sizes are cast to int, and balls stack in pairs. With a height of 20, balls
                // 0 and 1 land at 0 - 100 + 10 = -90, and ball 2 lands at 20 - 100 + 10 = -70,
                // relative to the bottom paytable.
                int yPos = (ctr / 2) * (int)ballObject.bounds.size.y - 5 * ((int)ballObject.bounds.size.y) + ((int)ballObject.bounds.size.y) / 2;

                kenoPick.Append(
                    ballObject.gameObject.transform.DOMoveY(bottomPaytable.transform.position.y + yPos, 0.3f)
                ).SetEase(Ease.Linear);

                dropSound.Play();

                ctr = ctr + 1;
            }

            UpdateHitHistory(kenoHitNumbers);

        }

 
        // Generate number for Keno. Numbers must be between 1-80.
        private int GetKenoNumberHit()
        {
            // Draws until it finds a number not yet flagged in hitNumbers, then flags it. Each
            // number is therefore unique within a round until resetKenoBalls clears the flags.
            int kennoNumber = 0;

            bool kennoNumberIsValid = false;
            while (!kennoNumberIsValid)
            {
                int drawnNumber = RNGManager.getRandomRange(pRNGs.RngMersenneTwister, 1, 80 + 1);
                if (!hitNumbers[drawnNumber - 1])
                {
                    kennoNumberIsValid = true;
                    hitNumbers[drawnNumber - 1] = true;
                    kennoNumber = drawnNumber;
                }
            }

           return kennoNumber;
        }

        /// <summary>
        /// Ignored while a round runs. After toggling the number, it auto-bets 1 if the card had no
        /// multiple. Bet max is offered only with picks and a multiple below 10. Removing the last
        /// pick resets the card's multiple to 0.
        /// </summary>
        public void SelectNumber(int number)
        {
            if (!uiEnabled)
            {
                Debug.Log("UI is not enabled");
                return; 
            }

            if (resultDisplayed)
            {
                foreach (KenoPaytableView card in kenoCards)
                {
                    card.clearResult();
                }
                resultDisplayed = false;
            }

            kenoCards[selectedCard].SelectNumber(number);

            if (kenoCards[selectedCard].getBetMultiple() == 0)
            {
                OnBet1Button();
            }

            if (kenoCards[selectedCard].pickCount > 0 && kenoCards[selectedCard].getBetMultiple() < KENO_MAX_BET_MULTIPLE) {
                betMaxButton.interactable = true;
            } else {
                betMaxButton.interactable = false;
            }


            if (kenoCards[selectedCard].pickCount == 0) {
                kenoCards[selectedCard].SetBetMultiple(0);
                UpdateBetDisplay();
                betOneButton.interactable = false;
            } else {
                betOneButton.interactable = true;
            }

            bool isLaunchable = false;
            foreach (KenoPaytableView card in kenoCards)
            {
                if (card.isPlayable())
                {
                    isLaunchable = true;
                }
            }
            startButton.interactable = isLaunchable;
        }

        /// <summary>
        /// Pushes the menu state found on the "GameManager" object. The GameOver event is sent even
        /// when no state manager exists.
        /// </summary>
        public void OnMenuButton()
        {
            PSGameStateManager gameStateManager = PSGlobals.GetManager<PSGameStateManager>();
            if (gameStateManager != null) {
                GameObject go = GameObject.Find("GameManager");
                VideoPokerMenuState state = go.GetComponent<VideoPokerMenuState>();
                gameStateManager.PushGameState(state);
            }

            //Analytics

            AnalyticsEvent.GameOver();
        }

        public void UpdateBetDisplay()
        {
            int betMultiple = kenoCards[selectedCard].getBetMultiple();
            if (controlCard != null)
            {
                // The last character of the card's object name identifies it. For example, a card
                // named "Card2" at multiple 3 shows "BET 2 3".
                string cardSelected = kenoCards[selectedCard].name.Substring(kenoCards[selectedCard].name.Length - 1, 1);
                betMultiplierLabel.text = "BET " + cardSelected + " " + betMultiple.ToString();
            } else {
                betMultiplierLabel.text = "BET " + betMultiple.ToString();
            }
        }

        /// <summary>
        /// Clears old hit marks before changing the multiple. Bet max is toggled here only in the
        /// control-card layout.
        /// </summary>
        public void OnBet1Button()
        {
            
            if (resultDisplayed)
            {
                foreach (KenoPaytableView card in kenoCards)
                {
                    card.clearResult();
                }
                resultDisplayed = false;
            }

            kenoCards[selectedCard].ClickBet1();

            UpdateBetDisplay();

            // logic to disable bet max if we are at 10x pay
            if (controlCard != null)
            {
                if (kenoCards[selectedCard].getBetMultiple() < KENO_MAX_BET_MULTIPLE)
                {
                    betMaxButton.interactable = true;
                }
                else
                {
                    betMaxButton.interactable = false;
                }
            }
        }

        public void OnBetMaxButton()
        {
            if (resultDisplayed)
            {
                foreach (KenoPaytableView card in kenoCards)
                {
                    card.clearResult();
                }
                resultDisplayed = false;
            }


            kenoCards[selectedCard].ClickBetMax();

            UpdateBetDisplay();

            // Check if we need to activate the auto spin (deal button)
            bool betMaxActive = false;
            // Start is enabled only if some card reports an active win row after the change.
            foreach (KenoPaytableView card in kenoCards)
            {
                if (card.hasActiveWinRow()) {
                    betMaxActive = true;
                }
            }
            if (betMaxActive) {
                startButton.interactable = true;
            } else {
                startButton.interactable = false;
                
            }

            betMaxButton.interactable = false;

            // if using individual paytable we hit deal for them
            if (controlCard == null)
            {
                // In the single-card layout, bet max also deals immediately.
                OnDealButton();
            }
        }

        public void OnQuikPickButton()
        {

            // The guard applies only to the quick pick. The following lines still index kenoCards
            // with selectedCard.
            if (selectedCard != CONTROL_CARD_INDEX) {
                kenoCards[selectedCard].QuickPick();
            }

            if (kenoCards[selectedCard].getBetMultiple() == 0)
            {
                OnBet1Button();
            }

            betOneButton.interactable = true;

            if (kenoCards[selectedCard].isPlayable())
            {
                startButton.interactable = true;
            }

        }

        public void OnEraseButton()
        {
            kenoCards[selectedCard].ClickErase();

            bool start = false;
            foreach (KenoPaytableView card in kenoCards)
            {
                if (card.isPlayable())
                {
                    start = true;
                }
            }
            startButton.interactable = start;

            if (controlCard == null)
            {
                // In the single-card layout, bet max follows the same picks and below-10 rule as
                // SelectNumber. With a control card it stays off after an erase.
                betMaxButton.interactable = (kenoCards[selectedCard].getPickCount() > 0 && kenoCards[selectedCard].getBetMultiple() < KENO_MAX_BET_MULTIPLE);
            } else {
                betMaxButton.interactable = false;
            }

            betOneButton.interactable = false;
            
            UpdateBetDisplay();
        }

        /// <summary>
        /// When the bet dialog closes, OnChangeBetClosed rereads the stored bet and coin balance.
        /// </summary>
        public void OnChangeBetButton()
        {
            
            PokerBetSelectDialog dialog = PSUIManager.Instance.OpenCustomDialog<PokerBetSelectDialog>();
            PSDialog psDialog = dialog.GetComponent<PSDialog>();
            psDialog.CloseDelegate = new System.Action(OnChangeBetClosed);
        }

        public void OnChangeBetClosed()
        {
            long storedBetAmount = PlayerPrefsX.GetLong("video_poker_bet");
            double betAmountDisplay = storedBetAmount / 100f;
            betAmount.text = "$" + betAmountDisplay.ToString(".##");
            Debug.Log("Read and Set new bet amount " + betAmountDisplay);

            PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
            long coinCount = inventory.GetCount("coin");

            // Load credits from saved data
            creditsValue.SetAmount(coinCount);
        }

        public void OnHotColdMenuButton()
        {
            hotColdPopup.gameObject.SetActive(!hotColdPopup.gameObject.activeInHierarchy);
        }

        /// <summary>
        /// Locks the cards and every Button under the "CanvasKeno" object, which must exist. In
        /// auto-spin, start is re-enabled afterwards so it can stop the chain.
        /// </summary>
        private void disableUI()
        {
            Debug.Log("disable the UI");
            uiEnabled = false;
            foreach (KenoPaytableView card in kenoCards)
            {
                card.setUIEnabled(false);

            }

            GameObject canvasGo = GameObject.Find("CanvasKeno");
            Button[] buttons = canvasGo.GetComponentsInChildren<Button>();
            foreach (Button btn in buttons)
            {
                btn.interactable=false;
            }
            if (quikPickAllButton != null) {
                quikPickAllButton.interactable = false;
                eraseAllButton.interactable = false;
            }
            if (autoSpinActive)
            {
                startButton.interactable = true;
            }

            if (cardButtons.Count() > 0)
            {
                foreach (Toggle card in cardButtons)
                {
                    card.interactable = false;
                }
            }
        }

        /// <summary>
        /// Re-enables every Button under "CanvasKeno" when that object exists, plus the cards and
        /// toggles, then sets uiEnabled again.
        /// </summary>
        private void enableUI()
        {
            // gets the Buttons in the canvas and enables them
            GameObject canvasGo = GameObject.Find("CanvasKeno");
            if (canvasGo)
            {
                Button[] buttons = canvasGo.GetComponentsInChildren<Button>();
                foreach (Button btn in buttons)
                {
                    if (!btn.interactable)
                    {
                        btn.interactable=true;
                    }

                }

                if (quikPickAllButton != null) {
                    quikPickAllButton.interactable= true;
                    eraseAllButton.interactable=true;

                }

            }

            foreach (KenoPaytableView card in kenoCards)
            {
                card.setUIEnabled(true);

            }

            if (cardButtons.Count() > 0)
            {
                foreach (Toggle card in cardButtons)
                {
                    card.interactable = true;
                }
            }

            Debug.Log("enable the UI");
            uiEnabled = true;
        }
    }
}
