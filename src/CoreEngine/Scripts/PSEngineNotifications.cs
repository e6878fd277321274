/*
 * Static event hub that lets engine systems announce load completion, sounds, resource changes,
 * dialog requests, camera zoom, entity actions, game-mode toggles and quest updates without
 * referencing each other. Each event has a Raise method that returns when nobody has subscribed
 * and otherwise calls every handler synchronously on the caller's thread, in subscription order.
 * Because the events are static, they keep their subscribers referenced until those subscribers
 * detach, so a component that attaches needs a matching removal, as PSEntitiesManager does in
 * OnDestroy. An exception thrown by one handler reaches the raiser, and the handlers after it are
 * not called.
 */
using System;
using UnityEngine;

namespace Ixlaria
{
    public static class PSEngineNotifications
    {
        /// <summary>
        /// PSEntitiesManager attaches AddObstructionForAllEntities here in Awake and detaches it in
        /// OnDestroy.
        /// </summary>
        public static event Action GameDidLoad;
        public static void RaiseGameDidLoad()
        {
            // The null test is needed because invoking an event that has no subscribers throws
            // NullReferenceException. Every Raise method below follows the same pattern.
            if ( GameDidLoad != null ) GameDidLoad();
        }
        /// <summary>
        /// Handlers receive only a sound name. Turning that name into audio is up to the
        /// subscribers.
        /// </summary>
        public delegate void SoundHandler( string soundName );
        public static event SoundHandler Sound;
        public static void RaiseSound( string soundName )
        {
            if ( Sound != null ) Sound( soundName );
        }
        /// <summary>
        /// As PSInventory raises it, amount is the count after the change and delta is the signed
        /// change. Add passes (total, +added). Remove passes (remaining, -removed), with remaining
        /// 0 once the entry is deleted. SetValue passes the new value in both places. Example: 10
        /// gold plus Add of 5 raises amount 15, delta 5.
        /// </summary>
        public delegate void ResourceChangedHandler( string inventoryName, string itemName, Int64 amount, Int64 delta );
        public static event ResourceChangedHandler ResourceChanged;
        public static void RaiseResourceChanged( string inventoryName, string itemName, Int64 amount, Int64 delta)
        {
            if ( ResourceChanged != null ) ResourceChanged( inventoryName, itemName, amount, delta );
        }

        /// <summary>
        /// Carries a single frozen flag unchanged. Subscribers decide what freezing means for them.
        /// </summary>
        public static event Action<bool> UIFrozen ;
        public static void RaiseUIFrozen( bool frozen )
        {
            if ( UIFrozen != null ) UIFrozen( frozen );
        }

        /// <summary>
        /// The generic dialog request takes an id string. Purchase, purchase-complete,
        /// free-spins-complete, settings, menu and paytable each have their own event, so a
        /// listener can subscribe to one dialog only.
        /// </summary>
        public delegate void DialogIdHandler( string dialogId );
        public static event DialogIdHandler UIOpenDialog;
        public static void RaiseUIOpenDialog( string dialogId )
        {
            if ( UIOpenDialog != null ) UIOpenDialog( dialogId );
        }

        public delegate void PurchaseHandler( );
        public static event PurchaseHandler UIOpenPurchaseDialog;
        public static void RaiseUIOpenPurchaseDialog()
        {
            if ( UIOpenPurchaseDialog != null ) UIOpenPurchaseDialog();
        }

        public delegate void PurchaseCompletePopupHandler();
        public static event PurchaseCompletePopupHandler UIOpenPurchaseCompleteDialog;
        public static void RaiseUIPurchaseCompleteDialog()
        {
            if (UIOpenPurchaseCompleteDialog != null) UIOpenPurchaseCompleteDialog();
        }

        /// <summary>
        /// winTotal is an int, unlike the Int64 amounts of ResourceChanged, so a raiser with a
        /// larger total has to narrow it before calling.
        /// </summary>
        public delegate void FreeSpinsCompletePopupHandler(int winTotal);
        public static event FreeSpinsCompletePopupHandler UIOpenFreeSpinsCompleteDialog;
        public static void RaiseUIFreeSpinsCompleteDialog(int winTotal)
        {
            if (UIOpenFreeSpinsCompleteDialog != null) UIOpenFreeSpinsCompleteDialog(winTotal);
        }

        public delegate void SettingsHandler();
        public static event SettingsHandler UIOpenSettingsDialog;
        public static void RaiseUIOpenSettingsDialog()
        {
            if (UIOpenSettingsDialog != null) UIOpenSettingsDialog();
        }

        public delegate void MenuHandler( );
        public static event MenuHandler UIOpenMenuDialog;
        public static void RaiseUIOpenMenuDialog()
        {
            if (UIOpenMenuDialog != null) UIOpenMenuDialog();
        }

        public delegate void PaytableHandler();
        public static event PaytableHandler UIOpenPaytableDialog;
        public static void RaiseUIOpenPaytableDialog()
        {
            if (UIOpenPaytableDialog != null) UIOpenPaytableDialog();
        }

        /// <summary>
        /// Passes the current scale together with its minimum and maximum, so listeners need no
        /// other source for the allowed range.
        /// </summary>
        public delegate void ZoomHandler(float scale, float minScale, float maxScale);
        public static event ZoomHandler Zoom;
        public static void RaiseZoom(float scale, float minScale, float maxScale)
        {
            if (Zoom != null) Zoom(scale, minScale, maxScale);
        }

        /// <summary>
        /// FastFinish, EntityMove and EntitySell share ItemIdHandler, so each handler gets only the
        /// item id string.
        /// </summary>
        public static event ItemIdHandler FastFinish;
        public static void RaiseFastFinish(string itemId)
        {
            if (FastFinish != null) FastFinish(itemId);
        }

        public delegate void PanelSnappedHandler(GameObject panel, GameObject gameObject);
        public static event PanelSnappedHandler PanelSnapped;
        public static void RaisePanelSnapped(GameObject panel, GameObject gameObject)
        {
            if (PanelSnapped != null) PanelSnapped(panel, gameObject);
        }

        public static event ItemIdHandler EntityMove;
        public static void RaiseEntityMove(string itemId)
        {
            if (EntityMove != null) EntityMove(itemId);
        }

        /// <summary>
        /// Pairs the placed GameObject with a result flag, so one handler can deal with both
        /// outcomes.
        /// </summary>
        public delegate void PlacementDoneHandler(GameObject item, bool result);
        public static event PlacementDoneHandler PlacementDone;
        public static void RaisePlacementDone(GameObject item, bool result)
        {
            if (PlacementDone != null) PlacementDone(item, result);
        }

        public static event ItemIdHandler EntitySell;
        public static void RaiseEntitySell(string itemId)
        {
            if (EntitySell != null) EntitySell(itemId);
        }

         /// <summary>
         /// Each of these Action&lt;bool&gt; mode toggles carries true when its mode is switched on
         /// and false when it is switched off. Nothing here keeps the modes exclusive. A raiser
         /// that switches modes has to raise false for the old mode and true for the new one
         /// itself.
         /// </summary>
         public static event Action<bool> PlayState;
        public static void RaisePlayState( bool enabled )
        {
            if ( PlayState != null ) PlayState( enabled );
        }

         public static event Action<bool> MainState;
        public static void RaiseMainState( bool enabled )
        {
            if ( MainState != null ) MainState( enabled );
        }

        public static event Action<bool> SlotsMenuState;
        public static void RaiseSlotsMenuState(bool enabled)
        {
            if (SlotsMenuState != null) SlotsMenuState(enabled);
        }

        public static event Action<bool> SlotsState;
        public static void RaiseSlotsState(bool enabled)
        {
            if (SlotsState != null) SlotsState(enabled);
        }

        public static event Action<bool> VideoPokerState;
        public static void RaiseVideoPokerState(bool enabled)
        {
            if (VideoPokerState != null) VideoPokerState(enabled);
        }

        public static event Action<bool> MultihandVideoPokerState;
        public static void RaiseMultihandVideoPokerState(bool enabled)
        {
            if (MultihandVideoPokerState != null) MultihandVideoPokerState(enabled);
        }

        public static event Action<bool> FiveHandVideoPokerState;
        public static void RaiseFiveHandVideoPokerState(bool enabled)
        {
            if (FiveHandVideoPokerState != null) FiveHandVideoPokerState(enabled);
        }

        public static event Action<bool> TenHandVideoPokerState;
        public static void RaiseTenHandVideoPokerState(bool enabled)
        {
            if (TenHandVideoPokerState != null) TenHandVideoPokerState(enabled);
        }

        public static event Action<bool> TwentyHandVideoPokerState;
        public static void RaiseTwentyHandVideoPokerState(bool enabled)
        {
            if (TwentyHandVideoPokerState != null) TwentyHandVideoPokerState(enabled);
        }

        public static event Action<bool> FiftyHandVideoPokerState;
        public static void RaiseFiftyHandVideoPokerState(bool enabled)
        {
            if (FiftyHandVideoPokerState != null) FiftyHandVideoPokerState(enabled);
        }

        public static event Action<bool> VideoPokerMenuState;
        public static void RaiseVideoPokerMenuState(bool enabled)
        {
            if (VideoPokerMenuState != null) VideoPokerMenuState(enabled);
        }

        public static event Action<bool> KenoState;
        public static void RaiseKenoState(bool enabled)
        {
            if (KenoState != null) KenoState(enabled);
        }

        public static event Action<bool> HighOrLowState;
        public static void RaiseHighOrLowState(bool enabled)
        {
            if (HighOrLowState != null) HighOrLowState(enabled);
        }


        public static event Action<bool> FreePlayState;
        public static void RaiseFreePlayState(bool enabled)
        {
            if (FreePlayState != null) FreePlayState(enabled);
        }

        /// <summary>
        /// QuestHelp carries a task id, QuestVisible carries a quest name with a visibility flag,
        /// and QuestHooks carries no data.
        /// </summary>
        public delegate void TaskIdHandler( string taskId );
        public static event TaskIdHandler QuestHelp;
        public static void RaiseQuestHelp( string taskId )
        {
            if ( QuestHelp != null ) QuestHelp( taskId );
        }

        public delegate void QuestVisibleHandler( string quest, bool visible );
        public static event QuestVisibleHandler QuestVisible;
        public static void RaiseQuestVisible( string quest, bool visible )
        {
            if ( QuestVisible != null ) QuestVisible( quest, visible );
        }

        public static event Action QuestHooks;
        public static void RaiseQuestHooks()
        {
            if ( QuestHooks != null ) QuestHooks();
        }
    }
}
