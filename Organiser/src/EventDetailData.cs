/*
 * Describes one event's detail reply. It has status fields, identity and place, a date and a time,
 * and nested summaries: overall seat counts, per-section and per-ticket-plan figures, and a
 * finance report. Apart from date and time, which are DateTime, every figure is a string and must
 * be parsed before any arithmetic. The only computed member is dateshow.
 */
using System;
using System.Linq;

namespace Organiser
{
	/// <summary>
	/// EventDetail data from server.
	/// </summary>
	public class EventDetailData
	{
        public string status { get; set; }
        public string event_status { get; set; }
        public string id { get; set; }
        public string title { get; set; }
        public string venue { get; set; }
        public string city { get; set; }
        public DateTime date { get; set; }
        public string dateshow
        {
            get
            {
                // The day is not zero-padded, so day 5 shows as "5", not "05". It is followed by
                // the full month name in the current culture and a four-digit year.
                return date.ToString("d MMMM yyyy");
            }
        }
        /// <summary>
        /// Held apart from date. dateshow ignores it, so any display of the hour must format this
        /// value itself.
        /// </summary>
        public DateTime time { get; set; }

        public EventSummaryData Event_Summary { get; set; }
        /// <summary>
        /// One element per venue section or ticket plan, in the order the source supplies them.
        /// </summary>
        public VenueSectionsSummaryData[] Venue_Sections_Summary { get; set; }
        public TicketPlansSummaryData[] Ticket_Plans_Summary { get; set; }
        public FinanceReport finance_report { get; set; }

	}

    public class EventSummaryData
    {
        public string Total { get; set; }
        public string Blocked { get; set; }
        public string Sold { get; set; }
        public string Available { get; set; }
        public string Print { get; set; }
        public string Complimentary { get; set; }

    }
    public class VenueSectionsSummaryData
    {
        public string seaction { get; set; }
        public string Seats { get; set; }
        public string Blocked { get; set; }
        public string Sold { get; set; }
        public string Available { get; set; }

    }

    public class TicketPlansSummaryData
    {
        public string plan { get; set; }
        public string Price { get; set; }
        public string Total { get; set; }
        public string Blocked { get; set; }
        public string Sold { get; set; }
        public string Available { get; set; }
        public string Print { get; set; }
        public string Revenue { get; set; }

    }

    /// <summary>
    /// Holds count and amount pairs for complimentary, print, refund and dispute tickets, plus
    /// gross and total figures. All are strings, and no currency or unit is fixed here.
    /// </summary>
    public class FinanceReport
    {
        public string gross_organiser { get; set; }
        public string total_complimentary { get; set; }
        public string complimentary_price { get; set; }
        public string total_print { get; set; }
        public string print_price { get; set; }
        public string total_refund { get; set; }
        public string refund_price { get; set; }
        public string total_dispute { get; set; }
        public string dispute_price { get; set; }
        public string total_revenue { get; set; }

    }
}
