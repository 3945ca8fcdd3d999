using GalleRia.Core;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Position = Xamarin.Forms.Maps.Position;
using XLabs.Ioc;

namespace GalleRia.UI
{
    /// <summary>
    /// The post page's map: centred on CurrentMapPos (CameraFocusYOffset pixels lower so the pin
    /// sits above the middle); a long press moves the pin and the renderer sets SelectedMapPos.
    /// </summary>
    public class CustomBlogMap : Map
    {
        public static readonly BindableProperty CurrentMapPosProperty = BindableProperty.Create(nameof(CurrentMapPos), typeof(Position), typeof(CustomBlogMap), default(Position));
        public static readonly BindableProperty CameraFocusYOffsetProperty = BindableProperty.Create(nameof(CameraFocusYOffset), typeof(int), typeof(CustomBlogMap), 0);
        public static readonly BindableProperty SelectedMapPosProperty = BindableProperty.Create(nameof(SelectedMapPos), typeof(Position), typeof(CustomBlogMap), default(Position));

        public CustomBlogMap()
        {
            VMap = new VMap(Resolver.Resolve<IPlatformMap>());
        }

        public VMap VMap { get; private set; }

        public Position CurrentMapPos { get { return (Position)GetValue(CurrentMapPosProperty); } set { SetValue(CurrentMapPosProperty, value); } }
        public int CameraFocusYOffset { get { return (int)GetValue(CameraFocusYOffsetProperty); } set { SetValue(CameraFocusYOffsetProperty, value); } }
        public Position SelectedMapPos { get { return (Position)GetValue(SelectedMapPosProperty); } set { SetValue(SelectedMapPosProperty, value); } }
    }
}
