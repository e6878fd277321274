/*
 * Static event hub for gameplay actions. It covers the building side (debris, tending, upgrades,
 * selling, ruin exploration, land expansion) and casino controls for slots, video poker and keno
 * (spins, bets, double-up, free spins, deal, quick pick, menus). Each event has a Raise method
 * that returns when nobody listens and otherwise calls all handlers synchronously, in the order
 * they subscribed. Input code can raise these without knowing which game screen is active. Every
 * current subscriber responds, including screens that stay subscribed while hidden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixlaria
{
    public static class PSGameNotifications
    {
        /// <summary>
        /// ClearDebris, EntityTend and EntityUpgrade reuse ItemIdHandler, so subscribers get only
        /// the item id string.
        /// </summary>
        public static event ItemIdHandler ClearDebris;
        public static void RaiseClearDebris( string itemId )
        {
            if ( ClearDebris != null ) ClearDebris( itemId );
        }

        public static event ItemIdHandler EntityTend;
        public static void RaiseEntityTend( string itemId )
        {
            if ( EntityTend != null ) EntityTend( itemId );
        }

        public static event ItemIdHandler EntityUpgrade;
        public static void RaiseEntityUpgrade( string itemId )
        {
            if ( EntityUpgrade != null ) EntityUpgrade( itemId );
        }

        /// <summary>
        /// This is a plain delegate field rather than an event. Outside code can therefore invoke
        /// it directly, or replace every subscriber by assigning with =. The += and -= operators
        /// still work as they do with the other events.
        /// </summary>
        public static ItemIdHandler InventorySell;
        public static void RaiseInventorySell( string itemId )
        {
            if ( InventorySell != null ) InventorySell( itemId );
        }

        public static event IdEventRewardsHandler RuinExplore;
        /// <summary>
        /// The rewards dictionary is passed by reference, so every handler sees the same instance,
        /// and any change one handler makes is visible to the next.
        /// </summary>
        public static void RaiseRuinExplore( string itemId, string eventId, Dictionary<string, int> rewards )
        {
            if ( RuinExplore != null ) RuinExplore( itemId, eventId, rewards );
        }
        public static event ItemIdEventHandler LandExpansion;
        public static void RaiseLandExpansion( string id, string eventId )
        {
            if ( LandExpansion != null ) LandExpansion( id, eventId );
        }

        /// <summary>
        /// Highlight and Degloom receive the caller's HashSet itself, not a copy, so handlers that
        /// keep it will see any later changes the caller makes.
        /// </summary>
        public static event ItemIdsHandler LandExpansionHighlight;
        public static void RaiseLandExpansionHighlight( HashSet<string> ids)
        {
            if ( LandExpansionHighlight != null ) LandExpansionHighlight( ids );
        }

        public static event ItemIdsHandler LandExpansionDegloom;
        public static void RaiseLandExpansionDegloom( HashSet<string> ids )
        {
            if ( LandExpansionDegloom != null ) LandExpansionDegloom( ids );
        }

        /// <summary>
        /// Manual spin and auto-spin are separate events, so a listener that handles both must
        /// subscribe to each.
        /// </summary>
        public delegate void SpinEvent();
        public static event SpinEvent SpinEventHandler;
        public static void RaiseSpinEvent()
        {
            if (SpinEventHandler != null) SpinEventHandler();
        }

        public delegate void AutoSpinEvent();
        public static event AutoSpinEvent AutoSpinEventHandler;
        public static void RaiseAutoSpinEvent()
        {
            if (AutoSpinEventHandler != null) AutoSpinEventHandler();
        }

        public delegate void AdminMenuEvent();
        public static event AdminMenuEvent AdminMenuEventHandler;
        public static void RaiseOpenAdminMenuEvent()
        {
            if (AdminMenuEventHandler != null) AdminMenuEventHandler();
        }

        public delegate void OpenPurchaseMenuEvent();
        public static event OpenPurchaseMenuEvent OpenPurchaseMenuEventHandler;
        public static void RaiseOpenPurchaseMenuEvent()
        {
            if (OpenPurchaseMenuEventHandler != null) OpenPurchaseMenuEventHandler();
        }

        public delegate void DoubleUpEvent();
        public static event DoubleUpEvent DoubleUpEventHandler;
        public static void RaiseOpenDoubleUpEvent()
        {
            if (DoubleUpEventHandler != null) DoubleUpEventHandler();
        }

        /// <summary>
        /// The close event is the only double-up event that carries data: result is a long passed
        /// unchanged to every handler.
        /// </summary>
        public delegate void DoubleUpCloseEvent(long result);
        public static event DoubleUpCloseEvent DoubleUpCloseEventHandler;
        public static void RaiseDoubleUpCloseEvent(long result)
        {
            if (DoubleUpCloseEventHandler != null) DoubleUpCloseEventHandler(result);
        }

        /// <summary>
        /// RaiseRaiseBetEvent raises RaiseBetEventHandler. The doubled word comes from the Raise
        /// prefix used by every method here.
        /// </summary>
        public delegate void RaiseBetEvent();
        public static event RaiseBetEvent RaiseBetEventHandler;
        public static void RaiseRaiseBetEvent()
        {
            if (RaiseBetEventHandler != null) RaiseBetEventHandler();
        }

        public delegate void LowerBetEvent();
        public static event LowerBetEvent LowerBetEventHandler;
        public static void RaiseLowerBetEvent()
        {
            if (LowerBetEventHandler != null) LowerBetEventHandler();
        }

        /// <summary>
        /// The count is an int passed unchanged. The end of free spins is announced separately
        /// through CompleteFreeSpinsEvent.
        /// </summary>
        public delegate void SetFreeSpinsEvent(int freeSpinsCount);
        public static event SetFreeSpinsEvent SetFreeSpinsEventHandler;
        public static void RaiseSetFreeSpinsEvent(int freeSpinsCount)
        {
            if (SetFreeSpinsEventHandler != null) SetFreeSpinsEventHandler(freeSpinsCount);
        }

        public delegate void CompleteFreeSpinsEvent();
        public static event CompleteFreeSpinsEvent CompleteFreeSpinsEventHandler;
        public static void RaiseCompleteFreeSpinsEvent()
        {
            if (CompleteFreeSpinsEventHandler != null) CompleteFreeSpinsEventHandler();
        }

        public delegate void MenuEvent();
        public static event MenuEvent MenuEventHandler;
        public static void RaiseMenuEvent()
        {
            if (MenuEventHandler != null) MenuEventHandler();
        }

        // video poker

        public delegate void VideoPokerChangeBetEvent();
        /// <summary>
        /// Bet change, menu, double-up, bet one, bet five and deal each have a parameterless event.
        /// Handlers get no bet amount or hand data and must read them from their own game objects.
        /// </summary>
        public static event VideoPokerChangeBetEvent VideoPokerChangeBetHandler;
        public static void RaiseVideoPokerChangeBetEvent()
        {
            if (VideoPokerChangeBetHandler != null) VideoPokerChangeBetHandler();
        }

        public delegate void VideoPokerMenuEvent();
        public static event VideoPokerMenuEvent VideoPokerMenuEventHandler;
        public static void RaiseVideoPokerMenuEvent()
        {
            if (VideoPokerMenuEventHandler != null) VideoPokerMenuEventHandler();
        }

        public delegate void VideoPokerDoubleUpEvent();
        public static event VideoPokerDoubleUpEvent VideoPokerDoubleUpEventHandler;
        public static void RaiseVideoPokerDoubleUpEvent()
        {
            if (VideoPokerDoubleUpEventHandler != null) VideoPokerDoubleUpEventHandler();
        }

        public delegate void VideoPokerBet1Event();
        public static event VideoPokerBet1Event VideoPokerBet1EventHandler;
        public static void RaiseVideoPokerBet1Event()
        {
            if (VideoPokerBet1EventHandler != null) VideoPokerBet1EventHandler();
        }

        public delegate void VideoPokerBet5Event();
        public static event VideoPokerBet5Event VideoPokerBet5EventHandler;
        public static void RaiseVideoPokerBet5Event()
        {
            if (VideoPokerBet5EventHandler != null) VideoPokerBet5EventHandler();
        }

        public delegate void VideoPokerDealEvent();
        public static event VideoPokerDealEvent VideoPokerDealEventHandler;
        public static void RaiseVideoPokerDealEvent()
        {
            if (VideoPokerDealEventHandler != null) VideoPokerDealEventHandler();
        }

        public delegate void EraseEvent();
        public static event VideoPokerDealEvent EraseEventHandler;
        public static void RaiseEraseEvent()
        {
            if (EraseEventHandler != null) EraseEventHandler();
        }

        /// <summary>
        /// Quick pick, erase and bet max carry no data and reach every subscriber whichever game is
        /// on screen.
        /// </summary>
        public delegate void QuikPickEvent();
        public static event QuikPickEvent QuikPickEventHandler;
        public static void RaiseQuikPickEvent()
        {
            if (QuikPickEventHandler != null) QuikPickEventHandler();
        }

        public delegate void BetMaxEvent();
        public static event BetMaxEvent BetMaxEventHandler;
        public static void RaiseBetMaxEvent()
        {
            if (BetMaxEventHandler != null) BetMaxEventHandler();
        }

        // keno
        public delegate void HotColdMenuEvent();
        /// <summary>
        /// Keno's hot/cold menu request. It takes no arguments.
        /// </summary>
        public static event HotColdMenuEvent HotColdMenuEventHandler;
        public static void RaiseHotColdMenuEvent()
        {
            if (HotColdMenuEventHandler != null) HotColdMenuEventHandler();
        }

        // common
        public delegate void NewPlayerDealEvent();
        /// <summary>
        /// Shared by all game modes. Every subscribed screen receives it, whether or not its game
        /// is showing.
        /// </summary>
        public static event NewPlayerDealEvent NewPlayerDealEventHandler;
        public static void RaiseNewPlayerDealEvent()
        {
            if (NewPlayerDealEventHandler != null) NewPlayerDealEventHandler();
        }
    }
}
