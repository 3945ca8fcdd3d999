using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace GalleRia.UI
{
    /// <summary>
    /// A menu row: its text, icon file name and whether it can be chosen.
    /// </summary>
    public class CustomMenuListItem
    {
        public string Name { get; set; }
        public string Icon { get; set; }
        public bool IsEnabled { get; set; }
    }

    /// <summary>
    /// The menu list; the renderer shows Items and reports a chosen item, or the item count when
    /// the end of the list is reached, through NotifyItemSelected.
    /// </summary>
    public class CustomMenuListView : View
    {
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(nameof(Items), typeof(IList<CustomMenuListItem>), typeof(CustomMenuListView), null, defaultValueCreator: b => new List<CustomMenuListItem>());

        public IList<CustomMenuListItem> Items { get { return (IList<CustomMenuListItem>)GetValue(ItemsProperty); } set { SetValue(ItemsProperty, value); } }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public void NotifyItemSelected(object item)
        {
            ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item));
        }
    }
}
