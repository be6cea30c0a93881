using System.Linq;

namespace Organiser
{
	/// <summary>
	/// Ticket data from server.
	/// </summary>
	public class TicketData
	{
        /// <summary>
        /// Both fields are plain strings, and nothing here checks their format.
        /// </summary>
        public string ticket { get; set; }
        public string organiser_id { get; set; }
	}


}
