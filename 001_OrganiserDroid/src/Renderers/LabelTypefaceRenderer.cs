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
            FontUtils.ApplyTypeface(Control, Element.FontFamily);
        }
    }
}
