/*
 * Implements the app's platform interface for tests. Files are resolved through PathOf into a
 * per-instance temp folder, settings live in a typed-value dictionary, and errors accumulate in a
 * list a test can inspect. The Online field sets the network state. Constructing creates the
 * folder, and disposing deletes it with everything written inside.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalleRia.Core;

namespace Tests.Shared
{
    /// <summary>
    /// Test helper: IPlatformIO over a fresh temp folder (every persistence in the one folder, as
    /// on the phone), settings in memory, errors kept. Decrypt gives its input back, so a test hands
    /// the app its sign-in as it is.
    /// </summary>
    public class FileIO : IPlatformIO, IDisposable
    {
        /// <summary>
        /// The GUID in "N" form (32 hex digits, no dashes) keeps parallel test instances from
        /// sharing a folder.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "galleriatests_" + Guid.NewGuid().ToString("N"));
        readonly Dictionary<string, object> _settings = new Dictionary<string, object>();
        public readonly List<string> Errors = new List<string>();
        public bool Online;

        public FileIO() { Directory.CreateDirectory(Dir); }
        public void Dispose() { if (Directory.Exists(Dir)) Directory.Delete(Dir, true); }

        /// <summary>
        /// Only AbsolutePath uses the name as given; every other persistence lands in Dir.
        /// </summary>
        string PathOf(string name, FilePersistence p) { return p == FilePersistence.AbsolutePath ? name : Path.Combine(Dir, name); }
        /// <summary>
        /// A missing file yields null rather than an exception.
        /// </summary>
        public byte[] ReadFile(string fileName, FilePersistence p) { var path = PathOf(fileName, p); return File.Exists(path) ? File.ReadAllBytes(path) : null; }
        public void WriteFile(string fileName, FilePersistence p, byte[] bytes) { File.WriteAllBytes(PathOf(fileName, p), bytes); }
        public void DeleteFile(string fileName, FilePersistence p) { File.Delete(PathOf(fileName, p)); }
        public GalleRia.Core.FileAttributes GetFileAttributes(string fileName, FilePersistence p)
        {
            var path = PathOf(fileName, p);
            return File.Exists(path) ? new GalleRia.Core.FileAttributes { dateUpdated = File.GetLastWriteTimeUtc(path), path = path } : null;
        }
        /// <summary>
        /// Ignores the persistence and always searches Dir, returning bare file names whose start
        /// matches the prefix.
        /// </summary>
        public List<string> ListFiles(FilePersistence p, string prefix) { return Directory.GetFiles(Dir, prefix + "*").Select(Path.GetFileName).ToList(); }
        public string GetBaseAssetUrl() { return new Uri(Dir).AbsoluteUri; }
        public bool NetworkIsAvailable() { return Online; }

        /// <summary>
        /// The stored object is cast to T, so a value written as one type and read as another
        /// throws; for example PutSetting("k", 5) then GetSettingBool("k").
        /// </summary>
        T Get<T>(string key, T d) { object v; return _settings.TryGetValue(key, out v) ? (T)v : d; }
        public string GetSettingString(string key) { return Get(key, ""); }
        public void PutSetting(string key, string value) { _settings[key] = value; }
        public int GetSettingInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public void PutSetting(string key, int value) { _settings[key] = value; }
        public DateTime GetSettingDate(string key) { return Get(key, DateTime.MinValue); }
        public void PutSetting(string key, DateTime value) { _settings[key] = value; }
        public bool GetSettingBool(string key, bool defaultValue = false) { return Get(key, defaultValue); }
        public void PutSetting(string key, bool value) { _settings[key] = value; }

        /// <summary>
        /// The password is ignored, so an encrypt-then-decrypt round trip returns the text
        /// unchanged.
        /// </summary>
        public string Encrypt(string text, string password) { return text; }
        public string Decrypt(string text, string password) { return text; }

        /// <summary>
        /// Only errors are recorded; Warn and Info messages are dropped.
        /// </summary>
        public void Error(string msg) { Errors.Add(msg); }
        public void Warn(string msg) { }
        public void Info(string msg) { }
    }
}
