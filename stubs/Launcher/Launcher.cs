// Stand-in for the phone (Android's home screen and the phone's screen): starts the service
// stand-in, points the app at it, starts the app's launcher activity, shows each screen as text and
// takes the user's actions from standard input, one a line. No app logic lives here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Widget;
using GalleRia.Core;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using ListView = Xamarin.Forms.ListView;
using Switch = Xamarin.Forms.Switch;

namespace Stubs
{
    static class Launcher
    {
        const string Help = "actions: tap TEXT | tap LAT,LNG | longpress LAT,LNG | type FIELD=TEXT | switch LABEL | gps LAT,LNG | back | quit";
        static readonly Dictionary<VisualElement, IVisualElementRenderer> _renderers = new Dictionary<VisualElement, IVisualElementRenderer>();
        // What the screen last shown offers: texts to tap, fields to type into, switches, a map.
        static List<KeyValuePair<string, Action>> _taps;
        static List<KeyValuePair<string, InputView>> _fields;
        static List<KeyValuePair<string, Switch>> _switches;
        static GoogleMap _map;
        static Page _shown;

        static void Main()
        {
            // A fresh phone on every run: the app's files and preferences go to a new folder.
            string phone = Path.Combine(Path.GetTempPath(), "phone_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(phone);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", phone);
            var server = new ServiceStandIn(ServiceStandIn.FreePort());
            server.Start();
            var io = new GalleRia.Android.PlatformIO();
            foreach (var key in new[] { SettingKey.serviceURL, SettingKey.webURL, SettingKey.searchURL, SettingKey.tileURL })
                io.PutSetting(key.ToString(), server.BaseUrl);

            Type launcher = typeof(EvbeRix.MainActivity).Assembly.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Console.WriteLine("Service stand-in at {0}; starting {1}", server.BaseUrl, launcher.Name);
            Android.App.Application.Context.StartActivity(launcher);
            Console.WriteLine(Settle());
            Console.WriteLine(Help);

            string line;
            while ((line = Console.ReadLine()?.Trim()) != null && line != "quit")
            {
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line);
                try
                {
                    if (!Act(line.Split(' ')[0], line.Substring(line.Split(' ')[0].Length).Trim()))
                        break;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("! " + ex.Message);
                }
                Console.WriteLine(Settle());
            }
            server.Stop();
            Directory.Delete(phone, true);
        }

        /// <summary>
        /// Does what the user asks; false when the app has closed.
        /// </summary>
        static bool Act(string verb, string arg)
        {
            switch (verb)
            {
                case "tap":
                    if (Point(arg) != null && _map != null)
                        _map.PerformMapClick(Point(arg));
                    else
                        Find(_taps, arg)();
                    break;
                case "longpress":
                    if (_map == null)
                        throw new InvalidOperationException("no map on screen");
                    _map.PerformMapLongClick(Point(arg) ?? throw new ArgumentException("LAT,LNG expected"));
                    break;
                case "type":
                    int eq = arg.IndexOf('=');
                    // The whole text is set in one step, so the field sees a single text change
                    // rather than one change for each key, as it would from typing on a phone.
                    Find(_fields, eq < 0 ? throw new ArgumentException("type FIELD=TEXT") : arg.Substring(0, eq).Trim()).Text = arg.Substring(eq + 1);
                    break;
                case "switch":
                    Switch s = Find(_switches, arg);
                    // The switch is flipped even when it is disabled, which a phone's touch screen
                    // would not allow.
                    s.IsToggled = !s.IsToggled;
                    break;
                case "gps":
                    LatLng here = Point(arg) ?? throw new ArgumentException("LAT,LNG expected");
                    ((Geolocator.Plugin.Geolocator)Geolocator.Plugin.CrossGeolocator.Current).SetPosition(here.Latitude, here.Longitude);
                    break;
                case "back":
                    // Android's Back key goes to the app's pages; past the first page the app closes.
                    if (!Xamarin.Forms.Application.Current.MainPage.SendBackButtonPressed())
                    {
                        Console.WriteLine("(the app closes)");
                        return false;
                    }
                    break;
                default:
                    Console.WriteLine(Help);
                    break;
            }
            return true;
        }

        static LatLng Point(string text)
        {
            Match m = Regex.Match(text, @"^(-?[\d.]+)\s*,\s*(-?[\d.]+)$");
            return m.Success ? new LatLng(double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture)) : null;
        }

        /// <summary>
        /// The one named exactly (case aside), else the first whose name contains the text.
        /// </summary>
        static T Find<T>(List<KeyValuePair<string, T>> named, string name)
        {
            var hit = named.Where(n => string.Equals(n.Key, name, StringComparison.OrdinalIgnoreCase))
                .Concat(named.Where(n => n.Key.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
            if (hit.Count == 0)
                throw new ArgumentException(string.Format("\"{0}\" is not on screen", name));
            return hit[0].Value;
        }

        /// <summary>
        /// The screen once it has not changed for most of a second (waiting a minute at most).
        /// </summary>
        static string Settle()
        {
            string last = null, failed = null;
            var still = Stopwatch.StartNew();
            for (var all = Stopwatch.StartNew(); all.ElapsedMilliseconds < 60000 && (last == null || still.ElapsedMilliseconds < 800); Thread.Sleep(100))
            {
                string now = null;
                try
                {
                    now = Screen();
                }
                catch (Exception ex)
                {
                    failed = ex.Message;   // the app changed the screen while it was read
                }
                if (now == null || now != last)
                    still.Restart();
                last = now;
            }
            return last ?? string.Format("(nothing on screen: {0})", failed);
        }

        /// <summary>
        /// The page on screen as text, null before the app has one. A page newly shown is told that
        /// it appears; its elements get their renderers.
        /// </summary>
        static string Screen()
        {
            Page page = Xamarin.Forms.Application.Current?.MainPage;
            if (page == null)
                return null;
            page = page.Navigation.ModalStack.LastOrDefault() ?? page;
            while (page is IPageContainer<Page> c && c.CurrentPage != null)
                page = c.CurrentPage;
            if (page != _shown)
            {
                _shown?.SendDisappearing();
                Xamarin.Forms.Application.Current.MainPage.SendAppearing();
                page.SendAppearing();
                _shown = page;
            }
            _taps = new List<KeyValuePair<string, Action>>();
            _fields = new List<KeyValuePair<string, InputView>>();
            _switches = new List<KeyValuePair<string, Switch>>();
            _map = null;
            var lines = new List<string> { string.Format("== {0} ==", page.Title) };
            foreach (Element e in ((IElementController)page).LogicalChildren)
                lines.AddRange(Show(e));
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// The lines an element shows; the children of a horizontal stack share one line. A drawn
        /// element shows what its renderer's native view shows.
        /// </summary>
        static List<string> Show(Element e)
        {
            var lines = new List<string>();
            if (e is VisualElement v && !v.IsVisible)
                return lines;
            IVisualElementRenderer renderer = e is View view ? Render(view) : null;
            switch (e)
            {
                case Label l:
                    string text = l.FormattedText?.ToString() ?? l.Text;
                    if (!string.IsNullOrEmpty(text))
                        lines.Add(text);
                    foreach (var tap in l.GestureRecognizers.OfType<TapGestureRecognizer>())
                        Tap(text, () => tap.SendTapped(l));
                    break;
                case Button b:
                    lines.Add(string.Format("[{0}]{1}", b.Text, b.IsEnabled ? "" : " (disabled)"));
                    if (b.IsEnabled)
                        Tap(b.Text, b.SendClicked);
                    break;
                case InputView input:
                    string name = (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder;
                    name = string.IsNullOrEmpty(name) ? "#" + (_fields.Count + 1) : name;
                    _fields.Add(new KeyValuePair<string, InputView>(name, input));
                    lines.Add(string.Format("{0}=\"{1}\"", name, (input as Entry)?.Text ?? (input as Editor)?.Text));
                    break;
                case Switch s:
                    lines.Add(s.IsToggled ? "(on)" : "(off)");
                    string label = ((IElementController)s.Parent).LogicalChildren.OfType<Label>().FirstOrDefault()?.Text;
                    _switches.Add(new KeyValuePair<string, Switch>(label ?? "#" + (_switches.Count + 1), s));
                    break;
                case ProgressBar p:
                    lines.Add(string.Format("progress {0:P0}", p.Progress));
                    break;
                case WebView w:
                    string html = (w.Source as HtmlWebViewSource)?.Html ?? (w.Source as UrlWebViewSource)?.Url ?? "";
                    html = Regex.Replace(Regex.Replace(html, @"<(script|style)[\s\S]*?</\1>|<[^>]+>", " "), @"\s+", " ").Trim();
                    lines.Add("web: " + (html.Length > 300 ? html.Substring(0, 300) + "…" : html));
                    break;
                case ListView list:
                    int i = 0;
                    foreach (object item in list.ItemsSource ?? new object[0])
                    {
                        Cell cell = list.ItemTemplate?.CreateContent() as Cell ?? new TextCell { Text = item?.ToString() };
                        cell.BindingContext = item;
                        string row = cell is TextCell t ? t.Text : string.Join(" ", Show((cell as ViewCell)?.View));
                        lines.Add(string.Format("- {0}{1}", row, cell.IsEnabled ? "" : " (disabled)"));
                        int at = i++;
                        Tap(row, () => list.NotifyRowTapped(at, cell));
                    }
                    break;
                default:
                    if (renderer != null)
                        return Native(renderer.View);
                    foreach (Element child in ((IElementController)e).LogicalChildren)
                        lines.AddRange(Show(child));
                    if (e is StackLayout stack && stack.Orientation == StackOrientation.Horizontal && lines.Count > 1)
                        lines = new List<string> { string.Join("  ", lines) };
                    break;
            }
            return lines;
        }

        /// <summary>
        /// The element's registered renderer, made once: it gets the element and its place on the
        /// 1080 by 1920 pixel screen (2.625 pixels a unit), which raises its layout; a map then
        /// becomes ready.
        /// </summary>
        static IVisualElementRenderer Render(View view)
        {
            IVisualElementRenderer renderer;
            if (_renderers.TryGetValue(view, out renderer))
                return renderer;
            renderer = _renderers[view] = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(view);
            try
            {
                renderer?.SetElement(view);
                renderer?.View.Layout(0, 0, 1080, view.HeightRequest > 0 ? (int)(view.HeightRequest * Android.Content.Res.Resources.Density) : 1920);
            }
            catch (Exception ex)
            {
                Console.WriteLine("! {0} failed: {1}", renderer.GetType().Name, ex);
            }
            return renderer;
        }

        /// <summary>
        /// What a native view shows: texts, pictures, list rows with their enabled state, a map.
        /// </summary>
        static List<string> Native(Android.Views.View view)
        {
            var lines = new List<string>();
            switch (view)
            {
                case TextView t when !string.IsNullOrEmpty(t.Text):
                    lines.Add(t.Text);
                    break;
                case ImageView image when image.ImageResource != 0:
                    lines.Add(string.Format("({0})", typeof(EvbeRix.Resource.Drawable).GetFields().FirstOrDefault(f => (int)f.GetRawConstantValue() == image.ImageResource)?.Name));
                    break;
                case AbsListView list when list.Adapter != null:
                    for (int i = 0; i < list.Adapter.Count; i++)
                    {
                        var row = list.Adapter.GetView(i, null, list);
                        if (row == null)
                            continue;
                        var texts = Native(row);
                        if (texts.Count == 0)
                            texts.Add("#" + (i + 1));   // a row that shows nothing goes by its place
                        lines.Add(string.Format("- {0}{1}", string.Join(" | ", texts), row.Enabled ? "" : " (disabled)"));
                        int at = i;
                        foreach (string text in texts)
                            Tap(text.Trim('(', ')'), () => list.PerformItemClick(row, at, list.Adapter.GetItemId(at)));
                    }
                    break;
                case MapView m:
                    lines.AddRange(Map(m.Map));
                    break;
                case Android.Views.ViewGroup g:
                    for (int i = 0; i < g.ChildCount; i++)
                        lines.AddRange(Native(g.GetChildAt(i)));
                    break;
            }
            return lines;
        }

        /// <summary>
        /// The map's camera, markers (and an open info window), lines and areas. A marker is tapped
        /// by its title, an open info window by one of its texts.
        /// </summary>
        static List<string> Map(GoogleMap map)
        {
            _map = _map ?? map;
            var lines = new List<string> { string.Format("map at {0} zoom {1:0.#}{2}", At(map.CameraPosition.Target), map.CameraPosition.Zoom, map.TileOverlays.Count > 0 ? ", tile overlay" : "") };
            foreach (Marker marker in map.Markers.ToList())
            {
                lines.Add(string.Format("  marker {0} at {1}", string.IsNullOrEmpty(marker.Title) ? "(untitled)" : "\"" + marker.Title + "\"", At(marker.Position)));
                if (!string.IsNullOrEmpty(marker.Title))
                    Tap(marker.Title, () => map.PerformMarkerClick(marker));
                if (!marker.IsInfoWindowShown)
                    continue;
                var info = marker.InfoWindow == null ? new List<string> { marker.Title } : Native(marker.InfoWindow);
                lines.Add("    info window: " + string.Join(" | ", info));
                foreach (string text in info.Where(t => !string.IsNullOrEmpty(t)))
                    _taps.Insert(0, new KeyValuePair<string, Action>(text, () => map.PerformInfoWindowClick(marker)));
            }
            foreach (Polyline line in map.Polylines.ToList())
                lines.Add(string.Format("  line of {0} points from {1} to {2}", line.Options.Points.Count, At(line.Options.Points.FirstOrDefault()), At(line.Options.Points.LastOrDefault())));
            foreach (Polygon area in map.Polygons.ToList())
                lines.Add(string.Format("  area of {0} points from {1}", area.Options.Points.Count, At(area.Options.Points.FirstOrDefault())));
            return lines;
        }

        static void Tap(string text, Action act)
        {
            _taps.Add(new KeyValuePair<string, Action>(text, act));
        }

        static string At(LatLng p)
        {
            return p == null ? "-" : string.Format(CultureInfo.InvariantCulture, "{0:0.####},{1:0.####}", p.Latitude, p.Longitude);
        }
    }
}
