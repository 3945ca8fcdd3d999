/*
 * Android renderer for CustomBlogMap that lets the user keep a single blog pin on a Google map.
 * The pin is placed either by long-pressing the map or when the element's CurrentMapPos property
 * changes. The native map arrives asynchronously: the first layout pass requests it, and until
 * OnMapReady runs, position changes are queued and then replayed there, with the queue itself as
 * the lock. Placing a pin removes the previous Blog layer, adds a new marker through the element's
 * VMap, redraws map content for the visible bounds and writes the position back to SelectedMapPos.
 */
using System;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using GalleRia.UI;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Maps;
using Xamarin.Forms;
using GalleRia.Core;
using System.Collections.Generic;
using GalleRia.Service;
using static GalleRia.UI.Global;
using Position = Xamarin.Forms.Maps.Position;

[assembly: ExportRenderer(typeof(GalleRia.UI.CustomBlogMap), typeof(EvbeRix.BlogMapRenderer))]
namespace EvbeRix
{
    public class BlogMapRenderer : MapRenderer, IOnMapReadyCallback
    {
        /// <summary>
        /// Set on the first global layout so GetMapAsync is requested only once; while it is still
        /// false, CurrentMapPos changes are ignored rather than queued.
        /// </summary>
        private bool _okToDraw = false;
        /// <summary>
        /// Null until OnMapReady. Every path that uses the map or its projection runs only after it
        /// is set: the long-click handler is attached in OnMapReady, and property changes run
        /// directly only when this is non-null.
        /// </summary>
        private GoogleMap _googleMap = null;
        private GalleRia.UI.CustomBlogMap _customBlogMap { get { return Element as GalleRia.UI.CustomBlogMap; } }

        private enum QueuedProp
        { CurrentMapPos }

        private class QueuedEntry
        {
            public QueuedProp opcode;
            public object args;
        }

        /// <summary>
        /// Holds CurrentMapPos changes that arrive between the map request and OnMapReady, and is
        /// also the lock object, so enqueuing and draining cannot interleave.
        /// </summary>
        Queue<QueuedEntry> queue;

        public BlogMapRenderer()
        {
            queue = new Queue<QueuedEntry>();
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            lock (queue)
            {
                // Assigned inside the lock, so a concurrent property change either lands in the
                // queue before it is drained or sees the map and runs directly.
                _googleMap = googleMap;
                _googleMap.SetInfoWindowAdapter(new MapInfoWindow());
                _googleMap.MyLocationEnabled = true;
                _googleMap.MapLongClick += HandleMapLongClick;

                //all above is happening for only once -- all messages are put into the queue
                //this section is after the above has been done and will 'execute' any commands put in the queue up to this point
                //once this section is complete - all subsequent changes will execute immediately
                while (queue.Count > 0)
                    switch (queue.Dequeue().opcode)
                    {
                        case QueuedProp.CurrentMapPos:
                            CurrentMapPos();
                            break;
                    }
            }
        }
            
        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            base.OnElementChanged(e);

            MapView _mapView = Control as MapView;

            if (_mapView != null)
            {
                // GlobalLayout fires on every layout pass; the flag lets only the first pass call
                // GetMapAsync, which later calls OnMapReady on this renderer.
                _mapView.ViewTreeObserver.GlobalLayout += (sender, te) =>
                {
                    if (_okToDraw == false)
                    {
                        _okToDraw = true;
                        _mapView.GetMapAsync(this);
                    }
                };
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            lock (queue)
            {
                if (e.PropertyName.Equals("CurrentMapPos") && (_okToDraw == true))
                {
                    if (_googleMap == null)
                    {
                        //map is not ready so put message on queue for processing when ready
                        queue.Enqueue(new QueuedEntry() { opcode = QueuedProp.CurrentMapPos, args = e });
                        return;
                    }

                    CurrentMapPos();
                }
            }
        }

        private void CurrentMapPos()
        {
            Position pos = _customBlogMap.CurrentMapPos;
            CenterOnLocation(pos, _customBlogMap.CameraFocusYOffset);
            PlaceMarkerOnMap(pos);
        }

        /// <summary>
        /// Shifts the camera so pos appears yOffset pixels above the screen centre. pos is
        /// projected to a screen point, that point is moved down by yOffset, and the map centres on
        /// the point projected back; with yOffset 100 the new centre lies 100 px below the pin.
        /// </summary>
        private void CenterOnLocation(Position pos, int yOffset)
        {
            var location = new LatLng(pos.Latitude, pos.Longitude);
            var projection = _googleMap.Projection;
            var centerPoint = projection.ToScreenLocation(location);
            centerPoint.Y += yOffset;
            LatLng newCenterPoint = projection.FromScreenLocation(centerPoint);
            _googleMap.AnimateCamera(CameraUpdateFactory.NewLatLng(newCenterPoint));
        }

        private void HandleMapLongClick(object sender, GoogleMap.MapLongClickEventArgs e)
        {
            var loc = e.Point;
            // A point exactly at latitude 0, longitude 0 is treated as no location and ignored.
            if ((loc.Latitude == 0) && (loc.Longitude == 0))
                return;

            var pos = new Position(loc.Latitude, loc.Longitude);
            PlaceMarkerOnMap(pos);
        }

        private void PlaceMarkerOnMap(Position pos)
        {
            MapView m = (MapView)Control;

            // Clears the previous pin first, so the Blog layer only ever holds one.
            _customBlogMap.VMap.RemoveLayerFromMap(VMapLayerType.Blog);

            PMarker marker = new PMarker(
                 System.Guid.NewGuid().ToString(),
                 new GalleRia.Service.LatLong(pos.Latitude, pos.Longitude),
                 VPOIType.Blog,
                 VMapLayerType.Blog,
                 "",
                 "",
                 "",
                 "",
                 false);

            _customBlogMap.VMap.AddMarkerToVMap(marker);

            // The region visible at this moment is used, so content is drawn for the current view
            // even though the camera animation started by CenterOnLocation may still be moving.
            var bounds = _googleMap.Projection.VisibleRegion.LatLngBounds;

            var currentBounds = new TourBoundsByCorners()
            {
                NorthEast = new LatLong(bounds.Northeast.Latitude, bounds.Northeast.Longitude), 
                SouthWest = new LatLong(bounds.Southwest.Latitude, bounds.Southwest.Longitude)
            };

            _customBlogMap.VMap.DrawMapContent(currentBounds, m);

            // Reports the pinned position back to the element, whether it came from a long-press
            // or from CurrentMapPos.
            _customBlogMap.SelectedMapPos = pos;
        }
    }
}
