/*
 * Tracks which store-sold tours the user owns by keeping a cached list of product IDs. A tour
 * carries its store product ID in a platform-specific tag. IsPurchased looks that ID up in the
 * cache, and StartPurchase passes it to the platform store. Product lists come back through the
 * platform's OnProductsLoaded event, which merges them into the cache and sets ads off when any
 * product was reported; FinishPurchase adds a single ID.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GalleRia.DAL;
using GalleRia.Service;
using Xamarin;
using Xamarin.Forms;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using XLabs.Ioc;

namespace GalleRia.Core
{
    public interface IPurchaseMgr
    {
        bool IsPurchased(Tour t);
        void LoadPurchasedItems(string psk);
        void RestorePurchasedItems(string psk);
        void StartPurchase(string psk, Tour t);
        void FinishPurchase(string ID);
    }

    public class PurchaseMgr : IPurchaseMgr
    {

        private IClientAsync _client;
        /// <summary>
        /// The concrete CacheManager is needed because the Purchased store used below is not part
        /// of ICacheManager.
        /// </summary>
        private CacheManager _cache;
        private ILog _logger;
        private IPlatformApps _plaformApps;

        public PurchaseMgr( IClientAsync client, CacheManager cache)
        {
            _cache = cache;
            _client = client;
            _logger = client.GetLogger();
            _plaformApps = Resolver.Resolve<IPlatformApps>();

            // The handler stays attached for the life of this object, so lists raised after Load
            // or Restore calls are merged into the cache.
            _plaformApps.OnProductsLoaded += handle_productsloaded;
        }

        public void LoadPurchasedItems(string psk) {
            _plaformApps.LoadPurchasedItems(psk);
        }

        public void RestorePurchasedItems(string psk) {
            _plaformApps.RestorePurchasedItems(psk);
        }

        private void handle_productsloaded(object sender, List<string> items) {

            // Merges new IDs into the cached list and skips any already present. For example,
            // cached ["a"] with items ["a","b"] becomes ["a","b"].
            var purch = _cache.Purchased.Get(true);
            foreach (var s in items) {
                if (purch.IDs.Contains(s)) {
                    _client.GetLogger().Info(string.Format("Product id {0} already in cache", s));
                } else {
                    _client.GetLogger().Info(string.Format("Cached product id {0}", s));
                    purch.IDs.Add(s);
                }
            }

            var settings = _cache.ActiveSettings.Get();
            // Ads show only when this event reported no products. Items ["a"] turn ads off even if
            // the cache was empty, and an empty list turns them on while IDs cached earlier
            // remain.
            settings.showAds = items.Count == 0;
            _cache.ActiveSettings.Save(settings);

            // Marks the cache as filled from the store before it is saved.
            purch.Initialized = true;

            _cache.Purchased.Save(purch);
        }

        public bool IsPurchased(Tour t)
        {
            var tagname = "";
            // The first action runs on iOS and the second on Android, so each platform looks for
            // its own store tag.
            Xamarin.Forms.Device.OnPlatform(
                () => { tagname = "appstoreid"; },
                () => { tagname = "playstoreid"; }
            );

            // A tour with no store-ID tag for this platform counts as purchased, so free tours
            // need no tag.
            if (t.Tags == null || t.Tags.Exists(x => x.Name == tagname) == false)
                return true;

            var ID = t.Tags.Find(x => x.Name == tagname).Value;

            _client.GetLogger().Info(string.Format("IsPurchased {0}:{1}", t.Name, _cache.Purchased.Get(true).IDs.Contains(ID)));
            return _cache.Purchased.Get(true).IDs.Contains(ID);
        }

        public void StartPurchase(string psk, Tour t)
        {
            var tagname = "";
            Xamarin.Forms.Device.OnPlatform(
                () => {tagname = "appstoreid";},
                () => {tagname = "playstoreid";}
            );

            // Returns silently when the tour has no store tag, so no purchase starts.
            if (t.Tags == null || t.Tags.Exists(x => x.Name == tagname) == false)
                return;

            _plaformApps.Purchase(psk, t.Tags.Find(x => x.Name == tagname).Value);
        }

        public void FinishPurchase(string item)
        {
            var purch = _cache.Purchased.Get(true);
            // Saves only when the ID is new, so repeated completions of one purchase leave a
            // single entry.
            if (!purch.IDs.Contains(item))
            {
                purch.IDs.Add(item);
                _cache.Purchased.Save(purch);
            }
        }
    }
}
