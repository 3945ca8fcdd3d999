// Stand-in for Xamarin.InAppBilling (Google Play billing, not served here). The store answers
// unpaid: nothing is owned until a test's own AddPurchase call, buying ends cancelled, and no
// purchase signature verifies.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace Xamarin.InAppBilling
{
    public static class ItemType
    {
        public const string Product = "inapp";
        public const string Subscription = "subs";
    }

    public class Purchase
    {
        public string ProductId { get; set; }
    }

    public enum InAppBillingErrorType { BillingNotSupported }

    public delegate void OnConnectedDelegate();

    public delegate void OnInAppBillingErrorDelegate(InAppBillingErrorType error, string message);

    public class InAppBillingServiceConnection : Java.Lang.Object
    {
        readonly Activity _activity;

        public InAppBillingServiceConnection(Activity activity, string publicKey)
        {
            _activity = activity;
        }

        public InAppBillingHandler BillingHandler { get; private set; }
        public bool Connected { get; private set; }

        public event OnConnectedDelegate OnConnected;
        public event OnInAppBillingErrorDelegate OnInAppBillingError;

        /// <summary>
        /// Billing runs through an activity; without one it is not supported.
        /// </summary>
        public void Connect()
        {
            if (_activity == null)
            {
                OnInAppBillingError?.Invoke(InAppBillingErrorType.BillingNotSupported, "No activity to bill through");
                return;
            }
            BillingHandler = new InAppBillingHandler(_activity);
            Connected = true;
            OnConnected?.Invoke();
        }

        public void Disconnect()
        {
            Connected = false;
            BillingHandler = null;
        }
    }

    public class InAppBillingHandler
    {
        const int PurchaseRequestCode = 1001;
        static readonly List<Purchase> _owned = new List<Purchase>();
        readonly Activity _activity;

        internal InAppBillingHandler(Activity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// For a test only: the store then reports the product as owned.
        /// </summary>
        public static void AddPurchase(string productId)
        {
            lock (_owned)
                _owned.Add(new Purchase { ProductId = productId });
        }

        public IList<Purchase> GetPurchases(string itemType)
        {
            lock (_owned)
                return _owned.Where(p => itemType == ItemType.Product).ToList();
        }

        /// <summary>
        /// Opens the store's buy screen, which the user leaves without paying: the activity gets
        /// a cancelled result.
        /// </summary>
        public void BuyProduct(string productId, string itemType, string payload)
        {
            _activity.StartActivityForResult(new Intent("com.android.vending.billing.PURCHASE"), PurchaseRequestCode);
            _activity.SendResult(PurchaseRequestCode, Result.Canceled, null);
        }

        /// <summary>
        /// Only cancelled purchases come back here, and they need nothing more.
        /// </summary>
        public void HandleActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }
    }
}

namespace Xamarin.InAppBilling.Utilities
{
    public static class Security
    {
        /// <summary>
        /// No store signs purchases here, so no signature verifies.
        /// </summary>
        public static bool VerifyPurchase(string publicKey, string signedData, string signature)
        {
            return false;
        }
    }
}
