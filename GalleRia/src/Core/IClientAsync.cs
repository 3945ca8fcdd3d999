/*
 * Declares the asynchronous client for the app's remote service. It covers tours, blogs, profiles,
 * friends, login and registration, points of interest, weather and hazards, position posting, and
 * a generic HTTP call. Most write operations return the raw HttpResponseMessage, so callers check
 * the status themselves. Network use is switched with UseNetwork and read back with UsingNetwork.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

using GalleRia.Service;

namespace GalleRia.Core
{
    public interface IClientAsync
    {
        /// <summary>
        /// Looks up one tour by ID and leaves out the route unless asked. The TourQuery overload
        /// below returns a page of TourResults instead.
        /// </summary>
        Task<TourResult> GetTourAsync(int id, bool includeRoute = false);
        Task<TourResult> GetTourSinceAsync(int id, bool includeRoute, DateTime since);
        /// <summary>
        /// The action string picks adding or removing the favorite; the accepted values are not
        /// fixed by this signature.
        /// </summary>
        Task<HttpResponseMessage> AddRemoveFavoriteAsync(int TourID, string action);
        Task<List<LinkedTrip>> GetLinkedTrips(int ParentTourID);
        Task<Service.TourResults> GetTourAsync(TourQuery tq);
        Task<HttpResponseMessage> CreateTourAsync(Service.Tour t);
        Task<HttpResponseMessage> CopyTour(int TourID, Tour t);
        Task<HttpResponseMessage> UpdateTourAsync(Service.Tour t, bool isFullTour);
        Task<HttpResponseMessage> DeleteTourAsync(int ID);
        /// <summary>
        /// Returns only a status code, unlike the other write calls, which return the whole
        /// response.
        /// </summary>
        Task<HttpStatusCode> ShareTourAsync(ShareTourRequest req);
        Task<List<TagCount>> GetTagList(string tag);
        Task<List<TourTileZip>> GetOfflineTilesList(int TourID);
        Task<byte[]> Download(string uri);

        Task<vwProfileFull> GetProfileByID(int ID);
        Task<vwProfileFull> GetProfileFullByEmail(string email);
        Task<HttpResponseMessage> UpdateProfile(vwProfileFull p);
        Task<List<ProfileWithTour>> GetProfilesWithTour(string partial);

        Task<List<Friend>> GetFriendsAsync();
        Task<HttpResponseMessage> UpdateFriendAsync(int userID, FriendAction action);
        Task<HttpResponseMessage> InviteFriendAsync(int userID);
        Task<HttpResponseMessage> InviteFriendAsync(string email);

        Task<HttpResponseMessage> SendFeedback(vmAbout about);
        Task<HttpResponseMessage> RequestPasswordReset(string email);

        Task<HttpResponseMessage> AddBlogAsync(Blog b);
        Task<HttpResponseMessage> UpdateBlogAsync(Blog b);
        Task<HttpResponseMessage> DeleteBlogAsync(int TourID, string blogKey);

        /// <summary>
        /// Login reports only success as a bool, while registration returns a string.
        /// </summary>
        Task<bool> LoginAsync(AuthRequest req);
        Task<string> RegisterAndLoginAsync(vwProfileFull p);
        Task<string> GetSetting(string settingName);
        Task<HttpResponseMessage> CreateOrder(Order o);

        /// <summary>
        /// The first overload limits results to the box between the north-east and south-west
        /// corners; the second filters by type alone.
        /// </summary>
        Task<List<POI>> GetPOIs(double NELat, double NELng, double SWLat, double SWLng, string POIType);
        Task<List<POI>> GetPOIs(string POIType);
        Task<List<BikeShare>> GetBikeshares();
        /// <summary>
        /// Returns POI items here, whereas IBikeshareMgr returns search summary results for a city.
        /// </summary>
        Task<List<POI>> GetBikeshares(string city);
        Task<CurrentWeather> GetCurrentWeather(int tourID);
        Task<Hazards> GetCurrentHazards();

        Task<PositionResponse> PostPositionAsync(int userID, int tourID, double Lat, double Lng, PositionRequestType requestType);
        Task<HttpResponseMessage> DeletePosition(int ID);

        /// <summary>
        /// Returns a bare object built for the requested Type, which the caller must cast.
        /// </summary>
        Task<object> GetHttpAsync(string url, string verb, Type type, bool auth, TimeSpan timeout);
        bool UsingNetwork();
        void UseNetwork(bool use);
        Task EnsureAPIReachable();
        ILog GetLogger();
        string GetAspxAuthTicket();
        /// <summary>
        /// Declared as a plain method because the interface does not extend IDisposable, so a
        /// variable of this type cannot be used in a using statement.
        /// </summary>
        void Dispose();
    }
}
