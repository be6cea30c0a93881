/*
 * Named single-character strings for icon text. Each value is one code point from the Unicode
 * private use area, which has no standard glyph, so it draws as intended only in a font that maps
 * that code point. The fields are static readonly, so they are set during type initialization and
 * cannot be reassigned.
 */
namespace Organiser
{
    public static class FontAwesomeIcons
    {
        public static readonly string SignIn = "\uF090";
        public static readonly string Profile = "\uF2BD";
        public static readonly string Inbox = "\uF01C";
        public static readonly string Qrcode = "\uF029";
        public static readonly string Support = "\uF234";
        public static readonly string Logout = "\uF08B";
        public static readonly string Attendance = "\uF0C0";

        public static readonly string Rock = "\uF255";
        public static readonly string Paper = "\uF256";
        public static readonly string Scissors = "\uF257";

        public static readonly string Home = "\uF015";
        public static readonly string StreetView = "\uF21D";
        public static readonly string List = "\uF0CA";

        public static readonly string Camera = "\uF030";
        public static readonly string User = "\uF007";
        public static readonly string Edit = "\uF040";
        public static readonly string Key = "\uF084";

        public static readonly string HandRight = "\uF0A4";
        public static readonly string HeartO = "\uF08A";
        public static readonly string Reload = "\uF079";

        /// <summary>
        /// The fields are grouped by meaning, not sorted by code point.
        /// </summary>
        public static readonly string Facebook = "\uF082";
        public static readonly string Twitter = "\uF081";
        public static readonly string YouTube = "\uF167";
        public static readonly string SoundCloud = "\uF1BE";
        public static readonly string Instagram = "\uF16D";
        public static readonly string GooglePlus = "\uF0D4";
    }
}
