/*
 * Caches tours as serialized files in permanent storage, keeping up to two copies per tour: a
 * detail copy with route and blogs, and a smaller summary copy without them. Save writes the
 * detail copy and derives the summary from it. Get loads either copy, and Exists checks freshness
 * by file date. The listing and delete methods find tours by parsing the file names that
 * makeFileName builds.
 */
using System;
using System.Collections.Generic;
using GalleRia.Core;

namespace GalleRia.DAL
{
    public class CachedTourManager
    {
        IPlatformIO _platformIO;
        
        public CachedTourManager(IPlatformIO platformIO) 
        {
            _platformIO = platformIO;
        }

       
        /// <summary>
        /// Returns null when the file is missing or empty, and also when reading or deserializing
        /// throws; the exception is only logged, so callers see a cache miss either way.
        /// </summary>
        public Tour Get(int ID, bool includeRoute)
        {
            _platformIO.Info(string.Format("CachedTourManager get {0}", ID));
            try 
            {
                Byte[] bytes = _platformIO.ReadFile(makeFileName(ID, includeRoute), FilePersistence.Permenant);
                if (bytes == null || bytes.Length==0) 
                    return null;
                return (Tour)Serialization.ByteArrayToObject(bytes, typeof(Tour));
            }
            catch (Exception ex)
            {
                _platformIO.Info(string.Format("CachedTourManager get {0} exception:{1} ", ID, ex));
                return null;
            }
        }

        public bool Exists(int ID, bool includeRoute, DateTime updatedOn)
        {
            FileAttributes attributes = _platformIO.GetFileAttributes(makeFileName(ID, includeRoute), FilePersistence.Permenant);
            // A file with no attributes counts as absent; otherwise the copy is current if its
            // update date is on or after updatedOn, so equal dates count as fresh.
            return attributes != null && attributes.dateUpdated >= updatedOn;
        }

        /// <summary>
        /// Lists summary copies only: "GalleRiaTour_12_S" splits into three parts ending in "S" and
        /// loads tour 12, while "GalleRiaTour_12_D" is skipped.
        /// </summary>
        public System.Collections.Generic.List<Tour> Get()
        {
            List<Tour> tourList = new List<Tour>();
            List<string> files = _platformIO.ListFiles(FilePersistence.Permenant, "GalleRiaTour");
            foreach (string fileName in files)
            {
                int ID;
                string[] paths = fileName.Split(new char[] { '_' });
                if (paths.Length == 3 && paths[2] == "S" && int.TryParse(paths[1], out ID))
                {
                    // Get returns null for a file it cannot load, and that null is still added, so
                    // the list may hold null entries.
                    tourList.Add(Get(ID, false));
                }
            }

            return tourList;
        }

        public void Save(Tour t, bool isFullTour)
        {
            Byte[] bytes = Serialization.ObjectToByteArray(t);
            if (bytes == null || bytes.Length == 0) 
                return;
            _platformIO.Info(string.Format("CachedTourManager saved {0} ({1})",t.TourID, isFullTour?"Detail":"Summary"));

            // With isFullTour false, only the summary name is written, holding whatever Route and
            // Blogs t carries.
            _platformIO.WriteFile(makeFileName(t.TourID, isFullTour), FilePersistence.Permenant, bytes);

            //if including route, save the route SEPARATELY also - this gives us two different size tours
            //and lets us quickly get the summary with fewer information
            if (isFullTour) 
            {
                // Route and Blogs are cleared only for this second serialization and then put
                // back, so the caller's tour is left as it was passed in.
                Route r = t.Route;
                List<Blog> b = t.Blogs;
                t.Route = null;
                t.Blogs = null;

                _platformIO.WriteFile(makeFileName(t.TourID, false), FilePersistence.Permenant, Serialization.ObjectToByteArray(t));

                t.Route = r;
                t.Blogs = b;
            }
        }
        public void Delete(int ID)
        {
            _platformIO.DeleteFile(makeFileName(ID, true), FilePersistence.Permenant);
            _platformIO.DeleteFile(makeFileName(ID, false), FilePersistence.Permenant);
        }

        public void DeleteAll()
        {
            int TourID;
            foreach (string file in _platformIO.ListFiles(FilePersistence.Permenant, "GalleRiaTour"))
            {
                string[] paths = file.Split(new char[] { '_' });
                // Both the D and S files of a tour match here, so Delete runs twice for a tour
                // that has both copies; each run removes both names.
                if (paths.Length == 3 && int.TryParse(paths[1], out TourID))
                {
                    Delete(TourID);
                }
            }
        }

        /// <summary>
        /// Names look like "GalleRiaTour_42_D" for detail and "GalleRiaTour_42_S" for summary; the
        /// list and delete code depend on this three-part underscore format.
        /// </summary>
        private string makeFileName(int ID, bool includeRoute)
        {
            return string.Format("GalleRiaTour_{0}_{1}", ID, includeRoute ? "D" : "S");
        }

    }
}
