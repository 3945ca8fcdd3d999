using Android.App;
using Android.Content;
using Android.OS;
using GalleRia.Core;

namespace GalleRia.Android
{
	/// <summary>
	/// Starts GalleRiaService every interval through the alarm manager, each time with the
	/// service URL it posts to; a new timer replaces the old one.
	/// </summary>
	public class PlatformScheduler : IPlatformScheduler
	{
		public void SetTimer(int intervalInSeconds)
		{
			var alarms = (AlarmManager)Application.Context.GetSystemService(Context.AlarmService);
			alarms.SetRepeating(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime(), intervalInSeconds * 1000L, TrackingIntent());
		}

		public void CancelTimer()
		{
			var alarms = (AlarmManager)Application.Context.GetSystemService(Context.AlarmService);
			alarms.Cancel(TrackingIntent());
		}

		static PendingIntent TrackingIntent()
		{
			var intent = new Intent(Application.Context, typeof(GalleRiaService));
			intent.PutExtra("serviceurl", GalleRia.UI.Global.ServiceURL);
			return PendingIntent.GetService(Application.Context, 0, intent, PendingIntentFlags.UpdateCurrent);
		}
	}
}
