/*
 * Android renderer for CustomMap that draws the map through the element's VMap and keeps the
 * native Google map and the shared CustomMap element in sync. On the first layout pass it requests
 * the native map, and OnMapReady then hooks the camera, click, long-press and info-window
 * handlers. Property changes on the element are turned into VMap layer updates followed by a
 * redraw, and tile-source changes switch between the native normal map and a custom tile overlay.
 * Camera moves publish the visible bounds back to the element as MapState. Long presses place up
 * to two distance markers snapped to the route through DistPos1 and DistPos2.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Maps.Android;
using EvbeRix;
using GalleRia.UI;
using Xamarin.Forms.Platform.Android;
using GalleRia.Core;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Runtime;
using Geolocator.Plugin.Abstractions;

[assembly: ExportRenderer(typeof(CustomMap), typeof(CustomMapRenderer))]
namespace EvbeRix
{
	public class CustomMapRenderer : MapRenderer, IOnMapReadyCallback
	{
		/// <summary>
		/// Set on the first layout pass and never cleared; it makes sure the map is requested once,
		/// and it gates several of the redraw cases in OnElementPropertyChanged.
		/// </summary>
		private bool _okToDraw = false;
		/// <summary>
		/// The overlay currently showing custom tiles; SetTileProvider removes it before adding
		/// another, so at most one is attached.
		/// </summary>
		private TileOverlay _tileOverlay = null;
		/// <summary>
		/// Null until OnMapReady runs, so each handler that uses it checks for null or runs only
		/// after the map is ready.
		/// </summary>
		private GoogleMap _googleMap = null;
		/// <summary>
		/// Created lazily on the first MoveMap change and reused for every later start and stop.
		/// </summary>
		private GeoListener _geoListener = null;

		CustomMap _customMap
		{
			get { return Element as CustomMap; }
		}

		public CustomMapRenderer()
		{
			Global.Logger.Info("Initializing CustomMapRenderer");
		}

		/// <summary>
		/// Constructor the Xamarin.Android runtime uses to wrap an existing Java instance; it does
		/// no setup of its own.
		/// </summary>
		public CustomMapRenderer(IntPtr p, JniHandleOwnership o)
		{
		}

		/// <summary>
		/// Reached through GetMapAsync, which the layout handler calls only once, so each event
		/// handler is attached a single time.
		/// </summary>
		public void OnMapReady(GoogleMap googleMap)
		{
			_googleMap = googleMap;
			_googleMap.CameraChange += NativeMap_CameraChange;
			_googleMap.SetInfoWindowAdapter(new MapInfoWindow());
			_googleMap.InfoWindowClick += Map_InfoWindowClick;
			_googleMap.MarkerClick += Map_MarkerClick;
			_googleMap.MyLocationEnabled = true;
			_googleMap.MapLongClick += HandleMapLongClick;
			_googleMap.MapClick += Map_MapClick;
		}

		protected override void OnElementChanged(ElementChangedEventArgs<View> e)
		{
			base.OnElementChanged(e);
			var _mapView = Control as MapView; //Instance of current MapReader
			if (_mapView != null)
			{
				//ready the map to be drawn
				_mapView.ViewTreeObserver.GlobalLayout += (sender, te) =>
				{
					if (!_okToDraw)
					{
						_okToDraw = true;
						_mapView.GetMapAsync(this);
					}
				};
			}
		}

		private void NativeMap_CameraChange(object sender, GoogleMap.CameraChangeEventArgs e)
		{
			// Camera events can arrive before an element is attached or before the native map is
			// stored.
			if (_customMap == null | _googleMap == null)
			{
				return;
			}

			// For offline tours the zoom is capped at OfflineTourCalc.MaxZoom; the corrective
			// animation produces another camera change at MaxZoom, which then takes the redraw
			// branch.
			if (_customMap.Tour != null && _customMap.Tour.UseOffline && e.Position.Zoom > OfflineTourCalc.MaxZoom)
			{
				_googleMap.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(e.Position.Target, OfflineTourCalc.MaxZoom));
			}
			else
			{
				MapView _mapView = Control as MapView; //Instance of current MapReader
				if (_mapView != null && _customMap.VMap != null)
				{
					_customMap.VMap.DrawMapContent(null, _mapView);

					// When the map is tilted or rotated the visible region is a quadrilateral, so
					// min and max over its four corners give the enclosing box; for example,
					// corner latitudes 10, 10.5, 9.8 and 10.2 give NE 10.5 and SW 9.8.
					double[] lats = { _googleMap.Projection.VisibleRegion.FarLeft.Latitude, _googleMap.Projection.VisibleRegion.FarRight.Latitude, _googleMap.Projection.VisibleRegion.NearLeft.Latitude, _googleMap.Projection.VisibleRegion.NearRight.Latitude };
					double[] lons = { _googleMap.Projection.VisibleRegion.FarLeft.Longitude, _googleMap.Projection.VisibleRegion.FarRight.Longitude, _googleMap.Projection.VisibleRegion.NearLeft.Longitude, _googleMap.Projection.VisibleRegion.NearRight.Longitude };

					// Assigning State publishes the new center and bounds to the shared element.
					_customMap.State = new MapState
					{
						Center = new GalleRia.Service.LatLong(e.Position.Target.Latitude, e.Position.Target.Longitude),
						NE = new GalleRia.Service.LatLong(max(lats), max(lons)),
						SW = new GalleRia.Service.LatLong(min(lats), min(lons))
					};
				}
			}
		}

		/// <summary>
		/// Returns double.MinValue for an empty array; here it is only called with the four corner
		/// values.
		/// </summary>
		private double max(double[] a)
		{
			double m = double.MinValue;
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] > m)
				{
					m = a[i];
				}
			}
			return m;
		}

		/// <summary>
		/// Returns double.MaxValue for an empty array; like max, it only receives four values here.
		/// </summary>
		private double min(double[] a)
		{
			double m = double.MaxValue;
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] < m)
				{
					m = a[i];
				}
			}
			return m;
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			MapView _mapView = Control as MapView; //Instance of current MapReader
			// Before OnMapReady there is no native map to draw on, so every property change is
			// ignored until then.
			if (_mapView == null | _googleMap == null)
			{
				return;
			}

			if (e.PropertyName.Equals("Tour"))
			{
				// The order matters: the camera moves first, then both the VMap and the native
				// overlays are cleared, the tour is rebuilt and drawn, and finally tiles are set,
				// with offline tours always using OpenCycleMap.
				CenterOnTourBounds(_customMap.TourBounds);

				_customMap.VMap.RemoveEverythingFromMap();
				_googleMap.Clear();

				_customMap.VMap.AddTourContentToVMap(_customMap.Tour);
				_customMap.VMap.DrawMapContent(_customMap.TourBounds, _mapView);

				SetTileProvider(_mapView, (_customMap.Tour.UseOffline == true ? TileProvider.OpenCycleMap : _customMap.MapTileSource));
			}

			if (e.PropertyName.Equals("ServiceSearchResults"))
			{
				_customMap.VMap.AddSearchServicesResultsToVMap(_customMap.ServiceSearchResults, Global.Cache.ActiveTour.Get(true));
				_customMap.VMap.DrawMapContent(null, _mapView);
			}

			// TourSearchResults, FriendPositions, ElePos and DistPos changes are drawn only after
			// the first layout pass, while Tour and ServiceSearchResults are not gated this way.
			if (e.PropertyName.Equals("TourSearchResults") && _okToDraw)
			{
				_customMap.VMap.AddTourSearchResultsToVMap(Global.Layers.TourResults);
				_customMap.VMap.DrawMapContent(null, Control);
			}

			if (e.PropertyName.Equals("FriendPositions") && _okToDraw)
			{
				// Returning here skips only the remaining branches, which cannot match a
				// FriendPositions change.
				if (_customMap.FriendPositions == null)
				{
					return;
				}
				_customMap.VMap.AddFriendsToVMap(_customMap.FriendPositions, VMapLayerType.Friends);
				_customMap.VMap.DrawMapContent(null, Control);
			}

			if (e.PropertyName.Equals("MapTileSource"))
			{
				SetTileProvider(_mapView, _customMap.MapTileSource);
			}

			if (e.PropertyName.Equals("MoveMap"))
			{
				if (_geoListener == null)
				{
					_geoListener = new GeoListener(_mapView, _customMap, _googleMap);
				}
				// MoveMap on starts following the device location; off stops it and removes the
				// location handlers.
				if (_customMap.MoveMap)
				{
					_geoListener.StartLocationListening();
				}
				else
				{
					_geoListener.StopLocationListening();
				}
			}

			if (e.PropertyName.Equals("ElePos") && _okToDraw)
			{
				_customMap.VMap.AddElePos(_customMap.ElePos);
				_customMap.VMap.DrawMapContent(null, Control);
			}

			if (e.PropertyName.Equals("DistPos1") && _okToDraw)
			{
				_customMap.VMap.AddDistPos(_customMap.DistPos1, 1);
				_customMap.VMap.DrawMapContent(null, Control);
			}

			if (e.PropertyName.Equals("DistPos2") && _okToDraw)
			{
				_customMap.VMap.AddDistPos(_customMap.DistPos2, 2);
				_customMap.VMap.DrawMapContent(null, Control);
			}
		}

		private void Map_MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
		{
			var marker = e.Marker;

			// A marker titled "cluster" zooms one level in on its position over 250 ms and
			// consumes the click, so no info window opens; any other marker falls back to the
			// map's default click handling.
			if (marker.Title == "cluster")
			{
				NativeMap.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(marker.Position.Latitude, marker.Position.Longitude), NativeMap.CameraPosition.Zoom + 1), 250, null);
				e.Handled = true;
			}
			else
			{
				e.Handled = false;
			}
		}

		void Map_MapClick(object sender, GoogleMap.MapClickEventArgs e)
		{
			// Any tap on the map itself asks the element to clear the distance-calculation
			// markers.
			_customMap.ClearCalculationMarkers = true;
		}

		private void Map_InfoWindowClick(object sender, GoogleMap.InfoWindowClickEventArgs e)
		{
			var marker = e.Marker;
			// A marker at exactly 0,0 is treated as having no real position and is not reported.
			if (marker.Position.Latitude == 0 && marker.Position.Longitude == 0)
			{
				return;
			}

			_customMap.SelectedMarkerPos =
				new Xamarin.Forms.Maps.Position(marker.Position.Latitude, marker.Position.Longitude);
		}

		/// <summary>
		/// Handles the two bounds shapes; any other TourBounds type leaves the camera where it is.
		/// In NewLatLngBounds the 12 is padding in pixels around the box.
		/// </summary>
		private void CenterOnTourBounds(GalleRia.Core.TourBounds tourBounds)
		{
			if (tourBounds is TourBoundsByCenterAndZoom)
			{
				//center on waypoint
				var c = (TourBoundsByCenterAndZoom)tourBounds;
				_googleMap.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(c.Pos.Lat, c.Pos.Lng), (float)c.Zoom));
			}

			if (tourBounds is TourBoundsByCorners)
			{
				var c = (TourBoundsByCorners)tourBounds;
				var geo = new LatLngBounds(new LatLng(c.SouthWest.Lat, c.SouthWest.Lng), new LatLng(c.NorthEast.Lat, c.NorthEast.Lng));
				_googleMap.AnimateCamera(CameraUpdateFactory.NewLatLngBounds(geo, 12));

			}
		}

		/// <summary>
		/// Removes any existing overlay first. For Google tiles the native normal map is used, and
		/// only when switching back from another source are the map and VMap cleared and rebuilt,
		/// since Clear wipes all markers. For any other source the native base map is hidden with
		/// MapTypeNone so that only the custom overlay shows.
		/// </summary>
		private void SetTileProvider(MapView _mapView, TileProvider tileProvider)
		{
			if (_tileOverlay != null)
			{
				_tileOverlay.Remove();
				_tileOverlay.Visible = false;
				_tileOverlay = null;
			}

			if (tileProvider == TileProvider.Google)
			{
				if (_googleMap.MapType != GoogleMap.MapTypeNormal)
				{
					_googleMap.MapType = GoogleMap.MapTypeNormal;

					_googleMap.Clear();
					_customMap.VMap.RemoveEverythingFromMap();
					_customMap.VMap.AddTourContentToVMap(_customMap.Tour);
					_customMap.VMap.AddSearchServicesResultsToVMap(_customMap.ServiceSearchResults, _customMap.Tour);
					_customMap.VMap.DrawMapContent(_customMap.TourBounds, _mapView);
				}
			}
			else
			{
				_googleMap.MapType = GoogleMap.MapTypeNone;

				var options = new TileOverlayOptions()
					.InvokeTileProvider(new CustomTileProvider(tileProvider));
				options.Visible(true);
				options.InvokeZIndex(0);

				_tileOverlay = _googleMap.AddTileOverlay(options);
			}
		}

		void HandleMapLongClick(object sender, GoogleMap.MapLongClickEventArgs e)
		{
			var map = (MapView)Control;
			var pos = e.Point;
			// A long press at exactly 0,0 is ignored, as with info-window clicks.
			if (pos.Latitude == 0 && pos.Longitude == 0)
			{
				return;
			}

			var position = new Xamarin.Forms.Maps.Position(pos.Latitude, pos.Longitude);
			PlaceDistanceCalcMarkerOnMap(position, map);
		}

		/// <summary>
		/// The marker is drawn at the tapped point, but the stored DistPos is the nearest point on
		/// the route. The first press fills DistPos1, and every later press overwrites DistPos2.
		/// The redraw uses the currently visible bounds, so the camera does not move.
		/// </summary>
		private void PlaceDistanceCalcMarkerOnMap(Xamarin.Forms.Maps.Position pos, MapView _mapView)
		{
			var roadPos = _customMap.VMap.FindNearestPointOnRoute(new GalleRia.Core.Position { Latitude = pos.Latitude, Longitude = pos.Longitude });
			_customMap.VMap.AddDistPos(new GalleRia.Core.Position { Latitude = pos.Latitude, Longitude = pos.Longitude }, (_customMap.DistPos1 == null ? 1 : 2));

			var ne = _googleMap.Projection.VisibleRegion.LatLngBounds.Northeast;
			var sw = _googleMap.Projection.VisibleRegion.LatLngBounds.Southwest;
			var corners = new GalleRia.Core.TourBoundsByCorners { NorthEast = new GalleRia.Service.LatLong(ne.Latitude, ne.Longitude), SouthWest = new GalleRia.Service.LatLong(sw.Latitude, sw.Longitude) };

			_customMap.VMap.DrawMapContent(corners, _mapView);

			if (_customMap.DistPos1 == null)
			{
				_customMap.DistPos1 = roadPos;
			}
			else
			{
				_customMap.DistPos2 = roadPos;
			}
		}
	}
}
