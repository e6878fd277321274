/*
 * Handles in-app purchase results. PurchaseComplete credits the product's payout quantity as game
 * currency in the player's "currency" inventory, saves the profile and records the purchase with
 * PurchaseStats. It then logs analytics and attribution events, notifies OnPurchaseComplete
 * listeners and plays the buy sound. Finally it updates running spending statistics in PlayerPrefs
 * and raises the purchase-complete dialog notification. OnPurchaseFailed shows one fixed dialog,
 * and the static getters read the statistics back, giving 0 before any purchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;

using System;
using System.Collections.Generic;

namespace Ixlaria
{
    public class PSPurchaseManager : MonoBehaviour
    {
        /// <summary>
        /// Set on each completed purchase and cleared by hasPurchase, so only the first caller
        /// after a purchase sees true.
        /// </summary>
        private static bool recentPurchase = false;
        /// <summary>
        /// Sent as the location of the analytics purchase event; it holds whatever value was
        /// assigned last.
        /// </summary>
        public static string lastLocation = "default";
        
        public static event PurchaseCompleteHandler OnPurchaseComplete;

        public AudioSource buySound;

        public static PSPurchaseManager instance;

        // Use this for initialization
        void Start()
        {
            // The first PSPurchaseManager to start becomes the instance and later ones leave it in
            // place; PurchaseComplete plays that instance's sound.
            if (instance == null)
            {
                instance = this;
            }

            // Reads the store manager's Instance only for the access itself; the returned type is
            // discarded.
            IAPButton.IAPButtonStoreManager.Instance.GetType();
        }

        public static bool hasPurchase() {
            bool temp = recentPurchase;
            recentPurchase = false;
            return temp;
        }
        
        /// <summary>
        /// Only logs whether the platform is an Apple one; no restore request is made here.
        /// </summary>
        public void RestorePurchases()
        {
            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        /// <summary>
        /// Called when Unity IAP has completed the purchase operation.
        /// This method is being called when the purchase is valid.
        /// </summary>
        /// <param name="product"></param>
        public void PurchaseComplete(UnityEngine.Purchasing.Product product)
        {
            Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", product.definition.id));

            Debug.Log("Payout Quantity: " + product.definition.payout.quantity);
            recentPurchase = true;

            // payout.quantity is a double, and Convert.ToInt64 rounds it to the nearest whole
            // number with halves going to even, e.g. 2.5 gives 2.
            long gameCurrency = Convert.ToInt64(product.definition.payout.quantity);
            
            PSInventory GameCurrencyInventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
            GameCurrencyInventory.Add(PSConstants.GameCurrencyName, gameCurrency);	// purchase game currency
            
            PSApplication.SaveProfileToPrefs();

            PurchaseStats.AddPurchase(product.definition.id);

            //Analytics logging for purchase
            string eventName = "economy.completePurchase";
            Dictionary<string,object> param = new Dictionary<string, object>();
            param.Add("productId", product.definition.id);
            param.Add("location", lastLocation);
            Analytics.CustomEvent(eventName, param);

            //Appsflyer logging for purchase
            Dictionary <string, string> eventInfo = new Dictionary<string, string>();

            eventInfo.Add("af_content_id", product.definition.id);
            eventInfo.Add("af_currency", product.metadata.isoCurrencyCode);
            // Revenue is sent as the localized price string shown in the store, not as a number.
            eventInfo.Add("af_revenue", product.metadata.localizedPriceString);
            eventInfo.Add("af_quantity", "1");

            AppsFlyer.trackRichEvent("af_purchase", eventInfo);

            //alert outside observers that there was a purchase made
            if (OnPurchaseComplete != null) {
                // Listeners run before the stats update below, so any spending statistics they
                // read do not yet include this purchase.
                OnPurchaseComplete();
            } 
            
            instance.buySound.Play();

            UpdatePurchaseStats(product);

            PSEngineNotifications.RaiseUIPurchaseCompleteDialog();
        }

        /// <summary>
        /// The failure reason is not used; every failure shows the same title and message.
        /// </summary>
        public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason failureReason)
        {
            TapjoyAwardDialog failureDialog = PSUIManager.Instance.OpenCustomDialog<TapjoyAwardDialog>();
            failureDialog.titleLabel.text = "Purchasing Not Available";
            failureDialog.summaryLabel.text = "We were unable to process your request. Please check your connection or try again in 30 minutes";
        }

        private static void UpdatePurchaseStats(UnityEngine.Purchasing.Product product) {

            // Prices are stored as floats converted from the decimal localized price, in the
            // store's local currency.
            if (PlayerPrefs.HasKey("purchase_max"))
            {
                var purchaseMax = PlayerPrefs.GetFloat("purchase_max");
                if (Decimal.ToSingle(product.metadata.localizedPrice) > purchaseMax)
                {
                    PlayerPrefs.SetFloat("purchase_max", Decimal.ToSingle(product.metadata.localizedPrice));
                }
            }
            else
            {
                PlayerPrefs.SetFloat("purchase_max", Decimal.ToSingle(product.metadata.localizedPrice));
            }

            if (PlayerPrefs.HasKey("purchase_total_amount"))
            {
                var totalAmount = PlayerPrefs.GetFloat("purchase_total_amount");
                PlayerPrefs.SetFloat("purchase_total_amount", Decimal.ToSingle(product.metadata.localizedPrice) + totalAmount);
            }
            else
            {
                PlayerPrefs.SetFloat("purchase_total_amount", Decimal.ToSingle(product.metadata.localizedPrice));
            }

            if (PlayerPrefs.HasKey("purchase_total_count"))
            {
                var totalCount = PlayerPrefs.GetInt("purchase_total_count");
                PlayerPrefs.SetInt("purchase_total_count", totalCount + 1);
            }
            else
            {
                PlayerPrefs.SetInt("purchase_total_count", 1);
            }

            // The average is computed after the total and count are updated, so it includes this
            // purchase. For example, 4.99 then 9.99 gives total 14.98, count 2 and average 7.49.
            // The first purchase stores its own price directly.
            if (PlayerPrefs.HasKey("purchase_average"))
            {
                var amount = PlayerPrefs.GetFloat("purchase_total_amount");
                var count = PlayerPrefs.GetInt("purchase_total_count");
                // A total of zero, e.g. from only free products, logs a warning and leaves the
                // previous average.
                if(amount != 0f)
                {
                    PlayerPrefs.SetFloat("purchase_average", amount / count);
                }
                else
                {
                    Debug.LogWarning("past purchases equals 0 after purchases have been saved");
                }
                
            }
            else
            {
                PlayerPrefs.SetFloat("purchase_average", Decimal.ToSingle(product.metadata.localizedPrice));
            }

            // Writes all four statistics to disk together.
            PlayerPrefs.Save();

        }

        /// <summary>
        /// Each getter returns 0 when its key has never been written.
        /// </summary>
        public static float GetPurchaseMax()
        {
            if(PlayerPrefs.HasKey("purchase_max"))
            {
                return PlayerPrefs.GetFloat("purchase_max");
            }
            return 0f;
        }

        public static float GetPurchaseTotalAmount()
        {
            if (PlayerPrefs.HasKey("purchase_total_amount"))
            {
                return PlayerPrefs.GetFloat("purchase_total_amount");
            }
            return 0f;
        }

        public static int GetPurchaseTotalCount()
        {
            if (PlayerPrefs.HasKey("purchase_total_count"))
            {
                return PlayerPrefs.GetInt("purchase_total_count");
            }
            return 0;
        }

        public static float GetPurchaseAverage()
        {
            if (PlayerPrefs.HasKey("purchase_average"))
            {
                return PlayerPrefs.GetFloat("purchase_average");
            }
            return 0f;
        }

        // Update is called once per frame
        void Update()
        {
        
        }
    }
}
