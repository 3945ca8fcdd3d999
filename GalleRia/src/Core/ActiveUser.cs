/*
 * Per-user state kept in the cache. The constructor starts favorites, friends and layers empty,
 * and leaves the refresh time, startup position and tour download null.
 */
using System;
using System.Collections.Generic;
using GalleRia.Service;



namespace GalleRia.Core
{
    public class ActiveUser
    {
        public vwProfileFull profile;

        public List<TourFavorite> favorites;
        public List<int> friends;

        public DateTime? favorites_refreshed;

        public string aspxAuthTicket;
        public LatLong StartupPosition;

        /// <summary>
        /// Null while no tour download is set up; OfflineTourMgr creates, updates and clears it.
        /// </summary>
        public TourDownload TourDownload;

        public Layers Layers;

        public ActiveUser()
        {
            favorites = new List<TourFavorite>();
            friends = new List<int>();
            favorites_refreshed = null;
            StartupPosition = null;
            TourDownload = null;
            Layers = new Layers();
        }
    }
}
