/*
 * Fetches single tours and checks cached tours for updates through the client, storing the results
 * in the cache. GetTour reads the cache first and asks the client only on a miss. CheckForUpdates
 * walks every cached tour and calls CheckForUpdate with and without route data. Both fetch paths
 * map the service tour to the mobile model, set its user-dependent properties and run
 * LORROLIO2GalleRia, which turns track titles and waypoint codes into track types and a serialized
 * waypoint context. They then save to the cache and, when the IDs match, to the active tour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using GalleRia.DAL;
using GalleRia.Core;
using GalleRia.Service;
using GalleRia.Core.Search;
using GalleRia.UI;
using GalleRia;

using Xamarin.Forms;

namespace EvdeNor
{
    public class TourMgr : GalleRia.Core.TourMgr
    {

        public TourMgr() : base()
        {
        }

        /// <summary>
        /// Takes the logger from the client, so the client must not be null.
        /// </summary>
        public TourMgr(IClientAsync client, ICacheManager cache)
        {
            _cache = cache;
            _client = client;
            _logger = _client.GetLogger();
        }


        public override async Task<GalleRia.Core.Tour> GetTour(int id, bool includeRoute = false)
        {
            try {
				GalleRia.Core.Tour cachedTour = _cache.Tours.Get(id, includeRoute);
                _logger.Info(String.Format("GetTour: request for {0} (route={1})", id, includeRoute));

                // A cache hit returns at once without a network call; refreshes come only through
                // CheckForUpdate.
                if (cachedTour != null)
                {
					_logger.Info(String.Format("GetTour override: returning cached tour"));
                    return cachedTour;
                }

				GalleRia.Service.TourResult result = await _client.GetTourAsync(id, includeRoute);

				if (result == null)
				{
					_logger.Info(String.Format("GetTour override: returning null tour"));
					return null;
				}

				// A result with no tour, or a tour with TourID 0, counts as gone: the cached entry
				// is deleted and null is returned.
				if (result != null && result.tour != null && result.tour.TourID != 0) {
                    // Convert to mobile version and cache
                    GalleRia.Core.Tour t = GalleRia.Core.Mapper.Map2Mobile(result.tour);
					GalleRia.Core.TourUtil.SetTourProperties(_cache.ActiveUser.Get(true), t, this);
                    LORROLIO2GalleRia(t);
                    _cache.Tours.Save(t, includeRoute);

                    // If this is activeTour, also save there
                    if (_cache.ActiveTour.Get(true).TourID == t.TourID)
                    {
                        // Keeps the active tour copy in step with the cache when the fetched tour
                        // is the active one.
                        _cache.ActiveTour.Save(t);
                    }
					_logger.Info(String.Format("GetTour override: saved in cache: {0}", id));

					return t;
                }
                else
                {
					_cache.Tours.Delete(id);
					_logger.Info(String.Format("GetTour override: deleted from cache: {0}", id));
					return null;
                }
   			} catch(Exception ex) {
				// Any exception, whether from the cache or the client, is logged and turned into a
				// null result.
				_logger.Error(String.Format("GetTour override failed:{0}", ex.Message));
				return null;
			}
        }


        /// <summary>
        /// Checked is the number of cached tours, and Updated counts tours for which either check
        /// found new data. For example, 3 cached tours where one changed only in its route data
        /// give Checked 3 and Updated 1. When offline, the method returns before any check is made.
        /// </summary>
        public override async Task<TourUpdateStatus> CheckForUpdates()
        {
            List<GalleRia.Core.Tour> tours = _cache.Tours.Get();

            var result = new TourUpdateStatus();
            result.Checked = tours.Count;

            if (!_client.UsingNetwork()) {
                return result;
            }

			PurchaseMgr _purchaseMgr = new PurchaseMgr(Global.GetClient(true), Global.Cache);
            foreach (GalleRia.Core.Tour cachedTour in tours)
            {
                // Check for tour route update
                bool isUpdated = await CheckForUpdate(cachedTour.TourID, false);

                // Check for tour route-with-points update
                if (!Global.Features.IsEnabled(FeatureName.InAppPurchasing)
					            || _purchaseMgr.IsPurchased(cachedTour)) {
					// The route-included check runs only when in-app purchasing is off or the tour
					// is purchased. Both checks run even if the first one already found an update.
					bool updated = await CheckForUpdate(cachedTour.TourID, true);
					isUpdated = isUpdated || updated;
                }
                result.Updated += isUpdated ? 1 : 0;
            }
            return result;
        }


        /// <summary>
        /// Asks the client for the tour only if it changed since the cached copy's Updated_on,
        /// which is sent as UTC. Returns false when no cached copy exists for this route flag, when
        /// useCached or an empty tour comes back, or on any exception. Otherwise it saves the new
        /// tour and returns true.
        /// </summary>
        async Task<bool> CheckForUpdate(int TourID, bool includeRoute)
        {
            try {
				GalleRia.Core.Tour cachedTour = _cache.Tours.Get(TourID, includeRoute);

				if (cachedTour == null) {
					return false;
				}

				_logger.Info(String.Format("CheckForUpdate: fetching {0} since {1}", cachedTour.TourID, cachedTour.Updated_on));

				GalleRia.Service.TourResult result = await _client.GetTourSinceAsync(cachedTour.TourID, includeRoute, cachedTour.Updated_on.ToUniversalTime());

				if (result != null && !result.useCached && result.tour != null && result.tour.TourID != 0) {
                    // Convert to mobile version and cache
                    GalleRia.Core.Tour t = GalleRia.Core.Mapper.Map2Mobile(result.tour);
					GalleRia.Core.TourUtil.SetTourProperties(_cache.ActiveUser.Get(true), t, this);
                    LORROLIO2GalleRia(t);
                    _cache.Tours.Save(t, includeRoute);

                    // If this is activeTour, also save there
                    if (_cache.ActiveTour.Get(true).TourID == t.TourID)
                    {
						_cache.ActiveTour.Save(t);
					}
                    // Notifies TourDataUpdated subscribers once for each saved update.
                    MessagingCenter.Send<Router>(new Router(), Messaging.TourDataUpdated.ToString());
                    _logger.Info(String.Format("CheckForUpdate: saved in cache: {0}", cachedTour.TourID));
                    return true;
                }
				return false;
            } catch(Exception ex) {
                _logger.Error(String.Format("CheckForUpdate failed:{0}", ex.Message));
                return false;
            }
        }


		// LORROLIO REST API to GalleRia conversions
		static void LORROLIO2GalleRia(GalleRia.Core.Tour t)
		{
			// Rewrites the tour's route in place; tours without a route are left untouched.
			if (!t.HasRoute || t.Route == null) {
				return;
			}

			// Tag main and navoff for routes
			if (t.Route.Tracks != null) {
				foreach (GalleRia.Core.Track eachTrk in t.Route.Tracks) {
					// Uses a case-insensitive match: a title such as "Main Route" gives Main, and
					// any other title gives Alternate.
					eachTrk.TrackType = eachTrk.Title.ToLower().Contains("main") ? TrackType.Main : TrackType.Alternate;
				}
			}

			// Pull apart combined symbols and subtags into subcategories
			if (t.Route.Waypoints != null)  {
				foreach (GalleRia.Service.Waypoint w in t.Route.Waypoints) {

					WaypointContext context = new WaypointContext() { WaypointID = w.WaypointID };
					// Codes are read from the title before the first '-' and split on '/' and ','.
					// For "HOS/CG-Riverside" this gives HOS and CG, so Tags becomes HOS, CG,
					// Subcategories becomes Lodging, Camping, and the primary tag is HOS with
					// Lodging. The title then becomes "Riverside". A title with no '-' is parsed
					// whole as codes.
					string[] tags = w.Title.Split('-')[0].Split(new string[]{"/", ","}, StringSplitOptions.None);
					for (int i = 0; i < tags.Length; i++) {

						// Codes not listed keep Category.Unknown but are still recorded as tags.
						Category c = Category.Unknown;
						// A leading '?' is matched here and stripped below, so "?CG" still gives
						// Camping and the tag CG. NS, LS and AS match only without it.
						switch (tags[i])  {
							case "HOS": case "?HOS":
							case "M":   case "?M":
							case "B&B": case "?B&B":
							case "COL": case "?COL":
								c = Category.Lodging;
								break;
							case "CG":  case "?CG":
							case "COC": case "?COC":
								c = Category.Camping;
								break;
							case "POI": case "?POI":
							case "LIB": case "?LIB":
								c = Category.Attractions;
								break;
							case "BS":  case "?BS":
								c = Category.BikeShop;
								break;
							case "NS" :
							case "LS" :
							case "AS" :
								c = Category.Town;
								break;
							case "G":  case "?G":
							case "CS": case "?CS":
							case "R":  case "?R":
								c = Category.Food;
								break;
						}

						// Stripping before AddUniqueTag means "HOS,?HOS" records a single HOS tag.
						string tag = tags[i].StartsWith("?") ? tags[i].Substring(1) : tags[i];
						AddUniqueTag(context.Tags, tag);
						AddUniqueSubCategory(context.Subcategories, c);

						// Copy first as primary item
						if (i == 0)  {
							context.PrimarySubTag = tag;
							context.GalleRiaCategory = c;
						}
					}

					// Navaid symbols mark other services
					bool isOther = false;
					// Navaid symbols replace the primary tag with AS, LS or NS; any other symbol
					// keeps the primary tag derived from the codes.
					switch (w.Sym) {
						case "Navaid, Green":
							context.PrimarySubTag = "AS";
							isOther = true;
							break;
						case "Navaid, Amber":
							context.PrimarySubTag = "LS";
							isOther = true;
							break;
						case "Navaid, Red":
							context.PrimarySubTag = "NS";
							isOther = true;
							break;
					}

					// A Navaid symbol overrides the category with Town.
					if (isOther) {
						// The added tag is not mirrored in Subcategories, which keep the
						// categories derived from the codes.
						AddUniqueTag(context.Tags, context.PrimarySubTag);
						context.GalleRiaCategory = Category.Town;
					}

					// Sym has already been read above, so the serialized context can now replace
					// the original symbol, carrying Nearby with it.
					context.Nearby = w.Nearby;

					// Save back
					w.Sym =  Serialization.ObjectToString(context);

					// Remove tag heading from title
					if (w.Title.IndexOf('-') > 0) {
						// IndexOf > 0 keeps a title that starts with '-' whole. Otherwise
						// everything up to and including the first '-' is removed.
						w.Title = w.Title.Substring(w.Title.IndexOf('-') + 1);
					}
				}
			}
        }


        /// <summary>
        /// Linear check that keeps first-insertion order and drops duplicates.
        /// </summary>
        static void AddUniqueTag(List<string> l, string s)
		{
			if (!l.Contains(s))
			{
				l.Add(s);
			}
		}

		/// <summary>
		/// Same rule for categories, so several unknown codes add Unknown only once.
		/// </summary>
		static void AddUniqueSubCategory(List<GalleRia.Core.Search.Category> l, GalleRia.Core.Search.Category c)
		{
			if (!l.Contains(c)) {
				l.Add(c);
			}
		}
	}
}
