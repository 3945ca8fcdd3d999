/*
 * Loads the tour list shown for a menu item and orders it for display. MakeTourQuery builds the
 * query and sets the downloaded and purchased flags. ExecuteLoadItemsCommand reads those flags to
 * pick its source: the offline manager, cached tours filtered by purchase, or the tour manager's
 * query. The results are sorted by their integer order tag through ByOrder and copied into Tours,
 * and then UpdatePreviewURLs picks each tour's list image. The list loads in one pass, so
 * CanLoadMore ends false after a successful load.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using GalleRia.Core;
using GalleRia.Service;
using GalleRia.UI;

using GalleRia;

using Xamarin.Forms;

using Tour = GalleRia.Core.Tour;
using TourResults = GalleRia.Core.TourResults;


namespace EvdeNor
{
    public class TourListViewModel : GalleRia.UI.TourListViewModel
    {
        /// <summary>
        /// Set by MakeTourQuery when the menu item is the Purchased feature. When set,
        /// ExecuteLoadItemsCommand filters cached tours by purchase instead of running the tour
        /// query.
        /// </summary>
        protected bool queryPurchased;

        public TourListViewModel ()
        {
        }

        public TourListViewModel(ITourMgr tourMgr, IFavoriteMgr favMgr, IPurchaseMgr purchaseMgr, IOfflineTourMgr offlineMgr, MenuListItem menuListItem, int pageSize, bool loadFirstPage)
            : base(tourMgr, favMgr, purchaseMgr, offlineMgr, menuListItem, pageSize, loadFirstPage)
        {

		}

		public TourListViewModel(ITourMgr tourMgr, IPurchaseMgr purchaseMgr, TourQuery tq, int pageSize, bool loadFirstPage)
			: base(tourMgr, purchaseMgr, tq, pageSize, loadFirstPage)
		{

        }


        public override async Task ExecuteLoadItemsCommand()
        {
            // Skips the load while a first or next page load is running, so repeated requests
            // don't start overlapping loads that each clear and refill Tours.
            if (IsBusyFirst || IsBusyNext) {
                return;
            }

            try {
                IsBusyFirst = true;
                TourResults res = null;

                // Downloaded is checked before purchased, so if both flags were set the offline
                // list would be used.
                if (queryDownloaded) {
                    res = await offlineMgr.Get();
                } else if (queryPurchased) {
                    res = await GetPurchased();
                } else {
                    res = await tourMgr.GetTours(query);
                }

                // Sort by order tag
                List<Tour> sorted = new List<Tour>();
                // Copies into a new list so sorting leaves res.Results alone. A null res from any
                // source throws here and is caught below, leaving Tours as it was.
                foreach (Tour t in res.Results) {
                    sorted.Add(t);
                }
                // List.Sort is not stable, so tours with equal or missing order values may come
                // out in any relative order.
                sorted.Sort(new ByOrder());

                Tours.Clear();
                foreach (Tour t in sorted) {
                    Tours.Add(t);
                }

                UpdatePreviewURLs();
                // Setting the total to the loaded count makes CanLoadMore false after every
                // successful load, since the whole list arrives at once.
                totalTourCount = Tours.Count;
            } catch (Exception ex) {
                Global.Logger.Error(String.Format("ExecuteLoadItemsCommand: {0}", ex));
            }

            // After a failure totalTourCount keeps its earlier value, so CanLoadMore is computed
            // from that value and the untouched Tours.
            CanLoadMore = totalTourCount > 0 && totalTourCount > Tours.Count;
            IsBusyFirst = false;
        }

        public override async Task ExecutePageItemsCommand()
        {
            // Override for query
        }

        /// <summary>
        /// Builds one page holding every cached tour that the purchase manager reports as
        /// purchased. For example, 4 purchased out of 10 cached gives TotalCount 4, PageNum 0 and
        /// PageSize 4. On an exception it logs and returns whatever was collected so far.
        /// </summary>
        async Task<TourResults> GetPurchased()
        {
            // Update query with purchases
            TourResults res = new TourResults() {Results=new List<Tour>() };
            try {
                List<Tour> tours = Global.Cache.Tours.Get();

                // Make sure we have tours
                if (tours.Count == 0 && Global.GetClient(true).UsingNetwork()) {
                    // With an empty cache and a network connection, the tour query is run and its
                    // return value ignored, and then the cache is read again.
                    await tourMgr.GetTours(query);
                    tours = Global.Cache.Tours.Get();
                }

                foreach (Tour t in tours) {
                    if (purchaseMgr.IsPurchased(t)) {
                        res.Results.Add( t );
                    }
                }
                // Update / reset query response
                res.TotalCount = res.Results.Count;
				res.PageNum = 0;
				res.PageSize = res.TotalCount;
            } catch(Exception ex) {
                Global.Logger.Error(String.Format("GetPurchased failed:{0}", ex.Message));
            }
			return res;
        }


        /// <summary>
        /// A local PurchaseMgr built from the global client and cache is used for the purchase
        /// check. Each tour's ListPreviewURL is overwritten, so any URL set earlier is replaced.
        /// </summary>
        public override void UpdatePreviewURLs()
        {
            // Override for tour list preview URL general override
            PurchaseMgr purchaseMgr = new PurchaseMgr(Global.GetClient(true), Global.Cache);

            for (int i = 0; i < Tours.Count; i++) {
                Tour t = Tours[i];

                Global.Logger.Info(String.Format("Override UpdatePreviewURLs before: {0}", t.ListPreviewURL));

				// First see if we were given a logo url, then a ma preview URL, else use our own logo URL
				if (!String.IsNullOrEmpty(t.LogoURL)) {
					t.ListPreviewURL = new Uri(t.LogoURL);
				} else {
					t.ListPreviewURL = !String.IsNullOrEmpty(t.MapPreviewURL) ? new Uri(Urls.MakeThumbnailPreviewUrl(t.MapPreviewURL)) : new Uri("http://www.routeguide.example/images/noroute_150t.jpg");
				}

                // Runs after the image choice because it wraps the URL just set. For example, a
                // purchased tour with a logo gets the purchased form of its logo URL. It applies
                // only when the InAppPurchasing feature is enabled.
                if (Global.Features.IsEnabled(FeatureName.InAppPurchasing) && purchaseMgr.IsPurchased(Tours[i])) {
                    t.ListPreviewURL = new Uri(Urls.MakePurchasedPreviewUrl(Tours[i].ListPreviewURL.AbsoluteUri));
                }
            }
        }


        /// <summary>
        /// Replaces the query with a local-group-only query carrying the fixed tag filter and the
        /// page size. It then sets the purchased and downloaded flags from the menu item's name
        /// before UpdateTourQuery runs.
        /// </summary>
        protected override void MakeTourQuery(MenuListItem item)
        {
            // Override with lorrolio specific query
            query = new TourQuery() {
                PageSize = _pageSize,
                Tags = "lorrolio????",
                IncludeGroupTypeEvent = false,
                IncludeGroupTypePersonal = false,
                IncludeGroupTypeTour = false,
                IncludeGroupTypeLocal = true
            };
            this.queryPurchased = item.Name == FeatureName.Purchased;
            this.queryDownloaded = item.Name == FeatureName.Downloaded;
            this.UpdateTourQuery();
        }


        class ByOrder : IComparer<Tour>
        {
            /// <summary>
            /// Ascending by the integer "order" tag. A missing tag list, a missing order tag or a
            /// value that is not an integer sorts last.
            /// </summary>
            public int Compare(Tour Tx, Tour Ty)
            {
                // The ?. yields null when Tags is null, and that case falls into the MaxValue
                // branch below.
                TagValue orderX = Tx.Tags?.Find(t => t.Name == "order");
                TagValue orderY = Ty.Tags?.Find(t => t.Name == "order");

                int x, y;
                // Absent or unparseable values become int.MaxValue. For example, order "3" against
                // no tag compares 3 with MaxValue, so the tagged tour comes first. Two untagged
                // tours compare equal.
                if (orderX == null || !int.TryParse(orderX.Value, out x)) {
                    x = int.MaxValue;
                }
                if (orderY == null || !int.TryParse(orderY.Value, out y)) {
                    y = int.MaxValue;
                }
                return x.CompareTo(y);
            }
        }
    }

}
