using System;
using System.Collections.Generic;
using System.Reflection;
using GalleRia.Core;
using Stubs;
using Tests.Shared;
using Xamarin.Forms.Platform.Android;
using XLabs.Ioc;
using Xunit;

// Global is app-wide state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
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
