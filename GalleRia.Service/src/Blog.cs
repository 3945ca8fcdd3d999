/*
 * Blog entry exchanged by the tour blog calls of IClient, identified by tour and key, and carrying
 * text, poster, location and photo bytes.
 */
using System;

namespace GalleRia.Service
{
    public class Blog
    {
        public DateTime postedon { get; set; }
        public int postedby { get; set; }
        public int tourid { get; set; }
        public string key { get; set; }
        public string postedbyname { get; set; }
        public string title { get; set; }
        public string body { get; set; }
        public string photourl { get; set; }
        public bool hasphoto { get; set; }
        public double lat { get; set; }
        public double lng { get; set; }
        public byte[] pic { get; set; }

    }
}
