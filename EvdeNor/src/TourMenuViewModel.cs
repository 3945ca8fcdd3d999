/*
 * Builds the tour menu with three items: the all-tours filter, which requires authentication, then
 * Purchased and Downloaded, which require nothing.
 */
using GalleRia.DAL;
using GalleRia.UI;
using GalleRia.Core;

using GalleRia;

namespace EvdeNor
{
    public class TourMenuViewModel : MenuListViewModel
    {
        CacheManager _cache;
        IClientAsync _client;

        public TourMenuViewModel(IClientAsync client, CacheManager cache)  {

            _client = client;
            _cache = cache;

			// The order of these calls sets the order of the menu items.
			FeatureUtil.AddMenuListItem(Items, FeatureName.filter_all_lorrolio, Require.Authentication);
            FeatureUtil.AddMenuListItem(Items, FeatureName.Purchased, Require.None);
			FeatureUtil.AddMenuListItem(Items, FeatureName.Downloaded, Require.None);
        }
    }
}
