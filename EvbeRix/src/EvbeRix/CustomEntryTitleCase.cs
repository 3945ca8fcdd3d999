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
                // Added to the input type the base renderer set, such as the text class.
                Control.InputType |= InputTypes.TextFlagCapWords;
            }
        }
    }
}
