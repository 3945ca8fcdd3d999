/*
 * Searches nearby places through the Google Places web service and turns the JSON replies into the
 * app's Search types. The constructor builds two lookups between app categories and place types.
 * SearchAsync builds its type filter from the forward lookup through GetCategoryList, and
 * GetCategory classifies a place with the reverse one. SearchAsync and GetDetailAsync format a
 * request URL from the templates and fetch it with IClientAsync into private classes shaped like
 * the JSON. They then copy the fields into SummaryResult or, through MapGoogleDetailResult,
 * DetailResult. Errors are logged, and an empty or partial result is returned instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using GalleRia.Service;
using Newtonsoft.Json;
using GalleRia.Core.Search;

namespace GalleRia.Core
{
    public class SearchMgr : ISearchMgr
    {
        ILog _logger;
        IClientAsync _client;
        Dictionary<Category, string> _galleriaCategories;  //map from galleria summary categories to google place types
        /// <summary>
        /// Reverse of _galleriaCategories: each single place type mapped to its category, filled by
        /// buildMap.
        /// </summary>
        Dictionary<string, Category> _google2galleriaMap;

        /// <summary>
        /// The places host; Global.Init replaces it when the searchURL setting is set.
        /// </summary>
        public static string Host = "https://maps.googleapis.com/";
        /// <summary>
        /// {0} and {1} take latitude and longitude, {2} the place types or keyword, and {3} the
        /// key.
        /// </summary>
        static string placesSearchCategoryUriTemplate { get { return Host + "maps/api/place/nearbysearch/json?location={0},{1}&rankby=distance&sensor=true&types={2}&key={3}"; } } //PRODUCTION
        static string placesSearchKeywordUriTemplate { get { return Host + "maps/api/place/nearbysearch/json?location={0},{1}&rankby=distance&sensor=true&keyword={2}&key={3}"; } } //PRODUCTION
        /// <summary>
        /// {0} is a place reference from a search result, {1} the key.
        /// </summary>
        static string placesDetailUriTemplate { get { return Host + "maps/api/place/details/json?reference={0}&sensor=true&key={1}"; } }  //PRODUCTION


        /// <summary>
        /// Sent as the key parameter of every request.
        /// </summary>
        private string _lic = ""; //PRODUCTION

        public SearchMgr(string lic, IClientAsync client) //PRODUCTION
        {
            _lic = lic; //PRODUCTION
            _client = client;
            _logger = client.GetLogger();
            buildMap();
        }

        /// <summary>
        /// Leaves _client and _logger unset, so only the category lookups can be used from this
        /// instance; the search methods need the other constructor.
        /// </summary>
        public SearchMgr()
        {
            buildMap();
        }

        /// <summary>
        /// Splits each comma list and trims the names, e.g. "campground, rv_park" maps both
        /// "campground" and "rv_park" to Camping. Dictionary.Add throws on a repeated name, so a
        /// place type may belong to only one category.
        /// </summary>
        void buildMap()
        {
            _galleriaCategories = new Dictionary<Category, string>
            {
                {Category.Food, "bakery, bar, cafe, convenience_store, food, grocery_or_supermarket, meal_takeaway, meal_delivery, restaurant"}, 
                {Category.Lodging, "lodging"},
                {Category.Camping, "campground, rv_park"}, 
                {Category.Attractions, "amusement_park, aquarium, bowling_alley, casino, park, stadium, zoo"}, 
                {Category.BikeShop, "bicycle_store"},
                {Category.TravelServices, "bus_station, car_rental, subway_station, taxi_stand, train_station"},
            };

            _google2galleriaMap = new Dictionary<string, Category>();

            foreach (var cat in _galleriaCategories)
            {
                string[] cats = cat.Value.Split(new char[] { ',' });
                for (int i = 0; i < cats.Length; i++)
                {
                    this._google2galleriaMap.Add(cats[i].Trim(), cat.Key);
                }
            }
        }


        public IClientAsync GetClient()
        {
            return _client;
        }



        /// <summary>
        /// Returns a Results whose Categories echo the query, with one SummaryResult per returned
        /// place that has a location.
        /// </summary>
        public async Task<Results> SearchAsync(Query q)
        {
            Results results = new Results { Categories = q.Categories};

            // A missing centre, or both coordinates within 0.00001 of zero, counts as no centre
            // and returns the empty result.
            if (q.Center == null || (Math.Abs(q.Center.Lat) < .00001 && Math.Abs(q.Center.Lng) < .00001))
            {
                _logger.Error("SearchMgr: must specify center lat/long in query");
                return results;
            }

            Uri placesUri = null;
            try
            {
                //https://developers.google.com/places/documentation/search#Types

                if (string.IsNullOrWhiteSpace(q.Words))
                {
                    //search by category (place type)
                    var cat = this.GetCategoryList(q);
                    // Category mode joins the place types with "|", e.g. Camping gives
                    // "campground|rv_park", while keyword mode escapes the words. InvariantCulture
                    // keeps a '.' decimal point in the coordinates whatever the device culture.
                    placesUri = new Uri(String.Format(CultureInfo.InvariantCulture, placesSearchCategoryUriTemplate, q.Center.Lat, q.Center.Lng, string.Join("|", cat), this._lic));
                }
                else
                {
                    //search by words
                    placesUri = new Uri(String.Format(CultureInfo.InvariantCulture, placesSearchKeywordUriTemplate, q.Center.Lat, q.Center.Lng, Uri.EscapeDataString(q.Words), this._lic));
                }

                // Waits at most 15 seconds; a reply with a null results list throws on the loop
                // below and ends in the catch.
                SummaryRootObject r = (SummaryRootObject)await _client.GetHttpAsync(placesUri.AbsoluteUri, "GET", typeof(SummaryRootObject), false, new TimeSpan(0, 0, 15));

                foreach (var m in r.results)
                {
                    // Places without geometry are skipped, since each result needs a position.
                    if (m.geometry != null && m.geometry.location != null)
                    {
                        // Missing strings become empty and missing types an empty list. A missing
                        // reference becomes a new GUID, so that place's ID differs on every
                        // search.
                        results.Places.Add(new SummaryResult
                        {
                            CanEdit = false,
                            OpenNow = m.opening_hours != null && m.opening_hours.open_now,
                            Categories = (m.types != null && m.types.Count > 0) ? m.types : new List<string>(),
                            Desc = m.vicinity ?? "",
                            POIType = VPOIType.SearchResult,
                            Title = m.name ?? "",
                            WaypointID = m.reference ?? Guid.NewGuid().ToString(),
                            LatLong = new LatLong(m.geometry.location.lat, m.geometry.location.lng),
                            ImageURL = m.icon,
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Places added before an exception stay in the returned results.
                _logger.Error(string.Format("SearchAsync error accessing Places: ({0}) {1}", ex.GetType(), ex.Message));
            }

            return results;
        }


        /// <summary>
        /// Fetches full details for a reference taken from a search result; a blank reference or
        /// any failure yields the empty DetailResult made first.
        /// </summary>
        public async Task<DetailResult> GetDetailAsync(string reference)
        {
            DetailResult result = new DetailResult();

            if (string.IsNullOrWhiteSpace(reference))
            {
                _logger.Error("GooglePlacesMgr: must specify reference in detail search");
                return result;
            }

            Uri PlacesUri = null;
            try
            {
                PlacesUri = new Uri(String.Format(placesDetailUriTemplate, reference, this._lic));

                DetailRootObject r = (DetailRootObject)await _client.GetHttpAsync(PlacesUri.AbsoluteUri, "GET", typeof(DetailRootObject), false, new TimeSpan(0, 0, 15));
                // result is assigned only after mapping succeeds, so a throw here keeps the empty
                // one.
                result = MapGoogleDetailResult(r.result);
            }
            catch (Exception ex)
            {
                _logger.Error(string.Format("SearchAsyc error accessing Places detail: ({0}) {1} {2}", ex.GetType(), PlacesUri.AbsoluteUri, ex.Message));
            }

            return result;
        }

        /// <summary>
        /// These private classes mirror the Places JSON; their lower-case property names match the
        /// JSON field names.
        /// </summary>
        private class Location
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        private class Geometry
        {
            public Location location { get; set; }
        }

        public class OpeningHours
        {
            public bool open_now { get; set; }
            public List<Period> periods { get; set; }
        }

        public class Period
        {
            public int day { get; set; }
            public string time { get; set; }
        }

        private class Photo
        {
            public int height { get; set; }
            public List<object> html_attributions { get; set; }
            public string photo_reference { get; set; }
            public int width { get; set; }
        }

        private class Result
        {
            public Geometry geometry { get; set; }
            public string icon { get; set; }
            public string id { get; set; }
            public string name { get; set; }
            public OpeningHours opening_hours { get; set; }
            public int price_level { get; set; }
            public string reference { get; set; }
            public List<string> types { get; set; }
            public string vicinity { get; set; }

            //for detail only
            public List<Photo> photos { get; set; }
            /// <summary>
            /// Nullable, so a place without a rating stays null rather than 0; price_level reads 0
            /// when absent.
            /// </summary>
            public double? rating { get; set; }
            public string formatted_address { get; set; }
            public string formatted_phone_number { get; set; }
            public string url { get; set; }
            public List<Review> reviews { get; set; }
            public string website { get; set; }
        }

        private class SummaryRootObject
        {
            public List<object> html_attributions { get; set; }
            public string next_page_token { get; set; }
            public List<Result> results { get; set; }
            public string status { get; set; }
        }

        private class DetailRootObject
        {
            public List<object> html_attributions { get; set; }
            public Result result { get; set; }
            public string status { get; set; }
        }

        private class Review
        {
            public string author_name { get; set; }
            public string author_url { get; set; }
            public int rating { get; set; }
            public string text { get; set; }
            public string time { get; set; }
        }


        /// <summary>
        /// Maps a place's type list to the category of the first type that has one, e.g.
        /// ["point_of_interest", "lodging", "food"] gives Lodging; null, empty or unmatched lists
        /// give Unknown.
        /// </summary>
        public Category GetCategory(List<string> gCat)
        {
            Category cat = Category.Unknown;

            if (gCat != null)
            {
                foreach (string c in gCat)
                {
                    // A lookup that fails sets cat to default(Category), which is Food, so it is
                    // put back to Unknown; the break keeps the first match.
                    if (_google2galleriaMap.TryGetValue(c, out cat))
                        break;
                    cat = Category.Unknown;
                }
            }

            return cat;
        }


        /// <summary>
        /// Copies a detail reply into DetailResult. Lists and opening hours start empty, so callers
        /// get non-null collections even when the reply omits them. A missing location becomes a
        /// default LatLong.
        /// </summary>
        static DetailResult MapGoogleDetailResult(Result g)
        {
            DetailResult r = new DetailResult
            {
                photos = new List<string>(),
                reviews = new List<Search.Review>(),
                types = new List<string>(),
                opening_hours = new Search.OpeningHours { periods = new List<Search.Period>() }
            };

            r.formatted_address = g.formatted_address;
            r.formatted_phone_number = g.formatted_phone_number;
            r.latlong = (g.geometry != null && g.geometry.location != null) ? new LatLong(g.geometry.location.lat, g.geometry.location.lng) : new LatLong();
            r.icon = g.icon;
            r.name = g.name;
            r.opening_hours.open_now = g.opening_hours != null && g.opening_hours.open_now;
            r.price_level = g.price_level;
            r.reference = g.reference;

            r.vicinity = g.vicinity;


            r.rating = g.rating;

            r.url = g.url;
            r.website = g.website;

            // A response without types keeps the empty list made above.
            r.types = g.types ?? r.types;
            if (g.photos != null)
            {
                foreach (Photo photo in g.photos)
                {
                    // Only each photo's reference string is kept.
                    r.photos.Add(photo.photo_reference);
                }
            }

            if (g.opening_hours != null && g.opening_hours.periods != null)
            {
                foreach (Period p in g.opening_hours.periods)
                {
                    // Periods and reviews are copied field by field into the public Search types.
                    r.opening_hours.periods.Add(new Search.Period() { day = p.day, time = p.time });
                }
            }

            if (g.reviews != null)
            {
                foreach (Review review in g.reviews)
                {
                    r.reviews.Add(new Search.Review
                    {
                        rating = review.rating,
                        author_name = review.author_name,
                        author_url = review.author_url,
                        text = review.text,
                        time = review.time
                    });
                }
            }

            return r;
        }


        /// <summary>
        /// Expands the query's categories into their place types in query order. A category without
        /// a mapping, such as Unknown, adds nothing, and a repeated category repeats its types.
        /// </summary>
        string[] GetCategoryList(Query q)
        {

            List<string> cat = new List<string>();

            foreach (Category c in q.Categories)
            {
                if (this._galleriaCategories.ContainsKey(c))
                {
                    string[] catTokens = this._galleriaCategories[c].Split(new char[] { ',' });

                    for (int i = 0; i < catTokens.Length; i++)
                    {
                        cat.Add(catTokens[i].Trim());
                    }
                }
            }

            return cat.ToArray();
        }

    }
}
