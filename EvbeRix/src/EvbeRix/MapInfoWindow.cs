/*
 * Builds Google Maps info-window contents from the marker's Snippet, which holds a serialized
 * object. GetInfoWindow returns null, so the default frame is kept and GetInfoContents supplies
 * the body. The snippet is tried as a waypoint with an ID, then as weather with a positive station
 * ID, then as any non-null hazard, and the first match picks the layout; if none matches, null is
 * returned and the default contents are shown. Every view is built in code with the application
 * context and black text, and the weather and hazard details go into TableLayout label/value rows
 * through AddRow.
 */
using System;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Runtime;
using Android.Views;

using EvbeRix;
using GalleRia.UI;
using Android.Widget;
using GalleRia.Core;
using GalleRia.Service;
using Marker = Android.Gms.Maps.Model.Marker;

namespace EvbeRix
{
	public class MapInfoWindow : Java.Lang.Object, GoogleMap.IInfoWindowAdapter
	{
		public Android.Views.View GetInfoContents(Marker p0)
		{
			var waypoint = Serialization.StringToObject(p0.Snippet, typeof(WaypointContext)) as WaypointContext;
			if (waypoint != null && !string.IsNullOrEmpty(waypoint.WaypointID))
			{
				return GetInfoContents_Waypoint(p0, waypoint);
			}
			var weather = Serialization.StringToObject(p0.Snippet, typeof(Weather)) as Weather;
			if (weather != null && weather.stationID > 0)
			{
				return GetInfoContents_Weather(p0, weather);
			}
			var hazard = Serialization.StringToObject(p0.Snippet, typeof(HazardContext)) as HazardContext;
			if (hazard != null)
			{
				return GetInfoContents_Hazard(p0, hazard);
			}
			return null;
		}

		private Android.Views.View GetInfoContents_Waypoint(Marker p0, WaypointContext ctx)
		{
			if (ctx == null | p0 == null)
			{
				return null;
			}

			var info = new LinearLayout(Android.App.Application.Context);
			info.Orientation = Android.Widget.Orientation.Vertical;

			var location = new TextView(Android.App.Application.Context);
			location.Text = p0.Title;
			location.SetTextColor(Android.Graphics.Color.Black);
			location.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info.AddView(location);

			if (ctx.Nearby != null && ctx.Nearby.Intersects != null && ctx.Nearby.Dst > 0)
			{
				// Example: 300 feet gives "Approx 300 feet"; 6336 feet gives "Approx 1.2 miles".
				var feet = Calculations.MetersToFeet(ctx.Nearby.Dst);
				// Under 100 feet gives fixed text; below 530 the value is rounded to the nearest
				// 100, so 250 feet becomes 2.5, rounds away from zero to 3 and shows 300; from 530
				// feet upward miles are shown with one decimal, so 5280 feet shows 1.0.
				var distanceFromRoute = (feet < 100 ? "Less than 100 feet from route" :
				(feet < 530 ? string.Format("Approx {0} feet from route", Math.Round(feet / 100, 0, MidpointRounding.AwayFromZero) * 100) //round to nearest 100
				: string.Format("Approx {0:F1} miles from route", feet / 5280)));

				var nearby = new TextView(Android.App.Application.Context);
				nearby.Text = distanceFromRoute;
				nearby.SetTextColor(Android.Graphics.Color.Black);
				info.AddView(nearby);
			}

			if (ctx.Tags != null)
			{
				var category = new LinearLayout(Android.App.Application.Context);
				category.Orientation = Android.Widget.Orientation.Horizontal;

				foreach (string cat in ctx.Tags)
				{
					var icon = new ImageView(Android.App.Application.Context);
					// The tag is lowercased and every character outside 0-9 and a-z becomes an
					// underscore, so "Gas Station" looks up searchsubcat_gas_station.png.
					var resourceName = string.Format("searchsubcat_{0}.png", System.Text.RegularExpressions.Regex.Replace(cat.ToLower(), @"[^0-9a-z]", "_"));
					try
					{
						int pinID = Xamarin.Forms.Platform.Android.ResourceManager.GetDrawableByName(resourceName);
						// An ID of 0 means the drawable is not found, and that tag gets no icon
						// and no log line.
						if (pinID != 0)
						{
							icon.SetImageResource(pinID);
							category.AddView(icon);

							Global.Logger.Info(string.Format("Loading infowindow: added {0}", resourceName));
						}
					}
					catch (Exception)
					{
						//only info because not all icons exist (and hence are expected to fail)
						Global.Logger.Info(string.Format("Loading infowindow: {0} not found", resourceName));
					}
				}
				// The icon row is added even if no tag produced an icon.
				info.AddView(category);
			}

			return info;
		}

		static Android.Views.View GetInfoContents_Hazard(Marker p0, HazardContext ctx)
		{
			if (ctx == null | p0 == null)
			{
				return null;
			}

			var info = new LinearLayout(Android.App.Application.Context);
			info.Orientation = Android.Widget.Orientation.Vertical;

			var name = new TextView(Android.App.Application.Context);
			name.Gravity = GravityFlags.Center;
			name.SetTextColor(Android.Graphics.Color.Black);
			name.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

			// Providers without a case here leave the title text empty.
			switch (ctx.HazardProvider)
			{
				case HazardProvider.NOAAFlood:
					name.Text = "Flooding";
					break;
				case HazardProvider.NOAASig:
					name.Text = string.Format("{0} possible", ctx.HazardPOI.POI.Nam);
					break;
				case HazardProvider.USGSFireData:
					name.Text = ctx.HazardPOI.POI.Nam;
					break;
			}

			info.AddView(name);

			var tabs = new TableLayout(Android.App.Application.Context);

			if (!string.IsNullOrEmpty(ctx.Source))
			{
				AddRow("Source", ctx.Source, tabs);
			}
			if (ctx.HazardProvider == HazardProvider.NOAAFlood && ctx.HazardPOI.POI.Tags != null)
			{
				// The tag name is matched case-insensitively, and the first match wins.
				var probability = ctx.HazardPOI.POI.Tags.Find(x => x.n.ToLower() == "probability");
				if (probability != null)
				{
					AddRow("Probability", probability.v, tabs);
				}
			}
			AddRow("Info", ctx.HazardPOI.POI.Ref, tabs);

			if (Global.Layers.CurrentHazards != null)
			{
				AddRow("Updated", Calculations.UTCToShortDateTime(Global.Layers.CurrentHazards.UpdatedOn), tabs);
			}

			info.AddView(tabs);

			return info;
		}

		static Android.Views.View GetInfoContents_Weather(Marker p0, Weather ctx)
		{
			if (ctx == null | p0 == null)
			{
				return null;
			}

			var info = new LinearLayout(Android.App.Application.Context);
			info.Orientation = Android.Widget.Orientation.Vertical;

			AddTitleRow(ctx, info);

			var tabs = new TableLayout(Android.App.Application.Context);
			// Wind speed and gusts are converted for display in mph and temperature in F by the
			// Calculations helpers; the gust row appears only when the gust is above zero.
			AddRow("Wind", string.Format("{0:F0} mph, from {1:F0}", Calculations.MetersPerSecondToMilesPerHour(ctx.windspeed), Calculations.WindDegreesToString(ctx.winddeg)), tabs);
			if (ctx.windgust > 0)
			{
				AddRow("Gusts to", string.Format("{0:F0} mph", Calculations.MetersPerSecondToMilesPerHour(ctx.windgust)), tabs);
			}
			AddRow("Weather", ctx.desc, tabs);
			AddRow("Temp", string.Format("{0:F1} F", Calculations.KelvinToFahrenheit(ctx.temp)), tabs);
			if (Global.Layers.CurrentWeather != null)
			{
				AddRow("Updated", Calculations.UTCToShortDateTime(Global.Layers.CurrentWeather.updatedOn), tabs);
			}
			info.AddView(tabs);

			return info;
		}

		private static void AddTitleRow(Weather ctx, LinearLayout v)
		{
			var title = new TextView(Android.App.Application.Context);
			title.Text = ctx.stationName;
			title.Gravity = GravityFlags.Center;
			title.SetTextColor(Android.Graphics.Color.Black);
			title.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			v.AddView(title);

			var icon = new ImageView(Android.App.Application.Context);
			// The icon view is added even when the lookup throws, in which case it stays empty.
			var resourceName = string.Format("weather_{0}.png", ctx.icon);
			try
			{
				icon.SetImageResource(Xamarin.Forms.Platform.Android.ResourceManager.GetDrawableByName(resourceName));
			}
			catch (Exception)
			{
				Global.Logger.Info(string.Format("Loading infowindow: {0} not found", resourceName));
			}
			v.AddView(icon);
		}

		/// <summary>
		/// Adds one table row with a right-aligned label ending in a colon, followed by the value.
		/// </summary>
		private static void AddRow(string lab, string val, TableLayout tab)
		{
			var row = new TableRow(Android.App.Application.Context);
			row.DividerPadding = 20;

			var label = new TextView(Android.App.Application.Context);
			label.Text = lab + ":";
			label.Gravity = GravityFlags.Right;
			label.SetTextColor(Android.Graphics.Color.Black);
			label.SetPadding(2, 2, 2, 2);
			var value = new TextView(Android.App.Application.Context);
			value.Text = val;
			value.SetTextColor(Android.Graphics.Color.Black);
			value.SetPadding(2, 2, 2, 2);

			row = new TableRow(Android.App.Application.Context);
			row.AddView(label);
			row.AddView(value);

			tab.AddView(row);
		}

		/// <summary>
		/// Returning null keeps the default window frame, so GetInfoContents is used for the body.
		/// </summary>
		public Android.Views.View GetInfoWindow(Marker p0)
		{
			return null;
		}

	}
}
