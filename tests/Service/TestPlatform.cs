using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GalleRia.Core;

namespace Service.Tests
{
    /// <summary>
    /// Files under a temp directory, one folder per persistence kind; settings in memory.
    /// </summary>
    class TestPlatformIO : IPlatformIO
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "galleria-service-tests", Guid.NewGuid().ToString("N"));
        readonly Dictionary<string, string> _settings = new Dictionary<string, string>();

        string PathOf(string fileName, FilePersistence persistence)
        {
            return persistence == FilePersistence.AbsolutePath ? fileName : Path.Combine(Dir, persistence.ToString(), fileName);
        }

        public byte[] ReadFile(string fileName, FilePersistence persistence)
        {
            return File.Exists(PathOf(fileName, persistence)) ? File.ReadAllBytes(PathOf(fileName, persistence)) : null;
        }

        public void WriteFile(string fileName, FilePersistence persistence, byte[] bytes)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(fileName, persistence)));
            File.WriteAllBytes(PathOf(fileName, persistence), bytes);
        }

        public void DeleteFile(string fileName, FilePersistence persistence)
        {
            File.Delete(PathOf(fileName, persistence));
        }

        public GalleRia.Core.FileAttributes GetFileAttributes(string fileName, FilePersistence persistence)
        {
            string path = PathOf(fileName, persistence);
            return File.Exists(path) ? new GalleRia.Core.FileAttributes { path = path, dateUpdated = File.GetLastWriteTime(path) } : null;
        }

        public List<string> ListFiles(FilePersistence persistence, string prefix)
        {
            string dir = PathOf("", persistence);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, prefix + "*").Select(Path.GetFileName).ToList() : new List<string>();
        }

        public string GetSettingString(string key)
        {
            string v;
            return _settings.TryGetValue(key, out v) ? v : null;
        }

        public int GetSettingInt(string key, int defaultValue = 0)
        {
            string v = GetSettingString(key);
            return v == null ? defaultValue : int.Parse(v);
        }

        public DateTime GetSettingDate(string key)
        {
            string v = GetSettingString(key);
            return v == null ? DateTime.MinValue : DateTime.Parse(v, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        public bool GetSettingBool(string key, bool defaultValue = false)
        {
            string v = GetSettingString(key);
            return v == null ? defaultValue : bool.Parse(v);
        }

        public void PutSetting(string key, string value) { _settings[key] = value; }
        public void PutSetting(string key, int value) { _settings[key] = value.ToString(); }
        public void PutSetting(string key, DateTime value) { _settings[key] = value.ToString("o"); }
        public void PutSetting(string key, bool value) { _settings[key] = value.ToString(); }

        public string GetBaseAssetUrl() { return ""; }
        public bool NetworkIsAvailable() { return true; }
        public string Encrypt(string textToEncrypt, string encryptionPassword) { throw new NotSupportedException(); }
        public string Decrypt(string encryptedText, string encryptionPassword) { throw new NotSupportedException(); }

        public void Error(string msg) { }
        public void Warn(string msg) { }
        public void Info(string msg) { }
    }

    /// <summary>
    /// Remembers the timer the tracking manager asks for.
    /// </summary>
    class TestScheduler : IPlatformScheduler
    {
        public int IntervalSeconds;
        public bool Cancelled;

        public void SetTimer(int intervalInSeconds) { IntervalSeconds = intervalInSeconds; }
        public void CancelTimer() { Cancelled = true; }
    }
}
