/*
 * Declares the shape of a tour and of a paged list of tours.
 */
using System;
using System.Collections.Generic;
using GalleRia.Service;

namespace GalleRia.Core
{
    public interface ITourResults
    {
        /// <summary>
        /// TotalCount is kept apart from Results.Count, so it can report more tours than this page
        /// holds.
        /// </summary>
        int PageNum { get; set; }
        int PageSize { get; set; }
        int TotalCount { get; set; }
        List<Tour> Results { get; set; }
    }

    public interface ITour
    {
        /// <summary>
        /// Logos appear both as raw bytes and as URLs, with HasLogo and HasActionLogo flags next to
        /// them.
        /// </summary>
        byte[] ActionLogo { get; set; }
        string ActionLogoURL { get; set; }
        string ActionText { get; set; }
        string ActionURL { get; set; }
        List<User> TourAccessUsers { get; set; }
        List<LinkedTrip> LinkedTrips { get; set; }
        string City { get; set; }
        string Descr { get; set; }
        double Distance { get; set; }
        string EmailMemberList { get; set; }
        /// <summary>
        /// Start and end dates are nullable, so a tour may have no dates.
        /// </summary>
        DateTime? EndDate { get; set; }
        TourGroupType GroupType { get; set; }
        bool HasActionLogo { get; set; }
        bool HasLogo { get; set; }
        bool HasPic { get; set; }
        bool HasPosts { get; set; }
        bool HasRoute { get; set; }
        string InfoURL { get; set; }
        byte[] Logo { get; set; }
        string LogoURL { get; set; }
        /// <summary>
        /// The map center and the start position are stored as separate coordinate pairs.
        /// </summary>
        double Mapcenter_Lat { get; set; }
        double Mapcenter_Long { get; set; }
        string MapPreviewURL { get; set; }
        string Name { get; set; }
        string Owner_Name { get; set; }
        int Owner_UserID { get; set; }
        /// <summary>
        /// Nullable, so a tour may have no parent.
        /// </summary>
        int? Parent_TourID { get; set; }
        string Postal { get; set; }
        /// <summary>
        /// Posting, route visibility and overall visibility each take a separate TourAccessType.
        /// </summary>
        TourAccessType Posting { get; set; }
        /// <summary>
        /// The route is held both as a Route object and as RouteXML text.
        /// </summary>
        Route Route { get; set; }
        TourAccessType RouteVisibility { get; set; }
        string RouteXML { get; set; }
        DateTime? StartDate { get; set; }
        double Startposition_Lat { get; set; }
        double Startposition_Long { get; set; }
        string Startposition_Text { get; set; }
        string State { get; set; }
        int TourID { get; set; }
        DateTime Updated_on { get; set; }
        TourAccessType Visibility { get; set; }
        bool CanEdit { get; set; }
        bool CanPost { get; set; }
        bool IsFavorite { get; set; }
        List<Blog> Blogs { get; set; }
    }
}
