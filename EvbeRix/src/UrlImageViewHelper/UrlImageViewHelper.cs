using System;
using Android.Graphics;
using Android.Widget;
using GalleRia.Core;
using Xamarin.Forms;

namespace UrlImageViewHelper
{
    /// <summary>
    /// Pictures for list rows: local files decoded near the size shown, web pictures through the
    /// app's image cache, with the default picture until they arrive.
    /// </summary>
    public static class BitmapHelper
    {
        static ICacheManager _cache;
        static ILog _logger;

        public static void Init(ICacheManager cache, ILog logger)
        {
            _cache = cache;
            _logger = logger;
        }

        /// <summary>
        /// Halves the decoded size while it stays at least the requested size, so a 1000x800 file
        /// asked for at 300x300 decodes at 500x400.
        /// </summary>
        public static Bitmap LoadAndResizeBitmap(string fileName, int reqWidth, int reqHeight)
        {
            var options = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeFile(fileName, options);

            var inSampleSize = 1;
            while (options.OutWidth / (inSampleSize * 2) >= reqWidth && options.OutHeight / (inSampleSize * 2) >= reqHeight)
            {
                inSampleSize *= 2;
            }

            options.InJustDecodeBounds = false;
            options.InSampleSize = inSampleSize;
            return BitmapFactory.DecodeFile(fileName, options);
        }

        /// <summary>
        /// Shows defaultResource at once, then the picture from the cache or the web once it is
        /// there; a picture that cannot be had leaves the default in place.
        /// </summary>
        public static async void SetUrlDrawable(this ImageView imageView, string url, int defaultResource)
        {
            imageView.SetImageResource(defaultResource);
            var bytes = await new ImageMgr(true, _logger, _cache).GetAsync(url);
            if (bytes == null || bytes.Length == 0)
                return;
            var bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
            if (bitmap != null)
                Device.BeginInvokeOnMainThread(() => imageView.SetImageBitmap(bitmap));
        }
    }
}
