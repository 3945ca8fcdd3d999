/*
 * Keeps the app's feature switches and, on request, completes each enabled feature's display text
 * and icon file from a built-in table of defaults. The constructor wraps the given features in one
 * FeatureList. CanAccess reads that list, and LoadStrings walks it and writes defaults back into
 * it through SetStrings, so anyone holding Map sees the filled-in values. LoadStrings should run
 * before text or icons are read. It only fills blanks, so a second call changes nothing for
 * features it already completed, while a feature switched on after the first call is filled only
 * by a later one.
 */
using System.Collections.Generic;

namespace GalleRia.Core
{
    public class FeatureMgr : IFeatureMgr
    {
        /// <summary>
        /// Assigned only in the constructor, so Map hands out the same FeatureList for the object's
        /// whole life, and changes made through it are seen by CanAccess and LoadStrings alike.
        /// </summary>
        private FeatureList _map;
        public FeatureList Map
         {
             get { return _map; }
        }
        public FeatureMgr(List<Feature> features)
        {
            // The given list alone decides which features exist and which are on; the defaults
            // table never adds a feature, it only supplies text and icons for ones already here.
            _map = new FeatureList(features);
        }

        /// <summary>
        /// Unknown features are treated as disabled because Get returns a disabled placeholder.
        /// </summary>
        public bool CanAccess(FeatureName f)
        {
            return _map.Get(f).Enabled;
        }

        /// <summary>
        /// Fills in missing text and icons from the defaults for enabled features only; values
        /// already set are kept.
        /// </summary>
        public void LoadStrings()
        {
            var strings = DefaultFeatureStrings();

            // Declared outside the loop but reassigned for every enabled feature, so a match found
            // for one feature never carries over to the next.
            Feature s = null;
            foreach (Feature f in _map.Features)
            {
                // Features the map reports as disabled keep whatever text and icon they came with,
                // even none.
                if (_map.IsEnabled(f.Name))
                {
                    // Find returns the first match, so the repeated MapSearch entry below is never
                    // used.
                    s = strings.Find(x => x.Name == f.Name);
                    // A feature without a default entry is left as it was: FeatureName.MapUpdate,
                    // which AboutPage lists, has none, so its text is only what the feature list
                    // gave. Otherwise each field is filled only when null or empty, so a Map
                    // feature given text "Start" and no icon ends with "Start" and "home.png".
                    if (s != null)
                    {
                        // An empty default icon leaves the feature's own icon empty if it had
                        // none.
                        _map.SetStrings(f.Name, 
                            string.IsNullOrEmpty(f.Text) ? s.Text : f.Text,
                            string.IsNullOrEmpty(f.Icon) ? s.Icon : f.Icon
                        );
                    }
                }
            }
        }

        /// <summary>
        /// A fresh list is built on each call; the entries are defaults only and do not decide
        /// whether a feature is enabled.
        /// </summary>
        static List<Feature> DefaultFeatureStrings()
        {
           // Each entry pairs a FeatureName with default text and an icon file name. LoadStrings
           // matches on Name only, so order matters just for repeated names, where the first wins.
           // An entry with "" for a field fills nothing for it, since an empty value is replaced
           // by another empty one. The TermsAndConditionsMessage text is the welcome line
           // AboutTopicPage hands to the policy links.
           return new List<Feature>
            {
                new Feature(FeatureName.Profile, "Profile", "profile.png"),
                new Feature(FeatureName.Settings, "Settings", "settings.png"),
                new Feature(FeatureName.Friends, "Friends", "friendsmenu.png"),
                new Feature(FeatureName.About, "About", "info.png"),
                new Feature(FeatureName.Tracking, "Live Tracking", "livetracking.png"),
                new Feature(FeatureName.Map, "Home", "home.png"),
                new Feature(FeatureName.MapSearch, "Search", "search.png"),
                new Feature(FeatureName.MapLegend, "Map Legend", ""),
                new Feature(FeatureName.Tours, "Routes", "routes.png"),
                new Feature(FeatureName.PostBlog, "Post", "blog.png"),
                new Feature(FeatureName.TourDetail, "Tour Info", "info.png"),
                new Feature(FeatureName.MapSearch, "Search", "search.png"),

                new Feature(FeatureName.Blog_New, "New", "new1.png"),
                new Feature(FeatureName.Blog_Accept, "Accept", "accept.png"),
                new Feature(FeatureName.Blog_Delete, "Delete", "discard.png"),
                new Feature(FeatureName.Blog_List, "List", "list.png"),
                new Feature(FeatureName.Blog_Edit, "Edit", "edit.png"),
                new Feature(FeatureName.ShareMap, "Share with Friends", ""),
                new Feature(FeatureName.ClearMap, "Clear the map", ""),

                new Feature(FeatureName.AdSupported, "Ads", ""),
                new Feature(FeatureName.Using, "How To...", "menuhelp.png"),
                new Feature(FeatureName.Privacy, "Your Privacy", "menuprivacy.png"),
                new Feature(FeatureName.TermsOfUse, "Terms of Use", "menuterms.png"),
                new Feature(FeatureName.AboutUs, "GalleRia", "menuinfo.png"),
                new Feature(FeatureName.AboutExtra1, "Extra1", "menuinfo.png"),

                new Feature(FeatureName.Tour, "Adventure Tours", "tourlistadventure.png"),
                new Feature(FeatureName.Event, "Events & Big Rides", "tourlistevent.png"),
                new Feature(FeatureName.Public, "Leisure Rides", "tourlistpublic.png"),
                new Feature(FeatureName.Personal, "Friends Routes", "tourlistpersonal.png"),
                new Feature(FeatureName.Downloaded, "Downloaded", "tourlistdownloaded.png"),
                new Feature(FeatureName.Favorites, "My Favorites", "tourlistfavorite.png"),
                new Feature(FeatureName.Purchased, "Purchased", "tourlistdownloaded.png"),

                new Feature(FeatureName.MapSearch_Food, "Food", "searchfood.png"),
                new Feature(FeatureName.MapSearch_Bikeshops, "Bike Shops", "searchbikeshop.png"),
                new Feature(FeatureName.MapSearch_Lodging, "Lodging", "searchlodging.png"),
                new Feature(FeatureName.MapSearch_Camping, "Camping", "searchcamping.png"),
                new Feature(FeatureName.MapSearch_Bikeshare, "Bike Share", ""),
                new Feature(FeatureName.MapSearch_Wind, "Wind and weather along the route", "searchwind.png"),
                new Feature(FeatureName.MapSearch_Hazards, "Severe Weather Alerts", "searchhazards.png"),
                new Feature(FeatureName.MapSearch_Attractions, "Other/POI", "searchattractions.png"),
                new Feature(FeatureName.MapSearch_Town, "Towns", "searchtown.png"),
                new Feature(FeatureName.MapSearch_Google, "Google Search", "searchgoogle.png"),
                new Feature(FeatureName.MapSearch_MainRoute, "Main route", "searchsubcat_main.png"),
                new Feature(FeatureName.MapSearch_AlternateRoute, "Alternate route", "searchsubcat_alt.png"),

                new Feature(FeatureName.Email, "Share with Email", "menumail.png"),
                new Feature(FeatureName.ShareOnFacebook, "Share on Facebook", ""),
                new Feature(FeatureName.TourSave, "Accept", "accept.png"),
                new Feature(FeatureName.Preferences, "Preferences", ""),
                new Feature(FeatureName.Subscription, "Subscription", ""),

                new Feature(FeatureName.ForceLogin, "", ""),
                new Feature(FeatureName.CheckForUpdates, "", ""),
                new Feature(FeatureName.TermsAndConditionsMessage, "Welcome to Galleria, the mobile app for cycle touring.", ""),
                new Feature(FeatureName.Refresh, "Refresh", "refresh.png"),
                new Feature(FeatureName.Search_List, "List", "list.png"),
                new Feature(FeatureName.NewTour, "New", "new1.png"),
                new Feature(FeatureName.InviteByEmail, "Invite by Email", "menumail.png"),
                new Feature(FeatureName.InviteInGalleRia, "Invite in GalleRia", "menugalleria.png"),
                new Feature(FeatureName.Invite, "Invite Friends", ""),
                new Feature(FeatureName.Attribution, "Attribution", "menulicense.png")
            };

        }
    }
}
