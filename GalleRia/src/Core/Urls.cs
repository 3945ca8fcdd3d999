/*
 * Maps one map-preview URL onto its sibling variants by suffix: a ".png" full image, a "T.jpg"
 * thumbnail and a "P.jpg" purchased preview. Matching is case-insensitive on the first occurrence,
 * and any text after the matched suffix is dropped.
 */
namespace GalleRia.Core
{
    public static class Urls
    {
        /// <summary>
        /// For example, "a/map.png?v=2" becomes "a/mapT.jpg". Null is treated as empty and comes
        /// back as empty.
        /// </summary>
        public static string MakeThumbnailPreviewUrl(string mapPreviewUrl)
        {
            if (mapPreviewUrl == null)
            {
                mapPreviewUrl = "";
            }
            var i = mapPreviewUrl.IndexOf(".png", System.StringComparison.OrdinalIgnoreCase);
            // Marker images are returned as they are, a relative "/markers/..." path included.
            if (mapPreviewUrl.IndexOf("/markers/", System.StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return mapPreviewUrl;
            }
            if (i >= 0)
            {
                return string.Format("{0}T.jpg", mapPreviewUrl.Substring(0, i));
            }
            else
            {
                return mapPreviewUrl;
            }
        }

        public static string MakePurchasedPreviewUrl(string mapPreviewUrl)
        {
            if (mapPreviewUrl == null)
            {
                mapPreviewUrl = "";
            }
            // The index test is > 0, so "logo_" at the very start does not count; "img/logo_x.png"
            // becomes "img/logo_xP.jpg".
            if (mapPreviewUrl.IndexOf("logo_", System.StringComparison.OrdinalIgnoreCase) > 0)
            {
                // A "logo_" URL with no ".png" goes on to the "T.jpg" rule below.
                var i = mapPreviewUrl.IndexOf(".png", System.StringComparison.OrdinalIgnoreCase);
                if (i >= 0)
                    return string.Format("{0}P.jpg", mapPreviewUrl.Substring(0, i));
            }
            // Otherwise a thumbnail such as "img/mapT.jpg" becomes "img/mapP.jpg".
            var j = mapPreviewUrl.IndexOf("T.jpg", System.StringComparison.OrdinalIgnoreCase);
            if (j >= 0)
            {
                return string.Format("{0}P.jpg", mapPreviewUrl.Substring(0, j));
            }
            else
            {
                return mapPreviewUrl;
            }
        }

        /// <summary>
        /// Reverses the thumbnail rule, so "a/mapT.jpg" becomes "a/map.png". Unlike the other two
        /// methods, this one needs a non-null mapPreviewUrl.
        /// </summary>
        public static string MakeFullPreviewUrl(string mapPreviewUrl)
        {
            var i = mapPreviewUrl.IndexOf("T.jpg", System.StringComparison.OrdinalIgnoreCase);
            if (i >= 0)
            {
                return string.Format("{0}.png", mapPreviewUrl.Substring(0, i));
            }
            else
            {
                return mapPreviewUrl;
            }
        }
    }
}
