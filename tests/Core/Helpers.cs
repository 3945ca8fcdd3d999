/*
 * Supplies test doubles and builders shared by the core tests: a map that only records handles, a
 * proxy-based fake service client, and short constructors for tracks and tours.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using GalleRia.Core;
using GalleRia.Service;
using Route = GalleRia.Core.Route;
using Track = GalleRia.Core.Track;
using Tour = GalleRia.Core.Tour;

namespace Core.Tests
{
    /// <summary>
    /// Test helper: an IPlatformMap that records what is drawn, keyed by the handle it returns.
    /// </summary>
    public class RecordingMap : IPlatformMap
    {
        /// <summary>
        /// Returned unchanged by GetCurrentMapBounds; Zoom, Width and Height are likewise fixed
        /// answers for any map object.
        /// </summary>
        public MapBounds Bounds;
        public int Zoom = 15, Width = 1000, Height = 1000;
        /// <summary>
        /// Handles currently drawn. Each add returns its handle string, and removal casts the
        /// platform object back to that string, so only objects added through this map can be
        /// removed.
        /// </summary>
        public readonly HashSet<string> Drawn = new HashSet<string>();

        public TourBoundsByCorners BoundsBuilder(List<LatLong> points) { return MapCalc.BoundsBuilder(points); }
        public MapBounds GetCurrentMapBounds(object map) { return Bounds; }
        public void RemoveMarkerFromPlatformMap(PMarker m) { Drawn.Remove((string)m.PlatformObject); }
        public void RemoveTrackFromPlatformMap(object o) { Drawn.Remove((string)o); }
        public void RemoveAreaFromPlatformMap(object o) { Drawn.Remove((string)o); }
        public object AddTrackToPlatformMap(Track t, object o) { return Add("track:" + t.TrackID); }
        public object AddAreaToPlatformMap(PArea a, object o) { return Add("area:" + a.MarkerID); }
        public object AddMarkerToPlatformMap(PMarker m, object o) { return Add(m.MarkerType + ":" + m.MarkerID); }
        public int GetHeight(object o) { return Height; }
        public int GetWidth(object o) { return Width; }
        public int GetZoom(object o) { return Zoom; }

        string Add(string handle) { Drawn.Add(handle); return handle; }
    }

    /// <summary>
    /// Test helper: an IClientAsync whose favourite and tour update calls answer with Status (the
    /// favourite call records the action) and whose downloads give Bytes; any other call fails the
    /// test.
    /// </summary>
    public class FakeClient : DispatchProxy
    {
        public ILog Logger;
        public HttpStatusCode Status = HttpStatusCode.OK;
        public byte[] Bytes;
        public readonly List<string> Calls = new List<string>();

        public static (IClientAsync, FakeClient) Create(ILog logger)
        {
            // DispatchProxy.Create builds a FakeClient instance that implements IClientAsync, so
            // one object is both the client handed to the code under test and the fake whose
            // fields the test sets.
            var client = DispatchProxy.Create<IClientAsync, FakeClient>();
            var fake = (FakeClient)(object)client;
            fake.Logger = logger;
            return (client, fake);
        }

        /// <summary>
        /// Dispatches on the method name alone, so overloads sharing a name share a case.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args)
        {
            switch (method.Name)
            {
                case "GetLogger":
                    return Logger;
                case "AddRemoveFavoriteAsync":
                    // Records the first two arguments joined by a colon, such as "7:add".
                    Calls.Add(args[0] + ":" + args[1]);
                    return Task.FromResult(new HttpResponseMessage(Status));
                case "UpdateTourAsync":
                    return Task.FromResult(new HttpResponseMessage(Status));
                case "EnsureAPIReachable":
                    return Task.CompletedTask;
                case "Download":
                    return Task.FromResult(Bytes);
                default:
                    throw new NotSupportedException(method.Name);
            }
        }
    }

    static class Build
    {
        /// <summary>
        /// A track from lat,lng pairs.
        /// </summary>
        public static Track Trk(params double[] latLng)
        {
            var t = new Track { TrackID = Guid.NewGuid().ToString() };
            // Reads the values two at a time as latitude then longitude, so the count must be
            // even; Trk() with none gives an empty track that callers may fill.
            for (int i = 0; i < latLng.Length; i += 2)
                t.Trackpoints.Add(new Trackpoint(new LatLong(latLng[i], latLng[i + 1])));
            return t;
        }

        public static Tour TourOf(params Track[] tracks)
        {
            // Always ID 7 and the same name, which the tests assert on.
            var t = new Tour { TourID = 7, Name = "Southern Tier", HasRoute = true, Route = new Route() };
            t.Route.Tracks.AddRange(tracks);
            return t;
        }
    }
}
