/*
 * Manages tours and their blogs by combining calls on a remote service client with a local cache,
 * and computes walking paths over a tour's route tracks. Most write operations call the service
 * and check the HTTP status. They then re-fetch the tour, map it to the mobile model and apply
 * per-user properties through TourUtil. The result is stored in the cache, and the cached active
 * tour is refreshed when its ID matches. Reads go through GetTour, which prefers the cache and
 * asks the service only for changes since the cached Updated_on. When start and end lie on
 * different tracks, FindShortestPath needs BuildRouteGraph to have filled t.RouteGraph first,
 * since FindPath reads its nodes.
 */
using System;
using GalleRia.Service;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;

namespace GalleRia.Core
{
    public class TourMgr : ITourMgr
    {
        /// <summary>
        /// Maximum gap in meters for two tracks to count as joined; FindClosestPoint requires the
        /// distance to be strictly below it.
        /// </summary>
        const double INTERSECTION_DISTANCE = 50.0; //50m

        public IClientAsync _client;
        protected ICacheManager _cache;
        protected ILog _logger;

        /// <summary>
        /// Puts the blog at the top of the tour's list (index 0) and marks it editable before
        /// saving. Returns false without any service call when the tour, its blog list or the blog
        /// is null.
        /// </summary>
        public async Task<bool> AddBlogAsync (Tour t, Blog b)
        {
            if (t == null || t.Blogs == null || b == null)
                return false;

            b.CanEdit = true;

            t.Blogs.Insert (0, b);

            return await SaveBlogAsync (t, b, BlogAction.Add);
        }

        /// <summary>
        /// Finds the blog with the same key and overwrites its fields one by one, so the object
        /// already in t.Blogs is kept. If no blog has that key the list is left as is, but the save
        /// to the service still runs.
        /// </summary>
        public async Task<bool> UpdateBlogAsync (Tour t, Blog b)
        {
            if (t == null || t.Blogs == null || b == null)
                return false;

            b.CanEdit = true;

            for (int i = 0; i < t.Blogs.Count; i++) {
                if (t.Blogs [i].key == b.key) {
                    t.Blogs [i].body = b.body;
                    t.Blogs [i].hasphoto = b.hasphoto;
                    t.Blogs [i].lat = b.lat;
                    t.Blogs [i].lng = b.lng;
                    t.Blogs [i].photourl = b.photourl;
                    t.Blogs [i].pic = b.pic;
                    t.Blogs [i].postedon = b.postedon;
                    t.Blogs [i].postedby = b.postedby;
                    t.Blogs [i].postedbyname = b.postedbyname;
                    t.Blogs [i].title = b.title;
                    t.Blogs [i].tourid = b.tourid;
                    break;
                }
            }

            return await SaveBlogAsync (t, b, BlogAction.Update);
        }

        /// <summary>
        /// Selects which service call SaveBlogAsync makes.
        /// </summary>
        enum BlogAction
        {
            Add,
            Update
        }

        /// <summary>
        /// Sends the blog, then re-reads the full tour with its route so the cache holds the
        /// server's version including the saved blog. Any failure, including a non-success status
        /// from EnsureSuccessStatusCode, is logged and returned as false.
        /// </summary>
        async Task<bool> SaveBlogAsync (Tour t, Blog b, BlogAction act)
        {
            try {
                HttpResponseMessage resp;
                switch (act)
                {
                    case BlogAction.Add:
                        resp = await _client.AddBlogAsync (b);
                        break;
                    case BlogAction.Update:
                        resp = await _client.UpdateBlogAsync (b);
                        break;
                    // Not reached with the two current BlogAction values; the exception would be
                    // caught below and give false.
                    default:
                        throw new Exception (string.Format ("Invalid action for saving blog:{0}", act.ToString()));
                }

                resp.EnsureSuccessStatusCode ();

                TourResult res = await _client.GetTourAsync (t.TourID, true);
                // Reassigns the local parameter only: the refreshed tour goes to the cache, while
                // the caller's Tour object keeps its own state.
                t = Mapper.Map2Mobile (res.tour);
                TourUtil.SetTourProperties (_cache.ActiveUser.Get(true), t, this);
                _cache.Tours.Save (t, true);

                // Keeps the separately cached active tour in step when it is the tour just
                // changed.
                if (_cache.ActiveTour.Get (true).TourID == t.TourID)
                    _cache.ActiveTour.Save (t);

            } catch (Exception ex) {
                _logger.Error (string.Format ("SaveBlogAsync:{0}", ex));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Follows the same refresh-and-cache sequence as SaveBlogAsync after the service delete,
        /// but here the null check sits inside the try.
        /// </summary>
        public async Task<bool> DeleteBlogAsync (Tour t, Blog b)
        {
            try {
                if (t == null || t.Blogs == null || b == null)
                    return false;

                HttpResponseMessage resp = await _client.DeleteBlogAsync (t.TourID, b.key);
                resp.EnsureSuccessStatusCode ();
                TourResult res = await _client.GetTourAsync (t.TourID, true);
                t = Mapper.Map2Mobile (res.tour);
                TourUtil.SetTourProperties (_cache.ActiveUser.Get(true), t, this);
                _cache.Tours.Save (t, true);

                // The image entry, keyed by the blog's photo URL, is removed only when the blog
                // had a photo and the image cache holds that entry.
                if (b.hasphoto) { // cleanup the cached image
                    if(_cache.Images.Get(b.photourl) != null)
                        _cache.Images.Delete (b.photourl);
                }

                if (_cache.ActiveTour.Get (true).TourID == t.TourID)
                    _cache.ActiveTour.Save (t);

            } catch (Exception ex) {
                _logger.Error (string.Format ("DeleteBlogAsync:{0}", ex));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the shortest point list along the route tracks from start to end. The list is
        /// empty when the tour has no usable route or either point does not match a trackpoint.
        /// Only the first match of start is used, while every match of end is tried and the results
        /// are ranked by their final cumulative distance.
        /// </summary>
        public List<CalcPt> FindShortestPath(Tour t, LatLong start, LatLong end)
        {
            List<CalcPt> res = new List<CalcPt>();
            if (!t.HasRoute || t.Route == null || t.Route.Tracks == null || t.Route.Tracks.Count == 0)
                return res;

            List<PathPosition> startPos = FindPos (t, start);
            List<PathPosition> endPos = FindPos (t, end);
            if (startPos.Count == 0 || endPos.Count == 0)
                return res;

            List<List<CalcPt>> optionsPaths = new List<List<CalcPt>> ();
            // Each end candidate gets a fresh traversal state, so routes visited in one attempt
            // don't block another.
            foreach (PathPosition pe in endPos) {
                PathTraversalState state = new PathTraversalState ();
                FindPath (t, state, startPos[0], pe);
                optionsPaths.Add(state.PathTraveled);
            }

            optionsPaths.Sort (new PathLengthComparer ());

            // The sort puts failed, empty paths last, so when every attempt failed the result is
            // an empty list.
            if (optionsPaths.Count > 0)
                res = optionsPaths [0];

            return res;
        }

        /// <summary>
        /// Builds one node per track, in the same order as Route.Tracks, and links tracks whose
        /// endpoints lie within INTERSECTION_DISTANCE of a point on another track. Only the first
        /// and last trackpoints of each track are tested on the from side. The match can be
        /// anywhere on the other track, so a track ending midway along another counts as a
        /// junction.
        /// </summary>
        public void BuildRouteGraph(Tour t)
        {
            int foundIndex = 0;
            t.RouteGraph = new RouteGraph ();

            for (int r = 0; r < t.Route.Tracks.Count; r++)
                t.RouteGraph.Nodes.Add(new GraphNode() { Route = r });

            for (int r = 0; r < t.Route.Tracks.Count; r++) {
                Track trk = t.Route.Tracks [r];
                for (int r2 = 0; r2 < t.Route.Tracks.Count; r2++) {
                    Track trk2 = t.Route.Tracks [r2];
                    // Reference comparison, so a track is never matched against itself.
                    if (trk != trk2) {
                        List<int> pts = new List<int> ();
                        pts.Add (0);
                        pts.Add (trk.Trackpoints.Count - 1);
                        foreach (int pt in pts) {
                            if (FindClosestPoint (trk.Trackpoints [pt].LatLong, trk2.Trackpoints, out foundIndex)) {
                                // Links are added both ways so FindPath can cross the junction
                                // from either track. For example, end point 120 of track 0 lying
                                // near point 35 of track 2 gives node 0 the link (120 to route 2,
                                // index 35) and node 2 the mirror link (35 to route 0, index 120).
                                AddIntersection (t, r, pt, r2, foundIndex);
                                AddIntersection (t, r2, foundIndex, r, pt);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends the link to the from-track's node unless an identical one exists, since the
        /// double loop in BuildRouteGraph visits each pair of tracks twice.
        /// </summary>
        void AddIntersection (Tour t, int fromRoute, int fromRouteIndex, int toRoute, int toRouteIndex)
        {
            if (t.RouteGraph.Nodes [fromRoute].Intersects.Find (x => x.FromRouteIndex == fromRouteIndex && x.ToRoute == toRoute && x.ToRouteIndex == toRouteIndex) == null) {
                t.RouteGraph.Nodes [fromRoute].Intersects.Add (new Intersection () { FromRouteIndex = fromRouteIndex, ToRoute = toRoute, ToRouteIndex = toRouteIndex });
            }
        }

        /// <summary>
        /// Scans every trackpoint for the one nearest to pt and returns its index in foundIndex
        /// even when it is too far away. The result is true only when that distance is strictly
        /// under 50 meters. On an empty list foundIndex stays 0 and the result is false.
        /// </summary>
        bool FindClosestPoint(LatLong pt, List<Trackpoint> trk, out int foundIndex)
        {
            foundIndex = 0;
            var closestDistance = double.MaxValue;
            double d;
            for (int t = 0; t < trk.Count; t++) {
                d = Calculations.DistanceMeters (pt, trk [t].LatLong);
                if (d < closestDistance) {
                    closestDistance = d;
                    foundIndex = t;
                }
            }
            return closestDistance < INTERSECTION_DISTANCE;
        }


        /// <summary>
        /// Collects every trackpoint on every track whose latitude and longitude each differ from
        /// pos by less than 0.00001 degrees, so a point shared by overlapping tracks yields several
        /// positions.
        /// </summary>
        List<PathPosition> FindPos(Tour t, LatLong pos)
        {
            List<PathPosition> res = new List<PathPosition> ();
            for (int tr = 0; tr < t.Route.Tracks.Count; tr++) {
                for (int i = 0; i < t.Route.Tracks [tr].Trackpoints.Count; i++) {
                    if (Math.Abs (t.Route.Tracks [tr].Trackpoints [i].LatLong.Lat - pos.Lat) < 0.00001 &&
                        Math.Abs (t.Route.Tracks [tr].Trackpoints [i].LatLong.Lng - pos.Lng) < 0.00001) {
                        res.Add (new PathPosition () { Route = tr, Index = i });
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Depth-first search over the route graph that leaves in state.PathTraveled the shortest
        /// path from start to end, or an empty list when none is found. Each track is entered at
        /// most once per branch, which stops cycles.
        /// </summary>
        void FindPath(Tour t, PathTraversalState state, PathPosition start, PathPosition end)
        {
            if (state.RoutesVisited.Contains (start.Route))
                return;

            state.RoutesVisited.Add (start.Route);

            // On the same track the direct run between the two indexes is taken, without looking
            // for detours through other tracks.
            if (start.Route == end.Route) {
                AddToPathTravelled (t, state, start, end);
                return;
            }

            GraphNode node = t.RouteGraph.Nodes.Find (x => x.Route == start.Route);
            List<List<CalcPt>> optionsPaths = new List<List<CalcPt>> ();
            foreach (Intersection intersection in node.Intersects) {
                // Each branch works on its own copy of the path and of the visited routes, so
                // sibling branches don't see each other's tracks.
                PathTraversalState newState = new PathTraversalState ();
                foreach (CalcPt pe in state.PathTraveled)
                    newState.PathTraveled.Add (pe);

                foreach (int r in state.RoutesVisited)
                    newState.RoutesVisited.Add (r);

                // Walks the current track from the entry index to the junction, then continues
                // from the matching index on the other track.
                AddToPathTravelled (t, newState, start, new PathPosition () { Route = start.Route, Index = intersection.FromRouteIndex});
                FindPath (t, newState, new PathPosition () { Route = intersection.ToRoute, Index = intersection.ToRouteIndex}, end);
                // A branch counts only if its last point lies within 0.00001 degrees of the end
                // trackpoint; branches that stop elsewhere are dropped.
                if (newState.PathTraveled.Count > 0 && 
                    Math.Abs (newState.PathTraveled [newState.PathTraveled.Count - 1].Lat - t.Route.Tracks [end.Route].Trackpoints [end.Index].LatLong.Lat) < 0.00001 &&
                    Math.Abs (newState.PathTraveled [newState.PathTraveled.Count - 1].Lng - t.Route.Tracks [end.Route].Trackpoints [end.Index].LatLong.Lng) < 0.00001) {
                    optionsPaths.Add (newState.PathTraveled);
                }
            }

            //find the shortest path and set the original path to it
            optionsPaths.Sort (new PathLengthComparer ());
            // The caller's path is replaced, not extended, because every branch already carries a
            // copy of the earlier points.
            state.PathTraveled.Clear ();
            if (optionsPaths.Count > 0) {
                foreach (CalcPt c in optionsPaths[0])
                    state.PathTraveled.Add (c);
            }
        }

        /// <summary>
        /// Appends the points of one track between the two indexes inclusive, in either direction;
        /// for example, indexes 5 to 2 add points 5, 4, 3 and 2.
        /// </summary>
        void AddToPathTravelled(Tour t, PathTraversalState state, PathPosition start, PathPosition end)
        {
            if (start.Index <= end.Index) {
                for (int i = start.Index; i <= end.Index; i++) {
                    AddPointToPath (t, state, start.Route, i);    
                }
            } else {
                for (int i = start.Index; i >= end.Index; i--) { 
                    AddPointToPath (t, state, start.Route, i);    
                }
            }
        }

        /// <summary>
        /// Appends trackpoint i with its cumulative distance: the previous point's Dst plus the
        /// meters between the two points, or 0 for the first point. A point within 0.00001 degrees
        /// of the last one is skipped, so a junction point reached twice appears once. For example,
        /// a last Dst of 120 and a next point 30 m away give a Dst of 150.
        /// </summary>
        void AddPointToPath(Tour t, PathTraversalState state, int route, int i)
        {
            double dst = 0;
            bool skip = false;
            if (state.PathTraveled.Count > 0) {
                LatLong p1 = new LatLong (state.PathTraveled [state.PathTraveled.Count-1].Lat, state.PathTraveled [state.PathTraveled.Count-1].Lng);
                LatLong p2 = t.Route.Tracks [route].Trackpoints [i].LatLong;
                skip = Math.Abs (p1.Lat - p2.Lat) < 0.00001 && Math.Abs (p1.Lng - p2.Lng) < 0.00001;
                dst = state.PathTraveled [state.PathTraveled.Count - 1].Dst + Calculations.DistanceMeters (p1, p2);
            }
            if (!skip)
                state.PathTraveled.Add (new CalcPt (state.PathTraveled.Count, t.Route.Tracks [route].Trackpoints [i].Ele, t.Route.Tracks [route].Trackpoints [i].LatLong.Lat, t.Route.Tracks [route].Trackpoints [i].LatLong.Lng, dst));
        }

        /// <summary>
        /// The logger comes from the client, so client must not be null here.
        /// </summary>
        public TourMgr(IClientAsync client, ICacheManager cache)
        {
            _cache = cache;
            _client = client;
            _logger = _client.GetLogger ();
        }

        /// <summary>
        /// Leaves the client, cache and logger unset; methods that use them need these assigned
        /// first.
        /// </summary>
        public TourMgr()
        {
        }

        /// <summary>
        /// Returns the cached tour when the network is off. Otherwise it fetches the whole tour
        /// when nothing is cached, or asks only for changes since the cached Updated_on in UTC. It
        /// keeps the cached copy when the service sends nothing or says to use it.
        /// </summary>
        public virtual async Task<Tour> GetTour(int id, bool includeRoute = false)
        {
            try {
                Tour cachedTour = _cache.Tours.Get (id, includeRoute);

                _logger.Info (string.Format ("GetTour: request for {0} (route={1}) found in cache: {2}", id, includeRoute, (cachedTour != null)));
                if (!_client.UsingNetwork ()) {
                    _logger.Info (string.Format ("GetTour: returning cached tour (null:{0})", cachedTour == null));
                    return cachedTour;
                }

                TourResult serviceResult;
                if (cachedTour == null) {
                    _logger.Info (string.Format ("GetTour: fetching {0}", id));
                    serviceResult = await _client.GetTourAsync (id, includeRoute);
                    if (serviceResult == null) {
                        _logger.Info (string.Format ("GetTour: returning null tour"));
                        return null;
                    }
                } else {
                    _logger.Info (string.Format ("GetTour: fetching {0} since {1}", id, cachedTour.Updated_on));
                    serviceResult = await _client.GetTourSinceAsync (id, includeRoute, cachedTour.Updated_on.ToUniversalTime());
                    if (serviceResult == null || serviceResult.useCached == true) {
                        _logger.Info (string.Format ("GetTour: returning cached tour"));
                        return cachedTour;
                    }
                }


                // A tour with a nonzero TourID replaces the cached one. Any other answer falls
                // through, removing the tour from the cache and returning null, as an exception
                // also does.
                if (serviceResult != null && serviceResult.tour != null && serviceResult.tour.TourID != 0) {
                    Tour r = Mapper.Map2Mobile (serviceResult.tour);
                    TourUtil.SetTourProperties (_cache.ActiveUser.Get (true), r, this);
                    _cache.Tours.Save (r, includeRoute);
                    if(_cache.ActiveTour.Get(true).TourID == r.TourID)
                        _cache.ActiveTour.Save(r);
                
                    _logger.Info (string.Format ("GetTour: saved in cache: {0}", id));
                    return r;
                }

                _cache.Tours.Delete (id); //delete from cache
                _logger.Info (string.Format ("GetTour: deleted from cache: {0}", id));

            } catch (Exception ex) {
                _logger.Error (string.Format ("GetTour failed:{0}", ex.Message));
            }

            return null;
        }

        /// <summary>
        /// Maps the search results and caches each tour without its route, skipping tours already
        /// cached with the same Updated_on. On any failure the empty result created first is
        /// returned.
        /// </summary>
        public virtual async Task<TourResults> GetTours (TourQuery tq)
        {
            TourResults res = new TourResults { Results = new List<Tour> () };

            try {
                Service.TourResults serviceResult = await _client.GetTourAsync (tq);
                res = Mapper.Map2Mobile (serviceResult);
                //for each tour check if it's been modified and needs updating
                foreach (Tour r in res.Results) {
                    TourUtil.SetTourProperties(_cache.ActiveUser.Get(true), r, this);
                    if (!_cache.Tours.Exists(r.TourID, false, r.Updated_on))
                        _cache.Tours.Save (r, false);
                }                    
            } catch (Exception ex) {
                _logger.Error (string.Format ("GetTours failed:{0}", ex.Message));
            }
            return res;
        }

        /// <summary>
        /// Checks each cached tour with a GetTour call without the route, which itself refreshes
        /// the cache. When the service copy is newer, it fetches the tour again with its route.
        /// Checked counts all cached tours, and Updated counts those found newer.
        /// </summary>
        public virtual async Task<TourUpdateStatus> CheckForUpdates()
        {
         
            var cached = _cache.Tours.Get ();
            int upd = 0;
            foreach (Tour t in cached) {
                Tour tupd = await GetTour (t.TourID, false);
                if (tupd != null && tupd.Updated_on > t.Updated_on) {
                    upd++;
                    await GetTour (t.TourID, true);
                }
            }

            return new TourUpdateStatus {  Checked = cached.Count, Updated = upd };
        }

        /// <summary>
        /// Stamps the tour with the current UTC time, creates it on the service and reads the new
        /// ID from the last segment of the Location header; a location ending in /tours/42 gives
        /// 42. The full tour is then fetched, cached, made the active tour and passed to
        /// ToggleFavoriteAsync.
        /// </summary>
        public virtual async Task<bool> CreateTourAsync(Tour t)
        {
            try {
                t.Updated_on = System.DateTime.UtcNow;
                HttpResponseMessage resp = await _client.CreateTourAsync (Mapper.Map2Service (t));
                resp.EnsureSuccessStatusCode ();
                var segments = resp.Headers.Location.Segments;
                int tourid;
                if (!int.TryParse (segments [segments.Length-1], out tourid))
                    throw new Exception ("Bad TourID");
                TourResult res = await _client.GetTourAsync (tourid, true);
                t = Mapper.Map2Mobile (res.tour);
                TourUtil.SetTourProperties (_cache.ActiveUser.Get(true), t, this);
                _cache.Tours.Save (t, true);
                _cache.ActiveTour.Save (t);

                FavoriteMgr fm = new FavoriteMgr (_client, _cache, this);
                await fm.ToggleFavoriteAsync (t.TourID);

            } catch (Exception ex) {
                _logger.Error (string.Format ("CreateTourAsync:{0}", ex));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the same flow as CreateTourAsync for a copy of srcTourID, except that an unparsable
        /// ID returns false instead of throwing.
        /// </summary>
        public virtual async Task<bool> CopyTourAsync(int srcTourID, Tour tour)
        {
            try {
                HttpResponseMessage resp = await _client.CopyTour (srcTourID, tour);
                resp.EnsureSuccessStatusCode ();
                var segments = resp.Headers.Location.Segments;
                int tourid;
                if (!int.TryParse (segments [segments.Length-1], out tourid))
                    return false;
                TourResult res = await _client.GetTourAsync (tourid, true);
                resp.EnsureSuccessStatusCode ();
                Tour r = Mapper.Map2Mobile (res.tour);
                TourUtil.SetTourProperties (_cache.ActiveUser.Get(true), r, this);
                _cache.Tours.Save (r, true);
                _cache.ActiveTour.Save (r);

                FavoriteMgr fm = new FavoriteMgr (_client, _cache, this);
                await fm.ToggleFavoriteAsync (r.TourID);

            } catch (Exception ex) {
                _logger.Error (string.Format ("CopyTourAsync:{0}", ex));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets Updated_on to the current UTC time before sending; _updateTourAsync sends the tour
        /// with whatever Updated_on it already has.
        /// </summary>
        public virtual async Task<bool> UpdateTourAsync(Tour t, bool isFullTour)
        {
            t.Updated_on = System.DateTime.UtcNow;

            return await _updateTourAsync (t, isFullTour);
        }

        /// <summary>
        /// After a successful update the caller's own tour object is cached rather than a copy
        /// re-read from the service, and isFullTour is passed on to the cache save.
        /// </summary>
        public virtual async Task<bool> _updateTourAsync(Tour t, bool isFullTour)
        {
            //preserve the blogs - leave them out (updating tours does not support updating blogs)
            var savedBlogs = t.Blogs;
            try {
                // Blogs are not sent with tour updates. They are put back after the call, also
                // when it fails, so the tour keeps them.
                t.Blogs = null;
                HttpResponseMessage resp = await _client.UpdateTourAsync(Mapper.Map2Service(t), true);
                resp.EnsureSuccessStatusCode();
                t.Blogs = savedBlogs;

                TourUtil.SetTourProperties (_cache.ActiveUser.Get (true), t, this);

                _cache.Tours.Save(t, isFullTour);
            
                if (_cache.ActiveTour.Get (true).TourID == t.TourID)
                    _cache.ActiveTour.Save (t);
            
            } catch (Exception ex) {
                t.Blogs = savedBlogs;
                _logger.Error (string.Format ("UpdateTourAsync:{0}", ex));
                return false;
            }
            return true;
        }

        /// <summary>
        /// After the service delete succeeds, the tour leaves the cache, and an active tour with
        /// the same ID is replaced by an empty Tour.
        /// </summary>
        public virtual async Task<bool> DeleteTourAsync(Tour t)
        {
            try {
                HttpResponseMessage resp = await _client.DeleteTourAsync (t.TourID);
                resp.EnsureSuccessStatusCode ();
                _cache.Tours.Delete (t.TourID);
                if (_cache.ActiveTour.Get (true).TourID == t.TourID)
                    _cache.ActiveTour.Save (new Tour ());
            } catch (Exception ex) {
                _logger.Error (string.Format ("DeleteTourAsync:{0}", ex));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works on the Tours store of the cache alone.
        /// </summary>
        public virtual void ClearCache()
        {
            _cache.Tours.DeleteAll ();
        }

        public virtual void UseNetwork(bool use)
        {
            _client.UseNetwork (use);
        }

        public virtual bool NetworkIsAvailable()
        {
            return _client.UsingNetwork ();
        }

        /// <summary>
        /// True only when the tour is listed in an offline pack and its full version, route
        /// included, is cached for the given updatedOn.
        /// </summary>
        public virtual bool IsAvailableOffline(int ID, bool includeRoute, DateTime updatedOn)
        {
            bool modelOK = false;
            bool cacheOK = false;
            foreach (OfflineTour offlinePack in _cache.OfflineTours.Get(true).Tours) {
                if (offlinePack.ID == ID) {
                    modelOK = true;
                    break;
                }
            }
            cacheOK = _cache.Tours.Exists (ID, true, updatedOn);
            return modelOK && cacheOK;
        }

        /// <summary>
        /// Turns the network off so GetTour answers from the cache alone. The finally block
        /// restores the previous setting, even if GetTour throws.
        /// </summary>
        public virtual async Task<Tour> GetCachedFullTour(int TourID)
        {
            bool oldNetworkState = NetworkIsAvailable ();
            try {
                UseNetwork (false);
                return await GetTour (TourID, true);    
            } finally {
                UseNetwork (oldNetworkState);
            }
        }
    }

    /// <summary>
    /// One point of a computed path: ChartIndex is its place in the path, Ele the trackpoint
    /// elevation, and Dst the cumulative distance in meters from the path start.
    /// </summary>
    public class CalcPt 
    {
        public int ChartIndex { get; set; }
        public int Ele { get; set; }
        public double Lat { get; set; }
        public double Lng { get; set; }
        public double Dst { get; set; }
        public CalcPt(int c, int e, double lat, double lng, double dst)
        {
            ChartIndex = c;
            Ele = e;
            Lat = lat;
            Lng = lng;
            Dst = dst;
        }
    }

    /// <summary>
    /// Nodes are added in track order, so Nodes[r] belongs to track r, which AddIntersection relies
    /// on when it indexes by route.
    /// </summary>
    public class RouteGraph
    {
        public List<GraphNode> Nodes;
        public RouteGraph()
        {
            Nodes = new List<GraphNode> ();
        }
    }

    public class GraphNode
    {
        public int Route;
        public List<Intersection> Intersects;
        public GraphNode()
        {
            Intersects = new List<Intersection> ();
        }
    }

    /// <summary>
    /// A junction from point FromRouteIndex of the owning node's track to point ToRouteIndex of
    /// track ToRoute.
    /// </summary>
    public class Intersection
    {
        public int FromRouteIndex;
        public int ToRoute;
        public int ToRouteIndex;
    }

    /// <summary>
    /// Search state for one FindPath branch: the tracks already entered and the points collected so
    /// far.
    /// </summary>
    public class PathTraversalState
    {
        public List<int> RoutesVisited;
        public List<CalcPt> PathTraveled;
        public PathTraversalState()
        {
            RoutesVisited = new List<int> ();
            PathTraveled = new List<CalcPt> ();
        }
    }

    /// <summary>
    /// Address of one trackpoint, as a track index and a point index within that track.
    /// </summary>
    class PathPosition
    {
        public int Route;
        public int Index;
    }

    /// <summary>
    /// Ranks paths by total length, taken as the Dst of their last point; for example, of paths
    /// ending at 800 m and 650 m, the 650 m one sorts first.
    /// </summary>
    class PathLengthComparer : IComparer<List<CalcPt>>
    {
        public int Compare (List<CalcPt> x, List<CalcPt> y)
        {
            // Empty paths (no way found) sort after any other path.
            if (x.Count == 0 | y.Count == 0)
                return (x.Count == 0).CompareTo(y.Count == 0);

            return (x [x.Count - 1].Dst).CompareTo (y [y.Count - 1].Dst);
        }
    }

}
