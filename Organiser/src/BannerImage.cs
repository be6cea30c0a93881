using System.Linq;

namespace Organiser
{
	/// <summary>
	/// BannerImage data from server.
	/// </summary>
	public class BannerImage
	{
        /// <summary>
        /// Stored as received; nothing here checks the URL.
        /// </summary>
        public string imageUrl { get; set; }
	}
}
