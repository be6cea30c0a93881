using System.ComponentModel;
using Android.Content;
using Organiser.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Button), typeof(ButtonTypefaceRenderer))]

namespace Organiser.Droid.Renderers
{
    public class ButtonTypefaceRenderer : ButtonRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            // Base runs first so Control exists. A detached renderer has no Element, and a null
            // family leaves the typeface alone.
            base.OnElementChanged(e);

            FontUtils.ApplyTypeface(Control, Element?.FontFamily);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Runs after the base handles any property change, so the asset font is set last. The
            // asset is reloaded every time, whatever property changed.
            FontUtils.ApplyTypeface(Control, Element.FontFamily);
        }
    }
}
