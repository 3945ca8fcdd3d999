using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalleRia.Core;

namespace GalleRia.UI
{
    public class MenuListItem
    {
        public FeatureName Name { get; set; }
        public string Text { get; set; }
        public string Icon { get; set; }
        public Require Require { get; set; }

        /// <summary>
        /// True while the item's requirement holds.
        /// </summary>
        public bool IsEnabled { get { return FeatureUtil.Meets(Require); } }
    }

    public class MenuListViewModel
    {
        public ObservableCollection<MenuListItem> Items { get; private set; }

        public MenuListViewModel()
        {
            Items = new ObservableCollection<MenuListItem>();
        }
    }

    public static class FeatureUtil
    {
        /// <summary>
        /// Adds the feature's item, with its text and icon, only when the feature is enabled.
        /// </summary>
        public static void AddMenuListItem(ICollection<MenuListItem> items, FeatureName feature, Require require)
        {
            Feature f = Global.Features.Get(feature);
            if (f.Enabled)
                items.Add(new MenuListItem { Name = feature, Text = f.Text, Icon = f.Icon, Require = require });
        }

        /// <summary>
        /// Authentication needs a signed-in user and Network an online client; other flags always hold.
        /// </summary>
        public static bool Meets(Require require)
        {
            if (require.HasFlag(Require.Authentication) && !AccountMgr.IsSignedIn(Global.Cache))
                return false;
            if (require.HasFlag(Require.Network) && !Global.GetClient(true).UsingNetwork())
                return false;
            return true;
        }
    }
}
