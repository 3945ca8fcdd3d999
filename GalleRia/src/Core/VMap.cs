/*
 * Keeps a platform-independent model of map content (markers, tracks and areas) and syncs it with
 * the native map through IPlatformMap. The adding methods only put items into the lists. Native
 * objects are created only by the ShowHide methods, which DrawMapContent runs for the visible
 * bounds. Each drawn item keeps its native handle in PlatformObject, and a null handle means the
 * item is not currently drawn. The Remove methods drop items from the lists and delete any native
 * object they hold. AddMarkerToVMap and AddAreaToVMap hold a shared lock while they scan and
 * change their lists.
 */
using XLabs.Ioc;
using GalleRia.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using GalleRia.Core.Search;

namespace GalleRia.Core
{
    public class VMap
    {
        #region Declarations

        /// <summary>
        /// Native map adapter. Every create or remove on the real map goes through it, and it
        /// supplies the view's bounds, zoom, width and height.
        /// </summary>
        private readonly IPlatformMap _platformMap;
        /// <summary>
        /// Lock object taken by AddMarkerToVMap and AddAreaToVMap around their scan-then-add of
        /// Markers and Areas.
        /// </summary>
        private object _locker;

        /// <summary>
        /// All four lists start empty, so the adding and showing methods can enumerate them
        /// straight away.
        /// </summary>
        public VMap(IPlatformMap platformMap)
        {
            Markers = new List<PMarker>();
            Tracks = new List<Track>();
            Layers = new List<VMapLayer>();
            Areas = new List<PArea>();
            _platformMap = platformMap;
            _locker = new object();
        }

        /// <summary>
        /// Markers from every layer share this one list, and each marker's LayerType decides which
        /// removal calls reach it.
        /// </summary>
        public List<PMarker> Markers { get; set; }
        public List<Track> Tracks { get; set; }
        public List<VMapLayer> Layers { get; set; }
        public List<PArea> Areas { get; set; }

        #endregion

        #region Add To VMap Functions

        /// <summary>
        /// Adds a tour's route tracks and blog markers to the model only; nothing appears until
        /// DrawMapContent runs.
        /// </summary>
        public void AddTourContentToVMap(Tour t)
        {
            // A tour whose TourID equals that of a freshly constructed Tour is treated as having
            // no content and is skipped.
            if (t == null || t.TourID == new Tour().TourID)
                return;

            if (t.Route != null)
                for (var i = 0; i < t.Route.Tracks.Count(); i++)
                    AddTrackToVMap(t.Route.Tracks[i]);

            if (t.Blogs != null)
                AddBlogToVMap(t, VMapLayerType.Blog);
        }

        /// <summary>
        /// Picks the bounds, then refreshes markers, tracks and areas in that order.
        /// </summary>
        public void DrawMapContent(TourBounds tourBounds, object mapView)
        {
            try
            {
                MapBounds bounds;
                // Explicit corner bounds take priority; for any other TourBounds the current view
                // bounds are read from the platform.
                var boundsPoints = tourBounds as TourBoundsByCorners;
                if(boundsPoints != null){
                    bounds = new MapBounds(boundsPoints.NorthEast, boundsPoints.SouthWest);
                }else{
                    bounds = _platformMap.GetCurrentMapBounds(mapView);
                }

                ShowHideMarkers(bounds, mapView);
                ShowHideTracks(bounds, mapView);
                ShowHideAreas(bounds, mapView);
            }
            catch (Exception ex)
            {
                var io = Resolver.Resolve<IPlatformIO>();
                // The message is logged only if an IPlatformIO resolves; otherwise the error is
                // dropped silently.
                if (io != null)
                {
                    io.Error(string.Format("DrawMapContent: {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Replaces all search markers and areas with the given results.
        /// </summary>
        public void AddSearchServicesResultsToVMap(Results res, Tour t)
        {
            // Clearing happens before the null check, so a null result set still wipes earlier
            // search results from the model and the native map.
            RemoveLayerFromMap(VMapLayerType.Search);

            if (res == null || res.Places == null)
                return;

            foreach (var r in res.Places)
            {
                // An empty ImageURL is turned into null in every branch, so markers never carry an
                // empty image string.
                switch (r.POIType)
                {
                    case VPOIType.Waypoint:
                    case VPOIType.Bikeshare:
                    case VPOIType.Wind:
                        AddMarkerToVMap(new PMarker(
                            r.WaypointID,
                            r.LatLong,
                            r.POIType,
                            VMapLayerType.Search,
                            r.Title,
                            r.Desc,
                            r.Context,
                            string.IsNullOrEmpty(r.ImageURL) ? null : r.ImageURL,
                            false));

                        break;
                    // A hazard can have a point, a polygon, or both, and each part is added
                    // independently.
                    case VPOIType.Hazard:
                        {
                        
                        // A latitude or longitude of exactly 0 counts as "no point", so a hazard
                        // lying on the equator or prime meridian gets no point marker from this
                        // branch.
                        if (r.LatLong != null &&
                            r.LatLong.Lat != 0 &&
                            r.LatLong.Lng != 0)
                        {
                            AddMarkerToVMap(new PMarker(
                                r.WaypointID,
                                r.LatLong,
                                r.POIType,
                                VMapLayerType.Search,
                                r.Title,
                                r.Desc,
                                r.Context,
                                string.IsNullOrEmpty(r.ImageURL) ? null : r.ImageURL,
                                false));
                        }

                        if (r.Area != null && r.Area.Count >0)
                        {
                            // The context string is turned back into a HazardContext only to copy
                            // the hazard type onto the area.
                            var context = (HazardContext) Serialization.StringToObject(r.Context, typeof(HazardContext));

                            var parea = new PArea(r.WaypointID,
                                                  r.Area,
                                                  r.POIType,
                                                  VMapLayerType.Search,
                                                  r.Title,
                                                  r.Desc,
                                                  r.Context,
                                                  string.IsNullOrEmpty(r.ImageURL) ? null : r.ImageURL,
                                                  false);
                            parea.HazardType = context.HazardPOI.HazardType;
                            AddAreaToVMap(parea);

                            //let's add the center point, unless the hazard's own point marker is there
                            var area_bb = MapCalc.GetBounds(new Track(){Trackpoints = r.Area});
                            // The centre is the midpoint of the polygon's bounding box, not its
                            // centroid. For example, NE (10, 20) and SW (8, 16) give (9, 18).
                            var hazard_center = new LatLong((area_bb.NorthEast.Lat + area_bb.SouthWest.Lat)/2.0, (area_bb.NorthEast.Lng + area_bb.SouthWest.Lng)/2.0);
                            // Uses the same zero test as above, so exactly one point marker (real
                            // or centre) exists per hazard. Both would share an id and type
                            // anyway, so AddMarkerToVMap would overwrite.
                            if (r.LatLong == null || r.LatLong.Lat == 0 || r.LatLong.Lng == 0)
                        AddMarkerToVMap(new PMarker(
                            r.WaypointID,
                            hazard_center,
                            r.POIType,
                            VMapLayerType.Search,
                            r.Title,
                            r.Desc,
                            r.Context,
                            string.IsNullOrEmpty(r.ImageURL) ? null : r.ImageURL,
                            false));
                                
                        }
            }

                        break;

                    // Any other POI type loses its own Context and gets a serialized
                    // WaypointContext whose category is Unknown.
                    default:
                        var unknownContext = Serialization.ObjectToString(new WaypointContext{GalleRiaCategory = Category.Unknown});

                        AddMarkerToVMap(new PMarker(
                            r.WaypointID,
                            r.LatLong,
                            r.POIType,
                            VMapLayerType.Search,
                            r.Title,
                            r.Desc,
                            unknownContext,
                            string.IsNullOrEmpty(r.ImageURL) ? null : r.ImageURL,
                            false));
                        break;
                }
            }
        }

        /// <summary>
        /// Adds one search hit without clearing the Search layer, so hits accumulate until the
        /// layer is removed.
        /// </summary>
        public void Add1SearchServiceResultToVMap(SummaryResult res, Tour t)
        {
            if (res == null)
                return;

            if (t != null && t.Route != null && t.Route.Waypoints != null)
            {
                // A hit whose id matches a route waypoint is shown using that waypoint's own
                // position and text and the Waypoint type. The loop returns on the first match.
                foreach (var w in t.Route.Waypoints)
                {
                    if (res.WaypointID == w.WaypointID)
                    {
                        AddMarkerToVMap(new PMarker(
                            w.WaypointID,
                            w.LatLong,
                            VPOIType.Waypoint,
                            VMapLayerType.Search,
                            w.Title,
                            w.Desc,
                            w.Sym,
                            null,
                            false));
                        return;
                    }
                }
            }

            // Hits that match no waypoint keep their own data and get the SearchResult type.
            AddMarkerToVMap(new PMarker(
                res.WaypointID,
                res.LatLong,
                VPOIType.SearchResult,
                VMapLayerType.Search,
                res.Title,
                res.Desc,
                res.Sym,
                null,
                false));
        }

        /// <summary>
        /// Shows tour search hits, one marker per tour.
        /// </summary>
        public void AddTourSearchResultsToVMap(TourResults res)
        {
            // Only an empty or null result clears the layer. Non-empty results are added on top,
            // replacing earlier markers with the same tour id and Route type.
            if (res == null || res.Results == null || res.Results.Count == 0)
            {
                RemoveLayerFromMap(VMapLayerType.Search);

                return;
            }

            foreach (var r in res.Results)
            {
                // The marker sits at the tour's map centre, with the tour id as marker id and the
                // group type's text as context.
                AddMarkerToVMap(new PMarker(
                    r.TourID.ToString(),
                    new LatLong(r.Mapcenter_Lat, r.Mapcenter_Long),
                    VPOIType.Route,
                    VMapLayerType.Search,
                    r.Name,
                    r.Descr,
                    r.GroupType.ToString(),
                    String.IsNullOrEmpty(r.LogoURL) ? null : r.LogoURL, false));
            }
        }

        /// <summary>
        /// Null titles and descriptions become empty strings, and context and image are empty
        /// rather than null.
        /// </summary>
        public void AddWaypointsToVMap(List<Waypoint> wayPoints, VMapLayerType layerType)
        {
            if (wayPoints == null)
                return;

            foreach (var w in wayPoints)
            {
                AddMarkerToVMap(new PMarker(w.WaypointID,
                                            w.LatLong,
                                            VPOIType.Waypoint,
                                            layerType,
                                            w.Title ?? "",
                                            w.Desc ?? "",
                                            "",
                                            "",
                                            false));
            }
        }

        /// <summary>
        /// Adds every blog as a marker. For a tour without a route, it also joins the blog
        /// positions into a line.
        /// </summary>
        private void AddBlogToVMap(ITour t, VMapLayerType layerType)
        {
            if (t == null || t.Blogs == null)
                return;

            foreach (var b in t.Blogs)
            {
                AddMarkerToVMap(new PMarker(b.key,
                                            new LatLong(b.lat, b.lng),
                                            VPOIType.Blog,
                                            layerType,
                                            b.title,
                                            b.body,
                                            null,
                                            b.photourl,
                                            b.CanEdit));
            }

            // The synthetic track follows the Blogs list order, so the line connects posts in that
            // order.
            if (!t.HasRoute)
            {
                var trk = new Track {Trackpoints = new List<Trackpoint>()};
                for (var i = 0; i < t.Blogs.Count; i++)
                {
                    var trkpt = new Trackpoint(new LatLong(t.Blogs[i].lat, t.Blogs[i].lng), 0);
                    trk.Trackpoints.Add(trkpt);
                }

                if (trk.Trackpoints.Count > 0)
                {
                    // Each call gets a fresh GUID, so AddTrackToVMap never sees the synthetic
                    // track as a duplicate.
                    trk.TrackID = Guid.NewGuid().ToString();
                    trk.Bounds = MapCalc.GetBounds(trk);
                    AddTrackToVMap(trk);
                }
            }
        }

        /// <summary>
        /// Rebuilds friend markers from the given positions.
        /// </summary>
        public void AddFriendsToVMap(List<GalleRia.Service.Position> pos, VMapLayerType layerType)
        {
            // A null list returns before clearing, so the friend markers already shown stay as
            // they were.
            if (pos == null)
                return;

            RemoveLayerFromMap(VMapLayerType.Friends);

            foreach (var r in pos)
            {
                // The description is the update time relative to now, and MarkerRef is passed as
                // the marker's image.
                AddMarkerToVMap(new PMarker(r.UserID.ToString(),
                                            new LatLong(r.Lat, r.Long),
                                            VPOIType.Friend,
                                            layerType,
                                            r.Name,
                                            Formatters.RelativeDate(DateTime.Now, r.updated_on),
                                            "",
                                            r.MarkerRef,
                                            false));
            }

            // delete markers that no longer show
            var markersToDelete = Markers.Where(m => m.LayerType == VMapLayerType.Friends && pos.All(p2 => p2.UserID.ToString() != m.MarkerID)).ToList();
            // Removes friends-layer markers whose MarkerID matches no UserID in pos, along with
            // their native markers.
            foreach (PMarker md in markersToDelete)
            {
                if (md.PlatformObject != null)
                    _platformMap.RemoveMarkerFromPlatformMap(md);
                Markers.Remove(md);
            }
        }

        #endregion Add To VMap Functions

        #region Misc Tasks

        /// <summary>
        /// Keeps at most one "ElePos" marker in the Calc layer.
        /// </summary>
        public void AddElePos(Position pos)
        {
            var id = string.Format("ElePos");
            var marker = Markers.FirstOrDefault(x => x.LayerType == VMapLayerType.Calc & x.MarkerID == id);
            // The old marker, and its native object if drawn, is removed first. A null pos
            // therefore just clears it.
            if (marker != null)
            {
                if(marker.PlatformObject != null)
                    _platformMap.RemoveMarkerFromPlatformMap(marker);
                Markers.Remove(marker);
            }

            if (pos == null)
                return;

            AddMarkerToVMap(new PMarker(id,
                                     new LatLong(pos.Latitude, pos.Longitude),
                                     VPOIType.ElePos,
                                     VMapLayerType.Calc,
                                     "",
                                     "",
                                     "",
                                     "",
                                     false));
        }

        /// <summary>
        /// Keeps one marker per n, with id "DistPos" plus n. For example, n = 2 gives "DistPos2".
        /// </summary>
        public void AddDistPos(Position pos, int n)
        {
            var id = string.Format("DistPos{0}", n);
            var marker = Markers.FirstOrDefault(x => x.LayerType == VMapLayerType.Calc & x.MarkerID == id);
            if (marker != null)
            {
                if (marker.PlatformObject != null)
                    _platformMap.RemoveMarkerFromPlatformMap(marker);

                Markers.Remove(marker);
            }

            if (pos == null)
                return;

            AddMarkerToVMap(new PMarker(id,
                                     new LatLong(pos.Latitude, pos.Longitude),
                                     (n == 1) ? VPOIType.DistPos1 : VPOIType.DistPos2,
                                     VMapLayerType.Calc,
                                     "",
                                     "",
                                     "",
                                     "",
                                     false));
        }

        /// <summary>
        /// Snaps a position to the nearest stored trackpoint by scanning every point of every
        /// track.
        /// </summary>
        public Position FindNearestPointOnRoute(Position pos)
        {
            // The best distance is kept in an int starting at Int32.MaxValue, and only a strictly
            // smaller distance replaces it, so the first of equally near points wins.
            var dist = Int32.MaxValue;
            var position = new Position();

            // pos is dereferenced here, so a null pos throws.
            var testL = new LatLong(pos.Latitude, pos.Longitude);
            if (Tracks != null && Tracks.Count > 0)
            {
                for (var i = 0; i < Tracks.Count; i++)
                {
                    for (var j = 0; j < Tracks[i].Trackpoints.Count; j++)
                    {
                        var d = Calculations.DistanceMeters(testL, Tracks[i].Trackpoints[j].LatLong);
                        if (d < dist)
                        {
                            dist = d;
                            position.Latitude = Tracks[i].Trackpoints[j].LatLong.Lat;
                            position.Longitude = Tracks[i].Trackpoints[j].LatLong.Lng;
                        }
                    }
                }
            }

            // Only latitude and longitude are set. With no tracks or no points, the result is a
            // new Position at its default (0, 0).
            return position;
        }

        /// <summary>
        /// Copies each POI's fields unchanged, including CanEdit, into markers on the caller's
        /// layer.
        /// </summary>
        public void AddPOIsToVMap(List<VPOI> POIs, VMapLayerType layerType)
        {
            if (POIs == null)
                return;

            foreach (var poi in POIs)
            {
                AddMarkerToVMap(new PMarker(poi.WaypointID,
                    poi.LatLong,
                    poi.POIType,
                    layerType,
                    poi.Title,
                    poi.Desc,
                    poi.Context,
                    poi.ImageURL,
                    poi.CanEdit));
            }
        }

        #endregion Misc Tasks

        #region Add VMap Object Functions

        /// <summary>
        /// Adds or updates a marker, using MarkerType plus MarkerID as the key.
        /// </summary>
        public void AddMarkerToVMap(PMarker addMarker)
        {
            if (addMarker == null)
                return;

            lock (_locker)
            {
                foreach (var m in Markers)
                {
                    // The same id with a different type counts as a different marker, so both are
                    // kept.
                    if (m.MarkerType == addMarker.MarkerType &
                        m.MarkerID == addMarker.MarkerID)
                    {
                        // Only position, context, image, description and title are updated.
                        // LayerType, edit flag and PlatformObject stay, and an already drawn
                        // native marker is not refreshed here.
                        m.LatLong = addMarker.LatLong;
                        m.Context = addMarker.Context;
                        m.ImageURL = addMarker.ImageURL;
                        m.Desc = addMarker.Desc;
                        m.Title = addMarker.Title;
                        return;
                    }
                }

                if (Markers == null)
                    Markers = new List<PMarker>();

                Markers.Add(addMarker);
            }
        }

        /// <summary>
        /// Adds a track unless one with the same TrackID exists, with no lock.
        /// </summary>
        public void AddTrackToVMap(Track addTrack)
        {
            if (addTrack == null)
                return;

            foreach (var t in Tracks)
            {
                if (t.TrackID == addTrack.TrackID)
                    return;
            }

            // The stored copy shares the Trackpoints list by reference and starts with no
            // PlatformObject, so it is undrawn until ShowHideTracks runs.
            var newTrack = new Track
                {
                    Bounds = addTrack.Bounds,
                    TrackID = addTrack.TrackID,
                    Trackpoints = addTrack.Trackpoints,
                    TrackType = addTrack.TrackType,
                    Direction = addTrack.Direction
                };

            if (Tracks == null)
                Tracks = new List<Track>();

            Tracks.Add(newTrack);
        }

        /// <summary>
        /// Adds or updates an area using the same type-plus-id key as markers.
        /// </summary>
        public void AddAreaToVMap(PArea addArea)
        {
            if (addArea == null)
                return;

            lock (_locker)
            {
                foreach (var m in Areas)
                {
                    if (m.MarkerType == addArea.MarkerType &
                        m.MarkerID == addArea.MarkerID)
                    {
                        // The polygon and text fields are replaced, but the existing area's
                        // HazardType and native object are kept.
                        m.Area = addArea.Area;
                        m.Context = addArea.Context;
                        m.ImageURL = addArea.ImageURL;
                        m.Desc = addArea.Desc;
                        m.Title = addArea.Title;
                        return;
                    }
                }

                Areas.Add(addArea);
            }
        }

        #endregion Add VMap Object Functions

        #region Remove VMap Layer Functions

        /// <summary>
        /// Removes a layer's markers and areas from the model and the native map.
        /// </summary>
        public void RemoveLayerFromMap(VMapLayerType layerType)
        {
            // With no markers the method returns before the area pass, so that layer's areas stay.
            if (Markers == null || Markers.Count == 0)
                return;

            // Matches are collected first, because removing from Markers while enumerating it
            // would throw.
            var deleteMe = new List<PMarker>();
            foreach (var marker in Markers.Where(m => m.LayerType == layerType))
            {
                deleteMe.Add(marker);
            }

            foreach (var md in deleteMe)
            {
                // Native markers are removed by passing the marker itself, while areas and tracks
                // pass their PlatformObject.
                if (md.PlatformObject != null)
                    _platformMap.RemoveMarkerFromPlatformMap(md);
                Markers.Remove(md);
            }

            //and the same for areas
            var areasToDelete = new List<PArea>();
            foreach (var area in Areas.Where(a => a.LayerType == layerType))
            {
                areasToDelete.Add(area);
            }

            foreach (PArea ar in areasToDelete)
            {
                if (ar.PlatformObject != null)
                    _platformMap.RemoveAreaFromPlatformMap(ar.PlatformObject);
                Areas.Remove(ar);
            }

        }

        /// <summary>
        /// Removes all tracks, whatever their type, and clears each native handle.
        /// </summary>
        public void RemoveTracksFromMap()
        {
            if (Tracks == null || Tracks.Count == 0)
                return;

            var deleteMe = new List<Track>();
            foreach (var track in Tracks)
            {
                deleteMe.Add(track);
            }

            foreach (var td in deleteMe)
            {
                if (td.PlatformObject != null)
                {
                    _platformMap.RemoveTrackFromPlatformMap(td.PlatformObject);
                    td.PlatformObject = null;
                }
                Tracks.Remove(td);
            }
        }

        /// <summary>
        /// Removes every area regardless of layer, unlike RemoveLayerFromMap.
        /// </summary>
        public void RemoveAreasFromMap()
        {
            if (Areas.Count == 0)
                return;

            var deleteMe = new List<PArea>();
            foreach (var area in Areas)
            {
                deleteMe.Add(area);
            }

            foreach (var ad in deleteMe)
            {
                if (ad.PlatformObject != null)
                {
                    _platformMap.RemoveAreaFromPlatformMap(ad.PlatformObject);
                    ad.PlatformObject = null;
                }
                Areas.Remove(ad);
            }
        }

        #endregion Remove VMap Functions

        #region Macro Functions

        /// <summary>
        /// Clears every marker layer, then all tracks and areas. The Layers list is not changed.
        /// </summary>
        public void RemoveEverythingFromMap()
        {
            RemoveLayerFromMap(VMapLayerType.Tour);
            RemoveLayerFromMap(VMapLayerType.Blog);
            RemoveLayerFromMap(VMapLayerType.Friends);
            RemoveLayerFromMap(VMapLayerType.Search);
            RemoveLayerFromMap(VMapLayerType.Calc);
            RemoveLayerFromMap(VMapLayerType.Cluster);
            RemoveTracksFromMap();
            RemoveAreasFromMap();
        }

        /// <summary>
        /// Removes tour and blog markers and all tracks. Areas and search, friend, calc and cluster
        /// markers stay.
        /// </summary>
        public void RemoveTourFromMap()
        {
            RemoveLayerFromMap(VMapLayerType.Tour);
            RemoveLayerFromMap(VMapLayerType.Blog);
            RemoveTracksFromMap();
        }

        /// <summary>
        /// Redraws clusters, then shows markers inside bounds and hides the rest.
        /// </summary>
        public void ShowHideMarkers(MapBounds bounds, object mapView)
        {
            if (Markers?.Count == 0 || bounds?.NorthEast == null || bounds?.SouthWest == null)
                return;

            // Old cluster markers and their native objects are dropped before new clusters are
            // computed from zoom and view size.
            RemoveLayerFromMap(VMapLayerType.Cluster);
            var clustering = new MapClustering(this, bounds);
            var zoom = _platformMap.GetZoom(mapView);
            var clusters = clustering.MakeClusters(zoom,
                                                      _platformMap.GetWidth(mapView),
                                                      _platformMap.GetHeight(mapView));
            // New clusters enter Markers like any marker, so the loop below also decides whether
            // they are drawn.
            foreach(var c in clusters){
                AddMarkerToVMap(c);
            }

            
            foreach (var m in Markers)
            {
                
                // Only a change in visibility triggers native calls: a marker already drawn and
                // still visible is left untouched.
                if (m.Contains(bounds) && !clustering.IsHiddenByCluster(m.MarkerID))
                {
                    if (m.PlatformObject == null)
                    {
                        m.PlatformObject = _platformMap.AddMarkerToPlatformMap(m, mapView);
                    }
                }
                else
                {
                    if (m.PlatformObject != null)
                    {
                        _platformMap.RemoveMarkerFromPlatformMap(m);
                        // Both handles are cleared so a later pass recreates the marker from
                        // scratch.
                        m.PlatformObject = null;
                        m.PlatformObjectShadow = null;
                    }
                }
            }
        }

        /// <summary>
        /// Shows a track when at least one of its points lies inside the bounds.
        /// </summary>
        public void ShowHideTracks(MapBounds bounds, object mapView)
        {
            if (Tracks == null || Tracks.Count == 0 || bounds?.NorthEast == null || bounds?.SouthWest == null)
                return;

            foreach (var track in Tracks)
            {
                // Only vertices are tested, so a long segment crossing the view with both ends
                // outside keeps the track hidden.
                if (track.Trackpoints.Exists(
                    trackPoint => trackPoint.Contains(bounds)))
                {
                    if (track.PlatformObject == null)
                    {
                        track.PlatformObject = _platformMap.AddTrackToPlatformMap(track, mapView);
                    }
                }
                else
                {
                    if (track.PlatformObject != null)
                    {
                        _platformMap.RemoveTrackFromPlatformMap(track.PlatformObject);
                        track.PlatformObject = null;
                    }
                }
            }
        }

        /// <summary>
        /// Area visibility uses the same vertex test as tracks, applied to the polygon points.
        /// </summary>
        public void ShowHideAreas(MapBounds bounds, object mapView)
        {
            if (Areas == null || Areas.Count == 0 || bounds?.NorthEast == null || bounds?.SouthWest == null)
                return;

            foreach (var area in Areas)
            {
                if (area.Area.Exists(
                    trackPoint => trackPoint.Contains(bounds)))
                {
                    if (area.PlatformObject == null)
                    {
                        area.PlatformObject = _platformMap.AddAreaToPlatformMap(area, mapView);
                    }
                }
                else
                {
                    if (area.PlatformObject != null)
                    {
                        _platformMap.RemoveAreaFromPlatformMap(area.PlatformObject);
                        area.PlatformObject = null;
                    }
                }
            }
        }

        #endregion Macro Functions
    }
}
