using System.Threading.Tasks;
using GalleRia.Core;
using Xamarin.Forms;

namespace GalleRia.UI
{
    /// <summary>
    /// The active tour's map tiles for offline use: the size, then download, pause or cancel, with
    /// the progress.
    /// </summary>
    public class OfflinePage : ScreenPage
    {
        readonly Tour _tour;

        public IOfflineTourMgr Offline { get; private set; }
        public Label Size { get; private set; }
        public ProgressBar Progress { get; private set; }
        public Button Download { get; private set; }

        public OfflinePage(string title)
        {
            if (NoActiveTour())
            {
                Show(title);
                Message.Text = NoActiveTourMessage;
                return;
            }
            _tour = Global.Cache.ActiveTour.Get(true);
            Offline = NewOfflineTourMgr();
            Size = new Label();
            Progress = new ProgressBar();
            Download = new Button { Text = "Download" };
            Download.Clicked += (s, e) => Start(DownloadTiles);
            Button pause = new Button { Text = "Pause" };
            pause.Clicked += (s, e) => Offline.PauseDownload();
            Button cancel = new Button { Text = "Cancel" };
            cancel.Clicked += (s, e) => { Offline.CancelDownload(); ShowProgress(); };
            Show(title, new Label { Text = _tour.Name }, Size, Progress, new StackLayout { Orientation = StackOrientation.Horizontal, Children = { Download, pause, cancel } });
            Start(CalculateSize);
        }

        /// <summary>
        /// Outside a pause this also prepares the download.
        /// </summary>
        async Task CalculateSize()
        {
            Size.Text = string.Format("{0} MB", await Offline.CalculateSizeInMB(_tour, Offline.GetStatus()));
            ShowProgress();
        }

        /// <summary>
        /// Batch after batch until no more or paused; a cancelled or finished download is prepared
        /// again first.
        /// </summary>
        async Task DownloadTiles()
        {
            if (Offline.TourDownloadInProgress() == "")
                await CalculateSize();
            while ((await Offline.DownloadTiles(100, 4)).More && Offline.GetStatus() != TourDownloadStatus.Paused)
                ShowProgress();
            ShowProgress();
        }

        void ShowProgress()
        {
            Progress.Progress = Offline.GetPercentComplete();
            Message.Text = Offline.IsAvailableOffline(_tour) ? "Available offline" : Offline.GetStatus().ToString();
        }
    }
}
