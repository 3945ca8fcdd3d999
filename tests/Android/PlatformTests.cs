/*
 * Checks the Android code behind the app's platform interfaces. It confirms that the resolver
 * hands out PlatformIO and PlatformMap. It also checks that PlatformIO round-trips settings, files
 * and encrypted text, that a store broadcast reloads purchases into the cached settings, and that
 * ResourceMenuIDs turns menu icon names into drawable IDs. Several tests read values back through
 * a second PlatformIO or the Global cache, so they check stored state rather than values held in
 * one object.
 */
using System;
using System.Security.Cryptography;
using Android.App;
using Android.Content;
using EvbeRix;
using GalleRia.Android;
using GalleRia.Core;
using GalleRia.UI;
using Xamarin.InAppBilling;
using XLabs.Ioc;
using Xunit;

namespace Android.Tests
{
    [Collection("phone")]
    public class PlatformTests
    {
        [Fact]
        public void MainActivityStartsTheAppWithTheHeadsPlatform()
        {
            // These checks fail if anything other than PlatformIO or PlatformMap was registered
            // for the two interfaces.
            Assert.IsType<PlatformIO>(Resolver.Resolve<IPlatformIO>());
            Assert.IsType<PlatformMap>(Resolver.Resolve<IPlatformMap>());
        }

        [Fact]
        public void SettingsKeepTheirTypeAndMissingOnesGiveTheDefault()
        {
            var when = new DateTime(2024, 3, 4, 15, 30, 0);
            var io = new PlatformIO();
            io.PutSetting("test.name", "Sam");
            io.PutSetting("test.count", 7);
            io.PutSetting("test.on", true);
            io.PutSetting("test.when", when);

            // A second instance reads the values back, which shows the settings are kept outside
            // the object that wrote them.
            var again = new PlatformIO();
            Assert.Equal(("Sam", 7, true, when), (again.GetSettingString("test.name"), again.GetSettingInt("test.count"), again.GetSettingBool("test.on"), again.GetSettingDate("test.when")));
            // A missing key gives "" for a string, the passed default for an int or a bool (3 and
            // true here), and DateTime.MinValue for a date.
            Assert.Equal(("", 3, true, DateTime.MinValue), (again.GetSettingString("test.none"), again.GetSettingInt("test.none", 3), again.GetSettingBool("test.none", true), again.GetSettingDate("test.none")));
        }

        [Fact]
        public void FilesAreWrittenListedAndDeletedInTheAppFolder()
        {
            var io = new PlatformIO();
            // The next steps read the file back, list it and delete it, all through the same
            // PlatformIO.
            io.WriteFile("test_file.bin", FilePersistence.Cache, new byte[] { 1, 2, 3 });

            var attributes = io.GetFileAttributes("test_file.bin", FilePersistence.Cache);
            // attributes.path is a full path, so reading it with AbsolutePath must return the same
            // three bytes.
            Assert.Equal(new byte[] { 1, 2, 3 }, io.ReadFile(attributes.path, FilePersistence.AbsolutePath));
            // A file written with Cache persistence is listed under Permenant with the "test_"
            // prefix, so here both persistences list the same folder.
            Assert.Equal(new[] { "test_file.bin" }, io.ListFiles(FilePersistence.Permenant, "test_"));

            io.DeleteFile("test_file.bin", FilePersistence.Cache);
            io.DeleteFile("test_file.bin", FilePersistence.Cache);   // a missing file is no error
            // After deletion, reading gives null and attributes give null rather than throwing.
            Assert.Null(io.ReadFile("test_file.bin", FilePersistence.Cache));
            Assert.Null(io.GetFileAttributes("test_file.bin", FilePersistence.Cache));
            Assert.Empty(io.ListFiles(FilePersistence.Cache, "test_"));
        }

        [Fact]
        public void EncryptedTextComesBackOnlyWithTheSamePassphrase()
        {
            var io = new PlatformIO();
            // The non-ASCII characters make the round trip cover multi-byte text as well as plain
            // ASCII.
            var secret = io.Encrypt("Río Grande ✓", "southern");

            Assert.NotEqual("Río Grande ✓", secret);
            Assert.Equal("Río Grande ✓", io.Decrypt(secret, "southern"));
            // A wrong passphrase must throw a CryptographicException or a subtype, never return
            // other text.
            Assert.ThrowsAny<CryptographicException>(() => io.Decrypt(secret, "northern"));
            // Empty plaintext encrypts to "", and a null ciphertext decrypts to "".
            Assert.Equal(("", ""), (io.Encrypt("", "southern"), io.Decrypt(null, "southern")));
        }

        [Fact]
        public void StoreReloadShowsAdsUntilAProductIsOwned()
        {
            var settings = Global.Cache.ActiveSettings.Get();
            // Starting with showAds false is what lets the next assertion show that the reload set
            // it.
            settings.showAds = false;
            Global.Cache.ActiveSettings.Save(settings);

            // what the store sends when purchases change; MainActivity's receiver reloads them
            Application.Context.SendBroadcast(new Intent("com.android.vending.billing.PURCHASES_UPDATED"));
            // With nothing owned, ads are on and the purchase list is initialized but empty.
            Assert.True(Global.Cache.ActiveSettings.Get().showAds);
            Assert.True(Global.Cache.Purchased.Get(true).Initialized);
            Assert.Empty(Global.Cache.Purchased.Get(true).IDs);

            // A second broadcast after one product is added turns ads off and lists exactly that
            // product.
            InAppBillingHandler.AddPurchase("southern_tier_maps");
            Application.Context.SendBroadcast(new Intent("com.android.vending.billing.PURCHASES_UPDATED"));
            Assert.False(Global.Cache.ActiveSettings.Get().showAds);
            Assert.Equal(new[] { "southern_tier_maps" }, Global.Cache.Purchased.Get(true).IDs);
        }

        [Theory]
        [InlineData("icons/menuhelp.png", Resource.Drawable.menuhelp)]
        [InlineData("tourlistadventure", Resource.Drawable.tourlistadventure)]
        [InlineData("home.png", Resource.Drawable.menugalleria)]
        public void MenuIconsMapToTheirDrawableElseTheAppIcon(string icon, int drawable)
        {
            // Folder and extension are ignored, so "icons/menuhelp.png" and bare
            // "tourlistadventure" both match, while an unknown name such as "home.png" gives
            // menugalleria.
            Assert.Equal(drawable, ResourceMenuIDs.ToResourceID(icon));
        }
    }
}
