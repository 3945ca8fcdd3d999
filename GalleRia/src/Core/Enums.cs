/*
 * Declares the shared enumerations for geolocation errors, layer and map-marker kinds, message
 * identifiers, combinable requirement flags, stored setting keys and track kinds. The System
 * import supplies the Flags attribute used on Require.
 */
using System;

namespace GalleRia.Core
{
    public enum GeolocationError {
        PositionUnavailable, Unauthorized
    }

    public enum LayerType {
        Bikeshare, Tracking, Weather, Hazards,
        SearchQuery, SearchResults,
        TourQuery, TourResults
    }

    /// <summary>
    /// Members take sequential values from zero, so inserting one in the middle changes the number
    /// of every later member.
    /// </summary>
    public enum Messaging {
        Changed,
        GoToMap, GoToMapClear, GoToProfile, GoToBlogList, GoToBlogPost,
        LiveTrackingUpdate, LiveTrackingToggled,
        LayerToggled_Bikeshare,
        SearchSwtichToggled,
        BlogUpdate,
        MarkerSelected, CameraChanged, MediaChanged, EleSelected,
        ClearCalculationMarkers, ClearSearchResults,
        CalculateDistance,
        Purchased, PurchaseCanceled,
        ToggleAds,
        FinishedLaunch,
        UpdateMap,
        TourDataUpdated
    }

    /// <summary>
    /// Flags can be combined, for example Network | Authentication gives 3.
    /// </summary>
    [Flags]
    public enum Require {
        /// <summary>
        /// None is zero, so a Require with no flags set equals None, and HasFlag(None) is true for
        /// any value.
        /// </summary>
        None = 0,
        Network = 1,
        Authentication = 2,
        Subscription = 4,
        Location = 8,
        /// <summary>
        /// Each value is a distinct power of two, so all five flags together give 31.
        /// </summary>
        Facebook = 16
    }

    /// <summary>
    /// Names used as keys in stored settings, so renaming one loses the saved value.
    /// </summary>
    public enum SettingKey {
        failedStartupAttempts,
        trackingInterval,
        moveMapWithMe,
        tileProvider,
        debug,
        showAdventureRoutesOnMap,
        showEventRoutesOnMap,
        showPersonalRoutesOnMap,
        showLocalRoutesOnMap,
        showAds,
        lastKnownLocation,
        version,
        acceptedTermsAndConditions,
        serviceURL,
        webURL,
        searchURL,
        tileURL
    }

    public enum TrackDirection {
        Main, Reverse
    }

    public enum TrackType {
        Main, Alternate, Planning
    }

    public enum VMapLayerType {
        Tour, Blog, Friends, Search, Sponsor, Calc, Cluster
    }

    /// <summary>
    /// Default numbering runs from Blog as 0 to TourLive as 17.
    /// </summary>
    public enum VPOIType {
        Blog, Sponsor, SearchResult, Waypoint, Friend, Start, Route,
        Bikeshare, ElePos, DistPos1, DistPos2, Cluster, Wind, Hazard,
        Notification, BlogPost, TourHistory, TourLive
    }
}
