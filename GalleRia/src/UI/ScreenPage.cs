using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalleRia.Core;
using Xamarin.Forms;

namespace GalleRia.UI
{
    /// <summary>
    /// A screen: its views in a column above a message line, which tells the user why something
    /// did not happen. Work is the job the last tap started.
    /// </summary>
    public class ScreenPage : ContentPage
    {
        public Label Message { get; private set; }
        public Task Work { get; private set; }

        public ScreenPage()
        {
            Message = new Label();
            Work = Task.CompletedTask;
        }

        /// <summary>
        /// Null views are left out.
        /// </summary>
        protected void Show(string title, params View[] views)
        {
            Title = title;
            StackLayout layout = new StackLayout();
            foreach (View v in views.Where(v => v != null))
                layout.Children.Add(v);
            layout.Children.Add(Message);
            Content = layout;
        }

        /// <summary>
        /// What goes wrong in the job is logged and shown as the message.
        /// </summary>
        protected void Start(Func<Task> job)
        {
            Work = Run(job);
        }

        async Task Run(Func<Task> job)
        {
            try
            {
                await job();
            }
            catch (Exception ex)
            {
                Global.Logger.Error(string.Format("{0}: {1}", Title, ex));
                Message.Text = ex.Message;
            }
        }

        /// <summary>
        /// The menu element for the items; a chosen item whose requirement is not met gives a
        /// message instead of its screen. The end of the list, reported as a count, opens nothing.
        /// </summary>
        protected CustomMenuListView MenuView(IList<MenuListItem> items, Func<MenuListItem, Task> open)
        {
            CustomMenuListView view = new CustomMenuListView { Items = items.Select(i => new CustomMenuListItem { Name = i.Text, Icon = i.Icon, IsEnabled = i.IsEnabled }).ToList() };
            view.ItemSelected += (s, e) =>
            {
                int i = view.Items.IndexOf(e.SelectedItem as CustomMenuListItem);
                if (i < 0)
                    return;
                if (items[i].IsEnabled)
                    Start(() => open(items[i]));
                else
                    Message.Text = string.Format("{0} needs {1}", items[i].Text, items[i].Require);
            };
            return view;
        }

        /// <summary>
        /// The active tour is a fresh Tour's ID until a tour is chosen.
        /// </summary>
        protected static bool NoActiveTour()
        {
            return Global.Cache.ActiveTour.Get(true).TourID == new Tour().TourID;
        }

        protected const string NoActiveTourMessage = "Choose a route first";

        protected static ISearchMgr NewSearchMgr()
        {
            return new SearchMgr("", Global.GetClient(true));
        }

        /// <summary>
        /// Offline tiles are OpenCycleMap tiles, as the map draws offline tours with them.
        /// </summary>
        protected static IOfflineTourMgr NewOfflineTourMgr()
        {
            IClientAsync client = Global.GetClient(true);
            TileMgr tiles = new TileMgr(client.GetLogger(), Global.Cache, TileProvider.OpenCycleMap, Global.Keys.OpenCycleMapLicenseKey, true);
            return new OfflineTourMgr(client, Global.Cache, Global.TourMgr, tiles, new FavoriteMgr(client, Global.Cache, Global.TourMgr));
        }
    }
}
