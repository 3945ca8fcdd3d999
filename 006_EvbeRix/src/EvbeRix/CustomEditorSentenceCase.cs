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
                // Replaces the whole input type, so other flags set by the base renderer are lost.
                Control.InputType = InputTypes.TextFlagCapSentences;
            }
        }
    }
}
