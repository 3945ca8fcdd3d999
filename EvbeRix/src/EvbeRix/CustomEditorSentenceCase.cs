using Android.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Editor), typeof(EvbeRix.CustomEditorSentenceCase))]
namespace EvbeRix
{
    public class CustomEditorSentenceCase : EditorRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // Added to the input type the base renderer set (text class, multi-line).
                Control.InputType |= InputTypes.TextFlagCapSentences;
            }
        }
    }
}
