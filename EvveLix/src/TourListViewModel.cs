/*
 * Specializes the shared tour list so that queries built from a menu item are limited to one fixed
 * tag; the constructors just forward to the base.
 */
using GalleRia.Core;
using Xamarin.Forms;
using XLabs.Ioc;
using GalleRia.UI;
using GalleRia.Service;

namespace EvveLix
{
	public sealed class TourListViewModel : EvdeNor.TourListViewModel
	{
		MenuListItem _menuListItem;
		public TourListViewModel () : base()
		{
		}

		public TourListViewModel(ITourMgr tourMgr, IFavoriteMgr favMgr, IPurchaseMgr purchaseMgr, IOfflineTourMgr offlineMgr,
			MenuListItem menuListItem, int pageSize, bool loadFirstPage)
			: base(tourMgr, favMgr, purchaseMgr, offlineMgr, menuListItem, pageSize, loadFirstPage)
		{
		}

		public TourListViewModel(ITourMgr tourMgr, IPurchaseMgr purchaseMgr, TourQuery tq, int pageSize, bool loadFirstPage)
			: base(tourMgr, purchaseMgr, tq, pageSize, loadFirstPage)
		{
		}

		protected override void MakeTourQuery(MenuListItem item)
		{
			base.MakeTourQuery (item);
			// Tags is assigned after the base builds the query, so this constant replaces any tag
			// value the base set.
			query.Tags = Const.ZENDAVO.TAG;
		}
	}
}
