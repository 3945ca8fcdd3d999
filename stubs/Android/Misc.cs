// Stand-ins for HockeyApp crash reporting, Acr.UserDialogs and the Vibrate plugin for Android (not
// served here): crashes go to the log, dialogs need no set-up, Vibrate.Init does nothing.
using System;
using Android.App;
using Android.Content;

namespace HockeyApp.Android
{
    public static class CrashManager
    {
        static bool _registered;

        public static void Register(Context context, string appIdentifier)
        {
            if (_registered)
                return;
            _registered = true;
            AppDomain.CurrentDomain.UnhandledException += (s, e) => global::Android.Util.Log.Error("HockeyApp", string.Format("Crash: {0}", e.ExceptionObject));
        }
    }
}

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static void Init(Activity activity)
        {
        }
    }
}

namespace Refractored.Xam.Forms.Vibrate.Droid
{
    public class Vibrate
    {
        public static void Init()
        {
        }
    }
}
