using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace GalleRia.Service
{
    /// <summary>
    /// Client for the service; dispose it to release its resources.
    /// </summary>
    public interface IClient : IDisposable
    {
        // Profile popover and friend management
        HttpWebResponse RegisterAndLogin(vwProfileFull p);
        /// <summary>
        /// Builds a request that carries the current auth ticket.
        /// </summary>
        HttpWebRequest CreateAuthReq(string url);
        List<Profile> GetProfileByName(string name);
        List<JQueryUIAutoComplete> GetProfileByPartialName(string name);
        List<ProfileWithTour> GetProfilesWithTour(string partial);
        Profile GetProfileByEmail(string email);
        Profile GetProfileByID(int ID);
        vwProfileFull GetProfileFullByEmail(string email);
        vwProfileFull GetProfileFullByID(int ID);
        HttpWebResponse UpdateProfile(vwProfileFull p);
        HttpWebResponse RequestPasswordReset(string email);
        HttpWebResponse ResetPassword(string resetcode, string password);
        HttpWebResponse ConfirmEmail(string resetcode);

        // Geo Processing
        LatLong ValidateAddress(string addr);
        /// <summary>
        /// POIType is passed as a string, not the POIType enum.
        /// </summary>
        List<POI> GetPOIs(double NELat, double NELng, double SWLat, double SWLng, string POIType);
        List<BikeShare> GetBikeshares();
        /// <summary>
        /// Overload by city returns the stations as points of interest.
        /// </summary>
        List<POI> GetBikeshares(string city);

        // Authorization
        void SetAuthTicket(string ticket);
        string GetAuthTicket();
        bool Login(AuthRequest req);
        bool Logout();
        bool ChangePassword(string password);

        // Position Reporting
        PositionResponse PostPosition(int userID, int tourID, double Lat, double Lng, PositionRequestType requestType);
        Position GetPositionByUser(int userID);
        /// <summary>
        /// tourID is a string here though trip IDs are ints elsewhere.
        /// </summary>
        List<Position> GetPositionByTour(string tourID);
        HttpWebResponse DeletePosition(int ID);

        // Blog Image Posting
        HttpWebResponse PostImage(Image p);

        // Marker Selection List
        List<Marker> GetMarkers(ProfileType profileType);

        // Tour Blog Posting
        List<Blog> GetBlog(int TourID);     // Get blog by tour (up to 5 summaries for client list)
        /// <summary>
        /// Both id and key are needed to identify a single post.
        /// </summary>
        Blog GetBlog(int ID, string key);    // Get a blog by id and key (as defined at DB level)
        /// <summary>
        /// Removes every post for the trip at once.
        /// </summary>
        HttpWebResponse DeleteBlog(int TourID);     // Delete all blogs for the tour
        HttpWebResponse DeleteBlogEntry(int TourID, string key);    // Delete a single blog from the tour
        HttpWebResponse PostBlogEntry(Blog b);      // Create a new blog entry
        HttpWebResponse UpdateBlogEntry(Blog b);    // Change a blog entry

        // Tour Query / Update
        HttpWebResponse CreateTour(Tour t);
        TourResults GetTour(TourQuery tq);
        /// <summary>
        /// updatedSince lets the service answer with useCached instead of the full trip.
        /// </summary>
        TourResult GetTour(int id, bool includeRoute, DateTime? updatedSince = null);
        HttpWebResponse UpdateTour(Tour t);
        HttpWebResponse CopyTour(int TourID, Tour t);
        HttpWebResponse TouchTour(int TourID);
        /// <summary>
        /// action is a free string; its accepted values are set by the service.
        /// </summary>
        HttpWebResponse AddRemoveFavorite(int TourID, string action);
        List<TourFavorite> GetFavorites();
        List<TagCount> GetTagList(string tag);

        // Sharing
        HttpWebResponse ShareTour(ShareTourRequest req);
            
        // Friend Methods with Confirmation Email Process
        HttpWebResponse InviteFriend(int userID);
        /// <summary>
        /// Inviting by email reaches people without a known user ID.
        /// </summary>
        HttpWebResponse InviteFriend(string email);
        HttpWebResponse AcceptFriend(int userID);
        /// <summary>
        /// Carries the emailed code plus the accept, decline or block choice.
        /// </summary>
        HttpWebResponse ConfirmFriend(string code, FriendAction action);
        HttpWebResponse DeclineFriend(int userID);
        HttpWebResponse BlockFriend(int userID);
        List<Friend> GetFriends();
        FriendConfirmDetails GetFriendConfirmation(string confirmCode);
        List<ProfileWithTour> GetAcceptedFrendsWithTour();

        // Subscription types (not authorized or tokenized)
        List<SubscriptionType> GetSubscriptionCatalog();

        // Order (authorized or tokenized for UserID)
        Order GetOrder(int id);
        HttpWebResponse CreateOrder(Order o);
        HttpWebResponse UpdateOrder(Order o);

        // About page
        HttpWebResponse SendFeedback(vmAbout about);
        
    }
}
