/*
 * Describes an organiser profile reply. It has status, name, logo and bio, with a plain-text view
 * of the bio made by Util.HtmlToPlainText. It also has phone, email, address and postcode, a
 * nested manager with name and email, and a nested set of social links. Every field is a string.
 * bioPlainText is recomputed from bio on each read, so it follows any later change to bio.
 */
using System.Linq;

namespace Organiser
{
	/// <summary>
	/// OrganiserInfo data from server.
	/// </summary>
	public class OrganiserInfoData
	{
        public string status { get; set; }

        public string name { get; set; }
        public string logo { get; set; }
        public string  bio { get; set; }

        public string bioPlainText
        {
            get
            { return Util.HtmlToPlainText(bio); }
        }

        public string phone { get; set; }
        public string email { get; set; }
        public string address { get; set; }
        public string postcode { get; set; }
		public ProfileData manager { get; set; }
        public SocialData social { get; set; }
           
	}

    public class ProfileData
    {
        public string name { get; set; }
        public string email { get; set; }
    }

    public class SocialData
    {
        public string website { get; set; }
        public string facebook { get; set; }
        public string youtube { get; set; }
        public string twitter { get; set; }
        public string soundcloud { get; set; }
        public string instagram { get; set; }
		public string googleplus { get; set; }

    }
}
