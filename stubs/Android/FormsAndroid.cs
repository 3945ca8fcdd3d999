// Stand-in for Xamarin.Forms' Android platform and Xamarin.Forms.Maps.Android (not served here):
// Forms.Init, FormsMaps.Init, the application activity, ExportRenderer, and renderer base classes
// that give a renderer its element (OnElementChanged) and pass the element's property changes on
// (OnElementPropertyChanged). A host makes a renderer through Registrar.Registered and SetElement.
using System;
using System.ComponentModel;
using System.IO;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.OS;
using Android.Text;
using Android.Widget;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static Context Context { get; private set; }

        /// <summary>
        /// Puts the platform services in place and registers the renderers that the loaded
        /// assemblies export.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            FormsStandIn.Install();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        /// <summary>
        /// The map renderers come with the app's other renderers, so there is nothing more to set
        /// up.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; private set; }
        public TElement NewElement { get; private set; }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }
        global::Android.Views.View View { get; }
        void SetElement(VisualElement element);
    }

    /// <summary>
    /// Draws a Forms view with a native control that fills the renderer.
    /// </summary>
    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.ViewGroup, IVisualElementRenderer
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer() : base(Forms.Context)
        {
        }

        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        VisualElement IVisualElementRenderer.Element { get { return Element; } }
        global::Android.Views.View IVisualElementRenderer.View { get { return this; } }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            Element = (TView)element;
            if (Element != null)
                Element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The control fills the renderer; then the element gets that size in units, as Forms
        /// lays it out (the phone's density in pixels a unit).
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            Control?.Layout(0, 0, r - l, b - t);
            Element?.Layout(new Rectangle(0, 0, (r - l) / global::Android.Content.Res.Resources.Density, (b - t) / global::Android.Content.Res.Resources.Density));
        }
    }

    public abstract class ViewRenderer : ViewRenderer<View, global::Android.Views.View>
    {
    }

    public class EntryRenderer : ViewRenderer<Entry, EditText>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            if (Control == null)
                SetNativeControl(new EditText(Context) { InputType = InputTypes.ClassText });
            base.OnElementChanged(e);
        }
    }

    public class EditorRenderer : ViewRenderer<Editor, EditText>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            if (Control == null)
                SetNativeControl(new EditText(Context) { InputType = InputTypes.ClassText | InputTypes.TextFlagMultiLine });
            base.OnElementChanged(e);
        }
    }

    public static class ResourceManager
    {
        /// <summary>
        /// The id of the app's drawable of that file name, 0 when it has none.
        /// </summary>
        public static int GetDrawableByName(string name)
        {
            return global::Android.Content.Res.AppResources.IdOf("Drawable", Path.GetFileNameWithoutExtension(name));
        }
    }

    /// <summary>
    /// Starts the loaded Forms application when the activity starts.
    /// </summary>
    public class FormsApplicationActivity : Activity
    {
        Application _application;

        protected void LoadApplication(Application application)
        {
            _application = application;
        }

        protected override void OnStart()
        {
            base.OnStart();
            _application?.SendStart();
        }
    }
}

namespace Xamarin.Forms.Maps.Android
{
    public class MapRenderer : ViewRenderer
    {
        protected GoogleMap NativeMap { get { return (Control as MapView)?.Map; } }

        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            if (Control == null)
                SetNativeControl(new MapView(Context));
            base.OnElementChanged(e);
        }
    }
}
