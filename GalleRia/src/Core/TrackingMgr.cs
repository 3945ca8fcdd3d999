/*
 * Shares the user's GPS position with the server and keeps the friends' positions it returns.
 * Start stores a Tracking session in ActiveUser.Layers, posts once right away and sets a platform
 * timer with the configured interval. Tick reads the geolocator, and its two-argument overload
 * posts the position for live tracking and caches the returned positions. Stop deletes the
 * server-side position, cancels the timer, and clears the session and the cached positions. Start
 * and both Tick overloads report failures as a Status text on the response instead of throwing.
 */
using System;
using GalleRia.Service;
using System.Net.Http;
using System.Threading.Tasks;
using Geolocator.Plugin.Abstractions;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace GalleRia.Core
{
    public class TrackingMgr : ITrackingMgr
    {
        IClientAsync _client;
        ICacheManager _cache;
        IPlatformScheduler _platformScheduler;
        IGeolocator _geolocator;
        ILog _logger;
        bool _networkIsAvailable =  true;

        public TrackingMgr(IClientAsync client, ICacheManager cache, IPlatformScheduler backgroundScheduler, IGeolocator geolocator)
        {
            _cache = cache;
            _client = client;
            _platformScheduler = backgroundScheduler;
            _geolocator = geolocator;
            _logger = _client.GetLogger();
            _networkIsAvailable = _client.UsingNetwork();
        }

        public async Task<GeoPostingResponse> Start(Tour tour, TrackingType trackingType)
        {
            // Starts with an empty friend list, so an exception in Start still returns a non-null
            // list.
            GeoPostingResponse resp = new GeoPostingResponse { FriendPositions = new List<Service.Position>() };
            try
            {
                Tracking trk = new Tracking(trackingType) ;
                // nb: start/end metadata for this tracking session
                trk.StartDate = DateTime.Now;
                // Twelve hours ahead with the minutes taken off. At 14:37:20 this gives 02:00:20;
                // the seconds are not cleared.
                trk.ScheduledEndDate = DateTime.Now.AddHours(12).AddMinutes(0 - DateTime.Now.Minute);

                var activeUser = _cache.ActiveUser.Get();
                // Saving the session here makes IsEnabled true before the first post, even if that
                // post fails.
                activeUser.Layers.Tracking = trk;
                _cache.ActiveUser.Save(activeUser);

                // post immediately
                resp = await Tick(new Tracking(trackingType));
                // Runs even when the first post reported a failure, since Tick returns a status
                // instead of throwing.
                _platformScheduler.SetTimer(_cache.ActiveSettings.Get().trackingIntervalSeconds);
            }
            catch (Exception e)
            {
                resp.Status = e.Message ?? e.ToString();
                _client.GetLogger().Error(string.Format("Error starting tracking: {0}",resp.Status));
            }
            return resp;
        }

        public async Task<HttpResponseMessage> Stop()
        {
            var user = _cache.ActiveUser.Get();
            // Runs first and is not caught, so an exception here leaves the timer and the stored
            // session in place.
            var resp = await _client.DeletePosition(user.profile.UserID);
            
            // Only the scheduler is null-checked here.
            if (_platformScheduler != null)
            {
                _platformScheduler.CancelTimer();
            }

            user.Layers.Tracking = null;
            _cache.ActiveUser.Save(user);
            _cache.ActivePositions.Delete();
            return resp;
        }

        public async Task<GeoPostingResponse> Tick(Tracking tracking)
        {
            GeoPostingResponse resp = new GeoPostingResponse();

            _logger.Info(string.Format("TrackingMgr GPS is {0} null", _geolocator != null ? "NOT" : "")); 
            try
            {
                // GPS must be both available and enabled for the position request to go ahead.
                if (_geolocator == null || (!_geolocator.IsGeolocationAvailable || !_geolocator.IsGeolocationEnabled))
                {
                    resp.Status = "GPS not enbaled";
                    return resp;
                }

                // obtain current location
                Geolocator.Plugin.Abstractions.Position geoPos;
                try
                {
                    // Requests 50 m accuracy and waits at most 10,000 ms for a fix; failures,
                    // including a timeout, are caught below.
                    _geolocator.DesiredAccuracy = 50;
                    var task = _geolocator.GetPositionAsync(10000);
                    await task;
                    if (!task.IsCompleted)
                    {
                        _logger.Warn(string.Format("Error obtaining current position: {0}",task.Status));
                        resp.Status = task.Status.ToString(); 
                        return resp;
                    }
                    else
                    {
                        geoPos = task.Result;
                    }
                }
                catch (Exception e)
                {
                    _logger.Warn(string.Format("Exception obtaining current position: {0}",e));
                    resp.Status = e.Message ?? e.ToString();
                    return resp;
                }

                _logger.Info(string.Format("TrackingMgr pos returned: {0}/{1}",geoPos?.Latitude, geoPos?.Longitude));
                // A 0,0 fix is treated the same as no fix.
                if (geoPos == null || (geoPos.Latitude == 0 && geoPos.Longitude == 0))
                {
                    _logger.Warn(string.Format("Unable to obtain current position"));
                    resp.Status = "GPS unavailable";
                    return resp;
                }
                var pos = new Position() { Latitude = geoPos.Latitude, Longitude = geoPos.Longitude };
                // Posts through the overload below, which returns the mapped server reply.
                var r = await Tick(tracking, pos);
                if (r == null)
                {
                    _logger.Warn(string.Format("Unable to post current position"));
                    resp.Status = "Error posting location";
                    return resp;
                }
                // r is never null from the overload below, which has already mapped the reply; a
                // failed post reaches this line with its Status set and no friend list.
                return r;
            }
            catch (Exception e)
            {
                _logger.Error(string.Format("Unable to track location: {0}", e.Message ?? e.ToString()));
                resp.Status = e.Message ?? e.ToString();
                return resp;
            }
        }

        /// <summary>
        /// Posts only for TrackingType.Live; any other type returns an empty response without
        /// posting.
        /// </summary>
        public async Task<GeoPostingResponse> Tick(Tracking tracking, Position pos)
        {
            // The raw server reply; it stays null when the tracking type is not Live.
            PositionResponse resp = null;
            var response = new GeoPostingResponse();
            try
            {
                switch (tracking.Type)
                {
                    case (TrackingType.Live):
                        var u = _cache.ActiveUser.Get();
                        var t = _cache.ActiveTour.Get();
                        // The active tour is compared with a freshly constructed Tour's ID, so an
                        // active tour that still has the default ID posts as Friends instead of Tour.
                        var ptype = t.TourID == new Tour().TourID ? Service.PositionRequestType.Friends : Service.PositionRequestType.Tour;
                        _logger.Info(string.Format("TrackingMgr posting user:{0}, tour:{1}, pos:{2}", u.profile.UserID, t.TourID, ptype.ToString()));
                        // we post the location and get back updated list of friends
                        resp = await _client.PostPositionAsync(
                               u.profile.UserID,
                               t.TourID,
                               pos.Latitude,
                               pos.Longitude,
                               ptype
                               );
                        if (resp == null)
                        {
                            _logger.Warn(string.Format("Unable to post current position"));
                            response.Status = "Error posting location";
                            return response;
                        }
                        // Filtered before caching, so entries with UserID 0 never reach
                        // ActivePositions or the caller.
                        resp.FriendPositions.RemoveAll(x => x.UserID == 0); // remove your own pos
                        _logger.Info(string.Format("TrackingMgr received response with {0} positions", resp.FriendPositions.Count));
                        _cache.ActivePositions.Save(resp);
                        // Replaces the empty response with the mapped reply.
                        response = Map2GeoPosting(resp);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                _logger.Error(string.Format("Error posting location: {0}", (e.Message ?? e.ToString())));
                // Any exception during the post, the filtering or the caching gives this same
                // status.
                response.Status = "Error posting location";
                return response;
            }
            return response;
        }

        /// <summary>
        /// True while Start's session is stored, until Stop clears it.
        /// </summary>
        public bool IsEnabled()
        {
            var u = _cache.ActiveUser.Get();
            return u.Layers.Tracking != null;
        }

        /// <summary>
        /// Copies the friend positions, posting interval, stop flag and update time; Status is left
        /// at its default.
        /// </summary>
        GeoPostingResponse Map2GeoPosting (PositionResponse posResponse)
        {
            return new GeoPostingResponse()
                   {
                       FriendPositions = posResponse.FriendPositions,
                       MinPostingInterval = posResponse.MinPostingInterval,
                       StopPolling = posResponse.StopPolling,
                       updated_on = posResponse.updated_on
                   };
        }
    }
}
