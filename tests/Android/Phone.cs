using System;
using System.IO;
using Android.App;
using EvbeRix;
using GalleRia.Core;
using Stubs;
using Xunit;

// The phone, its app and its settings are process-wide, so tests run one at a time on one phone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Android.Tests
{
    /// <summary>
    /// Test helper: the app as the phone starts it (MainActivity), with its settings and files in a
    /// fresh folder and every host setting pointing at a service stand-in.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        public readonly string Home = Path.Combine(Path.GetTempPath(), "androidtests_" + Guid.NewGuid().ToString("N"));
        public readonly ServiceStandIn Server = new ServiceStandIn(ServiceStandIn.FreePort());

        public Phone()
        {
            // Android keeps app data under ApplicationData, which follows XDG_CONFIG_HOME here.
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
            Server.Start();
            var io = new GalleRia.Android.PlatformIO();
            foreach (var key in new[] { SettingKey.serviceURL, SettingKey.webURL, SettingKey.searchURL, SettingKey.tileURL })
                io.PutSetting(key.ToString(), Server.BaseUrl);
            Application.Context.StartActivity(typeof(MainActivity));
        }

        public void Dispose()
        {
            Server.Stop();
            Directory.Delete(Home, true);
        }
    }

    [CollectionDefinition("phone")]
    public class PhoneCollection : ICollectionFixture<Phone>
    {
    }
}
