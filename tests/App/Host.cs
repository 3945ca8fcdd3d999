using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GalleRia.Core;
using Stubs;
using Xamarin.Forms.Platform.Android;
using XLabs.Ioc;
using Xunit;

// Global is app-wide state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
    /// <summary>
    /// Test helper: IPlatformIO over a fresh temp folder, settings in memory. Decrypt gives its
    /// input back, so a test hands the app its sign-in as it is.
    /// </summary>
    public class FileIO : IPlatformIO, IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "apptests_" + Guid.NewGuid().ToString("N"));
        readonly Dictionary<string, object> _settings = new Dictionary<string, object>();
        public bool Online;

        public FileIO() { Directory.CreateDirectory(Dir); }
        public void Dispose() { Directory.Delete(Dir, true); }

        string PathOf(string name, FilePersistence p) { return p == FilePersistence.AbsolutePath ? name : Path.Combine(Dir, name); }
        public byte[] ReadFile(string fileName, FilePersistence p) { var path = PathOf(fileName, p); return File.Exists(path) ? File.ReadAllBytes(path) : null; }
        public void WriteFile(string fileName, FilePersistence p, byte[] bytes) { File.WriteAllBytes(PathOf(fileName, p), bytes); }
        public void DeleteFile(string fileName, FilePersistence p) { File.Delete(PathOf(fileName, p)); }
        public GalleRia.Core.FileAttributes GetFileAttributes(string fileName, FilePersistence p)
        {
            var path = PathOf(fileName, p);
            return File.Exists(path) ? new GalleRia.Core.FileAttributes { dateUpdated = File.GetLastWriteTime(path), path = path } : null;
        }
        public List<string> ListFiles(FilePersistence p, string prefix) { return Directory.GetFiles(Dir, prefix + "*").Select(Path.GetFileName).ToList(); }
        public string GetBaseAssetUrl() { return Dir; }
        public bool NetworkIsAvailable() { return Online; }

        T Get<T>(string key, T d) { object v; return _settings.TryGetValue(key, out v) ? (T)v : d; }
        public string GetSettingString(string key) { return Get(key, ""); }
        public void PutSetting(string key, string value) { _settings[key] = value; }
        public int GetSettingInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public void PutSetting(string key, int value) { _settings[key] = value; }
        public DateTime GetSettingDate(string key) { return Get(key, DateTime.MinValue); }
        public void PutSetting(string key, DateTime value) { _settings[key] = value; }
        public bool GetSettingBool(string key, bool defaultValue = false) { return Get(key, defaultValue); }
        public void PutSetting(string key, bool value) { _settings[key] = value; }

        public string Encrypt(string text, string password) { return text; }
        public string Decrypt(string text, string password) { return text; }

        public void Error(string msg) { }
        public void Warn(string msg) { }
        public void Info(string msg) { }
    }

    /// <summary>
    /// Test helper: the store knows no purchases.
    /// </summary>
    public class NoPurchases : IPlatformApps
    {
        public event EventHandler<List<string>> OnProductsLoaded;
        public void ChangeNetworkSettings() { }
        public void ChangeLocationSettings() { }
        public bool SendEmail(string subject, string body, Action<bool> completed = null) { return false; }
        public void LaunchSearch(string url) { }
        public object GetStoreConnection() { return null; }
        public object LoadPurchasedItems(string psk, string[] ProductIDs = null) { OnProductsLoaded?.Invoke(this, new List<string>()); return null; }
        public void RestorePurchasedItems(string psk) { }
        public void Purchase(string psk, string id) { }
        public void KeepAwake(bool keep) { }
    }

    /// <summary>
    /// Test helper: an interface whose calls the test answers by method name; the calls are kept.
    /// </summary>
    public class Fake<T> : DispatchProxy
    {
        public Func<string, object[], object> Answer;
        public readonly List<string> Calls = new List<string>();

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Calls.Add(method.Name);
            return Answer(method.Name, args);
        }

        public static T Of(Func<string, object[], object> answer, out Fake<T> fake)
        {
            T proxy = Create<T, Fake<T>>();
            fake = (Fake<T>)(object)proxy;
            fake.Answer = answer;
            return proxy;
        }
    }

    /// <summary>
    /// Test helper: starts the app object as the Android head does, over a fresh store.
    /// </summary>
    public sealed class AppHost : IDisposable
    {
        public readonly FileIO IO;
        public readonly EvveLix.App App;

        public readonly ServiceStandIn Server;

        /// <summary>
        /// Served, the app is online and every host setting points at a fresh service stand-in.
        /// </summary>
        public AppHost(bool served = false, string user = "", string password = "", FileIO io = null, string version = "1.0")
        {
            IO = io ?? new FileIO();
            FormsStandIn.Install();
            IO.Online = served;
            if (served)
            {
                Server = new ServiceStandIn(ServiceStandIn.FreePort());
                Server.Start();
                foreach (var key in new[] { SettingKey.serviceURL, SettingKey.webURL, SettingKey.searchURL, SettingKey.tileURL })
                    IO.PutSetting(key.ToString(), Server.BaseUrl);
            }
            var container = new SimpleContainer();
            container.Register<IPlatformIO>(IO).Register<ILog>(IO).Register<IPlatformApps>(new NoPurchases());
            Resolver.SetResolver(container.GetResolver());
            App = new EvveLix.App(new PackageDef { Name = "example.tourplatform.evvelix", Prefix = "example.tourplatform", MajorVersion = version, MinorVersion = "1" },
                new Keys { u = user, p = password });
        }

        public void Dispose()
        {
            Server?.Stop();
            IO.Dispose();
        }
    }
}
