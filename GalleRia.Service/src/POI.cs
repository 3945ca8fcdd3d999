/*
 * Data shapes exchanged with the service: weather station readings and their timestamped
 * collection, map points of interest with tags, tour-sharing requests, the subscription catalog,
 * orders with card payment fields, and selectable map markers. They hold no behavior; IClient
 * methods such as GetPOIs, ShareTour, GetSubscriptionCatalog, CreateOrder and GetMarkers send or
 * return them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalleRia.Service
{
    /// <summary>
    /// One station's reading, held in public fields rather than properties, with its location as a
    /// LatLong.
    /// </summary>
    public class Weather
    {
        public int stationID;
        public string stationName;
        public LatLong location;
        public DateTime sunrise;
        public DateTime sunset;
        public double temp;
        public double windspeed;
        public double winddeg;
        public double windgust;
        public string title;
        public string desc;
        public string icon;
    }

    /// <summary>
    /// Batch of station readings together with the time the batch was refreshed.
    /// </summary>
    public class CurrentWeather
    {
        public DateTime updatedOn;
        public List<Weather> weather;
    }

    /// <summary>
    /// Point of interest returned by GetPOIs or GetBikeshares(city); Loc is a single point, Area is
    /// a Trackpoint list, and Typ selects the POIType category.
    /// </summary>
    public class POI
    {
        public LatLong Loc { get; set; }
        public List<Trackpoint> Area { get; set; }
        public string Ref { get; set; }
        public string Nam { get; set; }
        public string Mar { get; set; }
        public POIType Typ { get; set; }
        public string Det { get; set; }
        public List<POITag> Tags { get; set; }
    }

    /// <summary>
    /// Pair of string values attached to a POI through its Tags list.
    /// </summary>
    public class POITag
    {
        public string n { get; set; }
        public string v { get; set; }
    }

    /// <summary>
    /// Argument of IClient.ShareTour; method chooses the AuthProvider to share through, and pic
    /// carries image bytes.
    /// </summary>
    public class ShareTourRequest
    {
        public AuthProvider method { get; set; }
        public int TourID { get; set; }
        public string to { get; set; }
        public string message { get; set; }
        public bool useLatestBlogPost { get; set; }
        public byte[] pic { get; set; }
    }

    /// <summary>
    /// Catalog entry from GetSubscriptionCatalog; the nullable MaxFriends and MaxRoutesOwned can
    /// hold no value at all, which is distinct from zero.
    /// </summary>
    public class SubscriptionType
    {
        // key (nonsensitive byte)

        // from apps
        public byte SubscriptionTypeKey { get; set; }
        public SubscriptionTypeID SubscriptionTypeID { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
        public string PriceDescription { get; set; }
        public int Duration { get; set; }
        public int? MaxFriends { get; set; }
        public int? MaxRoutesOwned { get; set; }
        public bool LiveTracking { get; set; }
        public bool LiveTrackingCharity { get; set; }
        public bool PostContent { get; set; }
    }

    /// <summary>
    /// Sent through CreateOrder and UpdateOrder and returned by GetOrder; the fields are grouped by
    /// which party fills them, per the comments inside.
    /// </summary>
    public class Order
    {
        // Back-End Use Only
        public int OrderID { get; set; }
        public DateTime OrderDate { get; set; }
        public DateTime OrderStatusDate { get; set; }
        public OrderStatusCode OrderStatus { get; set; }

        public string ProductName { get; set; }
        public string ProductDesc { get; set; }
        public decimal ProductPrice { get; set; }
        public int UserID { get; set; }
        public string MarketPlace { get; set; }
        public string MarketPlaceReceipt { get; set; }

        // Server to Payment Gateway
        public string CCNameOnCard { get; set; }
        public string CCNumber { get; set; }
        public string CCType { get; set; }
        public string CCExpDateMMYY { get; set; }
        public string CCCode { get; set; }
        public string CCCountry { get; set; }

        // Payment Gateway Response
        public string CCAuthorizationCode { get; set; }
        public string CCReceipt { get; set; }
    }

    /// <summary>
    /// Entry of the marker list that GetMarkers(ProfileType) returns.
    /// </summary>
    public class Marker
    {
        public string MarkerName { get; set; }
        public string MarkerUrl { get; set; }

        public ProfileType ProfileType { get; set; } // Individual or Organization
    }
}
