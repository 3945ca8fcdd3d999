/*
 * Copies trip data field by field between the service model and the app model, in both directions,
 * so each side gets new top-level objects. A trip maps its posts and its route through the private
 * list and route helpers. A results page maps each of its trips through the trip mapper. Nested
 * route data is rebuilt down to trackpoints and waypoints, while the coordinate and bounds objects
 * inside them stay shared. The mobile and service directions mirror each other and differ mainly
 * in which way the time conversion runs.
 */
using GalleRia.Service;
using System.Collections.Generic;

namespace GalleRia.Core
{
    /// <summary>
    /// Converts between service and app models. Dates become local time on the way in and UTC on
    /// the way out.
    /// </summary>
    public static class Mapper
    {
        #region mobile - service conversion implementations
        /// <summary>
        /// A null src throws on the first property read. CanEdit, CanPost, IsFavorite, HasElevation
        /// and RouteGraph are not assigned here; TourUtil.SetTourProperties sets them for the
        /// current user.
        /// </summary>
        public static Tour Map2Mobile(Service.Tour src)
        {
            // Service ChildTours maps to LinkedTrips. The other properties map to the field of the
            // same name.
            return new Tour()
            {
                ActionLogo = src.ActionLogo,
                ActionLogoURL = src.ActionLogoURL,
                ActionText = src.ActionText,
                ActionURL = src.ActionURL,
                Blogs = Map2Mobile(src.Blogs),
                LinkedTrips = src.ChildTours,
                City = src.City,
                Descr = src.Descr,
                Distance = src.Distance,
                EmailMemberList = src.EmailMemberList,
                EndDate = src.EndDate,
                GroupType = src.GroupType,
                HasActionLogo = src.HasActionLogo,
                HasLogo = src.HasLogo,
                HasPic = src.HasPic,
                HasPosts = src.HasPosts,
                HasRoute = src.HasRoute,
                InfoURL = src.InfoURL,
                Logo = src.Logo,
                LogoURL = src.LogoURL,
                Mapcenter_Lat = src.Mapcenter_Lat,
                Mapcenter_Long = src.Mapcenter_Long,
                MapPreviewURL = src.MapPreviewURL,
                Name = src.Name,
                Owner_Name = src.Owner_Name,
                Owner_UserID = src.Owner_UserID,
                Parent_TourID = src.Parent_TourID,
                Postal = src.Postal,
                Posting = src.Posting,
                Route = Map2Mobile(src.Route),
                RouteVisibility = src.RouteVisibility,
                RouteXML = src.RouteXML,
                StartDate = src.StartDate,
                Startposition_Lat = src.Startposition_Lat,
                Startposition_Long = src.Startposition_Long,
                Startposition_Text = src.Startposition_Text,
                State = src.State,
                TourID = src.TourID,
                TourAccessUsers = src.TourAccessUsers,
                Updated_on = src.Updated_on.ToLocalTime(),
                Visibility = src.Visibility,
                Tags = src.Tags,
                BuyNow = src.BuyNow
            };
        }

        /// <summary>
        /// The reverse of Map2Mobile(Service.Tour). List fields such as Tags and TourAccessUsers
        /// are shared by reference, not copied.
        /// </summary>
        public static Service.Tour Map2Service(Tour src)
        {
            // Only Updated_on is shifted to UTC. StartDate and EndDate pass through unchanged in
            // both directions. When a trip is mapped out and back, its LinkedTrips comes back as
            // the same list instance, carried by way of ChildTours.
            return new Service.Tour()
            {
                ActionLogo = src.ActionLogo,
                ActionLogoURL = src.ActionLogoURL,
                ActionText = src.ActionText,
                ActionURL = src.ActionURL,
                Blogs = Map2Service(src.Blogs),
                ChildTours = src.LinkedTrips,
                City = src.City,
                Descr = src.Descr,
                Distance = src.Distance,
                EmailMemberList = src.EmailMemberList,
                EndDate = src.EndDate,
                GroupType = src.GroupType,
                HasActionLogo = src.HasActionLogo,
                HasLogo = src.HasLogo,
                HasPic = src.HasPic,
                HasPosts = src.HasPosts,
                HasRoute = src.HasRoute,
                InfoURL = src.InfoURL,
                Logo = src.Logo,
                LogoURL = src.LogoURL,
                Mapcenter_Lat = src.Mapcenter_Lat,
                Mapcenter_Long = src.Mapcenter_Long,
                MapPreviewURL = src.MapPreviewURL,
                Name = src.Name,
                Owner_Name = src.Owner_Name,
                Owner_UserID = src.Owner_UserID,
                Parent_TourID = src.Parent_TourID,
                Postal = src.Postal,
                Posting = src.Posting,
                Route = Map2Service(src.Route),
                RouteVisibility = src.RouteVisibility,
                RouteXML = src.RouteXML,
                StartDate = src.StartDate,
                Startposition_Lat = src.Startposition_Lat,
                Startposition_Long = src.Startposition_Long,
                Startposition_Text = src.Startposition_Text,
                State = src.State,
                TourID = src.TourID,
                TourAccessUsers = src.TourAccessUsers,
                Updated_on = src.Updated_on.ToUniversalTime(),
                Visibility = src.Visibility,
                Tags = src.Tags,
                BuyNow = src.BuyNow
            };
        }

        /// <summary>
        /// A null source gives an empty list, so the mobile Blogs is never null after mapping.
        /// </summary>
        static List<Blog> Map2Mobile(List<Service.Blog> src)
        {
            List<Blog> dst = new List<Blog>();
            // A null list and an empty list both give an empty result. MapCalc.GetTourBounds and
            // TourUtil.SetTourProperties can therefore read Blogs without checking it for null.
            if (src != null)
            {
                foreach (var blog in src)
                {
                    // Entries keep their order, so index i in the result is the post at index i in
                    // the source.
                    dst.Add(Map2Mobile(blog));
                }
            }
            return dst;
        }

        public static Blog Map2Mobile(Service.Blog src)
        {
            if (src == null)
            {
                // A null post maps to a default Blog, not to null, so list sizes are kept.
                return new Blog();
            }
            // postedon is the only converted field. CanEdit, which TourUtil sets per user, is not
            // assigned on the new Blog.
            return new Blog()
            {
                body = src.body,
                hasphoto = src.hasphoto,
                key = src.key,
                lat = src.lat,
                lng = src.lng,
                photourl = src.photourl,
                pic = src.pic,
                postedby = src.postedby,
                postedbyname = src.postedbyname,
                postedon = src.postedon.ToLocalTime(),
                title = src.title,
                tourid = src.tourid
            };
        }

        /// <summary>
        /// Rebuilds the route with fresh Track, Trackpoint and Waypoint objects. LatLong, Bounds
        /// and Nearby are still shared with the source.
        /// </summary>
        static Route Map2Mobile(Service.Route src)
        {
            if (src == null)
            {
                // A missing route stays null instead of becoming an empty route.
                // MapCalc.GetBounds(Tour) and TourUtil.SetTourProperties both check Route for null
                // before they use it.
                return null;
            }
            Route newRot = new Route();
            // Bounds is copied as a reference, so a change to the shared Bounds object shows on
            // both routes.
            newRot.Bounds = src.Bounds;
            newRot.Title = src.Title;
            if (src.Tracks != null)
            {
                foreach (var track in src.Tracks)
                {
                    Track newTrk = new Track();
                    newTrk.Bounds = track.Bounds;
                    newTrk.Title = track.Title;
                    newTrk.TrackID = track.TrackID;
                    // The trackpoint list is always new, so a source track with null Trackpoints
                    // comes out with an empty list. MapCalc.GetBounds(Track) then throws from Min
                    // instead of from a null read.
                    newTrk.Trackpoints = new List<Service.Trackpoint>();
                    if (track.Trackpoints != null)
                    {
                        foreach (var tp in track.Trackpoints)
                        {
                            // Only Desc, Ele, LatLong, Sym and Title are copied. Example: two
                            // tracks of three points each give two new Track objects and six new
                            // Trackpoint objects. The six LatLong instances are the same ones the
                            // source holds, so changing one Lat changes both routes.
                            newTrk.Trackpoints.Add(new Service.Trackpoint()
                            {
                                Desc = tp.Desc,
                                Ele = tp.Ele,
                                LatLong = tp.LatLong,
                                Sym = tp.Sym,
                                Title = tp.Title
                            });
                        }
                    }
                    // Relies on the new Route having already created its Tracks and Waypoints
                    // lists.
                    newRot.Tracks.Add(newTrk);
                }
            }

            if (src.Waypoints != null)
            {
                foreach (var item in src.Waypoints)
                {
                    // Unlike trackpoints, waypoints also carry WaypointID and Nearby. Nearby is
                    // shared by reference with the source waypoint.
                    var newPoint = new Service.Waypoint
                    {
                        WaypointID = item.WaypointID,
                        Desc = item.Desc,
                        Ele = item.Ele,
                        LatLong = item.LatLong,
                        Sym = item.Sym,
                        Title = item.Title,
                        Nearby = item.Nearby
                    };
                    newRot.Waypoints.Add(newPoint);
                }
            }
            return newRot;
        }

        static List<Service.Blog> Map2Service(List<Blog> src)
        {
            // Mirrors the mobile list mapper: null or empty input gives an empty service list, and
            // order and count are kept.
            List<Service.Blog> dst = new List<Service.Blog>();
            if (src != null)
            {
                foreach (var blog in src)
                {
                    dst.Add(Map2Service(blog));
                }
            }
            return dst;
        }

        public static Service.Blog Map2Service(Blog src)
        {
            // A null post gives an empty Service.Blog, as the mobile direction does.
            if (src == null)
            {
                return new Service.Blog();
            }
            // postedon goes back to UTC here; the other fields copy across unchanged.
            return new Service.Blog()
            {
                body = src.body,
                hasphoto = src.hasphoto,
                key = src.key,
                lat = src.lat,
                lng = src.lng,
                photourl = src.photourl,
                pic = src.pic,
                postedby = src.postedby,
                postedbyname = src.postedbyname,
                postedon = src.postedon.ToUniversalTime(),
                title = src.title,
                tourid = src.tourid
            };
        }

        /// <summary>
        /// Same copy rules as the mobile direction. The object created before the null check is
        /// discarded when src is null.
        /// </summary>
        static Service.Route Map2Service(Route src)
        {
            var newRot = new Service.Route();
            if (src == null)
            {
                return null;
            }
            newRot.Bounds = src.Bounds;
            newRot.Title = src.Title;
            if (src.Tracks != null)
            {
                foreach (var track in src.Tracks)
                {
                    // This builds the same Track type with Service.Trackpoint elements as the
                    // mobile direction does, so both directions produce the same route element
                    // types.
                    Track newTrk = new Track();
                    newTrk.Bounds = track.Bounds;
                    newTrk.Title = track.Title;
                    newTrk.TrackID = track.TrackID;
                    newTrk.Trackpoints = new List<Service.Trackpoint>();
                    if (track.Trackpoints != null)
                    {
                        foreach (var tp in track.Trackpoints)
                        {
                            newTrk.Trackpoints.Add(new Service.Trackpoint()
                            {
                                Desc = tp.Desc,
                                Ele = tp.Ele,
                                LatLong = tp.LatLong,
                                Sym = tp.Sym,
                                Title = tp.Title
                            });
                        }
                    }
                    // If Service.Route left its Tracks list null, this Add would throw.
                    newRot.Tracks.Add(newTrk); 
                }
            }

            if (src.Waypoints != null)
            {
                foreach (var item in src.Waypoints)
                {
                    var newPoint = new Service.Waypoint
                    {
                        WaypointID = item.WaypointID,
                        Desc = item.Desc,
                        Ele = item.Ele,
                        LatLong = item.LatLong,
                        Sym = item.Sym,
                        Title = item.Title,
                        Nearby = item.Nearby
                    };
                    newRot.Waypoints.Add(newPoint);
                }
            }
            return newRot;
        }

        #endregion
        /// <summary>
        /// A null source gives an empty page with Results set to an empty list. A null results list
        /// in a non-null source throws.
        /// </summary>
        public static TourResults Map2Mobile(Service.TourResults src)
        {
            TourResults dst = new TourResults();
            dst.Results = new List<Tour>();

            if (src == null)
            {
                return dst;
            }

            // The paging values are copied unchanged; Results is filled only from src.results.
            dst.PageNum = src.PageNum;
            dst.PageSize = src.PageSize;
            dst.TotalCount = src.TotalCount;

            foreach (var item in src.results)
            {
                // Each trip goes through Map2Mobile(Service.Tour), which has no null check, so a
                // null entry in results throws.
                dst.Results.Add(Map2Mobile(item));
            }
            return dst;
        }
    }
}
