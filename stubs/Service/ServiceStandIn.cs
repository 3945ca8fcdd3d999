// Stand-in for the GalleRia web service and the other hosts the app names (place search, map tiles,
// web pages): one HttpListener on 127.0.0.1 over an in-memory store loaded from ServiceData.json.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GalleRia.Service;
using Newtonsoft.Json;

namespace Stubs
{
    /// <summary>
    /// Start with `var s = new ServiceStandIn(ServiceStandIn.FreePort()); s.Start();`, point the app at
    /// s.BaseUrl, and Stop it when done. Requests are answered one at a time, in arrival order.
    /// </summary>
    public class ServiceStandIn
    {
        const StringComparison CI = StringComparison.OrdinalIgnoreCase;
        readonly HttpListener _listener = new HttpListener();
        readonly Store _store;
        readonly byte[] _png = BlankPng();

        public string BaseUrl { get; private set; }

        public ServiceStandIn(int port, string dataFile = null)
        {
            BaseUrl = string.Format("http://127.0.0.1:{0}/", port);
            _listener.Prefixes.Add(BaseUrl);
            dataFile = dataFile ?? Path.Combine(Path.GetDirectoryName(typeof(ServiceStandIn).Assembly.Location), "ServiceData.json");
            _store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(dataFile));
            foreach (var t in _store.Tours)
                Prepare(t);
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(Loop);
        }

        public void Stop()
        {
            _listener.Close();
        }

        async Task Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                Reply r;
                try { r = Route(ctx.Request); }
                catch (Exception ex) when (ex is JsonException || ex is FormatException || ex is ArgumentNullException) { r = new Reply(400, new { Message = ex.Message }); }
                catch (Exception ex) { r = new Reply(500, new { Message = ex.Message }); }
                try
                {
                    var resp = ctx.Response;
                    resp.StatusCode = r.Code;
                    resp.ContentType = r.Type;
                    if (r.Location != null) resp.AddHeader("Location", r.Location);
                    if (r.Cookie != null) resp.AddHeader("Set-Cookie", r.Cookie);
                    resp.ContentLength64 = r.Body.Length;
                    resp.OutputStream.Write(r.Body, 0, r.Body.Length);
                    resp.Close();
                }
                catch (Exception) { }
            }
        }

        Reply Route(HttpListenerRequest req)
        {
            var s = Uri.UnescapeDataString(req.Url.AbsolutePath).Trim('/').Split('/');
            var q = req.QueryString;
            string baseUrl = "http://" + req.Url.Authority + "/";
            int z, x, y;
            switch (s[0].ToLowerInvariant())
            {
                case "images":
                    return s.Length == 2 && s[1] == "default_Map.png" ? new Reply(_png, "image/png") : new Reply(404);
                case "apps":
                    return Page(s);
                case "maps":   // maps/api/place/{nearbysearch|details}/json
                    // Only nearbysearch and details are answered, and no key parameter is ever
                    // checked; Google's Places service has further calls and turns away requests
                    // without a valid key.
                    return s.Length != 5 ? new Reply(404) : s[3] == "nearbysearch" ? Places(q) : s[3] == "details" ? PlaceDetails(q["reference"]) : new Reply(404);
                case "cycle":
                case "transport":   // {z}/{x}/{y}.png
                    // Every tile address in range gets the same blank white image here, where a
                    // real tile server draws that part of the map.
                    return s.Length == 4 && int.TryParse(s[1], out z) && int.TryParse(s[2], out x) && int.TryParse(Path.GetFileNameWithoutExtension(s[3]), out y)
                        && z >= 0 && z <= 20 && x >= 0 && y >= 0 && x < 1 << z && y < 1 << z ? new Reply(_png, "image/png") : new Reply(404);
                case "tiles":   // tiles/{tourID}/{zoom}.zip, as listed by api/v1/tiles/{tourID}
                    var zt = s.Length == 3 ? FindTour(int.Parse(s[1])) : null;
                    HashSet<(int, int)> set;
                    z = s.Length == 3 ? int.Parse(Path.GetFileNameWithoutExtension(s[2])) : 0;
                    return zt != null && TileSets(zt).TryGetValue(z, out set) ? new Reply(Zip(z, set), "application/zip") : new Reply(404);
                case "api":
                    return s.Length > 2 ? Api(req, s, q, baseUrl) : new Reply(404);
            }
            return new Reply(404);
        }

        Reply Api(HttpListenerRequest req, string[] s, NameValueCollection q, string baseUrl)
        {
            int id;
            bool hasId = s.Length > 3 && int.TryParse(s[3], out id);
            id = hasId ? int.Parse(s[3]) : 0;
            string call = req.HttpMethod + " " + s[2].ToLowerInvariant() + (s.Length > 3 && !hasId ? "/" + s[3].ToLowerInvariant() : "");
            var user = User(req);

            // calls open to anyone
            switch (call)
            {
                case "PUT login":
                    var a = Body<AuthRequest>(req);
                    var lu = FindUser(a.Email);
                    if (lu == null || lu.Password != a.Password || a.TokenProvider != AuthProvider.GalleRia)
                        return new Reply(401);
                    string ticket = Guid.NewGuid().ToString("N");
                    _store.Tickets[ticket] = lu.UserID;
                    return new Reply(200) { Cookie = ".ASPXAUTH=" + ticket + "; path=/; HttpOnly" };
                case "PUT auth":
                    var ar = Body<AuthRequest>(req);
                    if (ar.Action != AuthAction.AnonRequestPasswordReset)
                        return new Reply(400);
                    var ru = FindUser(ar.Email);
                    if (ru == null)
                        return new Reply(404);
                    _store.ResetCodes[Guid.NewGuid().ToString("N")] = ru.UserID;
                    return new Reply(200);
                case "POST profile":
                    var rr = Body<RegisterRequest>(req);
                    if (string.IsNullOrWhiteSpace(rr.Email) || (rr.Password ?? "").Length < 6)
                        return new Reply(400, new { Message = "An email and a password of at least 6 characters are required." });
                    if (FindUser(rr.Email) != null)
                        return new Reply(400, new { Message = string.Format("Email {0} is already taken.", rr.Email) });
                    var nu = new vwProfileFull { UserID = _store.Users.Max(u => u.UserID) + 1, Email = rr.Email, Name = rr.Name, Password = rr.Password, ProfileType = rr.ProfileType, DateAdded = DateTime.UtcNow };
                    _store.Users.Add(nu);
                    return new Reply(201) { Location = baseUrl + "api/v1/Profile/" + nu.UserID };
                case "POST about":
                    var ab = Body<vmAbout>(req);
                    if (string.IsNullOrWhiteSpace(ab.Feedback))
                        return new Reply(400);
                    ab.Sent = true;
                    _store.Feedback.Add(ab);
                    return new Reply(200);
                case "GET tour" when q["tag"] != null:
                    return new Reply(200, _store.Tours.Where(t => t.Visibility == TourAccessType.Public && t.Tags != null).SelectMany(t => t.Tags)
                        .Where(g => string.Equals(g.Name, q["tag"], CI)).GroupBy(g => g.Value)
                        .Select(g => new TagCount { Value = new TagValue { Name = q["tag"], Value = g.Key }, Count = g.Count() }).ToList());
                case "GET poi":
                    POIType pt = (POIType)Enum.Parse(typeof(POIType), q["POIType"], true);
                    return new Reply(200, _store.POIs.Where(p => p.Typ == pt && (q["NELat"] == null ||
                        p.Loc.Lat <= double.Parse(q["NELat"], CultureInfo.InvariantCulture) && p.Loc.Lat >= double.Parse(q["SWLat"], CultureInfo.InvariantCulture)
                        && p.Loc.Lng <= double.Parse(q["NELng"], CultureInfo.InvariantCulture) && p.Loc.Lng >= double.Parse(q["SWLng"], CultureInfo.InvariantCulture))).ToList());
                case "GET bikeshare":
                    return new Reply(200, _store.BikeShares);
                case "GET bikeshare/city":
                    return new Reply(200, _store.POIs.Where(p => p.Typ == POIType.Bikeshare && p.Tags != null && p.Tags.Exists(g => g.n == "city" && string.Equals(g.v, s[4], CI))).ToList());
                case "GET admin/settings":
                    string val;
                    return s.Length > 4 && _store.Settings.TryGetValue(s[4], out val) ? new Reply(200, val) : new Reply(404);
            }

            // every call below is one the client sends with its ticket, and needs a signed-in user
            if (user == null)
                return new Reply(401);
            switch (call)
            {
                case "GET tour":
                    if (q["ParentTourID"] != null)
                        return new Reply(200, _store.Tours.Where(t => t.Parent_TourID == int.Parse(q["ParentTourID"]) && CanSee(t, user, t.Visibility))
                            .Select(t => new LinkedTrip { TourID = t.TourID, Name = t.Name, StartDate = t.StartDate, Visibility = t.Visibility }).ToList());
                    return new Reply(200, GetTour(int.Parse(q["id"]), bool.Parse(q["IncludeRoute"] ?? "false"), q["updatedSince"], user));
                case "POST tour/search":
                    return new Reply(200, Search(Body<TourQuery>(req), user));
                case "GET tiles":
                    var tt = FindTour(id);
                    if (tt == null || !CanSee(tt, user, tt.RouteVisibility))
                        return new Reply(404);
                    return new Reply(200, TileSets(tt).Select(p => new TourTileZip { Url = string.Format("{0}tiles/{1}/{2}.zip", baseUrl, id, p.Key), Length = Zip(p.Key, p.Value).Length, Updated = tt.Updated_on }).ToList());
                case "GET weather":
                    var wt = FindTour(id);
                    if (wt == null)
                        return new Reply(404);
                    var near = (wt.Route == null ? new List<Track>() : wt.Route.Tracks).SelectMany(k => k.Trackpoints).Select(p => p.LatLong)
                        .DefaultIfEmpty(new LatLong(wt.Mapcenter_Lat, wt.Mapcenter_Long)).ToList();
                    return new Reply(200, new CurrentWeather { updatedOn = DateTime.UtcNow, weather = _store.Weather.Where(w => near.Any(p => Meters(p, w.location) < 100000)).ToList() });
                case "GET hazards":
                    return new Reply(200, new Hazards { HazardProviderData = _store.Hazards, UpdatedOn = _store.Hazards.Max(h => h.UpdatedOn) });
                case "GET profile":
                    if (q["partial"] != null)
                        return new Reply(200, _store.Users.Where(u => Has(u.Name, q["partial"]) && (u.Privacy == ProfilePrivacyType.Public || u == user || IsFriend(user.UserID, u.UserID)))
                            .Select(u => ProfileWithTour(u)).ToList());
                    var p = hasId ? FindUser(id) : FindUser(q["email"]);
                    if (p == null)
                        return new Reply(404);
                    p = Clone(p);
                    p.Password = null;
                    return new Reply(200, p);
                case "PUT profile":
                    var np = Body<vwProfileFull>(req);
                    if (np.UserID != user.UserID)
                        return new Reply(403);
                    np.Email = user.Email;
                    np.Password = user.Password;
                    _store.Users[_store.Users.IndexOf(user)] = np;
                    return new Reply(200);
                case "GET friend":
                    return new Reply(200, _store.Friends.Where(f => f.Me_UserID == user.UserID).Select(f =>
                    {
                        var you = FindUser(f.You_UserID);
                        f.You_Name = you.Name;
                        f.You_City = you.City;
                        f.You_State = you.State;
                        return f;
                    }).ToList());
                case "POST friend":
                    return Invite(user, Body<FriendRequest>(req));
                case "PUT friend":
                    var fr = Body<FriendRequest>(req);
                    if (fr.Action == FriendAction.Invite)
                        return Invite(user, fr);
                    var mine = _store.Friends.Find(f => f.Me_UserID == user.UserID && f.You_UserID == fr.You_UserID);
                    if (mine == null)
                        return new Reply(404);
                    _store.Friends.RemoveAll(f => f.Me_UserID == fr.You_UserID && f.You_UserID == user.UserID);
                    if (fr.Action == FriendAction.Decline)
                        _store.Friends.Remove(mine);
                    mine.Accepted = fr.Action == FriendAction.Accept;
                    mine.Blocked = fr.Action == FriendAction.Block;
                    if (mine.Accepted)
                        _store.Friends.Add(new Friend { Me_UserID = fr.You_UserID, You_UserID = user.UserID, Accepted = true });
                    return new Reply(200);
                case "POST tour/posttour":
                    var nt = Body<Tour>(req);
                    return string.IsNullOrWhiteSpace(nt.Name) ? new Reply(400) : AddTour(nt, user, baseUrl);
                case "POST tour/copy":
                    var src = FindTour(int.Parse(q["ID"]));
                    if (src == null || !CanSee(src, user, src.Visibility))
                        return new Reply(404);
                    // the body describes the new trip; the route comes from the source
                    var copy = Body<Tour>(req);
                    copy.Name = string.IsNullOrWhiteSpace(copy.Name) ? src.Name : copy.Name;
                    copy.Route = Clone(src.Route);
                    copy.Parent_TourID = src.TourID;
                    return AddTour(copy, user, baseUrl);
                case "PUT tour":
                    if (q["Action"] != null)
                        return Favorite(user, int.Parse(q["ID"]), q["Action"]);
                    var ut = Body<Tour>(req);
                    var old = FindTour(ut.TourID);
                    if (old == null)
                        return new Reply(404);
                    if (old.Owner_UserID != user.UserID)
                        return new Reply(403);
                    // blogs have their own calls, and a summary update leaves the route as it was
                    ut.Owner_UserID = old.Owner_UserID;
                    ut.Parent_TourID = old.Parent_TourID;
                    ut.Blogs = old.Blogs;
                    ut.Route = ut.Route ?? old.Route;
                    if (ut.Updated_on <= old.Updated_on)
                        ut.Updated_on = DateTime.UtcNow;
                    Prepare(ut);
                    _store.Tours[_store.Tours.IndexOf(old)] = ut;
                    return new Reply(200);
                case "DELETE tour":
                    var dt = FindTour(id);
                    if (dt == null)
                        return new Reply(404);
                    if (dt.Owner_UserID != user.UserID)
                        return new Reply(403);
                    _store.Tours.Remove(dt);
                    foreach (var favs in _store.Favorites.Values)
                        favs.Remove(id);
                    return new Reply(200);
                case "POST map":
                    var sh = Body<ShareTourRequest>(req);
                    var st = FindTour(sh.TourID);
                    if (st == null || !CanSee(st, user, st.Visibility))
                        return new Reply(404);
                    if (string.IsNullOrWhiteSpace(sh.to))
                        return new Reply(400);
                    _store.Shares.Add(sh);
                    return new Reply(200);
                case "POST blog":
                case "PUT blog":
                    var b = Body<Blog>(req);
                    var bt = FindTour(b.tourid);
                    if (bt == null)
                        return new Reply(404);
                    if (!CanSee(bt, user, bt.Posting))
                        return new Reply(403);
                    int bi = bt.Blogs.FindIndex(e => e.key == b.key);
                    if (req.HttpMethod == "PUT" && bi < 0)
                        return new Reply(404);
                    if (req.HttpMethod == "PUT" && bt.Blogs[bi].postedby != user.UserID)
                        return new Reply(403);
                    b.postedby = user.UserID;
                    b.postedbyname = user.Name;
                    if (req.HttpMethod == "PUT")
                        bt.Blogs[bi] = b;
                    else
                    {
                        b.key = Guid.NewGuid().ToString("N");
                        b.postedon = b.postedon == default(DateTime) ? DateTime.UtcNow : b.postedon;
                        bt.Blogs.Insert(0, b);
                    }
                    bt.HasPosts = true;
                    bt.Updated_on = DateTime.UtcNow;
                    return new Reply(req.HttpMethod == "PUT" ? 200 : 201);
                case "DELETE blog":
                    var dbt = FindTour(int.Parse(q["ID"]));
                    var db = dbt == null ? null : dbt.Blogs.Find(e => e.key == q["key"]);
                    if (db == null)
                        return new Reply(404);
                    if (db.postedby != user.UserID && dbt.Owner_UserID != user.UserID)
                        return new Reply(403);
                    dbt.Blogs.Remove(db);
                    dbt.HasPosts = dbt.Blogs.Count > 0;
                    dbt.Updated_on = DateTime.UtcNow;
                    return new Reply(200);
                case "PUT position":
                    var pr = Body<PositionRequest>(req);
                    if (id != user.UserID)
                        return new Reply(403);
                    var me = pr.MyPosition;
                    me.UserID = user.UserID;
                    me.updated_on = DateTime.UtcNow;
                    _store.Positions.RemoveAll(e => e.UserID == user.UserID);
                    _store.Positions.Add(me);
                    // names and markers joined from the riders' profiles; the rider's own position comes back with UserID 0
                    var seen = _store.Positions.Where(e => pr.ReturnPositions == PositionRequestType.Tour ? e.TourID == me.TourID : e == me || IsFriend(user.UserID, e.UserID))
                        .Select(e => new Position { UserID = e == me ? 0 : e.UserID, TourID = e.TourID, Lat = e.Lat, Long = e.Long, updated_on = e.updated_on,
                                                    Name = FindUser(e.UserID).Name, MarkerRef = FindUser(e.UserID).MarkerName }).ToList();
                    return new Reply(200, new PositionResponse { updated_on = DateTime.UtcNow, FriendPositions = seen,
                        MinPostingInterval = int.Parse(_store.Settings["MinPostingInterval"]), StopPolling = user.LiveTracking == false });
                case "DELETE position":
                    if (id != user.UserID)
                        return new Reply(403);
                    _store.Positions.RemoveAll(e => e.UserID == id);
                    return new Reply(200);
                case "POST order":
                    var o = Body<Order>(req);
                    o.OrderID = _store.Orders.Count + 1;
                    o.UserID = user.UserID;
                    o.OrderDate = o.OrderStatusDate = DateTime.UtcNow;
                    o.OrderStatus = OrderStatusCode.Entered;
                    _store.Orders.Add(o);
                    return new Reply(201) { Location = baseUrl + "api/v1/Order/" + o.OrderID };
            }
            return new Reply(404);
        }

        vwProfileFull User(HttpListenerRequest req)
        {
            int id;
            foreach (var c in (req.Headers["Cookie"] ?? "").Split(';'))
            {
                var kv = c.Trim().Split(new[] { '=' }, 2);
                if (kv[0] == ".ASPXAUTH" && kv.Length == 2 && _store.Tickets.TryGetValue(kv[1], out id))
                    return FindUser(id);
            }
            return null;
        }

        vwProfileFull FindUser(string email)
        {
            return _store.Users.Find(u => string.Equals(u.Email, email, CI));
        }

        vwProfileFull FindUser(int id)
        {
            return _store.Users.Find(u => u.UserID == id);
        }

        Tour FindTour(int id)
        {
            return _store.Tours.Find(t => t.TourID == id);
        }

        bool IsFriend(int me, int you)
        {
            return _store.Friends.Exists(f => f.Me_UserID == me && f.You_UserID == you && f.Accepted && !f.Blocked);
        }

        /// <summary>
        /// Public, or the owner or one of the tour's access users.
        /// </summary>
        static bool CanSee(Tour t, vwProfileFull u, TourAccessType access)
        {
            return access == TourAccessType.Public || u != null && (t.Owner_UserID == u.UserID || t.TourAccessUsers != null && t.TourAccessUsers.Exists(a => a.ID == u.UserID));
        }

        List<int> Favorites(int userID)
        {
            List<int> l;
            if (!_store.Favorites.TryGetValue(userID, out l))
                _store.Favorites[userID] = l = new List<int>();
            return l;
        }

        Reply Favorite(vwProfileFull u, int tourID, string action)
        {
            var t = FindTour(tourID);
            if (t == null || !CanSee(t, u, t.Visibility))
                return new Reply(404);
            var favs = Favorites(u.UserID);
            if (action == "add" && !favs.Contains(tourID))
                favs.Add(tourID);
            else if (action == "remove")
                favs.Remove(tourID);
            else if (action != "add")
                return new Reply(400);
            return new Reply(200);
        }

        /// <summary>
        /// The invitee gets a pending entry for the inviter, which they accept, decline or block.
        /// </summary>
        Reply Invite(vwProfileFull user, FriendRequest fr)
        {
            var you = fr.You_email != null ? FindUser(fr.You_email) : FindUser(fr.You_UserID);
            if (you == null)
                return new Reply(404);
            if (you == user || _store.Friends.Exists(f => f.Me_UserID == you.UserID && f.You_UserID == user.UserID))
                return new Reply(400);
            _store.Friends.Add(new Friend { Me_UserID = you.UserID, You_UserID = user.UserID });
            return new Reply(200);
        }

        ProfileWithTour ProfileWithTour(vwProfileFull u)
        {
            var pos = _store.Positions.Find(e => e.UserID == u.UserID);
            var t = pos == null ? null : FindTour(pos.TourID);
            return new ProfileWithTour { Name = u.Name, UserID = u.UserID, CurrentTourID = t == null ? 0 : t.TourID, CurrentTour = t == null ? null : t.Name,
                Lat = pos == null ? 0 : pos.Lat, Lng = pos == null ? 0 : pos.Long, updated_on = pos == null ? (DateTime?)null : pos.updated_on };
        }

        /// <summary>
        /// useCached when the tour has not changed since the given time (whole seconds, as the client
        /// sends it); a tour that is gone or hidden comes back as no tour.
        /// </summary>
        TourResult GetTour(int id, bool includeRoute, string since, vwProfileFull user)
        {
            var t = FindTour(id);
            if (t == null || !CanSee(t, user, t.Visibility))
                return new TourResult();
            DateTime d;
            if (since != null && DateTime.TryParse(since, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out d)
                && t.Updated_on.AddTicks(-(t.Updated_on.Ticks % TimeSpan.TicksPerSecond)) <= d)
                return new TourResult { useCached = true };
            var c = Clone(t);
            if (!includeRoute || !CanSee(t, user, t.RouteVisibility))
                c.Route = null;
            return new TourResult { tour = c };
        }

        /// <summary>
        /// Summaries of the tours that pass every filter given, nearest first when a point is given,
        /// one page of PageSize (all when 0) from PageNum 0.
        /// </summary>
        TourResults Search(TourQuery q, vwProfileFull u)
        {
            var groups = new[] { q.IncludeGroupTypePersonal, q.IncludeGroupTypeLocal, q.IncludeGroupTypeTour, q.IncludeGroupTypeEvent };
            bool near = q.Near_Lat != 0 || q.Near_Lng != 0;
            var found = _store.Tours.Where(t => CanSee(t, u, t.Visibility)
                    && (!groups.Contains(true) || (int)t.GroupType < groups.Length && groups[(int)t.GroupType])
                    && (string.IsNullOrEmpty(q.Tags) || t.Tags != null && q.Tags.Split(',').Any(p => t.Tags.Exists(g => Like(g.Name, p.Trim()))))
                    && Has(t.Name, q.Name) && Has(t.Name + " " + t.Descr, q.Keyword) && Has(t.City, q.Near_City)
                    && (!q.MyToursOnly || t.Owner_UserID == u.UserID)
                    && (q.Owner_UserID == 0 || t.Owner_UserID == q.Owner_UserID)
                    && (!q.MyFavoritesOnly || Favorites(u.UserID).Contains(t.TourID)))
                .Select(t =>
                {
                    var c = Clone(t);
                    c.Route = null;
                    c.Blogs = null;
                    if (q.TourDetail == TourDetail.Minimal)
                        c.Descr = null;
                    if (near)
                        c.Distance = Meters(q.Near_Lat, q.Near_Lng, t.Mapcenter_Lat, t.Mapcenter_Long) / 1609.344;
                    return c;
                })
                .OrderBy(t => near ? t.Distance : t.TourID).ToList();
            int size = q.PageSize > 0 ? q.PageSize : Math.Max(1, found.Count);
            return new TourResults { PageSize = q.PageSize, PageNum = q.PageNum, TotalCount = found.Count,
                results = found.Skip((int)Math.Min(int.MaxValue, (long)q.PageNum * size)).Take(size).ToList() };
        }

        Reply AddTour(Tour t, vwProfileFull u, string baseUrl)
        {
            t.TourID = _store.Tours.Max(e => e.TourID) + 1;
            t.Owner_UserID = u.UserID;
            t.Blogs = new List<Blog>();
            t.Updated_on = DateTime.UtcNow;
            Prepare(t);
            _store.Tours.Add(t);
            return new Reply(201) { Location = baseUrl + "api/v1/Tour/" + t.TourID };
        }

        /// <summary>
        /// Fills what the service works out itself: owner name, posts and route flags, bounds, map
        /// centre, start, and each waypoint's nearest trackpoint.
        /// </summary>
        void Prepare(Tour t)
        {
            var owner = FindUser(t.Owner_UserID);
            t.Owner_Name = owner == null ? null : owner.Name;
            t.Blogs = t.Blogs ?? new List<Blog>();
            t.HasPosts = t.Blogs.Count > 0;
            var pts = (t.Route == null ? new List<Track>() : t.Route.Tracks).SelectMany(k => k.Trackpoints).ToList();
            t.HasRoute = pts.Count > 0;
            if (!t.HasRoute)
                return;
            foreach (var k in t.Route.Tracks)
                k.Bounds = Bounds(k.Trackpoints);
            t.Route.Bounds = Bounds(pts);
            t.Mapcenter_Lat = (t.Route.Bounds.NorthEast.Lat + t.Route.Bounds.SouthWest.Lat) / 2;
            t.Mapcenter_Long = (t.Route.Bounds.NorthEast.Lng + t.Route.Bounds.SouthWest.Lng) / 2;
            t.Startposition_Lat = pts[0].LatLong.Lat;
            t.Startposition_Long = pts[0].LatLong.Lng;
            foreach (var w in t.Route.Waypoints)
            {
                w.Nearby = new Nearby { Dst = int.MaxValue };
                for (int k = 0; k < t.Route.Tracks.Count; k++)
                    for (int i = 0; i < t.Route.Tracks[k].Trackpoints.Count; i++)
                    {
                        var p = t.Route.Tracks[k].Trackpoints[i].LatLong;
                        if (Meters(w.LatLong, p) < w.Nearby.Dst)
                            w.Nearby = new Nearby { Trk = k, Pt = i, Dst = (int)Meters(w.LatLong, p), Intersects = p };
                    }
            }
        }

        static MapBounds Bounds(List<Trackpoint> p)
        {
            return new MapBounds(new LatLong(p.Max(e => e.LatLong.Lat), p.Max(e => e.LatLong.Lng)), new LatLong(p.Min(e => e.LatLong.Lat), p.Min(e => e.LatLong.Lng)));
        }

        /// <summary>
        /// The tiles along the tour's tracks (a point every 250 m) for each offline zoom level, 10 to 15.
        /// </summary>
        static SortedDictionary<int, HashSet<(int, int)>> TileSets(Tour t)
        {
            var sets = new SortedDictionary<int, HashSet<(int, int)>>();
            foreach (var trk in t.Route == null ? new List<Track>() : t.Route.Tracks)
                for (int i = 0; i < trk.Trackpoints.Count; i++)
                {
                    var a = trk.Trackpoints[i].LatLong;
                    var b = trk.Trackpoints[Math.Min(i + 1, trk.Trackpoints.Count - 1)].LatLong;
                    int n = Math.Max(1, (int)(Meters(a, b) / 250));
                    for (int k = 0; k < n; k++)
                        for (int z = 10; z <= 15; z++)
                        {
                            double lat = (a.Lat + (b.Lat - a.Lat) * k / n) * Math.PI / 180, scale = Math.Pow(2, z);
                            if (!sets.ContainsKey(z))
                                sets[z] = new HashSet<(int, int)>();
                            sets[z].Add(((int)Math.Floor((a.Lng + (b.Lng - a.Lng) * k / n + 180) / 360 * scale),
                                         (int)Math.Floor((1 - Math.Log(Math.Tan(lat) + 1 / Math.Cos(lat)) / Math.PI) / 2 * scale)));
                        }
                }
            return sets;
        }

        /// <summary>
        /// Tiles named zoom_x_y.png, stored as they are since PNGs are compressed already.
        /// </summary>
        byte[] Zip(int zoom, HashSet<(int, int)> tiles)
        {
            var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                foreach (var (x, y) in tiles.OrderBy(e => e))
                    using (var e = zip.CreateEntry(string.Format("{0}_{1}_{2}.png", zoom, x, y), CompressionLevel.NoCompression).Open())
                        e.Write(_png, 0, _png.Length);
            return ms.ToArray();
        }

        /// <summary>
        /// Places of the wanted types (or matching the keyword), nearest first, 20 at most.
        /// </summary>
        Reply Places(NameValueCollection q)
        {
            var loc = (q["location"] ?? "").Split(',');
            if (loc.Length != 2)
                return new Reply(200, new { html_attributions = new object[0], results = new object[0], status = "INVALID_REQUEST" });
            double lat = double.Parse(loc[0], CultureInfo.InvariantCulture), lng = double.Parse(loc[1], CultureInfo.InvariantCulture);
            var types = (q["types"] ?? "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            // No radius or rankby is read, so every stored place of the wanted types counts
            // however far away it is, and the 20 nearest come back with no next_page_token; Google
            // keeps to the radius asked for and pages further results behind a token.
            var found = _store.Places.Where(p => q["keyword"] != null ? Has(p.Name + " " + string.Join(" ", p.Types) + " " + p.Vicinity, q["keyword"]) : types.Length == 0 || p.Types.Intersect(types).Any())
                .OrderBy(p => Meters(lat, lng, p.Lat, p.Lng)).Take(20).Select(p => PlaceJson(p)).ToList();
            return new Reply(200, new { html_attributions = new object[0], results = found, status = found.Count > 0 ? "OK" : "ZERO_RESULTS" });
        }

        Reply PlaceDetails(string reference)
        {
            // Only the reference parameter is matched here; Google's details call also takes a
            // place_id.
            var p = _store.Places.Find(e => e.Reference == reference);
            return p == null ? new Reply(200, new { html_attributions = new object[0], status = "NOT_FOUND" })
                             : new Reply(200, new { html_attributions = new object[0], result = PlaceJson(p), status = "OK" });
        }

        /// <summary>
        /// Hours "0700-2100" hold every day; a place without hours is always open.
        /// </summary>
        static object PlaceJson(Place p)
        {
            var hours = p.Hours == null ? null : p.Hours.Split('-');
            // open_now is judged by this machine's clock, while Google judges it by the time where
            // the place is.
            string now = DateTime.Now.ToString("HHmm");
            // Each period here is a day number with the raw hours string, whereas Google's periods
            // hold open and close objects, each with its own day and HHMM time.
            return new
            {
                geometry = new { location = new { lat = p.Lat, lng = p.Lng } },
                id = p.Reference, reference = p.Reference, name = p.Name, types = p.Types, vicinity = p.Vicinity,
                opening_hours = new
                {
                    open_now = hours == null || string.CompareOrdinal(now, hours[0]) >= 0 && string.CompareOrdinal(now, hours[1]) < 0,
                    periods = hours == null ? null : Enumerable.Range(0, 7).Select(d => new { day = d, time = p.Hours })
                },
                rating = p.Rating, formatted_address = p.Address, formatted_phone_number = p.Phone, website = p.Website
            };
        }

        /// <summary>
        /// apps/{name}.html: the page's text and the app's public tours with their update dates.
        /// </summary>
        Reply Page(string[] s)
        {
            string text;
            if (s.Length != 2 || !s[1].EndsWith(".html") || !_store.Pages.TryGetValue(s[1].Substring(0, s[1].Length - 5), out text))
                return new Reply(404);
            var items = _store.Tours.Where(t => t.Visibility == TourAccessType.Public && t.Tags != null && t.Tags.Exists(g => g.Name == _store.Settings["AppTag"]))
                .Select(t => string.Format("<li>{0}, updated {1:yyyy-MM-dd}</li>", WebUtility.HtmlEncode(t.Name), t.Updated_on));
            return new Reply(Encoding.UTF8.GetBytes(string.Format("<html><body><p>{0}</p><ul>{1}</ul></body></html>", WebUtility.HtmlEncode(text), string.Concat(items))), "text/html; charset=utf-8");
        }

        static bool Has(string s, string part)
        {
            return string.IsNullOrEmpty(part) || s != null && s.IndexOf(part, CI) >= 0;
        }

        /// <summary>
        /// A tag pattern where '?' stands for any one character, e.g. "lorrolio????".
        /// </summary>
        static bool Like(string s, string pattern)
        {
            return Regex.IsMatch(s ?? "", "^" + Regex.Escape(pattern).Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
        }

        static double Meters(LatLong a, LatLong b)
        {
            return Meters(a.Lat, a.Lng, b.Lat, b.Lng);
        }

        static double Meters(double lat1, double lng1, double lat2, double lng2)
        {
            double r = Math.PI / 180, dLat = (lat2 - lat1) * r, dLng = (lng2 - lng1) * r;
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 12742000 * Math.Asin(Math.Sqrt(h));
        }

        static T Body<T>(HttpListenerRequest req)
        {
            using (var r = new StreamReader(req.InputStream, Encoding.UTF8))
                return JsonConvert.DeserializeObject<T>(r.ReadToEnd()) ?? throw new JsonSerializationException("no body");
        }

        static T Clone<T>(T o)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(o));
        }

        /// <summary>
        /// A white 256x256 tile: 1-bit grey, its image data stored uncompressed like a detailed tile's
        /// would be close to.
        /// </summary>
        static byte[] BlankPng()
        {
            var raw = new byte[256 * 33];
            for (int i = 0; i < raw.Length; i++)
                raw[i] = (byte)(i % 33 == 0 ? 0 : 0xFF);
            var idat = new MemoryStream();
            using (var zs = new ZLibStream(idat, CompressionLevel.NoCompression, true))
                zs.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            Chunk(png, "IHDR", new byte[] { 0, 0, 1, 0, 0, 0, 1, 0, 1, 0, 0, 0, 0 });
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var n = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(n, data.Length);
            s.Write(n, 0, 4);
            s.Write(typed, 0, typed.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BinaryPrimitives.WriteUInt32BigEndian(n, ~crc);
            s.Write(n, 0, 4);
        }

        class Reply
        {
            public int Code;
            public byte[] Body = new byte[0];
            public string Type = "application/json; charset=utf-8";
            public string Location;
            public string Cookie;

            public Reply(int code, object json = null)
            {
                Code = code;
                if (json != null)
                    Body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(json));
            }

            public Reply(byte[] bytes, string type)
            {
                Code = 200;
                Body = bytes;
                Type = type;
            }
        }

        /// <summary>
        /// The data file's contents, plus what the service gathers while it runs.
        /// </summary>
        class Store
        {
            public List<vwProfileFull> Users;
            public List<Friend> Friends;
            public Dictionary<int, List<int>> Favorites;
            public List<Tour> Tours;
            public List<Position> Positions;
            public List<Place> Places;
            public List<POI> POIs;
            public List<BikeShare> BikeShares;
            public List<Weather> Weather;
            public List<HazardProviderData> Hazards;
            public Dictionary<string, string> Settings;
            public Dictionary<string, string> Pages;
            public Dictionary<string, int> Tickets = new Dictionary<string, int>();
            public Dictionary<string, int> ResetCodes = new Dictionary<string, int>();
            public List<vmAbout> Feedback = new List<vmAbout>();
            public List<Order> Orders = new List<Order>();
            public List<ShareTourRequest> Shares = new List<ShareTourRequest>();
        }

        class Place
        {
            public string Reference, Name, Vicinity, Address, Phone, Website, Hours;
            public List<string> Types;
            public double Lat, Lng;
            public double? Rating;
        }
    }
}
