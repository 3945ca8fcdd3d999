// Stand-in for XLabs.Forms and XLabs.Platform for Android (not served here): the application
// activity, the app object that holds it, and the device.
using XLabs.Platform.Mvvm;

namespace XLabs.Platform.Mvvm
{
    public interface IXFormsApp
    {
    }

    public interface IXFormsApp<TApp> : IXFormsApp
    {
        TApp AppContext { get; set; }
    }
}

namespace XLabs.Forms
{
    public class XFormsApplicationDroid : Xamarin.Forms.Platform.Android.FormsApplicationActivity
    {
    }

    public class XFormsAppDroid : IXFormsApp<XFormsApplicationDroid>
    {
        public XFormsApplicationDroid AppContext { get; set; }

        public void Init(XFormsApplicationDroid context, bool initServices = true)
        {
            AppContext = context;
        }
    }
}

namespace XLabs.Platform.Device
{
    public interface IDisplay
    {
    }

    public interface IDevice
    {
        IDisplay Display { get; }
    }

    public class AndroidDevice : IDevice
    {
        public static IDevice CurrentDevice { get; } = new AndroidDevice();

        public IDisplay Display { get; } = new DeviceDisplay();

        class DeviceDisplay : IDisplay
        {
        }
    }
}
