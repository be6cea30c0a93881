/*
 * Holds an organiser's events in separate past, future and unpublished arrays. Each EventData
 * keeps its date and time as strings. Two read-only properties format them for display and return
 * an empty string when date is "0000-00-00".
 */
using System;
using System.Linq;

namespace Organiser
{
	/// <summary>
	/// Organiser events from server.
	/// </summary>
	public class OrganiserData
	{
        public string status { get; set; }
        public  EventData[] past_events { get; set; }
        public  EventData[] future_events { get; set; }
        public  EventData[] unpublished_events { get; set; }
      

	}


    public class EventData
    {
        public string id { get; set; }
        public string title { get; set; }
        public string date { get; set; }
        public string time { get; set; }
        public string datetimeshow
        {
            get
            {
				if (this.date == "0000-00-00") {
					return "";
				}
				// Both strings are parsed with the current culture, and a value that cannot be
				// parsed throws. The date is reordered as dd-MM-yyyy, and the time becomes 24-hour
				// HH:mm with the seconds dropped.
				return Convert.ToDateTime (this.date).ToString("dd-MM-yyyy") + " " + Convert.ToDateTime (this.time).ToString ("HH:mm");
            }
        }
        public string dateshow
        {
            get
            {
				if (this.date == "0000-00-00") {
					return "";
				}
				return Convert.ToDateTime (this.date).ToString("dd/MM/yyyy");
            }
        }
        public string cover { get; set; }
      
    }


}
