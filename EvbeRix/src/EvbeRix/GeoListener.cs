/*
 * Follows the device location through CrossGeolocator to keep the map centered while MoveMap is
 * on. Start subscribes to position and error events and begins listening; each update pans the
 * camera on the main thread and redraws the VMap, then redraws again once the animation finishes
 * through CancelableCallback. Stop ends listening and detaches both handlers.
 */
using System;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Widget;

using GalleRia.Core;
using Xamarin.Forms;
using Geolocator.Plugin;
using EvbeRix;
using GalleRia.UI;
using Geolocator.Plugin.Abstractions;

namespace EvbeRix
{
	public class GeoListener
	{
		Android.Content.Context _ctx = null;
		ICacheManager _cache = null;
		MapView _mapView = null;
		CustomMap _customMap = null;
		GoogleMap _googleMap = null;

		public GeoListener(MapView m, CustomMap c, GoogleMap g)
		{
			_ctx = Android.App.Application.Context;
			_cache = Global.Cache;
			_mapView = m;
			_customMap = c;
			_googleMap = g;
		}

		public void StartLocationListening()
		{
			IGeolocator locator = CrossGeolocator.Current;

			if (locator != null && locator.IsGeolocationAvailable && locator.IsGeolocationEnabled)
			{
				locator.DesiredAccuracy = 50;

				// The IsListening check keeps the handlers from being attached twice when MoveMap
				// is switched on repeatedly.
				if (locator != null && !locator.IsListening && locator.IsGeolocationAvailable && locator.IsGeolocationEnabled)
				{
					locator.PositionChanged += Locator_PositionChanged;
					locator.PositionError += Locator_PositionError;
					// Listening uses a 30000 ms minimum time and a 100 minimum distance between
					// updates, without heading.
					locator.StartListening(30000, 100, false);
				}
			}
		}

		void Locator_PositionChanged(object sender, Geolocator.Plugin.Abstractions.PositionEventArgs e)
		{
			// Position events can arrive off the UI thread, and Google Maps calls must run on the
			// main thread.
			Device.BeginInvokeOnMainThread(() =>
			{
				// The map is drawn once right away and again in OnFinish after the pan completes;
				// a cancelled pan gets only the first draw.
				_googleMap.AnimateCamera(CameraUpdateFactory.NewLatLng(new LatLng(e.Position.Latitude, e.Position.Longitude)), new CancelableCallback(_customMap, _mapView));
				if (_customMap != null && _customMap.VMap != null)
				{
					_customMap.VMap.DrawMapContent(_customMap.TourBounds, _mapView);
				}
			});
		}

		public void StopLocationListening()
		{
			IGeolocator locator = CrossGeolocator.Current;

			// Stopped even if location was disabled after starting, so the handlers do not stay
			// attached.
			if (locator != null)
			{
				locator.StopListening();
				locator.PositionChanged -= Locator_PositionChanged;
				locator.PositionError -= Locator_PositionError;
				locator = null;
			}
		}

		void Locator_PositionError(object sender, Geolocator.Plugin.Abstractions.PositionErrorEventArgs e)
		{
			Global.Logger.Error(string.Format("Geolocation error: {0}", e.Error));
			return;
		}


		/// <summary>
		/// Animation callback whose OnFinish redraws the VMap for the final camera position;
		/// OnCancel does nothing.
		/// </summary>
		private class CancelableCallback : Java.Lang.Object, GoogleMap.ICancelableCallback
		{
			CustomMap _customMap = null;
			MapView _mapView = null;

			public CancelableCallback(CustomMap c, MapView m)
			{
				_customMap = c;
				_mapView = m;
			}

			public void OnCancel()
			{
			}

			public void OnFinish()
			{
				_customMap.VMap.DrawMapContent(_customMap.TourBounds, _mapView);
			}
		}
	}
}
