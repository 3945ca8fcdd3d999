/*
 * Shows the splash theme as the launcher screen, then opens MainActivity half a second after each
 * resume.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace EvbeRix
{
    /// <summary>
    /// NoHistory drops this activity once it is left, so Back does not return to the splash.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        protected override async void OnResume()
        {
            base.OnResume();

            // Awaiting frees the UI thread, so the splash stays drawn during the wait.
            await Task.Delay(500);
            StartActivity(typeof(MainActivity));
        }
    }
}
