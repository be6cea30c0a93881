/*
 * Checks the smaller rules the jobs rest on: Util's text conversion and EventData's date display
 * run in process. The sign-in lapse, kept link scheme and attendance error paths each start a
 * Phone and read the screen in question.
 */
using Xunit;

namespace Organiser.Tests
{
    // The rules and branches that the jobs rest on, where no job test takes that path.
    public class RuleTests
    {
        [Fact]
        public void UtilConvertsBetweenHtmlAndPlainText()
        {
            // Tags are removed, <BR /> in upper case still becomes a newline and &amp; becomes &.
            Assert.Equal("Tom & Jerry\nLine two", Util.HtmlToPlainText("<p>Tom &amp; <b>Jerry</b><BR />Line two</p>"));
            // Entities are decoded after tags are stripped, so escaped tags come out as literal
            // text.
            Assert.Equal("<b>bold</b>", Util.HtmlToPlainText("&lt;b&gt;bold&lt;/b&gt;"));
            Assert.Equal("", Util.HtmlToPlainText(null));
            // Only newlines become <br />; a bare < is left as it is.
            Assert.Equal("a<br />b < c", Util.PlainTextToHtml("a\nb < c"));
            Assert.Equal("", Util.PlainTextToHtml(null));
        }

        [Fact]
        public void EventDataLeavesUndatedEventsBlank()
        {
            // 0000-00-00 counts as no date, so both display fields come out empty.
            var undated = new EventData { date = "0000-00-00", time = "00:00:00" };
            Assert.Equal("", undated.datetimeshow);
            Assert.Equal("", undated.dateshow);
            var dated = new EventData { date = "2099-06-20", time = "19:30:00" };
            // Dated events show dd-MM-yyyy HH:mm and dd/MM/yyyy, with seconds dropped.
            Assert.Equal("20-06-2099 19:30", dated.datetimeshow);
            Assert.Equal("20/06/2099", dated.dateshow);
        }

        [Fact]
        public void SignInLapsesAfterThirtyMinutes()
        {
            using var phone = new Phone();
            // Together with the 29-minute case in JobTests this brackets the thirty-minute limit.
            phone.SignedIn("7", minutesAgo: 31);
            Assert.StartsWith("[IntroUrlPage]", phone.Run()[0]);
        }

        [Fact]
        public void ProfileKeepsLinksThatHaveTheirScheme()
        {
            using var phone = new Phone();
            phone.SignedIn("7");
            Assert.Contains("WebView webView: https://twitter.com/harbourevents\n", phone.Run("tap TabProfile_Tapped", "tap lblTwitter")[2]);
        }

        [Fact]
        public void AttendanceShowsErrorWithoutLiveEvent()
        {
            using var phone = new Phone();
            // Organiser 8 has no live event, as its empty live tab in JobTests shows, so the
            // attendance page is expected to show its error text.
            phone.SignedIn("8");
            Assert.Contains("Label: The attendance could not be loaded.", phone.Run("tap TabAttendance_Tapped")[1]);
        }
    }
}
