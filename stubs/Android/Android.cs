// Stand-in for Mono.Android (not served here): the part of the Android platform the app head calls
// (Java.Lang.Object, activities, services, intents, alarms, preferences, resources, network, log).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Net;
using Android.OS;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
    }

    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Ids are fixed when the app is built here, so there is nothing to update.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public ICollection<string> KeySet()
        {
            return _values.Keys;
        }

        public void PutString(string key, string value)
        {
            _values[key] = value;
        }

        public string GetString(string key)
        {
            object value;
            return _values.TryGetValue(key, out value) ? value as string : null;
        }

        internal void Put(string key, object value)
        {
            _values[key] = value;
        }
    }

    public interface IBinder
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    public enum WakeLockFlags { Partial = 1, Full = 26 }

    public class PowerManager : Java.Lang.Object
    {
        /// <summary>
        /// levelAndFlags and tag are ignored, and every call gives a new, independent counter that
        /// keeps nothing awake; on Android the flags choose what the lock keeps on.
        /// </summary>
        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag)
        {
            return new WakeLock();
        }

        /// <summary>
        /// Reference counted: held until released as often as acquired.
        /// </summary>
        public class WakeLock : Java.Lang.Object
        {
            int _count;

            public bool IsHeld { get { return _count > 0; } }

            public void Acquire()
            {
                _count++;
            }

            public void Release()
            {
                if (_count == 0)
                    throw new InvalidOperationException("WakeLock under-locked");
                _count--;
            }
        }
    }

    public static class SystemClock
    {
        public static long ElapsedRealtime()
        {
            return Environment.TickCount64;
        }
    }
}

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public enum StartCommandResult { NotSticky = 2, Sticky = 1 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; private set; }
    }

    /// <summary>
    /// The app's own context; Context is there from the start.
    /// </summary>
    public class Application : Android.Content.Context
    {
        static readonly Application _context = new Application();

        public static Android.Content.Context Context { get { return _context; } }
    }

    /// <summary>
    /// Started through StartActivity: created, then OnCreate, OnStart and OnResume; the activity it
    /// covers is paused and stopped, and destroyed when it is declared NoHistory.
    /// </summary>
    public class Activity : Android.Content.Context
    {
        static Activity _current;

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public Android.Views.IWindowManager WindowManager { get { return Android.Views.WindowManager.Default; } }
        public Android.Views.LayoutInflater LayoutInflater { get { return new Android.Views.LayoutInflater(this); } }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>
        /// requestCode is dropped here, and the result reaches OnActivityResult only through
        /// SendResult; Android calls it with this code when the started activity finishes.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            StartActivity(intent);
        }

        /// <summary>
        /// Calls OnDestroy at once, without OnPause or OnStop, and resumes nothing; Android runs
        /// the teardown later and brings back the activity below.
        /// </summary>
        public void Finish()
        {
            IsFinishing = true;
            OnDestroy();
        }

        /// <summary>
        /// What the activity started for a result answers with.
        /// </summary>
        internal void SendResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        internal static void Launch(Intent intent)
        {
            var previous = _current;
            previous?.OnPause();
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            _current = activity;
            activity.OnCreate(null);
            activity.OnStart();
            activity.OnResume();
            if (previous == null)
                return;
            previous.OnStop();
            if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                previous.Finish();
        }
    }

    /// <summary>
    /// One instance per service class while it runs: OnCreate on the first start, OnStartCommand
    /// on every start, OnDestroy on StopSelf.
    /// </summary>
    public abstract class Service : Android.Content.Context
    {
        static readonly Dictionary<Type, Service> _running = new Dictionary<Type, Service>();
        int _startId;

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public virtual void OnDestroy()
        {
        }

        public abstract IBinder OnBind(Intent intent);

        public void StopSelf()
        {
            lock (_running)
            {
                if (!_running.Remove(GetType()))
                    return;
            }
            OnDestroy();
        }

        /// <summary>
        /// Runs OnCreate and OnStartCommand at once on the caller's thread; Android queues them to
        /// the app's main thread.
        /// </summary>
        internal static void Start(Intent intent)
        {
            Service service;
            bool created = false;
            lock (_running)
            {
                if (!_running.TryGetValue(intent.Component, out service))
                {
                    service = (Service)Activator.CreateInstance(intent.Component);
                    _running[intent.Component] = service;
                    created = true;
                }
            }
            if (created)
                service.OnCreate();
            service.OnStartCommand(intent, 0, Interlocked.Increment(ref service._startId));
        }
    }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 134217728, CancelCurrent = 268435456 }

    public class PendingIntent : Java.Lang.Object
    {
        readonly Android.Content.Context _context;
        readonly int _requestCode;
        readonly Intent _intent;

        PendingIntent(Android.Content.Context context, int requestCode, Intent intent)
        {
            _context = context;
            _requestCode = requestCode;
            _intent = intent;
        }

        /// <summary>
        /// flags are ignored and each call makes a new object holding its own intent. On Android an
        /// equal pending intent is reused, with UpdateCurrent swapping in the new extras and
        /// CancelCurrent replacing it.
        /// </summary>
        public static PendingIntent GetService(Android.Content.Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, requestCode, intent);
        }

        public void Send()
        {
            _context.StartService(_intent);
        }

        /// <summary>
        /// As on Android, two pending intents are the same when request code, component and action
        /// match; extras do not count.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Data and Type are not compared here, though Android's intent matching counts them
            // and the categories as well.
            var other = obj as PendingIntent;
            return other != null && other._requestCode == _requestCode && other._intent.Component == _intent.Component && other._intent.Action == _intent.Action;
        }

        public override int GetHashCode()
        {
            return _requestCode ^ (_intent.Component?.GetHashCode() ?? 0);
        }
    }

    public enum AlarmType { RtcWakeup = 0, Rtc = 1, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3 }

    /// <summary>
    /// Repeating alarms on timers; setting an alarm for the same pending intent replaces the old
    /// one.
    /// </summary>
    public class AlarmManager : Java.Lang.Object
    {
        readonly Dictionary<PendingIntent, Timer> _alarms = new Dictionary<PendingIntent, Timer>();

        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            lock (_alarms)
            {
                Cancel(operation);
                long now = type == AlarmType.ElapsedRealtime || type == AlarmType.ElapsedRealtimeWakeup ? SystemClock.ElapsedRealtime() : DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                // Fires exactly on time from a thread-pool timer, and only while this process
                // runs; Android may batch repeating alarms and delivers them through the system.
                _alarms[operation] = new Timer(s => operation.Send(), null, Math.Max(0, triggerAtMillis - now), intervalMillis);
            }
        }

        public void Cancel(PendingIntent operation)
        {
            lock (_alarms)
            {
                Timer timer;
                if (_alarms.TryGetValue(operation, out timer))
                {
                    timer.Dispose();
                    _alarms.Remove(operation);
                }
            }
        }
    }
}

namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }

    /// <summary>
    /// What every context shares: resources, assets, preferences, system services, receivers.
    /// Intents that no activity of the app handles (mail, settings, web) are kept in
    /// StartedIntents, for a host to show.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string ConnectivityService = "connectivity";
        public const string PowerService = "power";

        public static readonly List<Intent> StartedIntents = new List<Intent>();
        static readonly Dictionary<string, Java.Lang.Object> _services = new Dictionary<string, Java.Lang.Object>
        {
            { AlarmService, new AlarmManager() },
            { ConnectivityService, new ConnectivityManager() },
            { PowerService, new PowerManager() },
        };
        static readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> _receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();
        static readonly Resources _resources = new Resources();
        static readonly AssetManager _assets = new AssetManager();
        static readonly PackageManager _packageManager = new PackageManager();

        public Resources Resources { get { return _resources; } }
        public AssetManager Assets { get { return _assets; } }
        public PackageManager PackageManager { get { return _packageManager; } }

        public Java.Lang.Object GetSystemService(string name)
        {
            Java.Lang.Object service;
            return _services.TryGetValue(name, out service) ? service : null;
        }

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return SharedPreferences.Get(name);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public void StartActivity(Intent intent)
        {
            if (intent.Component != null && typeof(Activity).IsAssignableFrom(intent.Component))
            {
                Activity.Launch(intent);
                return;
            }
            lock (StartedIntents)
                StartedIntents.Add(intent);
        }

        public void StartService(Intent intent)
        {
            Service.Start(intent);
        }

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (_receivers)
                _receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (_receivers)
            {
                if (_receivers.RemoveAll(r => r.Key == receiver) == 0)
                    throw new ArgumentException("Receiver not registered");
            }
        }

        /// <summary>
        /// Receivers run at once on the caller's thread; Android delivers broadcasts later, on the
        /// main thread.
        /// </summary>
        public void SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> receivers;
            lock (_receivers)
                receivers = _receivers.Where(r => r.Value.HasAction(intent.Action)).Select(r => r.Key).ToList();
            foreach (var receiver in receivers)
                receiver.OnReceive(this, intent);
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly string _action;

        public IntentFilter(string action)
        {
            _action = action;
        }

        public bool HasAction(string action)
        {
            return _action == action;
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context context, System.Type type)
        {
            Component = type;
        }

        public string Action { get; private set; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public System.Type Component { get; private set; }
        public Bundle Extras { get; private set; }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            (Extras ?? (Extras = new Bundle())).PutString(name, value);
            return this;
        }

        public string GetStringExtra(string name)
        {
            return Extras?.GetString(name);
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser).PutExtra(ExtraTitle, title);
            chooser.Extras.Put(ExtraIntent, target);
            return chooser;
        }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        bool GetBoolean(string key, bool defValue);
        long GetLong(string key, long defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutLong(string key, long value);
        void Apply();
        bool Commit();
    }

    /// <summary>
    /// One set of preferences per name, kept in memory and written as Android does to
    /// shared_prefs/NAME.xml under the user's application data folder.
    /// </summary>
    class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> _all = new Dictionary<string, SharedPreferences>();
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        readonly string _file;

        SharedPreferences(string file)
        {
            _file = file;
            if (!File.Exists(file))
                return;
            foreach (var e in XDocument.Load(file).Root.Elements())
            {
                var key = (string)e.Attribute("name");
                switch (e.Name.LocalName)
                {
                    case "string": _values[key] = e.Value; break;
                    case "int": _values[key] = (int)e.Attribute("value"); break;
                    case "long": _values[key] = (long)e.Attribute("value"); break;
                    case "boolean": _values[key] = (bool)e.Attribute("value"); break;
                }
            }
        }

        internal static SharedPreferences Get(string name)
        {
            lock (_all)
            {
                SharedPreferences prefs;
                if (!_all.TryGetValue(name, out prefs))
                    _all[name] = prefs = new SharedPreferences(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "shared_prefs", name + ".xml"));
                return prefs;
            }
        }

        public string GetString(string key, string defValue) { return Read(key, defValue); }
        public int GetInt(string key, int defValue) { return Read(key, defValue); }
        public bool GetBoolean(string key, bool defValue) { return Read(key, defValue); }
        public long GetLong(string key, long defValue) { return Read(key, defValue); }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        T Read<T>(string key, T defValue)
        {
            lock (_values)
            {
                object value;
                return _values.TryGetValue(key, out value) ? (T)value : defValue;
            }
        }

        void Write(Dictionary<string, object> changes)
        {
            lock (_values)
            {
                foreach (var change in changes)
                    _values[change.Key] = change.Value;
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                new XDocument(new XElement("map", _values.Select(v => v.Value is string
                    ? new XElement("string", new XAttribute("name", v.Key), v.Value)
                    : new XElement(v.Value is bool ? "boolean" : v.Value is long ? "long" : "int", new XAttribute("name", v.Key), new XAttribute("value", v.Value))))).Save(_file);
            }
        }

        class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences _prefs;
            readonly Dictionary<string, object> _changes = new Dictionary<string, object>();

            public Editor(SharedPreferences prefs)
            {
                _prefs = prefs;
            }

            public ISharedPreferencesEditor PutString(string key, string value) { _changes[key] = value; return this; }
            public ISharedPreferencesEditor PutInt(string key, int value) { _changes[key] = value; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { _changes[key] = value; return this; }
            public ISharedPreferencesEditor PutLong(string key, long value) { _changes[key] = value; return this; }

            /// <summary>
            /// Writes the file before returning, as Commit does; Android's Apply updates memory at
            /// once and writes the file in the background.
            /// </summary>
            public void Apply()
            {
                Commit();
            }

            public bool Commit()
            {
                _prefs.Write(_changes);
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
        public string VersionName { get; internal set; }
        public int VersionCode { get; internal set; }
    }

    /// <summary>
    /// Knows the one installed package: the app, as its AndroidManifest.xml declares it.
    /// </summary>
    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
            if ((string)manifest.Attribute("package") != packageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo
            {
                PackageName = packageName,
                VersionName = (string)manifest.Attribute(android + "versionName"),
                VersionCode = (int)manifest.Attribute(android + "versionCode")
            };
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
    }

    /// <summary>
    /// The app's resources: ids come from its Resource class, values from the Resources folder
    /// that the app build copies next to it (values/*.xml, layout/*.xml).
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        /// <summary>
        /// The phone's screen: pixels a dp (a real Resources gives it as DisplayMetrics.Density).
        /// </summary>
        public const double Density = 2.625;

        public string GetString(int id)
        {
            return Value("string", AppResources.NameOf("String", id));
        }

        public Android.Graphics.Color GetColor(int id)
        {
            return Android.Graphics.Color.ParseColor(Value("color", AppResources.NameOf("Color", id)));
        }

        static string Value(string tag, string name)
        {
            // Every values file is read again on each call and the first match wins. Qualified
            // folders such as values-de are never consulted, where Android picks by the device's
            // configuration.
            var value = Directory.GetFiles(Path.Combine(AppResources.Folder, "values"), "*.xml")
                .SelectMany(f => XDocument.Load(f).Root.Elements(tag))
                .FirstOrDefault(e => name != null && (string)e.Attribute("name") == name);
            if (value == null)
                throw new NotFoundException(string.Format("{0} {1}", tag, name));
            return value.Value;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }
    }

    /// <summary>
    /// Finds the app's generated Resource class (the one with Id and Layout) among the loaded
    /// assemblies and reads names and ids from its nested classes.
    /// </summary>
    static class AppResources
    {
        static Type _resource;

        internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static string NameOf(string kind, int id)
        {
            return Fields(kind).FirstOrDefault(f => (int)f.GetRawConstantValue() == id)?.Name;
        }

        internal static int IdOf(string kind, string name)
        {
            return (int?)Fields(kind).FirstOrDefault(f => f.Name == name)?.GetRawConstantValue() ?? 0;
        }

        static IEnumerable<FieldInfo> Fields(string kind)
        {
            if (_resource == null)
                _resource = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(Types)
                    .FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null && t.GetNestedType("Layout") != null);
            var type = _resource?.GetNestedType(kind);
            return type == null ? Enumerable.Empty<FieldInfo>() : type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral);
        }

        static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetExportedTypes();
            }
            catch (Exception)
            {
                return Enumerable.Empty<Type>();
            }
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string _text;

        Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return _text;
        }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        /// <summary>
        /// Always true; an Android NetworkInfo can also report a network that is not connected.
        /// </summary>
        public bool IsConnectedOrConnecting { get { return true; } }
    }

    /// <summary>
    /// The device is online; a host takes it offline by setting ActiveNetworkInfo to null.
    /// </summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo { get; set; } = new NetworkInfo();
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionWirelessSettings = "android.settings.WIRELESS_SETTINGS";
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}

namespace Android.Util
{
    /// <summary>
    /// The system log, written to standard error as "level/tag: message".
    /// </summary>
    public static class Log
    {
        public static int Error(string tag, string msg) { return Write("E", tag, msg); }
        public static int Warn(string tag, string msg) { return Write("W", tag, msg); }
        public static int Info(string tag, string msg) { return Write("I", tag, msg); }

        static int Write(string level, string tag, string msg)
        {
            Console.Error.WriteLine("{0}/{1}: {2}", level, tag, msg);
            // Returns the message's length, where Android returns the number of bytes it wrote to
            // the log.
            return msg.Length;
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes { ClassText = 1, TextFlagCapWords = 8192, TextFlagCapSentences = 16384, TextFlagMultiLine = 131072 }
}
