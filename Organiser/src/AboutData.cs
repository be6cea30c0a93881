/*
 * Carries a status and a text string, and offers that text converted to plain text or to HTML by
 * Util, recomputed on every read.
 */
using System.Linq;

namespace Organiser
{
	/// <summary>
	/// About data from server.
	/// </summary>
    public class AboutData
	{
        public string status { get; set; }
        public string text { get; set; }

        public string textPlainText
        {
            get
            {
				return Util.HtmlToPlainText(text);
            }
        }

        public string textHtml
        {
            get
            {            
                return Util.PlainTextToHtml(text);
            }
        }
           
	}
}
