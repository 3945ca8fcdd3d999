/*
 * Keeps one object per type in permanent storage, in a file named for the type's full name. The
 * last loaded or saved value is held in memory, so repeat reads skip the file.
 */
using GalleRia.Core;

namespace GalleRia.DAL
{
    public class PersistenceManager<T> where T : new()
    {
        readonly IPlatformIO _platformIO;
        readonly string cacheName = typeof(T).ToString();
        T _current;

        public PersistenceManager(IPlatformIO platformIO) 
        {
            _platformIO = platformIO;
        }

        public T Get(bool fromMemory = true)
        {
            if (_current != null && fromMemory)
                return _current;
            
            var bytes = _platformIO.ReadFile(cacheName, FilePersistence.Permenant);
            // A missing file yields a fresh T that is not cached, so each call reads the file
            // again until something is saved or loaded.
            if (bytes == null) return new T();

            T t = (T)Serialization.ByteArrayToObject(bytes, typeof(T));
            _current = t;
            return t;
        }

        public void Save(T s)
        {
            _current = s;
            // A null save clears the memory copy but leaves the file in place, so the next Get
            // reads the earlier saved value back.
            if (s == null) return;

            var bytes = Serialization.ObjectToByteArray(s);
            _platformIO.WriteFile(cacheName, FilePersistence.Permenant, bytes);
        }

        public void Delete()
        {
            _platformIO.DeleteFile(cacheName, FilePersistence.Permenant);
            _current = default(T);
        }
    }
}
