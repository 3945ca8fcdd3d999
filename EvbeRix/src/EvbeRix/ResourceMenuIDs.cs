/*
 * Translates an icon's file name into the id of a drawable compiled into the app, so code that
 * names icons as files, such as "menuhelp.png", can show them as Android resources. Any name
 * without a drawable of its own gets the menugalleria one.
 */
using Android.Content.Res;
using Android.Content;
using BitmapFactory = Android.Graphics.BitmapFactory;
using Android.Graphics;
using System.IO;

namespace EvbeRix
{
        /// <summary>
        /// Maps an icon file name to a bundled drawable id.
        /// </summary>
        public static class ResourceMenuIDs
        {
            /// <summary>
            /// Strips the folder and only the last extension before matching, so "icons/a.b.png" is
            /// compared as "a.b" and matches no case.
            /// </summary>
            public static int ToResourceID(string fileName)
            {
                // The folder and extension are dropped, so "icons/menuhelp.png" and "menuhelp"
                // both match "menuhelp".
                string name = Path.GetFileNameWithoutExtension(fileName);
                // The match is exact and case-sensitive: "MenuHelp.png" reduces to "MenuHelp",
                // finds no case and takes the fallback below.
                switch (name)
                {
                // Each case name equals its drawable's field name, so a new icon needs both the
                // drawable and a case here, or it silently gets the fallback.
                case "tourlistadventure":
                    return Resource.Drawable.tourlistadventure;
                case "tourlistdownloaded":
                    return Resource.Drawable.tourlistdownloaded;
                case "tourlistevent":
                    return Resource.Drawable.tourlistevent;
                case "tourlistfavorite":
                    return Resource.Drawable.tourlistfavorite;
                case "tourlistpersonal":
                    return Resource.Drawable.tourlistpersonal;
                case "tourlistpublic":
                    return Resource.Drawable.tourlistpublic;
                case "searchbikeshop":
                    return Resource.Drawable.searchbikeshop;
                case "searchcamping":
                    return Resource.Drawable.searchcamping;
                case "searchfood":
                    return Resource.Drawable.searchfood;
                case "searchlodging":
                    return Resource.Drawable.searchlodging;
                case "searchwind":
                    return Resource.Drawable.searchwind;
                case "menucatalog":
                    return Resource.Drawable.menucatalog;
                // This drawable is also the fallback, so the id alone cannot tell a real
                // menugalleria icon from an unknown name.
                case "menugalleria":
                    return Resource.Drawable.menugalleria;
				case "menuhelp":
					return Resource.Drawable.menuhelp;
				case "menuinfo":
					return Resource.Drawable.menuinfo;
				case "menulicense":
					return Resource.Drawable.menulicense;
				case "menumail":
					return Resource.Drawable.menumail;
				case "menumapupdate":
					return Resource.Drawable.menumapupdate;
				case "menuoffline":
					return Resource.Drawable.menuoffline;
				case "menuprivacy":
					return Resource.Drawable.menuprivacy;
				case "menuterms":
					return Resource.Drawable.menuterms;
				case "refresh":
					return Resource.Drawable.refresh;

                }
                // Unknown names, and a null or empty input, all resolve to the menugalleria
                // drawable.
                return Resource.Drawable.menugalleria;

            }
         }
}
