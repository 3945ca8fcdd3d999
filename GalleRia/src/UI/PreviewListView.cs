using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace GalleRia.UI
{
    /// <summary>
    /// A list row: name, description and a picture given by URL or local file path.
    /// </summary>
    public class PreviewListItem
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string PreviewURL { get; set; }
    }

    /// <summary>
    /// The tour list. A new Items collection gets a new adapter; rows added to or removed from
    /// Items are announced as "ListCount" so the renderer redraws. A chosen item, or the item
    /// count when the end of the list is reached, comes back through NotifyItemSelected.
    /// </summary>
    public class PreviewListView : View
    {
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(nameof(Items), typeof(ObservableCollection<PreviewListItem>), typeof(PreviewListView), null, propertyChanged: OnItemsChanged, defaultValueCreator: b => new ObservableCollection<PreviewListItem>());

        public PreviewListView()
        {
            Items.CollectionChanged += OnCollectionChanged;
        }

        public ObservableCollection<PreviewListItem> Items { get { return (ObservableCollection<PreviewListItem>)GetValue(ItemsProperty); } set { SetValue(ItemsProperty, value); } }

        public int ListCount { get { return Items.Count; } }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public void NotifyItemSelected(object item)
        {
            ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item));
        }

        static void OnItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (PreviewListView)bindable;
            if (oldValue != null) ((ObservableCollection<PreviewListItem>)oldValue).CollectionChanged -= view.OnCollectionChanged;
            if (newValue != null) ((ObservableCollection<PreviewListItem>)newValue).CollectionChanged += view.OnCollectionChanged;
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(ListCount));
        }
    }
}
