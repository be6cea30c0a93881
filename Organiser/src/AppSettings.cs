/*
 * Base addresses for the pages: siteUrl comes from ORGANISER_SITE_URL when set, and helpPageUrl
 * and apiUrl add paths to it.
 */
namespace Organiser {
    public static class AppSettings {
        public static string siteUrl = System.Environment.GetEnvironmentVariable("ORGANISER_SITE_URL") ?? "https://events-host.example/";
        public static string poweredBy = "Events-Host.example";
        public static string helpPageUrl = siteUrl + "support.php";

        public static string apiUrl = siteUrl + "api/";
    }
}
