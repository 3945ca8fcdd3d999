using System;
using System.Collections.Generic;

namespace GalleRia.Service
{
    /// <summary>
    /// A trip with owner, access settings, map summary and optional route, posts and tags.
    /// </summary>
    public class Tour
    {

        public int TourID { get; set; }			// pk: TourID renamed for portability to client
        public int Owner_UserID { get; set; }	// gives client unique code if they create the same tour name
        public string Name { get; set; }			// checked in stored proc for duplicate similarities
        public string Owner_Name { get; set; }
        public string Descr { get; set; }

        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public TourGroupType GroupType { get; set; }

        public TourAccessType Visibility { get; set; }  // posts and tour
        public TourAccessType Posting { get; set; }     // posting only

        // calculated card fields
        public double Mapcenter_Lat { get; set; }
        public double Mapcenter_Long { get; set; }
        // next two fields are populated by query only (not stored -> fields are null in tourlist when not selected by query)
        public double Distance { get; set; }    // distance in miles between selected location and the center of the tour route map
        public string City { get; set; }
        public string State { get; set; }
        public string Postal { get; set; }

        // Only if ORG route type are the next 5 fields set
        public string ActionURL { get; set; }
        public string ActionText { get; set; }
        public string InfoURL { get; set; }
        public string EmailMemberList { get; set; }
        public byte[] ActionLogo { get; set; } // can be URL or nonsensitive image over the network
        public byte[] Logo { get; set; }
        public bool HasActionLogo { get; set; }
        public bool HasLogo { get; set; }
        public bool HasPic { get; set; }

        // Stored updatetour info route info (not DBNull if updatetour stored proc ran)
        public string RouteXML { get; set; }
        /// <summary>
        /// Lets a client skip a route fetch; set only when RouteXML was found in the query.
        /// </summary>
        public bool HasRoute { get; set; } // client does not have to make a call just to see if a tour has route When selected in query I test to see if routexml is not dbnull and set this flag for each tour
        public bool HasPosts { get; set; } // if there is updated blog available (set via trigger)
        public DateTime Updated_on { get; set; }   // client - designed for mobile TourList (last updated locally); datetime2 for DattableSchema

        public double Startposition_Lat { get; set; }
        public double Startposition_Long { get; set; }
        /// <summary>
        /// Route visibility is separate from Visibility, so a public trip can hide its route.
        /// </summary>
        public TourAccessType RouteVisibility { get; set; }
        public string Startposition_Text { get; set; }
        public string BuyNow { get; set; }
        public string MapPreviewURL { get; set; }
        public string ActionLogoURL { get; set; }
        public string LogoURL { get; set; }
        public Route Route { get; set; }
        /// <summary>
        /// Parent_TourID is null for a top-level trip; ChildTours lists linked trips.
        /// </summary>
        public int? Parent_TourID { get; set; }
        public List<LinkedTrip> ChildTours { get; set; }
        public List<Blog> Blogs { get; set; }
        public List<User> TourAccessUsers { get; set; }
        public List<TagValue> Tags { get; set; }
    }

    /// <summary>
    /// ID defaults to 0 when not sent.
    /// </summary>
    public class User
    {
        public int ID = 0;
    }

    public class LinkedTrip
    {

        public int TourID { get; set; }			// pk: TourID renamed for portability to client
        public string Name { get; set; }	
        public DateTime? StartDate { get; set; }
        public TourAccessType Visibility { get; set; }
    }

    public class TourFavorite {
		public int TourID { get; set; }
        public DateTime Updated_on { get; set; }   // client - designed for mobile TourList (last updated locally); datetime2 for DattableSchema
    }

    /// <summary>
    /// Filters for a paged trip search; the IncludeGroupType flags select which group types return.
    /// </summary>
    public class TourQuery
    {

        public int PageSize { get; set; }
        public int PageNum { get; set; }
        public int PageIncr { get; set; }
        public string Name { get; set; }
        public string Keyword { get; set; }
        public string Near_City { get; set; }
        public double Near_Lat { get; set; }
        public double Near_Lng { get; set; }
        public string Tags{ get; set; }
        public ImageType MapPreviewSize { get; set; }
        // Group Type Required Filters
        public bool IncludeGroupTypePersonal { get; set; }
        public bool IncludeGroupTypeLocal { get; set; }
        public bool IncludeGroupTypeTour { get; set; }
        public bool IncludeGroupTypeEvent { get; set; }
        public int UserID{ get; set; }
        public int Owner_UserID { get; set; }   // for profile in components
        public bool MyToursOnly { get; set; }   // for profile in components
        public bool MyFavoritesOnly { get; set; }   // for profile in components
        public TourDetail TourDetail { get; set; }
        /// <summary>
        /// CachedTours lists trip IDs the client already holds.
        /// </summary>
        public List<int> CachedTours { get; set; }
    }

    /// <summary>
    /// TotalCount covers all matches, not just this page.
    /// </summary>
    public class TourResults
    {
        public int PageSize { get; set; }
        public int PageNum { get; set; }
        public int TotalCount { get; set; }
        public List<Tour> results { get; set; }
        public Route route { get; set; }
    }

    /// <summary>
    /// When useCached is true the client keeps its copy and tour can be ignored.
    /// </summary>
    public class TourResult
    {
        public bool useCached { get; set; }
        public Tour tour { get; set; }
    }

    /// <summary>
    /// A downloadable tile archive; Length is a byte count and Updated supports refresh checks.
    /// </summary>
    public class TourTileZip
    {
        public string Url { get; set; }
        public int Length { get; set; }
        public DateTime Updated { get; set; }
    }
}
