// Stand-in for Google Maps for Android (Android.Gms.Maps, not served here): a GoogleMap that keeps
// what the app puts on it (markers with their options, polylines, polygons, tile overlays) and its
// camera, with a north-up Web Mercator projection worked out from the camera and the view's size.
// A host raises the map's taps, long presses and info-window taps through the Perform... methods.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Graphics;

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        /// <summary>
        /// Latitude and longitude are kept exactly as given, so a latitude past 90 or a longitude
        /// past 180 stays as passed in; the real LatLng clamps latitude to the range -90 to 90 and
        /// wraps longitude into the range -180 to 180.
        /// </summary>
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
    }

    public class LatLngBounds : Java.Lang.Object
    {
        /// <summary>
        /// The corners are not checked against each other in this stub, unlike the real
        /// LatLngBounds, which throws when the southwest latitude is north of the northeast
        /// latitude.
        /// </summary>
        public LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Southwest { get; private set; }
        public LatLng Northeast { get; private set; }
    }

    public class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing)
        {
            Target = target;
            Zoom = zoom;
            Tilt = tilt;
            Bearing = bearing;
        }

        public LatLng Target { get; private set; }
        public float Zoom { get; private set; }
        public float Tilt { get; private set; }
        public float Bearing { get; private set; }
    }

    public class VisibleRegion : Java.Lang.Object
    {
        public VisibleRegion(LatLng nearLeft, LatLng nearRight, LatLng farLeft, LatLng farRight, LatLngBounds latLngBounds)
        {
            NearLeft = nearLeft;
            NearRight = nearRight;
            FarLeft = farLeft;
            FarRight = farRight;
            LatLngBounds = latLngBounds;
        }

        public LatLng NearLeft { get; private set; }
        public LatLng NearRight { get; private set; }
        public LatLng FarLeft { get; private set; }
        public LatLng FarRight { get; private set; }
        public LatLngBounds LatLngBounds { get; private set; }
    }

    /// <summary>
    /// A marker picture: the default pin in a hue, or a bitmap.
    /// </summary>
    public class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(float? hue, Bitmap bitmap)
        {
            Hue = hue;
            Bitmap = bitmap;
        }

        public float? Hue { get; private set; }
        public Bitmap Bitmap { get; private set; }
    }

    public static class BitmapDescriptorFactory
    {
        public const float HueRed = 0f;

        public static BitmapDescriptor DefaultMarker()
        {
            return DefaultMarker(HueRed);
        }

        public static BitmapDescriptor DefaultMarker(float hue)
        {
            return new BitmapDescriptor(hue, null);
        }

        public static BitmapDescriptor FromBitmap(Bitmap image)
        {
            return new BitmapDescriptor(null, image);
        }
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public BitmapDescriptor Icon { get; private set; }
        public float Rotation { get; private set; }
        public float Alpha { get; private set; } = 1f;
        public float AnchorU { get; private set; } = 0.5f;
        public float AnchorV { get; private set; } = 1f;
        public float InfoWindowAnchorU { get; private set; } = 0.5f;
        public float InfoWindowAnchorV { get; private set; }
        public bool IsFlat { get; private set; }

        public MarkerOptions SetPosition(LatLng latlng) { Position = latlng; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
        public MarkerOptions SetRotation(float rotation) { Rotation = rotation; return this; }
        public MarkerOptions SetAlpha(float alpha) { Alpha = alpha; return this; }
        public MarkerOptions Anchor(float u, float v) { AnchorU = u; AnchorV = v; return this; }
        public MarkerOptions InfoWindowAnchor(float u, float v) { InfoWindowAnchorU = u; InfoWindowAnchorV = v; return this; }
        public MarkerOptions Flat(bool flat) { IsFlat = flat; return this; }
    }

    public class Marker : Java.Lang.Object
    {
        readonly GoogleMap _map;

        internal Marker(GoogleMap map, MarkerOptions options)
        {
            _map = map;
            Options = options;
        }

        public MarkerOptions Options { get; private set; }
        public LatLng Position { get { return Options.Position; } }
        public string Title { get { return Options.Title; } }
        public string Snippet { get { return Options.Snippet; } }
        public bool IsInfoWindowShown { get; private set; }

        /// <summary>
        /// The info window as the map's adapter draws it, once shown.
        /// </summary>
        public Android.Views.View InfoWindow { get; private set; }

        public void ShowInfoWindow()
        {
            InfoWindow = _map.InfoWindowFor(this);
            IsInfoWindowShown = true;
        }

        public void Remove()
        {
            _map.Markers.Remove(this);
        }
    }

    public class PolylineOptions : Java.Lang.Object
    {
        public IList<LatLng> Points { get; } = new List<LatLng>();
        /// <summary>
        /// Color and width both start at 0 in this stub, so a line added without InvokeColor or
        /// InvokeWidth has no colour and no width; the real PolylineOptions starts black and 10
        /// pixels wide.
        /// </summary>
        public int Color { get; private set; }
        public float Width { get; private set; }
        public float ZIndex { get; private set; }

        public PolylineOptions Add(params LatLng[] points) { foreach (var p in points) Points.Add(p); return this; }
        public PolylineOptions InvokeColor(int color) { Color = color; return this; }
        public PolylineOptions InvokeWidth(float width) { Width = width; return this; }
        public PolylineOptions InvokeZIndex(float zIndex) { ZIndex = zIndex; return this; }
    }

    public class Polyline : Java.Lang.Object
    {
        readonly GoogleMap _map;

        internal Polyline(GoogleMap map, PolylineOptions options)
        {
            _map = map;
            Options = options;
        }

        public PolylineOptions Options { get; private set; }

        public void Remove()
        {
            _map.Polylines.Remove(this);
        }
    }

    public class PolygonOptions : Java.Lang.Object
    {
        public IList<LatLng> Points { get; } = new List<LatLng>();
        public int FillColor { get; private set; }
        public float StrokeWidth { get; private set; } = 10f;
        public float ZIndex { get; private set; }

        public PolygonOptions Add(params LatLng[] points) { foreach (var p in points) Points.Add(p); return this; }
        public PolygonOptions InvokeFillColor(int color) { FillColor = color; return this; }
        public PolygonOptions InvokeStrokeWidth(float width) { StrokeWidth = width; return this; }
        public PolygonOptions InvokeZIndex(float zIndex) { ZIndex = zIndex; return this; }
    }

    public class Polygon : Java.Lang.Object
    {
        readonly GoogleMap _map;

        internal Polygon(GoogleMap map, PolygonOptions options)
        {
            _map = map;
            Options = options;
        }

        public PolygonOptions Options { get; private set; }

        public void Remove()
        {
            _map.Polygons.Remove(this);
        }
    }

    public interface ITileProvider
    {
        Tile GetTile(int x, int y, int zoom);
    }

    public class Tile : Java.Lang.Object
    {
        public Tile(int width, int height, byte[] data)
        {
            Width = width;
            Height = height;
            Data = data;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public byte[] Data { get; private set; }
    }

    public class TileOverlayOptions : Java.Lang.Object
    {
        public ITileProvider TileProvider { get; private set; }
        public bool IsVisible { get; private set; } = true;
        public float ZIndex { get; private set; }

        public TileOverlayOptions InvokeTileProvider(ITileProvider tileProvider) { TileProvider = tileProvider; return this; }
        public TileOverlayOptions Visible(bool visible) { IsVisible = visible; return this; }
        public TileOverlayOptions InvokeZIndex(float zIndex) { ZIndex = zIndex; return this; }
    }

    public class TileOverlay : Java.Lang.Object
    {
        readonly GoogleMap _map;

        internal TileOverlay(GoogleMap map, TileOverlayOptions options)
        {
            _map = map;
            Options = options;
            Visible = options.IsVisible;
        }

        public TileOverlayOptions Options { get; private set; }
        public bool Visible { get; set; }

        public void Remove()
        {
            _map.TileOverlays.Remove(this);
        }
    }
}

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    /// <summary>
    /// The map's view; its map is ready as soon as it is asked for, and then, as when first
    /// drawn, tells its camera's listeners where it looks.
    /// </summary>
    public class MapView : Android.Views.ViewGroup
    {
        public MapView(Context context) : base(context)
        {
            Map = new GoogleMap(this);
        }

        public GoogleMap Map { get; private set; }

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            // The callback runs at once, before GetMapAsync returns, and the camera-change
            // listeners are told of the current target straight after it; the real MapView calls
            // back only later, once the map is ready.
            callback.OnMapReady(Map);
            Map.AnimateCamera(CameraUpdateFactory.NewLatLng(Map.CameraPosition.Target));
        }
    }

    public class UiSettings : Java.Lang.Object
    {
        public bool MyLocationButtonEnabled { get; set; } = true;
        public bool CompassEnabled { get; set; } = true;
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(Func<GoogleMap, CameraPosition> apply)
        {
            Apply = apply;
        }

        internal Func<GoogleMap, CameraPosition> Apply { get; private set; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLng(LatLng latLng)
        {
            return new CameraUpdate(m => new CameraPosition(latLng, m.CameraPosition.Zoom, m.CameraPosition.Tilt, m.CameraPosition.Bearing));
        }

        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom)
        {
            return new CameraUpdate(m => new CameraPosition(latLng, zoom, m.CameraPosition.Tilt, m.CameraPosition.Bearing));
        }

        /// <summary>
        /// The largest zoom at which the bounds fit in the view less padding on each side,
        /// centred on them; the view must have a size.
        /// </summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding)
        {
            return new CameraUpdate(m =>
            {
                if (m.View.Width == 0 || m.View.Height == 0)
                    throw new InvalidOperationException("Map size can't be 0");
                double west = Projection.X(bounds.Southwest.Longitude), east = Projection.X(bounds.Northeast.Longitude);
                double north = Projection.Y(bounds.Northeast.Latitude), south = Projection.Y(bounds.Southwest.Latitude);
                double zoomX = Math.Log(Math.Max(1, m.View.Width - 2 * padding) / (Projection.TileSize * Math.Max(east - west, 1e-12)), 2);
                double zoomY = Math.Log(Math.Max(1, m.View.Height - 2 * padding) / (Projection.TileSize * Math.Max(south - north, 1e-12)), 2);
                var zoom = (float)Math.Max(GoogleMap.MinZoom, Math.Min(GoogleMap.MaxZoom, Math.Min(zoomX, zoomY)));
                return new CameraPosition(Projection.At((west + east) / 2, (north + south) / 2), zoom, 0, 0);
            });
        }
    }

    /// <summary>
    /// Screen points for map points at the current camera: Web Mercator, north up, the camera's
    /// target in the middle of the view; tilt and bearing are not drawn.
    /// </summary>
    public class Projection : Java.Lang.Object
    {
        // 256 dp tiles on the phone's screen.
        internal const double TileSize = 256 * Android.Content.Res.Resources.Density;
        readonly CameraPosition _camera;
        readonly int _width;
        readonly int _height;

        internal Projection(CameraPosition camera, int width, int height)
        {
            _camera = camera;
            _width = width;
            _height = height;
        }

        double Scale { get { return TileSize * Math.Pow(2, _camera.Zoom); } }

        public Point ToScreenLocation(LatLng location)
        {
            return new Point(
                (int)Math.Round((X(location.Longitude) - X(_camera.Target.Longitude)) * Scale + _width / 2.0),
                (int)Math.Round((Y(location.Latitude) - Y(_camera.Target.Latitude)) * Scale + _height / 2.0));
        }

        public LatLng FromScreenLocation(Point point)
        {
            return At(X(_camera.Target.Longitude) + (point.X - _width / 2.0) / Scale, Y(_camera.Target.Latitude) + (point.Y - _height / 2.0) / Scale);
        }

        public VisibleRegion VisibleRegion
        {
            get
            {
                var farLeft = FromScreenLocation(new Point(0, 0));
                var farRight = FromScreenLocation(new Point(_width, 0));
                var nearLeft = FromScreenLocation(new Point(0, _height));
                var nearRight = FromScreenLocation(new Point(_width, _height));
                return new VisibleRegion(nearLeft, nearRight, farLeft, farRight, new LatLngBounds(nearLeft, farRight));
            }
        }

        /// <summary>
        /// Longitude and latitude as fractions of the world's width and height, from the
        /// north-west corner.
        /// </summary>
        internal static double X(double longitude)
        {
            return (longitude + 180) / 360;
        }

        internal static double Y(double latitude)
        {
            var sin = Math.Sin(latitude * Math.PI / 180);
            return 0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI);
        }

        internal static LatLng At(double x, double y)
        {
            return new LatLng(Math.Atan(Math.Sinh(Math.PI * (1 - 2 * y))) * 180 / Math.PI, x * 360 - 180);
        }
    }

    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNone = 0;
        public const int MapTypeNormal = 1;
        internal const float MinZoom = 2f;
        internal const float MaxZoom = 21f;

        IInfoWindowAdapter _infoWindowAdapter;

        internal GoogleMap(MapView view)
        {
            View = view;
            CameraPosition = new CameraPosition(new LatLng(0, 0), MinZoom, 0, 0);
        }

        internal MapView View { get; private set; }

        public List<Marker> Markers { get; } = new List<Marker>();
        public List<Polyline> Polylines { get; } = new List<Polyline>();
        public List<Polygon> Polygons { get; } = new List<Polygon>();
        public List<TileOverlay> TileOverlays { get; } = new List<TileOverlay>();

        public CameraPosition CameraPosition { get; private set; }
        public int MapType { get; set; } = MapTypeNormal;
        public bool MyLocationEnabled { get; set; }
        public UiSettings UiSettings { get; } = new UiSettings();
        public Projection Projection { get { return new Projection(CameraPosition, View.Width, View.Height); } }

        public event EventHandler<CameraChangeEventArgs> CameraChange;
        public event EventHandler<MapClickEventArgs> MapClick;
        public event EventHandler<MapLongClickEventArgs> MapLongClick;
        public event EventHandler<MarkerClickEventArgs> MarkerClick;
        public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this, options);
            Markers.Add(marker);
            return marker;
        }

        public Polyline AddPolyline(PolylineOptions options)
        {
            var polyline = new Polyline(this, options);
            Polylines.Add(polyline);
            return polyline;
        }

        public Polygon AddPolygon(PolygonOptions options)
        {
            var polygon = new Polygon(this, options);
            Polygons.Add(polygon);
            return polygon;
        }

        public TileOverlay AddTileOverlay(TileOverlayOptions options)
        {
            var overlay = new TileOverlay(this, options);
            TileOverlays.Add(overlay);
            return overlay;
        }

        /// <summary>
        /// Takes everything off the map: markers, lines, areas and tile overlays.
        /// </summary>
        public void Clear()
        {
            Markers.Clear();
            Polylines.Clear();
            Polygons.Clear();
            TileOverlays.Clear();
        }

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter)
        {
            _infoWindowAdapter = adapter;
        }

        public void AnimateCamera(CameraUpdate update)
        {
            AnimateCamera(update, null);
        }

        public void AnimateCamera(CameraUpdate update, int durationMs, ICancelableCallback callback)
        {
            // The durationMs argument is ignored, so the camera jumps in a single step; the real
            // map animates the move over that many milliseconds.
            AnimateCamera(update, callback);
        }

        /// <summary>
        /// The camera arrives at once; listeners hear the change, then the callback that it
        /// finished.
        /// </summary>
        public void AnimateCamera(CameraUpdate update, ICancelableCallback callback)
        {
            // OnCancel is never called in this stub, because the jump cannot be interrupted; the
            // real map calls it when another camera move or a user gesture stops an animation that
            // is still running.
            CameraPosition = update.Apply(this);
            CameraChange?.Invoke(this, new CameraChangeEventArgs(CameraPosition));
            callback?.OnFinish();
        }

        public void PerformMapClick(LatLng point)
        {
            MapClick?.Invoke(this, new MapClickEventArgs(point));
        }

        public void PerformMapLongClick(LatLng point)
        {
            MapLongClick?.Invoke(this, new MapLongClickEventArgs(point));
        }

        /// <summary>
        /// Unless a listener handles the tap, the marker's info window opens and the camera
        /// centres on it.
        /// </summary>
        public void PerformMarkerClick(Marker marker)
        {
            var e = new MarkerClickEventArgs(marker);
            MarkerClick?.Invoke(this, e);
            if (e.Handled)
                return;
            marker.ShowInfoWindow();
            AnimateCamera(CameraUpdateFactory.NewLatLng(marker.Position));
        }

        public void PerformInfoWindowClick(Marker marker)
        {
            InfoWindowClick?.Invoke(this, new InfoWindowClickEventArgs(marker));
        }

        /// <summary>
        /// The adapter's whole window, else its contents, else (null) the default title and
        /// snippet.
        /// </summary>
        internal Android.Views.View InfoWindowFor(Marker marker)
        {
            return _infoWindowAdapter?.GetInfoWindow(marker) ?? _infoWindowAdapter?.GetInfoContents(marker);
        }

        public interface IInfoWindowAdapter
        {
            Android.Views.View GetInfoContents(Marker marker);
            Android.Views.View GetInfoWindow(Marker marker);
        }

        public interface ICancelableCallback
        {
            void OnCancel();
            void OnFinish();
        }

        public class CameraChangeEventArgs : EventArgs
        {
            public CameraChangeEventArgs(CameraPosition position) { Position = position; }
            public CameraPosition Position { get; private set; }
        }

        public class MapClickEventArgs : EventArgs
        {
            public MapClickEventArgs(LatLng point) { Point = point; }
            public LatLng Point { get; private set; }
        }

        public class MapLongClickEventArgs : EventArgs
        {
            public MapLongClickEventArgs(LatLng point) { Point = point; }
            public LatLng Point { get; private set; }
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(Marker marker) { Marker = marker; }
            public Marker Marker { get; private set; }
            public bool Handled { get; set; }
        }

        public class InfoWindowClickEventArgs : EventArgs
        {
            public InfoWindowClickEventArgs(Marker marker) { Marker = marker; }
            public Marker Marker { get; private set; }
        }
    }
}
