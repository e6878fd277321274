using UnityEngine;

namespace Ixlaria
{
    // Opens store pages: this game's page for a rating, another game's page for the cross promotion.
    public static class Utility
    {
        private const string StorePageURL = "https://play.google.com/store/apps/details?id=";

        public static void OpenRatePage()
        {
            Debug.Log("Open the rating page of " + Application.identifier);
            Application.OpenURL(StorePageURL + Application.identifier);
        }

        public static void OpenCrossPromoAndroid(string packageName)
        {
            Debug.Log("Open the store page of " + packageName);
            Application.OpenURL(StorePageURL + packageName);
        }
    }
}
