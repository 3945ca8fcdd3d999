using GalleRia.Core;
using System;
using System.Text.RegularExpressions;

namespace GalleRia.DAL
{
    /// <summary>
    /// Caches one deserialized object per URI; T needs a parameterless constructor so a miss can
    /// return an empty instance.
    /// </summary>
    public class CachedObjectManager<T> where T : new()
    {
        IPlatformIO _platformIO;

        public CachedObjectManager(IPlatformIO platformIO) 
        {
            _platformIO = platformIO;
        }
        public T Get(string uri)
        {
            _platformIO.Info(string.Format("CachedObjectManager ({0}) Get {1}", typeof(T), makeFileName(uri)));
            Byte[] bytes = _platformIO.ReadFile(makeFileName(uri), FilePersistence.Permenant);
            // A missing or empty file yields a fresh T, never null.
            if (bytes == null || bytes.Length == 0) 
                return new T();
            return (T)Serialization.ByteArrayToObject(bytes, typeof(T));
        }
        public FileAttributes GetFileAttributes(string uri)
        {
            return _platformIO.GetFileAttributes(makeFileName(uri), FilePersistence.Permenant);
        }

        public void Save(string uri, T item)
        {
            Byte[] bytes = Serialization.ObjectToByteArray(item);
            if (bytes == null || bytes.Length == 0)
                return;

            _platformIO.Info(string.Format("CachedObjectManager save ({0}) {1} {2}", typeof(T), bytes.Length, makeFileName(uri)));
            _platformIO.WriteFile(makeFileName(uri), FilePersistence.Permenant, bytes);
        }
        public void Delete(string uri)
        {
            _platformIO.DeleteFile(makeFileName(uri), FilePersistence.Permenant);
        }

        /// <summary>
        /// Dropping the known storage prefix keeps the key stable for the same image path,
        /// whichever of the two hosts served it.
        /// </summary>
        public string makeFileName(string s)
        {
            //This allows us to keep the cached image as long as the URI is THE SAME!
            //Also allows us to flush by just deleting the file
            string badSite1 = "https://productionstorage.example/images/";
            string badSite2 = "https://stagingstorage.example/images/";
            if (s.StartsWith(badSite1))
                s = s.Substring(badSite1.Length);
            else if (s.StartsWith(badSite2))
                s = s.Substring(badSite2.Length);

            // Lowercase letters and digits are kept and any other character becomes "_" and its
            // four-digit hex code, so "Abc/1" becomes "_0041bc_002f1" and no two URIs share a file.
            return Regex.Replace(s, @"[^0-9a-z]", m => string.Format("_{0:x4}", (int)m.Value[0]));
        }

    }
}
