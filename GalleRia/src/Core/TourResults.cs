/*
 * A page of tour results that raises PropertyChanged when a property gets a different value, so
 * bound views refresh. Setting an equal value raises nothing.
 */
using GalleRia.Service;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GalleRia.Core
{
    public class TourResults : ITourResults, INotifyPropertyChanged
    {
        private int _pageNum;
        private int _pageSize;
        private int _totalCount;
        private List<Tour> _results;

        /// <summary>
        /// Compares with object.Equals, so for Results only a different list instance raises the
        /// event, because List equality is by reference. CallerMemberName supplies the property
        /// name.
        /// </summary>
        private bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (object.Equals(storage, value)) return false;

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied first so that a subscriber removed between the check and the
            // call cannot cause a null call.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public int PageNum
        {
            get { return _pageNum; }
            set { SetProperty(ref _pageNum, value); }
        }

        public int PageSize
        {
            get { return _pageSize; }
            set { SetProperty(ref _pageSize, value); }
        }

        public int TotalCount
        {
            get { return _totalCount; }
            set { SetProperty(ref _totalCount, value); }
        }

        public List<Tour> Results
        {
            get { return _results; }
            set { SetProperty(ref _results, value); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
