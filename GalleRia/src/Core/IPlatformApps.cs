/*
 * Declares platform services: network and location settings, email, search launch, the app store
 * for purchases, and keeping the screen awake.
 */
using System;
using System.Collections.Generic;

namespace GalleRia.Core
{
    public interface IPlatformApps
    {
        /// <summary>
        /// Raised with a list of product IDs; PurchaseMgr subscribes to it to fill its purchase
        /// cache.
        /// </summary>
        event EventHandler<List<string>> OnProductsLoaded;

        void ChangeNetworkSettings();
        void ChangeLocationSettings();
        /// <summary>
        /// The optional callback receives a bool once sending completes.
        /// </summary>
        bool SendEmail(string subject, string body, Action<bool> completed = null);
        void LaunchSearch(string url);

        object GetStoreConnection();
        object LoadPurchasedItems(string psk, string[] ProductIDs = null);
        void RestorePurchasedItems(string psk);
        void Purchase(string psk, string id);

        void KeepAwake(bool keep);
    }
}
