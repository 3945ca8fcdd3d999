using GalleRia.Core;

namespace GalleRia.UI
{
    /// <summary>
    /// The search screen's categories and words around a centre.
    /// </summary>
    public class SearchQueryViewModel
    {
        protected ISearchMgr _searchMgr;
        protected MapState _mapState;

        public bool IsInitializing { get; set; }
        public bool IsBusy { get; set; }
        public Position Center { get; set; }
        public bool Food { get; set; }
        public bool Lodging { get; set; }
        public bool Camping { get; set; }
        public bool Attractions { get; set; }
        public bool Bikeshop { get; set; }
        public bool Town { get; set; }
        public string Words { get; set; }

        public virtual bool CanExecuteQuery()
        {
            return false;
        }

        /// <summary>
        /// The library's own search has no tour content to merge; apps with tour content add it.
        /// </summary>
        public virtual void MergeTourContent()
        {
        }
    }
}
