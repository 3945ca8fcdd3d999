/*
 * Adds local flags for a cached or offline map, and an owner user ID, to the service favorite;
 * they default to false and zero.
 */
using System;
using GalleRia.Service;
using System.Xml.Serialization;



namespace GalleRia.Core
{
    public class TourFavorite : Service.TourFavorite
    {
        public Boolean cachedMap;
        public Boolean useOfflineMap;
        public int ownerUserID;

        public TourFavorite()
        {
            cachedMap = false;
            useOfflineMap = false;
            ownerUserID = 0;
        }
    }
}
