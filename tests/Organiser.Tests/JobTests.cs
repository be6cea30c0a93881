/*
 * Drives the app end to end, one test per user job. Each test makes a Phone, which gives it a
 * fresh site and empty app storage. It may seed a signed-in organiser through SignedIn, then call
 * Run with commands that tap, type, pick rows, scan or press back as a person would. Run returns
 * one text dump per step, so screens[0] is the start screen and screens[i] the screen after
 * command i, and the asserts match labels, rows and alerts in that text. State lasts across Run
 * calls on one Phone: the site keeps its data and storage keeps the settings, so a second Run
 * restarts the app from what the first left.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Organiser.Tests
{
    // One test a job: the app runs on the Android stand-in against the events site replacement and
    // is worked through the phone's screen and commands, as a person would.
    public class JobTests
    {
        /// <summary>
        /// Sign-in email shared by the sign-in and forgot-password jobs; SignIn expects the site to
        /// accept it with the second password typed there and to refuse the first.
        /// </summary>
        const string Anna = "anna@harbour-events.example";

        [Fact]
        public void StartShowsIntroWhenSignedOutAndEventsWhenSignedInLately()
        {
            using var phone = new Phone();
            // With no commands Run returns only the start screen, and a fresh Phone has no stored
            // sign-in, so the intro shows.
            var intro = phone.Run()[0];
            Assert.StartsWith("[IntroUrlPage]", intro);
            // The slide address is built on SiteUrl, so the app is expected to take its site
            // address from the ORGANISER_SITE_URL variable that Phone sets.
            Assert.Contains("row 3: " + phone.SiteUrl + "api/assets/slides-organiser-android/04.jpg", intro);

            // 29 minutes sits just inside the lapse that RuleTests checks with 31; the next Run
            // starts the app anew and reads this sign-in from storage.
            phone.SignedIn("7", minutesAgo: 29);
            Assert.StartsWith("[OrganiserPage]", phone.Run()[0]);
        }

        [Fact]
        public void SignIn()
        {
            using var phone = new Phone();
            // Screens line up with commands: screens[2] follows the first Login press with both
            // fields empty, screens[5] the press with the wrong password, and screens[7] the press
            // after the second password is typed.
            var screens = phone.Run("tap Login_Tapped", "tap Handle_Clicked", "type txtUserName " + Anna, "type txtPassword wrong", "tap Handle_Clicked", "type txtPassword harbour7", "tap Handle_Clicked");
            Assert.Contains("alert: Login failed | Please enter Email and Password.", screens[2]);
            Assert.Contains("alert: Login failed | Wrong password.", screens[5]);
            Assert.Contains("[OrganiserPage]", screens[7]);
            // The date is shown as dd-MM-yyyy HH:mm, the same format RuleTests expects from
            // EventData.datetimeshow.
            Assert.Contains("row 0: Summer Concert | 20-06-2099 19:30", screens[7]);
        }

        [Fact]
        public void ForgotPassword()
        {
            using var phone = new Phone();
            // On the forgot page the same txtUserName field takes the email; screens[3] is the
            // press with it empty, which alerts and stays, and screens[5] the press after typing
            // it, which alerts and returns to the login page.
            var screens = phone.Run("tap Login_Tapped", "tap ForgotPassword_Clicked", "tap ForgotPassword_Clicked", "type txtUserName " + Anna, "tap ForgotPassword_Clicked");
            Assert.Contains("alert: Please enter your email. | ", screens[3]);
            Assert.Contains("[ForgotPasswordPage]", screens[3]);
            Assert.Contains("alert: Password reset link sent to your email. | ", screens[5]);
            Assert.Contains("[LoginPage]", screens[5]);

            // Storage survives SiteDown, so this second Run starts from the same intro but with
            // nothing answering at SiteUrl.
            phone.SiteDown();
            screens = phone.Run("tap Login_Tapped", "tap ForgotPassword_Clicked", "type txtUserName " + Anna, "tap ForgotPassword_Clicked");
            // With the site unreachable the app is expected to alert with an empty title and
            // message and to stay on the page.
            Assert.Contains("alert:  | ", screens[4]);
            Assert.Contains("[ForgotPasswordPage]", screens[4]);
        }

        [Fact]
        public async Task HelpShowsSupportPage()
        {
            using var phone = new Phone();
            var screens = phone.Run("tap Login_Tapped", "tap Help_Clicked", "tap Close_Tapped");
            Assert.Contains("[HelpPage]", screens[2]);
            Assert.Contains("WebView webView: " + phone.SiteUrl + "support.php", screens[2]);
            // The help page only shows the address, so the test fetches support.php itself to
            // check that the site serves the support text.
            Assert.Contains("support@events-host.example", await new HttpClient().GetStringAsync(phone.SiteUrl + "support.php"));
            Assert.Contains("[LoginPage]", screens[3]);
        }

        [Fact]
        public void EventTabsShowTheirRowsAndEmptyGroups()
        {
            using var phone = new Phone();
            phone.SignedIn("7");
            // Organiser 7 has events in every tab: screens[0] is the live tab, screens[1] the
            // unpublished tab and screens[2] the past tab.
            var screens = phone.Run("tap unpublishedEventButtonStack", "tap pastEventButtonStack");
            Assert.Contains("ListView lvEventList: 2 rows", screens[0]);
            Assert.Contains("row 1: Autumn Fair | 12-09-2099 10:00", screens[0]);
            // The newline right after the name means this unpublished row shows no date part, and
            // the next assert checks that the live list is gone from that screen.
            Assert.Contains("row 0: Winter Ball\n", screens[1]);
            Assert.DoesNotContain("lvEventList:", screens[1]);
            Assert.Contains("row 0: Spring Gala | 18-04-2020 18:00", screens[2]);

            // Switching organiser needs no new Phone, since each Run is a new app process that
            // reads the settings afresh; organiser 8 has no live or unpublished events, so those
            // tabs show their empty labels, while its past tab has a row and lblNoDataPast is not
            // drawn at all.
            phone.SignedIn("8");
            screens = phone.Run("tap unpublishedEventButtonStack", "tap pastEventButtonStack");
            Assert.Contains("Label lblNoData: No live events.", screens[0]);
            Assert.Contains("Label lblNoDataUnpublished: No unpublished events.", screens[1]);
            Assert.Contains("row 0: Piano Evening", screens[2]);
            Assert.DoesNotContain("lblNoDataPast", screens[2]);
        }

        [Fact]
        public void EventDetailsShowFigures()
        {
            using var phone = new Phone();
            phone.SignedIn("7");
            // screens[1] follows picking the first live event, screens[2] picking a plan row,
            // which keeps the detail page, and screens[3] the left arrow back to the list.
            var screens = phone.Run("row lvEventList 0", "row lvPlansSummary 1", "tap arrowLeft");
            Assert.Contains("[EventDetailPastPage]", screens[1]);
            // The money figures agree: Gross 140.00 less Refunded 50.00 gives Revenue 90.00, and
            // the VIP row's revenue is its 50.00 price times one sold.
            foreach (var line in new[] { "Label: Summer Concert", "Label: Harbour Hall", "Label: 20 June 2099", "Label: Total: 8", "Label: Sold: 3", "Label: Complimentary: 1",
                "Label: Stalls", "Label: Seats: 4", "row 1: VIP | Price: 50.00 | Total: 4 | Blocked: 0 | Sold: 1 | Available: 0 | Print: 1 | Revenue: 50.00",
                "Label: Gross: 140.00", "Label: Refunded: 50.00", "Label: Revenue: 90.00" })
            {
                // The trailing newline makes each expected text end a line, so Total: 8 cannot
                // pass on a longer value such as Total: 80.
                Assert.Contains(line + "\n", screens[1]);
            }
            Assert.Contains("[EventDetailPastPage]", screens[2]);
            Assert.Contains("[OrganiserPage]", screens[3]);
        }

        [Fact]
        public void ScanChecksTicketOnce()
        {
            using var phone = new Phone();
            phone.SignedIn("7");
            var screens = phone.Run("tap TabScan_Tapped", "scan T1001 2099-06-20T19:30:00", "scan T1001");
            // Each screen piece starts with the echoed command, because Run splits the output at
            // each prompt; here the tap is expected to push the scanner page.
            Assert.StartsWith("tap TabScan_Tapped\n[ZXingScannerPage]", screens[1]);
            // ZXingScannerPage.Read raises the result on a pool thread and only while IsScanning
            // is true, so an alert after each of the two scans shows scanning was on for both
            // reads.
            Assert.Contains("alert: Ticket Valid | ", screens[2]);
            Assert.Contains("alert: Ticket Invalid | This ticket has already been used.", screens[3]);
        }

        [Fact]
        public void AttendanceShowsLiveEventCounts()
        {
            using var phone = new Phone();
            phone.SignedIn("7");
            var screen = phone.Run("tap TabAttendance_Tapped")[1];
            // One string pins label order as well as values; Not attended 2 is Sold 3 less
            // Attended 1.
            Assert.Contains("Label totalTickets: 8\n  Label: Sold\n  Label soldTickets: 3\n  Label: Attended\n  Label attended: 1\n  Label: Not attended\n  Label notAttended: 2\n", screen);
            Assert.DoesNotContain("could not be loaded", screen);
        }

        [Fact]
        public void ProfileShowsOrganiserAndItsSocialLinks()
        {
            using var phone = new Phone();
            phone.SignedIn("7");
            var screens = phone.Run("tap TabProfile_Tapped", "tap lblFacebook", "tap Close_Tapped");
            // The doubled backslash means the screen text is expected to hold the two characters
            // backslash and n inside the description, not a line break.
            Assert.Contains("Label: Harbour Events\n  Label: Concerts & festivals\\nby the sea.\n  Label: Phone: 0117 496 0000\n", screens[1]);
            Assert.Contains("Label: Manager: Anna Quay", screens[1]);
            Assert.Contains("Label lblFacebook", screens[1]);
            Assert.Contains("Label lblTwitter", screens[1]);
            // Only linked networks get labels here; lblYouTube is expected to be absent altogether
            // rather than blank.
            Assert.DoesNotContain("lblYouTube", screens[1]);
            Assert.Contains("[WebPage]\n  Label: Close\n  WebView webView: http://facebook.com/harbourevents\n", screens[2]);
            Assert.Contains("[ProfilePage]", screens[3]);
        }

        [Fact]
        public void ContactSendsMessage()
        {
            using var phone = new Phone();
            phone.SignedIn("7");
            // screens[3] is Send with an empty message, which alerts and stays; screens[5] is Send
            // after typing, which alerts and returns to the profile.
            var screens = phone.Run("tap TabProfile_Tapped", "tap Contact_Clicked", "tap Send_Clicked", "type txtMsg Please call me", "tap Send_Clicked");
            Assert.Contains("alert: Please enter your message. | ", screens[3]);
            Assert.Contains("[ContactPage]", screens[3]);
            Assert.Contains("alert: Reguest sent. | ", screens[5]);
            Assert.Contains("[ProfilePage]", screens[5]);
        }

        [Fact]
        public void InboxAndAboutOpenAndGoBack()
        {
            using var phone = new Phone();
            phone.SignedIn("7");
            // Both ways back are covered: the page's own arrowLeft from the inbox and the phone's
            // back command from About.
            var screens = phone.Run("tap TabInbox_Tapped", "tap arrowLeft", "tap TabHello_Tapped", "back");
            Assert.Contains("[InboxPage]", screens[1]);
            Assert.Contains("Your inbox is empty.", screens[1]);
            Assert.Contains("[OrganiserPage]", screens[2]);
            Assert.Contains("[AboutPage]", screens[3]);
            Assert.Contains("WebView webView: " + phone.SiteUrl + "support.php", screens[3]);
            Assert.Contains("[OrganiserPage]", screens[4]);
        }

        [Fact]
        public void SignOutReturnsToIntroForGood()
        {
            using var phone = new Phone();
            phone.SignedIn("7");
            // Pressing back on the intro must not reach the signed-in pages, and the later fresh
            // Run shows the intro again, so sign-out must clear the stored sign-in.
            var screens = phone.Run("tap Signout_Clicked", "back");
            Assert.Contains("[IntroUrlPage]", screens[1]);
            Assert.Contains("[IntroUrlPage]", screens[2]);
            Assert.StartsWith("[IntroUrlPage]", phone.Run()[0]);
        }

        [Fact]
        public void FontRenderersGiveIconsTheFontAwesomeTypeface()
        {
            using var phone = new Phone();
            phone.SignedIn("7");
            // Splitting into lines lets Assert.Contains on the array match whole lines, so the
            // plain Scan label must carry no typeface suffix.
            var lines = phone.Run()[0].Split('\n');
            Assert.Contains("  Button: " + FontAwesomeIcons.Logout + " [typeface fontawesome.ttf]", lines);
            Assert.Contains("  Label: " + FontAwesomeIcons.Qrcode + " [typeface fontawesome.ttf]", lines);
            Assert.Contains("  Label: Scan", lines);
            // Six lines on the signed-in start screen are expected to carry the icon font, no more
            // and no fewer.
            Assert.Equal(6, lines.Count(line => line.EndsWith("[typeface fontawesome.ttf]")));
        }
    }
}
