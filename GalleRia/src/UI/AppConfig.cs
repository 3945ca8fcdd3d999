using System.Collections.Generic;
using GalleRia.Core;

namespace GalleRia.UI
{
    /// <summary>
    /// What an app gives Global.Init: its features, view-model overrides, keys, styles and package,
    /// and which routes the map shows on a first start.
    /// </summary>
    public class AppConfig
    {
        public List<Feature> Features;
        public OverrideFactory VMOverrides;
        public Keys Keys;
        public StyleDefinition Styles;
        public PackageDef Package;

        public bool showAdventureRoutesOnMap;
        public bool showEventRoutesOnMap;
        public bool showPersonalRoutesOnMap;
        public bool showLocalRoutesOnMap;
    }

    /// <summary>
    /// Shown at start when the flag for the platform is set and Message is not empty.
    /// </summary>
    public class UpgradeMessage
    {
        public string Message = "";
        public bool iOS;
        public bool Android;
    }

    /// <summary>
    /// Sizes an app may set for the shared screens.
    /// </summary>
    public class StyleDefinition
    {
        public double AttributionSize = 10;
    }

    /// <summary>
    /// The styles in use; Global.Init puts the app's definition here.
    /// </summary>
    public static class Styles
    {
        internal static StyleDefinition Definition = new StyleDefinition();

        public static double AttributionSize { get { return Definition.AttributionSize; } }
    }
}
