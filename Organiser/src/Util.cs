using System.Text.RegularExpressions;
using System.Net;
using Organiser.Helpers;

using System;

namespace Organiser
{
	public static class Util {
		/// <summary>
		/// Null or empty input returns "" rather than null.
		/// </summary>
		public static string HtmlToPlainText(string html) {
			if (string.IsNullOrEmpty (html)) {
				return "";
			}

			const string tagWhiteSpace = @"(>|$)(\W|\n|\r)+<";//matches one or more (white space or line breaks) between '>' and '<'
			const string stripFormatting = @"<[^>]*(>|$)";//match any character between '<' and '>', even when end tag is missing
			const string lineBreak = @"<(br|BR)\s{0,1}\/{0,1}>";//matches: <br>,<br/>,<br />,<BR>,<BR/>,<BR />
			var lineBreakRegex = new Regex(lineBreak, RegexOptions.Multiline);
			var stripFormattingRegex = new Regex(stripFormatting, RegexOptions.Multiline);
			var tagWhiteSpaceRegex = new Regex(tagWhiteSpace, RegexOptions.Multiline);


			string text = html;
			// Whitespace between tags is squeezed before the breaks are turned into newlines, so
			// those newlines survive the later strip.
			text = tagWhiteSpaceRegex.Replace(text, "><");
			text = lineBreakRegex.Replace(text, Environment.NewLine);
			text = stripFormattingRegex.Replace(text, string.Empty);
			// Entities are decoded after the strip, so an encoded "&lt;" stays in the text as "<"
			// and is not taken for the start of a tag.
			text = WebUtility.HtmlDecode(text);

			return text;
		}

		public static string PlainTextToHtml(string text) {
			if (string.IsNullOrEmpty (text)) {
				return "";
			}

			// Only "\n" is replaced; the text is not HTML-encoded, so "<" stays as written.
			text = text.Replace ("\n", "<br />");
			return text;
		}

		public static void RenewLastLogin() {
			// Stored as a string in the current culture's format, so reading it back must parse it
			// with that same culture.
			Settings.LastLoginDate = DateTime.UtcNow.ToString ();
		}
	}
}
