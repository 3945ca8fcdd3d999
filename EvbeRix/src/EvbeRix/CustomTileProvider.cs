/*
 * Supplies tiles for a Google Maps tile overlay by fetching 256×256 image data through TileMgr for
 * the selected provider. The license key is chosen once in the constructor, while every GetTile
 * call builds a fresh TileMgr and goes online only when the active tour is not offline. A missing
 * tile or an exception both return null, and exceptions are logged.
 */
using Android.Runtime;
using Android.Gms.Maps.Model;
using Android.Graphics;
using GalleRia.Core;
using System;
using Xamarin.Forms;
using EvbeRix;
using GalleRia.UI;
using GalleRia.Service;

namespace EvbeRix
{
	public class CustomTileProvider : Java.Lang.Object, ITileProvider
	{
		const int TILE_WIDTH = 256;
		const int TILE_HEIGHT = 256;

		TileProvider _provider;
		string _providerKey = null;

		public CustomTileProvider(TileProvider provider)
		{
			_provider = provider;
			if (_provider == TileProvider.OpenCycleMap || _provider == TileProvider.OpenCycleMapTranport)
			{
				_providerKey = Global.Keys.OpenCycleMapLicenseKey;
			}
			else
			{
				_providerKey = string.Empty;
			}
		}

		public Tile GetTile(int x, int y, int zoom)
		{
			try
			{
				var webTileMgr = new TileMgr(Global.GetClient(true).GetLogger(), Global.Cache, _provider, _providerKey, !Global.Cache.ActiveTour.Get(true).UseOffline);
				var data = webTileMgr.Get(x, y, zoom);
				// A null result from TileMgr is passed on as a null tile.
				return (data == null ? null : new Tile(TILE_WIDTH, TILE_HEIGHT, data));
			}
			catch (Exception e)
			{
				new GalleRia.Android.Log().Error(e.Message);
			}
			return null;
		}
	}
}
