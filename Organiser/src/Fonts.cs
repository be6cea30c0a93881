/*
 * Picks the platform's name for the FontAwesome font: a family name on iOS, a .ttf file name on
 * Android, and null on other platforms.
 */
using Xamarin.Forms;

namespace Organiser
{
    public static class Fonts
    {
        public static string FontAwesome
        {
            get
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        return "FontAwesome";

                    case Device.Android:
                        return "fontawesome.ttf";

                    default:
                        return null;
                }
            }
        }
    }
}
