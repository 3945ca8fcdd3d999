/*
 * Adapter between the shared map model and the Google Maps Android API. The Add methods turn a
 * PMarker, Track or PArea into marker, polyline or polygon options, add them to the MapView's map
 * and return the native object. Callers keep that object and later pass it to the matching Remove
 * method. Marker icons are chosen by marker type and context and loaded from app assets, some at
 * double size. The remaining methods read size, zoom and visible bounds from a MapView, with fixed
 * fallback values when that fails.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Android.Graphics;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using GalleRia.Service;
using Marker = Android.Gms.Maps.Model.Marker;
using static GalleRia.UI.Global;

namespace EvbeRix
{
    [Android.Runtime.PreserveAttribute(AllMembers = true)]
    public class PlatformMap : GalleRia.Core.IPlatformMap
	{
		public PlatformMap()
		{
		}

		/// <summary>
		/// Keeps only the hue of c, because the default marker can be tinted by hue alone;
		/// saturation and brightness are dropped.
		/// </summary>
		BitmapDescriptor ColorToBitmapDescriptor(Color c)
		{
			float[] hsv = new float[3];
			Color.ColorToHSV(c, hsv);
            return BitmapDescriptorFactory.DefaultMarker(hsv[0]);
		}

		/// <summary>
		/// The shadow marker is optional and is removed only when present.
		/// </summary>
		public void RemoveMarkerFromPlatformMap(GalleRia.Core.PMarker m)
		{
			Marker marker = m.PlatformObject as Marker;
			marker.Remove();
            if (m.PlatformObjectShadow != null)
            {
                Marker shadow = m.PlatformObjectShadow as Marker;
                shadow.Remove();
            }
		}

		public void RemoveTrackFromPlatformMap(object o)
		{
			Polyline track = o as Polyline;
			track.Remove();
		}

		public void RemoveAreaFromPlatformMap(object o)
		{
            Polygon area = o as Polygon;
            area.Remove();
		}

		public GalleRia.Core.TourBoundsByCorners BoundsBuilder(List<LatLong> points)
		{
			return GalleRia.Core.MapCalc.BoundsBuilder(points);
		}

		public object AddMarkerToPlatformMap(GalleRia.Core.PMarker m, object mapView)
		{
			string imageName;

			MapView nativeMapView = mapView as MapView;
			MarkerOptions options = new MarkerOptions();
			BitmapDescriptor image;

			options.SetPosition(new Android.Gms.Maps.Model.LatLng(m.LatLong.Lat, m.LatLong.Lng));
			// Title and snippet are set only when non-empty; several marker types below overwrite
			// the snippet with the raw context string.
			if (!string.IsNullOrEmpty(m.Title)) options.SetTitle(m.Title);
            if (!string.IsNullOrEmpty(m.Desc)) options.SetSnippet(m.Desc);

            switch (m.MarkerType)
            {
				case GalleRia.Core.VPOIType.Blog:
                    options.SetIcon(Get2XBitmapFromAsset("marker_blog.png"));
                    break;
                case GalleRia.Core.VPOIType.Sponsor:
                    options.SetIcon(BitmapDescriptorFactory.DefaultMarker());
                    break;
                case GalleRia.Core.VPOIType.Waypoint:
                    // Context holds a serialized WaypointContext; when it cannot be read as one,
                    // the generic waypoint icon is used at double size.
                    GalleRia.Core.WaypointContext wc = GalleRia.Core.Serialization.StringToObject(m.Context, typeof(GalleRia.Core.WaypointContext)) as GalleRia.Core.WaypointContext;
                    if (wc != null)
                    {
                        options.SetSnippet(m.Context);
                        string f;
                        if (!string.IsNullOrEmpty(wc.PrimarySubTag))
                        {
                            wc.PrimarySubTag = wc.PrimarySubTag ?? "";
                            // The asset name is the lowercased sub-tag with every character
                            // outside 0-9 and a-z replaced by an underscore, so 'Bike Shop'
                            // becomes markersubcat_bike_shop.png. If that asset is missing, no
                            // icon is set and Maps shows its default marker.
                            f = string.Format("markersubcat_{0}.png", Regex.Replace(wc.PrimarySubTag.ToLower(), @"[^0-9a-z]", "_"));
                            image = GetBitmapFromAsset(f);
                            if (image != null) options.SetIcon(image);
                        }
                        else
                        {
                            // Without a sub-tag, the category name is turned into an asset name
                            // the same way; this branch falls back to the default marker
                            // explicitly.
                            f = string.Format("markersubcat_{0}.png", Regex.Replace(wc.GalleRiaCategory.ToString().ToLower(), @"[^0-9a-z]", "_"));
                            image = GetBitmapFromAsset(f);
                            if (image != null) options.SetIcon(image);
                            else options.SetIcon(BitmapDescriptorFactory.DefaultMarker());
                        }
                    }
                    else
                    {
                        options.SetIcon(Get2XBitmapFromAsset("marker_waypoint.png"));
                    }
                    break;
                case GalleRia.Core.VPOIType.Bikeshare:
                    imageName = "marker_bikeshare.png";
                    if (!string.IsNullOrEmpty(m.Context))
                    {
                        int variant = 0;
                        // An integer context picks a numbered variant, so '3' gives
                        // marker_bikeshare3.png; any other text keeps the plain icon.
                        if (Int32.TryParse(m.Context, out variant))
                        {
							imageName = string.Format("marker_bikeshare{0}.png", variant);
						}
                    }
					options.SetIcon(Get2XBitmapFromAsset(imageName));
                    break;
				case GalleRia.Core.VPOIType.Wind:
				{
                    Weather w = GalleRia.Core.Serialization.StringToObject(m.Context, typeof(Weather)) as Weather;
                    if (w != null)
					{
                        string f;
                        // Wind speed is bucketed in miles per hour: below 5 is low, below 15 is
                        // med, otherwise high, so 10 mph gives marker_wind_med.png.
                        if (GalleRia.Core.Calculations.MetersPerSecondToMilesPerHour(w.windspeed) < 5) f = "low";
                        else if (GalleRia.Core.Calculations.MetersPerSecondToMilesPerHour(w.windspeed) < 15) f = "med";
						else f = "high";
                        image = GetBitmapFromAsset(String.Format("marker_wind_{0}.png", f));
						// When the wind asset is missing, no icon, rotation or snippet is set.
						if (image != null)
						{
							options.SetIcon(image);
							// The rotation combines the wind direction with the camera bearing at
							// the moment the marker is added.
							options.SetRotation(GalleRia.Core.Calculations.WindDegreesToMapBearing(Convert.ToSingle(w.winddeg), Convert.ToSingle(nativeMapView.Map.CameraPosition.Bearing)));
							options.SetSnippet(m.Context);

							options.Anchor(0.5f, 0.5f); // FIX FOR ANDROID COMPASS not rotating with camera bearing
							options.InfoWindowAnchor(0f, 0f); //FIX FOR ANDROID COMPASS not rotating with camera bearing
							options.Flat(true); //FIX FOR ANDROID COMPASS not rotating with camera bearing
						}
					}
					break;
				}
				case GalleRia.Core.VPOIType.Hazard:
				{
                    GalleRia.Core.HazardContext h = GalleRia.Core.Serialization.StringToObject(m.Context, typeof(GalleRia.Core.HazardContext)) as GalleRia.Core.HazardContext;
					// If the context does not deserialize or has no HazardPOI, no icon is set and
					// Maps shows its default marker.
					if (h?.HazardPOI != null)
					{
						options.SetSnippet(m.Context);
                        switch (h.HazardPOI.HazardType)
						{
                            case HazardType.Fire:
								options.SetIcon(GetBitmapFromAsset("marker_fire.png"));
								break;
							default:
								options.SetIcon(GetBitmapFromAsset("marker_hazard.png"));
								break;
						}
					}
					break;
				}
				case GalleRia.Core.VPOIType.Friend:
                 {
                    Uri url = null;
                    var success = false;
                        if (Uri.TryCreate(m.ImageURL, UriKind.Absolute, out url))
                        {
                            // The last path segment of the image URL is searched for a use type
                            // and a colour, so .../hiker_blue.png gives marker_hiker_blue.png.
                            var f = url.Segments[url.Segments.Length - 1];
                            var useType = GetPart(f, new string[] { "cycle", "hiker", "motorcycling" });
                            var useColor = GetPart(f, new string[] { "green", "pink", "blue", "ornage", "red" });
                            var filename = string.Format("marker_{0}_{1}.png", useType, useColor);
                            try
                            {
                                // Get2XBitmapFromAsset returns null for a missing asset rather
                                // than throwing, so success is set only when an icon was loaded.
                                options.SetIcon(Get2XBitmapFromAsset(filename));
                                success = options.Icon != null;
                            }
                            catch { }
                        }
                        // A URL that is not absolute, or an asset that fails to load, falls back
                        // to the green cycle icon.
                        if (!success)
                        {
                         options.SetIcon(Get2XBitmapFromAsset("marker_cycle_green.png"));
                       }
                    break;
                 }
                case GalleRia.Core.VPOIType.Cluster:
                    options.SetIcon(Get2XBitmapFromAsset("marker_cluster.png"));
                    options.SetAlpha(0.75f);
                    break;
                case GalleRia.Core.VPOIType.Route:
                case GalleRia.Core.VPOIType.Notification:
                    // The numbers are hue angles in degrees for the default marker, one per
                    // context; any other context keeps the default hue.
                    switch (m.Context)
                    {
                        case "Event":
                            options.SetIcon(BitmapDescriptorFactory.DefaultMarker(60f));
                            break;
                        case "Local":
                            options.SetIcon(BitmapDescriptorFactory.DefaultMarker(270f));
                            break;
                        case "Personal":
                            options.SetIcon(BitmapDescriptorFactory.DefaultMarker(210f));
                            break;
                        case "Tour":
                            options.SetIcon(BitmapDescriptorFactory.DefaultMarker(240f));
                            break;
                        default:
                            options.SetIcon(BitmapDescriptorFactory.DefaultMarker());
                            break;
                    }
                    break;
				// These three types load their icons at the asset's own size, not doubled.
				case GalleRia.Core.VPOIType.BlogPost:
					options.SetIcon(GetBitmapFromAsset("marker_cycle_green.png"));
					break;
				case GalleRia.Core.VPOIType.TourHistory:
					options.SetIcon(GetBitmapFromAsset("marker_pushpingreen.png"));
					break;
				case GalleRia.Core.VPOIType.TourLive:
					options.SetIcon(GetBitmapFromAsset("marker_pushpinred.png"));
					break;
                default:
                    options.SetIcon(BitmapDescriptorFactory.DefaultMarker());
                    break;
            }

			// Returns the native Marker; RemoveMarkerFromPlatformMap later casts
			// PMarker.PlatformObject back to this type.
			return nativeMapView.Map.AddMarker(options);
		}

		public object AddTrackToPlatformMap(GalleRia.Core.Track track, object mapView)
		{
			// Planning tracks get one colour and every other track type another, both 10 px wide.
			// Z-index 1 draws the line above overlays left at the default z-index of 0.
			PolylineOptions polylineOptions = track.TrackType == GalleRia.Core.TrackType.Planning ? new PolylineOptions().InvokeColor(unchecked((int)0x7FFF00FF)).InvokeWidth(10) : new PolylineOptions().InvokeColor(unchecked((int)0x7F0000FF)).InvokeWidth(10);

			polylineOptions.InvokeZIndex(1);

			// Points are added in trackpoint order, which fixes the order in which the line is
			// drawn.
			foreach (var tp in track.Trackpoints)
				polylineOptions.Add(new Android.Gms.Maps.Model.LatLng(tp.LatLong.Lat, tp.LatLong.Lng));

			return (mapView as MapView).Map.AddPolyline(polylineOptions);
		}

		public object AddAreaToPlatformMap(GalleRia.Core.PArea area, object mapView)
		{
            PolygonOptions polygonOptions = new PolygonOptions();

			int color = 0;

			// The fill colour is picked by hazard level, with a separate value for any other type.
			switch (area.HazardType)
			{
				case GalleRia.Service.HazardType.High:
                    color = unchecked((int)0x7F1565C0);
					break;
				case GalleRia.Service.HazardType.Moderate:
                    color = unchecked((int)0x7FBB8FCE);
					break;
                case GalleRia.Service.HazardType.Low:
                    color = unchecked((int)0x7F707B7C);
					break;
                case GalleRia.Service.HazardType.Closed:
                    color = unchecked((int)0x7FC70039);
					break;
                default:
					color = unchecked((int)0x7FFF00FF);
					break;
			}

            polygonOptions = new PolygonOptions().InvokeFillColor(color).InvokeStrokeWidth(1);
				
			polygonOptions.InvokeZIndex(1);

            // Vertices follow the order of area.Area; the polygon closes itself between the last
            // and first point.
            foreach (var tp in area.Area)
                polygonOptions.Add(new Android.Gms.Maps.Model.LatLng(tp.LatLong.Lat, tp.LatLong.Lng));
				
			return (mapView as MapView).Map.AddPolygon(polygonOptions);
		}

		public GalleRia.Service.MapBounds GetCurrentMapBounds(object map)
		{
			var m = map as MapView;
			// A null or non-MapView argument yields an empty MapBounds instead of throwing.
			if (m == null) return new GalleRia.Service.MapBounds();
			return new GalleRia.Service.MapBounds(
								new GalleRia.Service.LatLong(
                                    m.Map.Projection.VisibleRegion.LatLngBounds.Northeast.Latitude, 
                                    m.Map.Projection.VisibleRegion.LatLngBounds.Northeast.Longitude),
                                new GalleRia.Service.LatLong(
                                    m.Map.Projection.VisibleRegion.LatLngBounds.Southwest.Latitude, 
                                    m.Map.Projection.VisibleRegion.LatLngBounds.Southwest.Longitude));
		}

		/// <summary>
		/// Returns the first entry of options that occurs in f, the first entry when none does, and
		/// an empty string for an empty array. With the colour list, 'cycle_red.png' gives 'red'
		/// and 'x.png' gives 'green'.
		/// </summary>
		string GetPart(string f, string[] options)
		{
			if (options.Length == 0) return "";
			foreach (string o in options)
				if (f.Contains(o)) return o;
			return options[0];
		}

		/// <summary>
		/// Returns null when the asset cannot be opened. Otherwise the bitmap is doubled in each
		/// dimension without filtering, so a 24x32 asset becomes 48x64.
		/// </summary>
		BitmapDescriptor Get2XBitmapFromAsset(string filePath)
		{
			Bitmap bitmap = null;

			try
			{
                using (var stream = Android.App.Application.Context.Assets.Open(filePath))
                    bitmap = BitmapFactory.DecodeStream(stream);
			}
			catch (Exception)
			{
				return null;
			}

			bitmap = Bitmap.CreateScaledBitmap(bitmap, bitmap.Width * 2, bitmap.Height * 2, false);
			return BitmapDescriptorFactory.FromBitmap(bitmap);
		}

		/// <summary>
		/// Loads the asset the same way as Get2XBitmapFromAsset but keeps its own size.
		/// </summary>
		BitmapDescriptor GetBitmapFromAsset(string filePath)
		{
			Bitmap bitmap = null;

			try
			{
				using (var stream = Android.App.Application.Context.Assets.Open(filePath))
					bitmap = BitmapFactory.DecodeStream(stream);
			}
			catch (Exception)
			{
				return null;
			}

			return BitmapDescriptorFactory.FromBitmap(bitmap);
		}


        /// <summary>
        /// Any failure, including a null or non-MapView argument, is logged and reported as a
        /// height of 100.
        /// </summary>
        public int GetHeight(object mapView)
        {
            try
            {
                return (mapView as MapView).Height;
            }
            catch (Exception ex)
            {
				new GalleRia.Android.Log().Error(string.Format("GetHeight:{0}",ex.Message));
				return 100;
            }
        }

        /// <summary>
        /// Uses the same fallback as GetHeight: the failure is logged and 100 is returned.
        /// </summary>
        public int GetWidth(object mapView)
        {
            try
            {
                return (mapView as MapView).Width;
            }
            catch (Exception ex)
			{
				new GalleRia.Android.Log().Error(string.Format("GetWidth:{0}", ex.Message));
				return 100;
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds the float zoom to the nearest integer with ties to even, so 12.5
        /// gives 12 and 13.5 gives 14. A failure is logged and gives 10.
        /// </summary>
        public int GetZoom(object mapView)
        {
            try
            {
				return Convert.ToInt32((mapView as MapView).Map.CameraPosition.Zoom);
            }
			catch (Exception ex)
			{
				new GalleRia.Android.Log().Error(string.Format("GetZoom:{0}", ex.Message));
				return 10;
            }
        }
	}
}
