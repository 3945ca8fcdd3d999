using Xamarin.Forms.Platform.Android;
using Android.Text;
using GalleRia.UI;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(Entry), typeof(EvbeRix.CustomEntryTitleCase))]
namespace EvbeRix
{
    public class CustomEntryTitleCase : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // Replaces the whole input type, so other flags set by the base renderer, such as
                // the text class, are lost.
                Control.InputType = InputTypes.TextFlagCapWords;
            }
        }
    }
}
