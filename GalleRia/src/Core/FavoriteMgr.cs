/*
 * Keeps the logged-in user's favourite tours in the cached ActiveUser and mirrors each change to
 * the server. IsFavorite reads that cached list, and SetFavoriteAsync calls ToggleFavoriteAsync
 * only when the state must change. The toggle edits the list, saves the user, refreshes the cached
 * copy of the tour and the active tour, then sends an add or remove request. GetTours replaces the
 * whole list with the server's favourites, and UpdateTourID renames entries in place; each method
 * gets the user from _cache.ActiveUser and writes changes back with Save.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using GalleRia.Service;
using Newtonsoft.Json;

namespace GalleRia.Core
{
    public class FavoriteMgr : IFavoriteMgr
    {
        IClientAsync _client;
        ICacheManager _cache;
        ILog _logger;
        ITourMgr _tourMgr;

        const int CACHE_FAVORITE_DELAY = 1000;

        public FavoriteMgr(IClientAsync client, ICacheManager cache, ITourMgr tourMgr)
        {
            _client = client;
            _cache = cache;
            _logger = client.GetLogger();
            _tourMgr = tourMgr;
        }

        public bool IsFavorite(int TourID)
        {
            ActiveUser u = _cache.ActiveUser.Get(false);

            // A tour ID equal to the one a newly constructed Tour carries counts as not a
            // favourite, whatever the list holds.
            if (TourID == new Tour().TourID)
                return false;

            // No cached user, or a list not yet loaded, means nothing is a favourite.
            if (u == null || u.favorites == null)
                return false;

            foreach (TourFavorite f in u.favorites)
            {
                if (f.TourID == TourID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false with no request when the tour is already in the wanted state, e.g. tour 7
        /// already a favourite and val true; otherwise it returns the toggle's result, so false
        /// also covers a failed toggle.
        /// </summary>
        public async Task<bool> SetFavoriteAsync(int tourID, bool val)
        {
            if (IsFavorite(tourID) == val)
                return false;

            return await ToggleFavoriteAsync(tourID);
        }


        /// <summary>
        /// Flips the state in the cache first and then on the server; true only when every step,
        /// the server request included, succeeds.
        /// </summary>
        public async Task<bool> ToggleFavoriteAsync(int tourID)
        {
            //right away let user know favorite has changed
            try
            {
                ActiveUser u = _cache.ActiveUser.Get(true);

                // With no profile the user is not logged in, so nothing changes.
                if (u.profile == null)
                    return false;
                
                // The current state decides the direction: a favourite is removed, anything else
                // is added.
                bool removeIt = IsFavorite(tourID);

                if (!removeIt)
                {
                    // A list not yet fetched is null, so the first favourite starts a new one.
                    if (u.favorites == null)
                        u.favorites = new List<TourFavorite>();
                    // Updated_on stays DateTime.MinValue until GetTours replaces the list with
                    // server data.
                    u.favorites.Add(new TourFavorite()
                    {
                        TourID = tourID,
                        Updated_on = DateTime.MinValue
                    });
                }
                else
                {
                    // Builds the list again without any entry for this ID, so duplicates are
                    // dropped too.
                    List<TourFavorite> favs = new List<TourFavorite>();
                    foreach (TourFavorite f in u.favorites)
                    {
                        if (f.TourID != tourID)
                            favs.Add(f);
                    }
                    u.favorites = favs;
                }

                _cache.ActiveUser.Save(u); //must call this before cache.Tours.Save

                Tour cachedTour = _cache.Tours.Get(tourID, false);
                if (cachedTour != null)
                {
                    // IsFavorite gets the user again through _cache.ActiveUser instead of using u,
                    // which is why the user is saved first; the cached tour then carries the new
                    // state.
                    cachedTour.IsFavorite = IsFavorite(tourID);
                    _cache.Tours.Save(cachedTour, false);

                    // The active tour is saved separately, and only when it is the same tour.
                    Tour t = _cache.ActiveTour.Get(true);
                    if (t.TourID == cachedTour.TourID)
                    {
                        t.IsFavorite = cachedTour.IsFavorite;
                        _cache.ActiveTour.Save(t);
                    }
                }

                // removeIt picks the verb, so the server gets the same change just made in the
                // cache.
                HttpResponseMessage response = await _client.AddRemoveFavoriteAsync(tourID, removeIt ? "remove" : "add");
                // A non-success status throws here and lands in the catch, which logs and returns
                // false; the cache changes above are kept.
                response.EnsureSuccessStatusCode();
            }
            catch (Exception ex)
            {
                _logger.Error($"ToggleFavoriteAsync:{ex}");
                return false;
            }

            return true;
        }



        /// <summary>
        /// Loads all of the user's favourites from the server in one page (PageSize int.MaxValue)
        /// and makes them the cached favourite list.
        /// </summary>
        public async Task<TourResults> GetTours()
        {

            ActiveUser user = _cache.ActiveUser.Get(true);
            if (user.profile == null) //user must be logged in
                return new TourResults { Results = new List<Tour>() };

            TourQuery q = new TourQuery()
            {
                MyFavoritesOnly = true,
                UserID = user.profile.UserID,
                PageSize = int.MaxValue
            };

            TourResults results = await _tourMgr.GetTours(q);

            List<TourFavorite> favs = new List<TourFavorite>();
            // Each returned tour is marked as a favourite and copied into a new TourFavorite with
            // the server's Updated_on and owner; an empty result leaves an empty list, not null.
            for (int i = 0; i < results.Results.Count; i++)
            {
                results.Results[i].IsFavorite = true;
                favs.Add(new TourFavorite()
                {
                    TourID = results.Results[i].TourID,
                    Updated_on = results.Results[i].Updated_on,
                    ownerUserID = results.Results[i].Owner_UserID,
                    cachedMap = false
                });
            }
            // Replaces the cached list outright, dropping local entries the server did not return.
            user.favorites = favs;

            _cache.ActiveUser.Save(user);

            return results;
        }

        /// <summary>
        /// Points favourites at a new tour ID, e.g. entries 3, 7, 3 with old 3 and new 9 become 9,
        /// 7, 9; with no favourites nothing is saved.
        /// </summary>
        public void UpdateTourID(int oldTourID, int newTourID)
        {
            ActiveUser user = _cache.ActiveUser.Get(true);
            if (user.favorites == null || user.favorites.Count == 0)
                return;

            foreach (TourFavorite fave in user.favorites)
            {
                if (fave.TourID == oldTourID)
                    fave.TourID = newTourID;
            }
            _cache.ActiveUser.Save(user);
        }
    }
}
