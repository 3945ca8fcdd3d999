/*
 * Data shapes for place search: a query by center, corner box, free words and categories, the
 * summary results it returns, and the detailed record for one place with its reviews and opening
 * hours.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel;

using GalleRia.DAL;
using GalleRia.Service;
using GalleRia.Core.Search;
using GalleRia.Core;

using Xamarin;
using Xamarin.Forms;

namespace GalleRia.Core.Search
{
    /// <summary>
    /// Values run from 0 to 8 in declaration order, with Unknown last.
    /// </summary>
    public enum Category {
        Food, Lodging,
        Camping, Attractions,
        BikeShop, Bikeshare,
        TravelServices, Town,
        Unknown
    }
}

namespace GalleRia.Core.Search
{
    public class Query
    {
        public LatLong Center;
        public LatLong NE;
        public LatLong SW;
        public string Words;
        public List<Category> Categories;

        /// <summary>
        /// Starts with no categories and empty words, so callers can add to both without a null
        /// check.
        /// </summary>
        public Query() 
        {
            this.Categories = new List<Category>();
            this.Words = "";
        }
    }

    public class Results
    {
        public List<Category> Categories;
        public List<SummaryResult> Places;

        public Results()
        {
            this.Places = new List<SummaryResult>();
            this.Categories = new List<Category>();
        }
    }

    /// <summary>
    /// Adds an open-now flag and free-text category names to the base point, unlike the Category
    /// enum used in Query.
    /// </summary>
    public class SummaryResult : VPOI
    {
        public bool OpenNow;
        public List<string> Categories;
    }

    public class DetailResult
    {
        /// <summary>
        /// Fields use lower-case underscored names, which Json.NET by default matches to JSON
        /// properties of the same spelling.
        /// </summary>
        public string formatted_address;
        public string formatted_phone_number;
        public LatLong latlong;
        public string icon;
        public string id;
        public string name;
        public OpeningHours opening_hours;
        public int price_level;
        public string reference;
        public List<string> types;
        public string vicinity ;
        public List<string> photos;
        /// <summary>
        /// Nullable, so a missing rating stays null instead of reading as 0, while price_level has
        /// no such distinction.
        /// </summary>
        public double? rating;
        public string url;

        public List<Review> reviews;
        public string website;
    }

    public class Review
    {
        public string author_name;
        public string  author_url;
        public int  rating;
        public string  text;
        public string  time;
    }

    public class OpeningHours
    {
        public bool open_now;
        public List<Period> periods;
    }

    public class Period
    {
        /// <summary>
        /// The day is an integer and the time is kept as unparsed text.
        /// </summary>
        public int day;
        public string time;
    }

}
