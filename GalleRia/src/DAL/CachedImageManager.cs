using GalleRia.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace GalleRia.DAL
{
    /// <summary>
    /// Stores raw image bytes under a file name derived from the URI.
    /// </summary>
    public class CachedImageManager
    {
        IPlatformIO _platformIO;


        public CachedImageManager(IPlatformIO platformIO) 
        {
            _platformIO = platformIO;
        }

        public byte[] Get(string uri)
        {
            _platformIO.Info(string.Format("CachedImageManager Get {0}", makeFileName(uri)));
            return _platformIO.ReadFile(makeFileName(uri), FilePersistence.Permenant);
        }



        public FileAttributes GetFileAttributes(string uri)
        {
            return _platformIO.GetFileAttributes(makeFileName(uri), FilePersistence.Permenant);
        }

        public void Save(string uri, byte[] bytes)
        {
            // bytes must not be null, since its Length is logged before writing.
            _platformIO.Info(string.Format("CachedImageManager save ({0}) {1}", bytes.Length, makeFileName(uri)));
            _platformIO.WriteFile(makeFileName(uri), FilePersistence.Permenant, bytes);
        }
        public void Delete(string uri)
        {
            _platformIO.DeleteFile(makeFileName(uri), FilePersistence.Permenant);
        }


        /// <summary>
        /// Deletes the site's images from Permenant storage, where Save writes them, and returns
        /// how many were deleted.
        /// </summary>
        public int Clear(string site)
        {
            List<string> files = _platformIO.ListFiles(FilePersistence.Permenant, makeFileName(site));
            foreach (string file in files)
                _platformIO.DeleteFile(file, FilePersistence.Permenant);

            return files.Count;
        }

        public string makeFileName(string s)
        {
            // A null or empty URI maps to an empty file name instead of throwing.
            if (string.IsNullOrEmpty(s)) return "";
            //This allows us to keep the cached image as long as the URI is THE SAME!
            //Also allows us to flush by just deleting the directory
            List<string> badSites = new List<string>() { 
                    "https://productionstorage.example/images/", 
                    "https://stagingstorage.example/images/" };

            for (int i = 0; i < badSites.Count; i++)
            {
                if (s.StartsWith(badSites[i]))
                {
                    s = s.Substring(badSites[i].Length);
                    break;
                }
            }

            // Unlike the object cache, uppercase and underscores are kept, so "A_b.png" becomes
            // "A_b_png".
            return Regex.Replace(s, @"[^0-9a-zA-Z_]", "_");
        }
    }
}
