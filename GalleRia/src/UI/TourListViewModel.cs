/*
 * Holds a list of tours for either a tour menu item or a given query. Each constructor stores its
 * managers and page size, then builds or takes the query, and can start loading the first page.
 * Loading, paging, preview URLs and query building do nothing here and are left to subclasses.
 * UpdateTourQuery publishes the query as the global tour query layer.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using GalleRia.Core;
using GalleRia.Service;
using Tour = GalleRia.Core.Tour;

namespace GalleRia.UI
{
    /// <summary>
    /// A list of tours for a menu item or a query; apps override how it is queried and loaded.
    /// </summary>
    public class TourListViewModel
    {
        protected ITourMgr tourMgr;
        protected IFavoriteMgr favMgr;
        protected IPurchaseMgr purchaseMgr;
        protected IOfflineTourMgr offlineMgr;
        protected TourQuery query;
        /// <summary>
        /// Tours per page; the tour list screen passes 20.
        /// </summary>
        protected int _pageSize;
        protected bool queryDownloaded;
        protected int totalTourCount;

        public ObservableCollection<Tour> Tours { get; private set; }
        public bool IsBusyFirst { get; set; }
        public bool IsBusyNext { get; set; }
        public bool CanLoadMore { get; set; }

        public TourListViewModel()
        {
            Tours = new ObservableCollection<Tour>();
        }

        public TourListViewModel(ITourMgr tourMgr, IFavoriteMgr favMgr, IPurchaseMgr purchaseMgr, IOfflineTourMgr offlineMgr, MenuListItem menuListItem, int pageSize, bool loadFirstPage)
            : this()
        {
            this.tourMgr = tourMgr;
            this.favMgr = favMgr;
            this.purchaseMgr = purchaseMgr;
            this.offlineMgr = offlineMgr;
            _pageSize = pageSize;
            // This is a virtual call from the constructor, so an override runs before any subclass
            // constructor body has set that subclass's own fields.
            MakeTourQuery(menuListItem);
            if (loadFirstPage)
                ExecuteLoadItemsCommand();
        }

        /// <summary>
        /// This form takes a ready query and leaves favMgr and offlineMgr null.
        /// </summary>
        public TourListViewModel(ITourMgr tourMgr, IPurchaseMgr purchaseMgr, TourQuery tq, int pageSize, bool loadFirstPage)
            : this()
        {
            this.tourMgr = tourMgr;
            this.purchaseMgr = purchaseMgr;
            _pageSize = pageSize;
            query = tq;
            // The given query becomes the visible layer at once, before any load.
            UpdateTourQuery();
            if (loadFirstPage)
                ExecuteLoadItemsCommand();
        }

        public virtual async Task ExecuteLoadItemsCommand()
        {
        }

        public virtual async Task ExecutePageItemsCommand()
        {
        }

        public virtual void UpdatePreviewURLs()
        {
        }

        protected virtual void MakeTourQuery(MenuListItem item)
        {
        }

        /// <summary>
        /// The query becomes the tour query layer, the list the user sees.
        /// </summary>
        protected void UpdateTourQuery()
        {
            Global.Layers.TourQuery = query;
        }
    }
}
