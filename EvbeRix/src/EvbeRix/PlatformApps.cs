/*
 * Android implementations of platform services for the shared app: starting system activities by
 * intent (share chooser, network and location settings, viewing a URL), keeping the screen awake,
 * and Play Store billing. Each billing call creates a fresh connection in a static field,
 * registers callbacks, then calls Connect. The work happens in the OnConnected callback, after
 * which the connection is disconnected and disposed. Purchased products reach callers only through
 * the OnProductsLoaded event, not through a return value.
 */
using System;
using Android.Net;
using Android.Content;
using GalleRia.Core;
using System.Collections.Generic;
using Xamarin.InAppBilling;

using static GalleRia.UI.Global;

namespace EvbeRix
{
    /// <summary>
    /// Preserve keeps every member of this class from being stripped by the linker.
    /// </summary>
    [Android.Runtime.PreserveAttribute(AllMembers = true)]
    public class PlatformApps : Java.Lang.Object, IPlatformApps
    {
        /// <summary>
        /// Static, so it is shared by all instances; each billing call replaces it with a new
        /// connection.
        /// </summary>
        static InAppBillingServiceConnection _serviceConnection;
        /// <summary>
        /// Created on the first KeepAwake call and reused afterwards, so acquire and release always
        /// act on the same lock.
        /// </summary>
        static Android.OS.PowerManager.WakeLock _wakeLock;
        
        public PlatformApps()
        {
        }

        /// <summary>
        /// Returns whichever connection the latest LoadPurchasedItems or Purchase call created, or
        /// null if neither has run.
        /// </summary>
        public object GetStoreConnection()
        {
            return _serviceConnection;
        }

        public event EventHandler<List<string>> OnProductsLoaded;

        /// <summary>
        /// success is false only when building the intent or starting the chooser throws. completed
        /// is invoked synchronously with the same value, before the user has picked an app or sent
        /// anything.
        /// </summary>
        public bool SendEmail(string subject, string body, Action<bool> completed = null)
        {
            bool success = true;

			var context = Xamarin.Forms.Forms.Context;

            try
            {
                var email = new Intent(Android.Content.Intent.ActionSend);
                email.SetType("text/html");
                email.PutExtra(Android.Content.Intent.ExtraSubject, subject);
                email.PutExtra(Android.Content.Intent.ExtraText, body);
                context.StartActivity(Android.Content.Intent.CreateChooser(email, "Share"));
            }
            catch
            {
                success = false;
            }

            completed?.Invoke(success);
            return success;
        }

        public void ChangeNetworkSettings()
        {
			var context = Xamarin.Forms.Forms.Context;
			Intent intent = new Intent(Android.Provider.Settings.ActionWirelessSettings);
			context.StartActivity(intent);
        }

        public void ChangeLocationSettings()
        {
			var context = Xamarin.Forms.Forms.Context;
			Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
			context.StartActivity(intent);
        }

        /// <summary>
        /// Hands url to the system as an ACTION_VIEW intent, so whichever app handles that URI
        /// opens it.
        /// </summary>
        public void LaunchSearch(string url)
        {
			var context = Xamarin.Forms.Forms.Context;
            var uri = Android.Net.Uri.Parse(url);
			Intent intent = new Intent(Intent.ActionView,uri);
			context.StartActivity(intent);
        }

        public object LoadPurchasedItems(string psk, string[] productIDs = null)
        {
            _serviceConnection = new InAppBillingServiceConnection(Xamarin.Forms.Forms.Context as Android.App.Activity, psk);
            List<string> productList = new List<string>();

            // Runs once connected and collects each purchased product ID, then raises
            // OnProductsLoaded, with an empty list when GetPurchases returns null. If anything
            // throws, the error is logged and the event is not raised; the connection is closed
            // either way.
            _serviceConnection.OnConnected += () =>
            {
                try
                {
                    var purchases = _serviceConnection.BillingHandler.GetPurchases(ItemType.Product);
                    if (purchases != null)
                    {
                        Logger.Info(string.Format("Connected to Playstore and found {0} purchases.", purchases.Count));
                        foreach (var purchase in purchases)
                            productList.Add(purchase.ProductId);
                    }

                    OnProductsLoaded?.Invoke(this, productList);
                }
                catch (Exception ex)
                {
                    Logger.Error(string.Format("Error getting purchase list from Playstore: {0}", ex.Message));
                }
                finally
                {
                    _serviceConnection.Disconnect();
                    _serviceConnection.Dispose();
                }
            };

            // A connection error is logged and closes the connection; OnProductsLoaded is not
            // raised in that case.
            _serviceConnection.OnInAppBillingError += (error, message) =>
            {
                Logger.Error(string.Format("Error connecting to Playstore ({0}): {1}", error, message));
                _serviceConnection.Disconnect();
                _serviceConnection.Dispose();
            };

            _serviceConnection.Connect();
            // Returned before the connection completes; purchases arrive later through
            // OnProductsLoaded.
            return _serviceConnection;
        }

        public void Purchase(string psk, string id)
        {
            _serviceConnection = new InAppBillingServiceConnection(Xamarin.Forms.Forms.Context as Android.App.Activity, psk);

            _serviceConnection.OnConnected += () =>
            {
                try
                {
                    // The finally block below closes the connection as soon as BuyProduct returns
                    // or throws.
                    _serviceConnection.BillingHandler.BuyProduct(id, ItemType.Product, "");
                }
                catch (Exception ex)
                {
                    Logger.Error(string.Format("Error purchasing '{0}': {1}", id, ex.Message));
                }
                finally
                {
                    _serviceConnection.Disconnect();
                    _serviceConnection.Dispose();
                }
            };

            _serviceConnection.OnInAppBillingError += (error, message) =>
            {
                Logger.Error(string.Format("Error connecting to Playstore ({0}): {1}", error, message));
                _serviceConnection.Disconnect();
                _serviceConnection.Dispose();
            };

            _serviceConnection.Connect();
        }

        public void KeepAwake(bool keep)
        {
            try
            { 
                var pm = (Android.OS.PowerManager)Android.App.Application.Context.GetSystemService(Android.App.Application.PowerService);

				if (_wakeLock == null)
					_wakeLock = pm.NewWakeLock(Android.OS.WakeLockFlags.Full, "Navigating");

				// A full wake lock is used, and the IsHeld checks make repeated calls with the
				// same flag no-ops, so acquisitions never stack. Any failure, such as the power
				// service being unavailable, is swallowed and the call does nothing.
				if (keep)
				{
					if (!_wakeLock.IsHeld) _wakeLock.Acquire();
				}
				else
				{
					if (_wakeLock.IsHeld) _wakeLock.Release();
				}
            }
			catch { }
        }

        public void RestorePurchasedItems(string psk)
        {
            return;
        }
    }
}
