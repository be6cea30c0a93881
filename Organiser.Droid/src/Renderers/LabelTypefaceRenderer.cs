using Android.Content;
using Organiser.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Label), typeof(LabelTypefaceRenderer))]

namespace Organiser.Droid.Renderers
{
    public class LabelTypefaceRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            // Must follow base, which creates the native Control whose typeface this replaces.
            // A detached renderer has no Element, and a null family leaves the typeface alone.
            FontUtils.ApplyTypeface(Control, Element?.FontFamily);
        }
    }
}
