/*
 * Shapes an attendance reply: an id and status plus a summary whose ticket counts are all strings,
 * so they need parsing before any arithmetic.
 */
using System.Linq;

namespace Organiser
{
	/// <summary>
	/// Attendance data from server.
	/// </summary>
	public class AttendanceData
	{
        public string id { get; set; }
        public string status { get; set; }
        public AttendanceSummaryData Summary { get; set; }
	}

	public class AttendanceSummaryData
	{
		public string Total { get; set; }
		public string Sold { get; set; }
		public string Attended { get; set; }
		public string Notattended { get; set; }
	}
}
