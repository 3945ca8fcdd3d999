/*
 * Wraps the GalleRia web API's v1 endpoints in typed async calls. Each public method builds a
 * relative URL, escaping or culture-fixing values where it does so, then reads through
 * GetHttpAsync or writes through SendHttpAsync. Each of those creates and disposes its own
 * HttpClient with the base address and a timeout. Authentication uses a forms ticket: LoginAsync
 * takes it from the .ASPXAUTH cookie, and calls with auth set send it back as a hand-built Cookie
 * header. Reads deserialize the JSON body into the requested type with Json.NET, except byte[],
 * which comes back raw.
 */
namespace GalleRia.Service.V1
{
    using GalleRia.Core;
    using Newtonsoft.Json;
    using System;
    using System.Globalization;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;
    using XLabs.Ioc;
    using System.Collections.Generic;
    using System.Net.Http.Headers;
    using System.Linq;

    /// <summary>
    /// No HttpClient is kept between calls, so the only state carried from one request to the next
    /// is the base address, the network flag and the auth ticket.
    /// </summary>
    public class ClientAsync : IClientAsync
    {
        //parameters passed by constructor
        ILog _logger;
        ICacheManager _cache;
        /// <summary>
        /// Value of the .ASPXAUTH cookie from the last LoginAsync, or whatever SetAspxAuthTicket
        /// stored. It is null before either runs and empty after a failed login or a login that set
        /// no such cookie. Every request with auth set sends it.
        /// </summary>
        string _aspxAuthTicket;

        /// <summary>
        /// Only GetLinkedTrips, the TourQuery search and Download check this flag. They return
        /// empty results instead of calling out; every other call goes to the network whatever it
        /// holds.
        /// </summary>
        private Boolean _useNetwork;
        /// <summary>
        /// Every client here gets this as BaseAddress, and endpoint paths such as "api/v1/Tour"
        /// resolve against it. Under standard URI resolution, a base path must end in a slash or
        /// its last segment is replaced.
        /// </summary>
        private String _urlBase = "";

        /// <summary>
        /// The address is not checked here; a malformed one first fails when a request calls new
        /// Uri(_urlBase).
        /// </summary>
        public ClientAsync(string servivceBaseAddress, bool useNetwork, ILog logger, ICacheManager cache)
            {
                _urlBase = servivceBaseAddress;
                _useNetwork = useNetwork;
                _logger = logger;
                _cache = cache;
            }

        public bool UsingNetwork()
        {
            return _useNetwork;
        }

        public void UseNetwork(bool use)
        {
            _useNetwork = use;
        }

        public ILog GetLogger()
        {
            return _logger;
        }

        public string  GetAspxAuthTicket()
        {
            return _aspxAuthTicket;
        }

        /// <summary>
        /// Replaces the ticket LoginAsync stored; later requests with auth set send this value
        /// instead.
        /// </summary>
        public void SetAspxAuthTicket(string ticket)
        {
            _aspxAuthTicket = ticket;
        }

        /// <summary>
        /// These become HttpClient.Timeout, which for buffered responses covers both the send and
        /// the body read. Most calls use 30 seconds; tours with routes and downloads use 90.
        /// </summary>
        System.TimeSpan _timeoutShort = System.TimeSpan.FromSeconds(30);
        System.TimeSpan _timeoutLong = System.TimeSpan.FromSeconds(90);

        #region tour

        /// <summary>
        /// includeRoute picks the 90-second timeout, otherwise 30. The bool is formatted as "True"
        /// or "False", so id 7 without a route requests api/v1/Tour?id=7&amp;IncludeRoute=False.
        /// </summary>
        public async Task<TourResult> GetTourAsync(int id, bool includeRoute = false)
        {
            
                string ep = string.Format("api/v1/Tour?id={0}&IncludeRoute={1}", id, includeRoute);
                return (TourResult) await GetHttpAsync(ep, "GET", typeof(TourResult), true, 
                    includeRoute ? _timeoutLong : _timeoutShort);
        }

        /// <summary>
        /// Same request as GetTourAsync with an updatedSince filter, and the same choice of timeout
        /// by includeRoute.
        /// </summary>
        public async Task<TourResult> GetTourSinceAsync(int id, bool includeRoute, DateTime since)
        {

            // The date is written in the invariant culture and escaped, whatever the device's locale.
            string ep = string.Format("api/v1/Tour?id={0}&IncludeRoute={1}&updatedSince={2}", id, includeRoute, Uri.EscapeDataString(since.ToString(CultureInfo.InvariantCulture)));
            return (TourResult)await GetHttpAsync(ep, "GET", typeof(TourResult), true,
                includeRoute ? _timeoutLong : _timeoutShort);
        }

        /// <summary>
        /// action goes into the query unescaped, so it must already be URL-safe.
        /// </summary>
        public async Task<HttpResponseMessage> AddRemoveFavoriteAsync(int TourID, string action)
        {
             // The body is the JSON string "", sent only so PUT has content.
             return  await SendHttpAsync(string.Format("api/v1/Tour?ID={0}&Action={1}", TourID, action), 
                HttpMethod.Put, JsonConvert.SerializeObject(""), true, _timeoutShort);         
        }

        /// <summary>
        /// Offline it returns an empty list, not null, so callers can iterate without a check.
        /// </summary>
        public async Task<List<LinkedTrip>> GetLinkedTrips(int ParentTourID)
        { 
            if (!UsingNetwork())
            {
                return new List<LinkedTrip>();
            }
            string ep = string.Format("api/v1/Tour?ParentTourID={0}", ParentTourID);
            return (List<LinkedTrip>)await GetHttpAsync(ep, "GET", typeof(List<LinkedTrip>), true, _timeoutShort);
        }

        /// <summary>
        /// Posts the query as JSON and parses the matching tours from the response body through
        /// SendHttpWithReturn, which always uses the 30-second timeout. Offline it returns a
        /// TourResults whose results list is empty.
        /// </summary>
        public async Task<Service.TourResults> GetTourAsync(TourQuery tq)
        {

            if (!UsingNetwork())
            {
                return new Service.TourResults {results = new List<Service.Tour>()};
            }
            return (Service.TourResults) await SendHttpWithReturn("api/v1/Tour/Search", HttpMethod.Post, 
                    JsonConvert.SerializeObject(tq), true, typeof(Service.TourResults));

        }

        /// <summary>
        /// Sent without the ticket. The tag is escaped, so "a b" goes out as a%20b; a null tag
        /// makes Uri.EscapeDataString throw.
        /// </summary>
        public async Task<List<TagCount>> GetTagList(string tag)
        {
            string ep = string.Format("api/v1/Tour?tag={0}", Uri.EscapeDataString(tag));
            return (List<TagCount>)await GetHttpAsync(ep, "GET", typeof(List<TagCount>), false, _timeoutShort);
        }

        /// <summary>
        /// Callers only ever get back a successful response, because SendHttpAsync throws
        /// HttpRequestException on any other status.
        /// </summary>
        public async Task<HttpResponseMessage> CreateTourAsync(Service.Tour t)
        {
            return await SendHttpAsync("api/v1/Tour/PostTour", 
                HttpMethod.Post, JsonConvert.SerializeObject(t), true, _timeoutShort);
        }

        /// <summary>
        /// The source tour's ID goes in the query and the tour in the body.
        /// </summary>
        public async Task<HttpResponseMessage> CopyTour(int TourID, Tour t)
        {
            return await SendHttpAsync(string.Format("api/v1/Tour/Copy?ID={0}", TourID),
                HttpMethod.Post, JsonConvert.SerializeObject(t), true, _timeoutShort);
        }

        public async Task<HttpResponseMessage> UpdateTourAsync(Service.Tour t, bool isFullTour)
        {
            return await SendHttpAsync("api/v1/Tour",
                HttpMethod.Put, JsonConvert.SerializeObject(t), true, _timeoutShort);
        }

        /// <summary>
        /// No body is sent: the DELETE branch of SendHttpAsync ignores jsonBody, which here only
        /// feeds the byte count in the log.
        /// </summary>
        public async Task<HttpResponseMessage> DeleteTourAsync(int ID)
        {
            string ep = string.Format("api/v1/Tour/{0}", ID);
            return await SendHttpAsync(ep, 
                HttpMethod.Delete, JsonConvert.SerializeObject(""), true, _timeoutShort);
        }

        /// <summary>
        /// A failure never shows up as a returned code, because SendHttpAsync throws on a
        /// non-success status before StatusCode is read.
        /// </summary>
        public async Task<HttpStatusCode> ShareTourAsync(ShareTourRequest req)
        {
          return  (await SendHttpAsync("api/v1/Map", 
                HttpMethod.Post, JsonConvert.SerializeObject(req), true, _timeoutShort)).StatusCode;        
        }

        public async Task<List<TourTileZip>> GetOfflineTilesList(int TourID)
        {
            string ep = string.Format("api/v1/tiles/{0}", TourID);
            return (List<TourTileZip>)await GetHttpAsync(ep, "GET", typeof(List<TourTileZip>), true, _timeoutShort);
        }

        /// <summary>
        /// Sent without the ticket, with the 90-second timeout. An absolute uri is used as is,
        /// since HttpClient ignores BaseAddress for absolute request URIs.
        /// </summary>
        public async Task<byte[]> Download(string uri)
        {
            if (!UsingNetwork())
            {
                return new byte[0];
            }
            return (byte[]) await GetHttpAsync(uri, "GET", typeof(byte[]), false, _timeoutLong);

        }

        #endregion

        #region blogs

        /// <summary>
        /// The core Blog is converted by Mapper.Map2Service before serializing; UpdateBlogAsync
        /// does the same with PUT.
        /// </summary>
        public async Task<HttpResponseMessage> AddBlogAsync(Blog b)
        {
            return await SendHttpAsync("api/v1/Blog",
                HttpMethod.Post, JsonConvert.SerializeObject(Mapper.Map2Service(b)), true, _timeoutShort);
        }

        public async Task<HttpResponseMessage> UpdateBlogAsync(Blog b)
        {
            return await SendHttpAsync("api/v1/Blog",
                HttpMethod.Put, JsonConvert.SerializeObject(Mapper.Map2Service(b)), true, _timeoutShort);
        }

        /// <summary>
        /// blogKey goes into the query unescaped.
        /// </summary>
        public async Task<HttpResponseMessage> DeleteBlogAsync(int TourID, string blogKey)
        {
            return await SendHttpAsync(string.Format("api/v1/Blog?ID={0}&key={1}", TourID, blogKey),
                HttpMethod.Delete, JsonConvert.SerializeObject(""), true, _timeoutShort);
        }

        #endregion

        #region profiles
        public async Task<vwProfileFull> GetProfileByID(int ID)
        {
            string ep = string.Format("api/v1/Profile/{0}?detail=true", ID.ToString());
            return (vwProfileFull)await GetHttpAsync(ep, "GET", typeof(vwProfileFull), true, _timeoutShort);
        }

        /// <summary>
        /// A null email is sent as an empty value instead of throwing, unlike the other escaped
        /// parameters in this class.
        /// </summary>
        public async Task<vwProfileFull> GetProfileFullByEmail(string email)
        {
            string ep = string.Format("api/v1/Profile?email={0}&detail=true", Uri.EscapeDataString(email ?? ""));
            return (vwProfileFull)await GetHttpAsync(ep, "GET", typeof(vwProfileFull), true, _timeoutShort);
        }

        public async Task<HttpResponseMessage> UpdateProfile(vwProfileFull p)
        {
            return await SendHttpAsync("api/v1/Profile",
                    HttpMethod.Put, JsonConvert.SerializeObject(p), true, _timeoutShort);
        }

        public async Task<List<Friend>> GetFriendsAsync()
        {
            return (List<Friend>)await GetHttpAsync("api/v1/friend", "GET", typeof(List<Friend>), true, _timeoutShort);
        }

        /// <summary>
        /// Only Action and You_UserID are set on the request; the two InviteFriendAsync overloads
        /// below POST the same shape, naming the user by ID or by email.
        /// </summary>
        public async Task<HttpResponseMessage> UpdateFriendAsync(int userID, FriendAction action)
        {
            FriendRequest r = new FriendRequest
            {
                Action = action,
                You_UserID = userID
            };
            return await SendHttpAsync("api/v1/friend",
                HttpMethod.Put, JsonConvert.SerializeObject(r), true, _timeoutShort);
        }

        public async Task<HttpResponseMessage> InviteFriendAsync(int userID)
        {
            FriendRequest r = new FriendRequest
            {
                Action = FriendAction.Invite,
                You_UserID = userID
            };
            return await SendHttpAsync("api/v1/friend",
                HttpMethod.Post, JsonConvert.SerializeObject(r), true, _timeoutShort);
        }

        public async Task<HttpResponseMessage> InviteFriendAsync(string email)
        {
            FriendRequest r = new FriendRequest
            {
                Action = FriendAction.Invite,
                You_email = email
            };
            return await SendHttpAsync("api/v1/friend",
                HttpMethod.Post, JsonConvert.SerializeObject(r), true, _timeoutShort);
        }

        /// <summary>
        /// partial is escaped; a null value throws from Uri.EscapeDataString.
        /// </summary>
        public async Task<List<ProfileWithTour>> GetProfilesWithTour(string partial)
        {
            string ep = string.Format("api/v1/Profile?partial={0}", Uri.EscapeDataString(partial));
            return (List<ProfileWithTour>)await GetHttpAsync(ep, "GET", typeof(List<ProfileWithTour>), true, _timeoutShort);
        }
        #endregion


        /// <summary>
        /// Sent without the ticket, so it works before login.
        /// </summary>
        public async Task<HttpResponseMessage> SendFeedback( vmAbout about)
        {
            return await SendHttpAsync("api/v1/About", 
                HttpMethod.Post, JsonConvert.SerializeObject(about), false, _timeoutShort);

        }

        /// <summary>
        /// Sent without the ticket, matching the anonymous reset action.
        /// </summary>
        public async Task<HttpResponseMessage> RequestPasswordReset(string email)
        {
            AuthRequest req = new AuthRequest
            {
                Action = AuthAction.AnonRequestPasswordReset,
                Email = email
            };
            return await SendHttpAsync("api/v1/Auth",
                    HttpMethod.Put, JsonConvert.SerializeObject(req), false, _timeoutShort);
        }


        //gets a valid authentication ticket from the login cookie
        public async Task<bool> LoginAsync(AuthRequest req)
        {
            // Cleared first, so a failed login leaves no earlier ticket behind.
            _aspxAuthTicket = "";

            try
            {

                // Unlike the other requests, this handler keeps cookies, so the login response's
                // Set-Cookie lands in the container and can still be read after the client is
                // disposed.
                var cookies = new CookieContainer();
                var handler = new HttpClientHandler { CookieContainer = cookies };

                using (var client =  new HttpClient(handler) { BaseAddress = new Uri(_urlBase) })
                {
                    HttpContent cont = new StringContent(JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json");

                    HttpResponseMessage response = await client.PutAsync("api/v1/Login", cont);
                    // A non-success status throws here and is caught below, so the method returns
                    // false.
                    response.EnsureSuccessStatusCode();
                }

                // Only cookies that match the base address are returned. The first whose name
                // starts with .ASPXAUTH is kept; if none matches, the method still returns true
                // with an empty ticket.
                var cs = cookies.GetCookies(new Uri(_urlBase));
                foreach (Cookie c in cs)
                {
                    if (c.Name.StartsWith(".ASPXAUTH"))
                    {
                        _aspxAuthTicket = c.Value;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the exception is not rethrown.
                _logger.Error(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns a status string: the raw body for a 400, "OK" when registration and login both
        /// succeed, "Forbidden" when the login fails, or the exception text for anything thrown. It
        /// sets _aspxAuthTicket as a side effect of LoginAsync.
        /// </summary>
        public async Task<string> RegisterAndLoginAsync(vwProfileFull p )
            {
                //create the account, then log in with it
            try
                {
                var handler = new HttpClientHandler();
                HttpResponseMessage resp;

                using (var client =  new HttpClient(handler) {BaseAddress = new Uri(_urlBase)})
                    {
                        // Only email, password and name go into registration.
                        HttpContent c = new StringContent(JsonConvert.SerializeObject(new RegisterRequest
                            {
                                Email = p.Email, Password = p.Password, Name = p.Name
                            }), Encoding.UTF8, "application/json");

                        resp = await client.PostAsync("api/v1/Profile", c);
                }

                //mvc5 sends an error string but it is in html, e.g. <!DOCTYPE html><html><head><meta http-equiv="Content-Type" content="t....
                //while not covered here, other treatment yields: {"ModelState":{"":["Passwords must have at least one non

                if (resp.StatusCode == HttpStatusCode.BadRequest)
                {   
                    // Returned before EnsureSuccessStatusCode, so a validation failure reaches the
                    // caller as text instead of an exception.
                    return await resp.Content.ReadAsStringAsync();
                }

                resp.EnsureSuccessStatusCode();

                // privacy and email preference are not part of registration: must set separately after login
                bool OK = await LoginAsync(new AuthRequest
                    {
                        Email = p.Email, Password = p.Password, TokenProvider = AuthProvider.GalleRia
                    });
                // After a successful login the ticket is set, so the profile read and update below
                // go out authenticated.
                if (OK)
                {
                    // The server's full profile is fetched so that the PUT sends every field, with
                    // only the two preferences copied from the caller's profile.
                    vwProfileFull fullProfile = await GetProfileFullByEmail(p.Email);
                    fullProfile.Privacy = p.Privacy;
                    fullProfile.EmailPreference = p.EmailPreference;
                    resp = await UpdateProfile(fullProfile);
                    // A failure here throws into the catch, so the caller gets exception text even
                    // though the account was created and logged in.
                    resp.EnsureSuccessStatusCode();
                }
                return OK ? HttpStatusCode.OK.ToString() : HttpStatusCode.Forbidden.ToString();
           }
              catch (HttpRequestException hre)
                {
                    // ToString includes the exception type and stack trace, not only the message.
                    return hre.ToString();
                }
              catch (Exception ex)
                {
                    return ex.ToString();
                }        
        }

        #region POI

        /// <summary>
        /// Sent without the ticket; the bounds are the north-east and south-west corners, and
        /// POIType goes in unescaped.
        /// </summary>
        public async Task<List<POI>> GetPOIs(double NELat, double NELng, double SWLat, double SWLng, string POIType)
        {
            // Coordinates are formatted in the invariant culture, so a locale using a decimal
            // comma still sends values like "51.5".
            string ep = string.Format(CultureInfo.InvariantCulture, "api/v1/POI?NELat={0}&NELng={1}&SWLat={2}&SWLng={3}&POIType={4}", 
                NELat,NELng,SWLat,SWLng,POIType);
            return (List<POI>)await GetHttpAsync(ep, "GET", typeof(List<POI>), false, _timeoutShort);
        }

        public async Task<List<POI>> GetPOIs(string POIType)
        {
            string ep = string.Format("api/v1/POI?POIType={0}", POIType);
            return (List<POI>)await GetHttpAsync(ep, "GET", typeof(List<POI>), false, _timeoutShort);
        }

        public async Task<List<BikeShare>> GetBikeshares()
        {
            string ep = string.Format("api/v1/Bikeshare");
            return (List<BikeShare>)await GetHttpAsync(ep, "GET", typeof(List<BikeShare>), false, _timeoutShort);
        }

        /// <summary>
        /// city goes into the path unescaped. This overload yields POI items, while the one without
        /// parameters yields BikeShare items.
        /// </summary>
        public async Task<List<POI>> GetBikeshares(string city)
        {
            string ep = string.Format("api/v1/Bikeshare/city/{0}", city);
            return (List<POI>)await GetHttpAsync(ep, "GET", typeof(List<POI>), false, _timeoutShort);
        }
        #endregion

        #region Weather

        public async Task<CurrentWeather> GetCurrentWeather(int tourID)
        {
            string ep = string.Format("api/v1/Weather/{0}",tourID);
            return (CurrentWeather)await GetHttpAsync(ep, "GET", typeof(CurrentWeather), true, _timeoutShort);

        }

        public async Task<Hazards> GetCurrentHazards()
        {
            string ep = string.Format("api/v1/Hazards/");
            return (Hazards)await GetHttpAsync(ep, "GET", typeof(Hazards), true, _timeoutShort);
        }

        #endregion

        #region Position

        /// <summary>
        /// Failures are logged rather than thrown, and body then stays empty, so the value returned
        /// is whatever Json.NET makes of an empty string. userID appears both in the path and in
        /// the body, and the position is stamped with the current UTC time.
        /// </summary>
        public async Task<PositionResponse> PostPositionAsync(int userID, int tourID, double Lat, double Lng, PositionRequestType requestType)
        {
            String body = "";
            try
            {
                PositionRequest req = new PositionRequest
                {
                    MyPosition = new Service.Position
                    {
                        UserID = userID,
                        TourID = tourID,
                        Lat = Lat,
                        Long = Lng,
                        updated_on = DateTime.UtcNow
                    },
                    ReturnPositions = requestType
                };
              var response =  await SendHttpAsync(string.Format("api/v1/Position/{0}", userID), 
              HttpMethod.Put, JsonConvert.SerializeObject(req), true, _timeoutShort);
                 body = await response.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(string.Format("PostPositionAsync: {0}", ex.Message));
            }
            
            return JsonConvert.DeserializeObject<PositionResponse>(body);
        }

        public async Task<HttpResponseMessage> DeletePosition(int ID)
        {
            return await SendHttpAsync(string.Format("api/v1/Position/{0}", ID),
                HttpMethod.Delete, JsonConvert.SerializeObject(""), true, _timeoutShort);
        }

        #endregion

        #region Marketplace

        public async Task<HttpResponseMessage> CreateOrder(Order o)
        {
            return await SendHttpAsync("api/v1/Order",
                HttpMethod.Post, JsonConvert.SerializeObject(o), true, _timeoutShort);
        }

        #endregion

        #region Admin
        /// <summary>
        /// Sent without the ticket, with settingName unescaped. Because the body is deserialized as
        /// string, the endpoint must return a JSON string literal, quotes included.
        /// </summary>
        public async Task<string> GetSetting(string settingName)
        {
            return (string)await GetHttpAsync(string.Format("api/v1/admin/settings/{0}", settingName), 
                "GET", typeof(string), false, _timeoutShort);
        }
        #endregion
    
 
        /// <summary>
        /// Probes the server by fetching a static image without the ticket and with its own
        /// 5-second timeout. It returns nothing on success and throws on a timeout, network error
        /// or non-success status.
        /// </summary>
        public async Task EnsureAPIReachable()
        {
            using (var handler = new HttpClientHandler { UseCookies = false })
            using (var client = new HttpClient(handler) { BaseAddress = new Uri(_urlBase), Timeout = new TimeSpan(0, 0, 5)})
            {
                HttpResponseMessage response = await client.GetAsync("images/default_Map.png");
                response.EnsureSuccessStatusCode();
            }
        }

        /// <summary>
        /// Builds a GET message and, when auth is set, adds the ticket as a Cookie header on that
        /// message. It throws HttpRequestException on a non-success status. For byte[] it returns
        /// the raw bytes; for any other type it deserializes the JSON text into that type, and the
        /// caller casts the result.
        /// </summary>
        public async Task<object> GetHttpAsync(string url, string verb, Type type, bool auth, TimeSpan timeout)
        {
            // Paired with the end log below, so each request's path and response size show up at
            // Warn level.
            _logger.Warn(string.Format("http {0} start/{1}", "Get", url));
 
            string body = "";
            byte[] bodyB = new byte[0];

            HttpResponseMessage response;

            // With UseCookies off, the handler keeps no cookie container, so the ticket travels
            // only in the header added below.
            using (var handler = new HttpClientHandler { UseCookies = false })
            using (var client = new HttpClient(handler) { BaseAddress = new Uri(_urlBase), Timeout = timeout })
            {
                HttpRequestMessage msg = new HttpRequestMessage(HttpMethod.Get, url);
                if (auth)
                {
                    msg.Headers.Add("Cookie", string.Format(".ASPXAUTH={0}", _aspxAuthTicket));
                }

                // ResponseContentRead buffers the whole body before returning, so the timeout also
                // covers the download.
                response = await client.SendAsync(msg, HttpCompletionOption.ResponseContentRead);
                response.EnsureSuccessStatusCode();
                if (type == typeof(byte[]))
                {
                    bodyB = await response.Content.ReadAsByteArrayAsync();
                }
                else
                {
                    body = await response.Content.ReadAsStringAsync();
                }

            }
            _logger.Warn(string.Format("http {0} ({1}) end/{2} bytes", "Get", response.StatusCode,
                            type == typeof(byte[]) ? bodyB.Length
                                               : body.Length));

            if (type == typeof(byte[]))
            {
                return bodyB;
            }
            return JsonConvert.DeserializeObject(body, type);

        }


        //Some endpoints return content in the Save/Update/Delete operation
        public async Task<object> SendHttpWithReturn(string url, HttpMethod method, 
                                                      string jsonBody, bool auth, Type type)
        {
            // Always uses the 30-second timeout, and like SendHttpAsync it throws on a non-success
            // status before the body is parsed.
            HttpResponseMessage response = await SendHttpAsync(url, method, jsonBody, auth, _timeoutShort);         
            string body = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject(body, type);
        }


        /// <summary>
        /// Sends PUT and POST with jsonBody as UTF-8 application/json, and DELETE with no body. It
        /// throws on any non-success status. The response body is already buffered, so callers can
        /// read it after this client is disposed.
        /// </summary>
        async Task<HttpResponseMessage> SendHttpAsync(string url, HttpMethod method, 
                                                      string jsonBody, bool auth, TimeSpan timeout)
        {

            // jsonBody must not be null, because its Length is read here for the log.
            _logger.Warn(string.Format("http {0} start sending {1} bytes: {2} ", method.ToString(),
                jsonBody.Length, url));

            // Created up front so the variable has a value when none of the three method branches
            // runs.
            var response = new HttpResponseMessage();

            using (var handler = new HttpClientHandler { UseCookies = false })
            using (var client = new HttpClient(handler) { BaseAddress = new Uri(_urlBase), Timeout = timeout })
            {

                if (method == HttpMethod.Put)
                {
                    HttpContent cont = new StringContent(jsonBody, Encoding.UTF8, "application/json");
                    if (auth)
                    {
                         // Cookie is a request header, so it goes on the client's request headers,
                         // not the content's.
                         client.DefaultRequestHeaders.Add("Cookie", string.Format(".ASPXAUTH={0}", _aspxAuthTicket));
                    }
                    response = await client.PutAsync(url, cont);
                }
                else if (method == HttpMethod.Post)
                {
                    HttpContent cont = new StringContent(jsonBody, Encoding.UTF8, "application/json");
                    if (auth)
                    {
                         // Adding the cookie to DefaultRequestHeaders affects only this request,
                         // since the client is disposed once it completes.
                         client.DefaultRequestHeaders.Add("Cookie", string.Format(".ASPXAUTH={0}", _aspxAuthTicket));
                    }
                    response = await client.PostAsync(url, cont);
                }
                else if (method == HttpMethod.Delete)
                {
                    HttpRequestMessage msg = new HttpRequestMessage(HttpMethod.Delete, url);
                    if (auth)
                    {
                        msg.Headers.Add("Cookie", string.Format(".ASPXAUTH={0}", _aspxAuthTicket));
                    } 
                    response = await client.SendAsync(msg);
                }
                response.EnsureSuccessStatusCode();
                // ContentLength is null when the server sends no length, and string.Format writes
                // that as an empty value.
                _logger.Warn(string.Format("http {0} end. Received {1} bytes", method.ToString(),
                    response.Content.Headers.ContentLength));
            }

            return response;
        }

        /// <summary>
        /// Nothing to release, because each request disposes its own client and handler.
        /// </summary>
        public void Dispose()
        {}

    }
}
