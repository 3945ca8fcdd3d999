/*
 * Builds the list of menu features the app shows. It takes every FeatureName value, drops those on
 * a fixed disabled list, and attaches display text and icon file names from two fixed lookup
 * tables. SetupFeatures calls the three private helpers once each and combines their results. Each
 * helper builds a fresh collection per call, so nothing is shared between calls. The caller's
 * welcome message becomes the label of the TermsAndConditionsMessage feature.
 */
namespace EvdeNor
{
    using GalleRia.Core;
    using System.Collections.Generic;

    public class App
    {

        /// <summary>
        /// Features come out in Enum.GetValues order, which is sorted by underlying value. A value
        /// missing from the rename table gets an empty Text rather than null, and one missing from
        /// the icon table keeps whatever Icon the Feature constructor sets.
        /// </summary>
        public static List<Feature> SetupFeatures(string welcomeMsg)
        {
            List<FeatureName> disabled = DisabledFeatures();
            Dictionary<FeatureName, string> renamed = RenamedFeatures(welcomeMsg);
            Dictionary<FeatureName, string> icons = UpdatedIcons();

            List<Feature> Features = new List<Feature>();
            // here we can ignore features that we are not supporting
            foreach (FeatureName fn in System.Enum.GetValues(typeof(FeatureName)))
            {
                // List.Contains is a linear scan, which is fine for a list of fourteen entries.
                if (!disabled.Contains(fn))
                {
                    Feature feature = new Feature(fn) { Enabled = true, Text = renamed.ContainsKey(fn) ? renamed[fn] : "" };
                    if (icons.ContainsKey(fn))
                    {
                        feature.Icon = icons[fn];
                    }
                    Features.Add(feature);
                }
            }
            return Features;
        }

        /// <summary>
        /// Every feature listed here is skipped entirely by SetupFeatures, so a rename or icon
        /// entry for one of them has no effect on the result.
        /// </summary>
        private static List<FeatureName> DisabledFeatures()
        {
            List<FeatureName> disabled = new List<FeatureName>();
            disabled.Add(FeatureName.GroupTourView);
            disabled.Add(FeatureName.TourDetail);
            disabled.Add(FeatureName.LibraryDevelopment);
            disabled.Add(FeatureName.CategoryFillter);
            disabled.Add(FeatureName.TrackLogDetail);
            disabled.Add(FeatureName.MapSearch_Wind);
            disabled.Add(FeatureName.ClimbingDetails);
            disabled.Add(FeatureName.AnimateIntroFeature);
            disabled.Add(FeatureName.AlertsMap);
            disabled.Add(FeatureName.DownloadMap);
            disabled.Add(FeatureName.MapSearch_Town);
            disabled.Add(FeatureName.UploadOffline);
            disabled.Add(FeatureName.UploadTrackLogs);
            disabled.Add(FeatureName.CreateNewRouteOption);
            return disabled;
        }

        private static Dictionary<FeatureName, string> RenamedFeatures(string welcomeMsg)
        {
            Dictionary<FeatureName, string> renamed = new Dictionary<FeatureName, string>();
            renamed.Add(FeatureName.Downloaded, "Downloaded Routes");
            renamed.Add(FeatureName.Tours, "Online Catalog");
            renamed.Add(FeatureName.TourDownloadStatus, "Offline Maps");
            renamed.Add(FeatureName.DownloadMap, "Download to use Offline");
            renamed.Add(FeatureName.About, "About this App");
            renamed.Add(FeatureName.MapUpdate, "Map Updates");
            // The TermsAndConditionsMessage label is whatever the caller passes in, including null or empty.
            renamed.Add(FeatureName.TermsAndConditionsMessage, welcomeMsg);
            return renamed;
        }

        /// <summary>
        /// Keys are feature values and values are image file names; Dictionary.Add throws on a
        /// repeated key, so each feature can have only one icon entry.
        /// </summary>
        private static Dictionary<FeatureName, string> UpdatedIcons()
        {
            Dictionary<FeatureName, string> icons = new Dictionary<FeatureName, string>();
            icons.Add(FeatureName.NavigatedView, "tourlistdownloaded.png");
            icons.Add(FeatureName.Tours, "menucatalog.png");
            icons.Add(FeatureName.TourDownloadStatus , "menuoffline.png");
            icons.Add(FeatureName.MapUpdate, "menumapupdate.png");
            return icons;
        }
    }
}
