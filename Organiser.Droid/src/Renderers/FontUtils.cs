/*
 * Loads a font from the app's assets by family name and sets it on a native text view, leaving the
 * typeface unchanged when the name is null or empty or loading fails.
 */
using Android.Widget;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Organiser.Droid.Renderers;
using Android.Content;
using Android.Graphics;
using System;

namespace Organiser.Droid.Renderers
{
    class FontUtils
    {
        public static void ApplyTypeface(TextView view, string fontFamily)
        {
            if (!string.IsNullOrEmpty(fontFamily))
            {
                Typeface typeface = null;

                try
                {
                    // The family string is used as the asset path, so it must match the file's
                    // path, extension included; any failure is swallowed and leaves typeface null.
                    typeface = Typeface.CreateFromAsset(Forms.Context.ApplicationContext.Assets, fontFamily);
                }
                catch (Exception ex)
                {
                    // ignored
                }

                if (typeface != null)
                {
                    view.Typeface = typeface;
                }
            }
        }
    }
}
