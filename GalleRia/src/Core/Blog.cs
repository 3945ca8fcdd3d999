/*
 * Represents a blog post as a map item, with its text, optional photo, author, posting time and
 * coordinates. AddBlogToVMap in VMap turns each post into a blog marker at lat/lng.
 */
using System;

namespace GalleRia.Core
{
    public class Blog
    {
        public string body { get; set; }
        public bool hasphoto { get; set; }
        public string key { get; set; }
        public double lat { get; set; }
        public double lng { get; set; }
        public string photourl { get; set; }
        public byte[] pic { get; set; }
        public int postedby { get; set; }
        public string postedbyname { get; set; }
        public DateTime postedon { get; set; }
        public string title { get; set; }
        public int tourid { get; set; }
        public bool CanEdit { get; set; }

        public Uri ListPreviewURL
        {
            get
            {
                // If the post is not flagged as having a photo, or its URL is empty, a fixed
                // placeholder image is used. Otherwise the preview comes from the thumbnail URL
                // built from photourl.
                if (!hasphoto || String.IsNullOrEmpty(photourl))
                    return new Uri("http://www.trailmaps.example/images/nopic_125t.jpg");

                return new Uri(Urls.MakeThumbnailPreviewUrl(photourl));
            }
        }
    }
}
