// Replacement for the events site's server (AppSettings.siteUrl), which can't be had here: the
// api/*.php calls that the app makes and the support page, worked out from the app's requests and
// data classes. It answers from its own data file, data.json, and keeps what the calls change
// (tickets let in, reset requests, messages) for as long as it runs. Start it on loopback only:
// dotnet EventsHost.dll --urls http://127.0.0.1:5080
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(options =>
{
    options.SerializerOptions.PropertyNamingPolicy = null;
    options.SerializerOptions.DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull;
});
var app = builder.Build();
var site = JsonSerializer.Deserialize<Site>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
var today = DateTime.Today.ToString("yyyy-MM-dd");

Organiser OrganiserOf(string id) => site.organisers.FirstOrDefault(o => o.id == id);
Event EventOf(string id, string organiserId) => site.events.FirstOrDefault(e => e.id == id && e.organiser_id == organiserId);
string Money(decimal amount) => amount.ToString("0.00", CultureInfo.InvariantCulture);

app.MapGet("/api/login.php", (string username, string password) =>
{
    var organiser = site.organisers.FirstOrDefault(o => string.Equals(o.email, username, StringComparison.OrdinalIgnoreCase));
    if (organiser == null)
    {
        return Results.Json(new { loggedin = "no", status = "No organiser is registered with this email." });
    }
    if (organiser.password != password)
    {
        return Results.Json(new { loggedin = "no", status = "Wrong password." });
    }
    return Results.Json(new { loggedin = "yes", status = "", organiser_id = organiser.id, organiser.name });
});

app.MapGet("/api/password.php", (string email) =>
{
    lock (site)
    {
        site.resetRequests.Add(email);
    }
    Console.WriteLine("password reset requested for " + email);
    return Results.Json(new { status = "sent" });
});

app.MapGet("/api/events.php", (string organiser_id) =>
{
    var mine = site.events.Where(e => e.organiser_id == organiser_id).ToList();
    object Show(Event e) => new { e.id, e.title, date = e.date ?? "0000-00-00", time = e.time ?? "00:00:00", e.cover };
    return Results.Json(new
    {
        status = "ok",
        unpublished_events = mine.Where(e => !e.published).Select(Show),
        past_events = mine.Where(e => e.published && string.CompareOrdinal(e.date, today) < 0).Select(Show),
        future_events = mine.Where(e => e.published && string.CompareOrdinal(e.date, today) >= 0).OrderBy(e => e.date + e.time).Select(Show),
    });
});

app.MapGet("/api/event_details.php", (string id, string organiser_id) =>
{
    var e = EventOf(id, organiser_id);
    if (e == null)
    {
        return Results.Json(new { status = "Event not found." });
    }
    int Count(IEnumerable<Ticket> tickets, string state) => tickets.Count(t => t.state == state);
    decimal Sum(string state) => e.tickets.Where(t => t.state == state).Sum(t => e.PriceOf(t));
    var plans = e.plans.Select(p => (plan: p, tickets: e.tickets.Where(t => t.plan == p.plan).ToList())).ToList();
    var gross = Sum("sold") + Sum("refunded") + Sum("disputed");
    return Results.Json(new
    {
        status = "ok",
        event_status = e.published ? "published" : "unpublished",
        e.id,
        e.title,
        e.venue,
        e.city,
        e.date,
        e.time,
        Event_Summary = new { Total = e.tickets.Count, Blocked = Count(e.tickets, "blocked"), Sold = Count(e.tickets, "sold"), Available = Count(e.tickets, "available"), Print = Count(e.tickets, "print"), Complimentary = Count(e.tickets, "complimentary") },
        Venue_Sections_Summary = plans.GroupBy(p => p.plan.section, p => p.tickets).Select(section =>
        {
            var tickets = section.SelectMany(t => t).ToList();
            return new { seaction = section.Key, Seats = tickets.Count, Blocked = Count(tickets, "blocked"), Sold = Count(tickets, "sold"), Available = Count(tickets, "available") };
        }),
        Ticket_Plans_Summary = plans.Select(p => new { p.plan.plan, Price = Money(p.plan.price), Total = p.tickets.Count, Blocked = Count(p.tickets, "blocked"), Sold = Count(p.tickets, "sold"), Available = Count(p.tickets, "available"), Print = Count(p.tickets, "print"), Revenue = Money(Count(p.tickets, "sold") * p.plan.price) }),
        finance_report = new
        {
            gross_organiser = Money(gross),
            total_complimentary = Count(e.tickets, "complimentary"),
            complimentary_price = Money(Sum("complimentary")),
            total_print = Count(e.tickets, "print"),
            print_price = Money(Sum("print")),
            total_refund = Count(e.tickets, "refunded"),
            refund_price = Money(Sum("refunded")),
            total_dispute = Count(e.tickets, "disputed"),
            dispute_price = Money(Sum("disputed")),
            total_revenue = Money(gross - Sum("refunded") - Sum("disputed")),
        },
    });
});

app.MapGet("/api/attendance.php", (string id, string organiser_id) =>
{
    var e = EventOf(id, organiser_id);
    if (e == null)
    {
        return Results.Json(new { id, status = "Event not found." });
    }
    lock (site)
    {
        int sold = e.tickets.Count(t => t.state == "sold"), attended = e.tickets.Count(t => t.state == "sold" && t.attended);
        return Results.Json(new { id, status = "ok", Summary = new { Total = e.tickets.Count, Sold = sold, Attended = attended, Notattended = sold - attended } });
    }
});

app.MapGet("/api/tickets.php", (string ticket, string organiser_id) =>
{
    lock (site)
    {
        var e = site.events.FirstOrDefault(ev => ev.tickets.Any(t => t.number == ticket));
        var found = e?.tickets.First(t => t.number == ticket);
        string answer = found == null ? "Unknown ticket."
            : e.organiser_id != organiser_id ? "This ticket is not for one of your events."
            : found.state != "sold" ? "This ticket was not sold."
            : found.attended ? "This ticket has already been used."
            : "valid";
        if (answer == "valid")
        {
            found.attended = true;
        }
        return Results.Json(new { ticket = answer, organiser_id });
    }
});

app.MapGet("/api/organiser.php", (string organiser_id) =>
{
    var o = OrganiserOf(organiser_id);
    return o == null
        ? Results.Json(new { status = "Organiser not found." })
        : Results.Json(new { status = "ok", o.name, o.logo, o.bio, o.phone, o.email, o.address, o.postcode, o.manager, o.social });
});

app.MapGet("/api/request.php", (string organiser_id, string msg) =>
{
    lock (site)
    {
        site.messages.Add((organiser_id, msg));
    }
    Console.WriteLine("message from organiser " + organiser_id + ": " + msg);
    return Results.Json(new { status = "sent" });
});

app.MapGet("/support.php", () => Results.Content("<html><body><h1>Support</h1><p>Write to " + site.support + " for help with the app.</p></body></html>", "text/html"));

app.Run();

class Site
{
    public string support { get; set; }
    public List<Organiser> organisers { get; set; }
    public List<Event> events { get; set; }
    public List<string> resetRequests = new List<string>();
    public List<(string organiser, string message)> messages = new List<(string, string)>();
}

class Organiser
{
    public string id { get; set; }
    public string email { get; set; }
    public string password { get; set; }
    public string name { get; set; }
    public string logo { get; set; }
    public string bio { get; set; }
    public string phone { get; set; }
    public string address { get; set; }
    public string postcode { get; set; }
    public Dictionary<string, string> manager { get; set; }
    public Dictionary<string, string> social { get; set; }
}

class Event
{
    public string id { get; set; }
    public string organiser_id { get; set; }
    public string title { get; set; }
    public string venue { get; set; }
    public string city { get; set; }
    public string date { get; set; }
    public string time { get; set; }
    public bool published { get; set; }
    public string cover { get; set; }
    public List<Plan> plans { get; set; }
    public List<Ticket> tickets { get; set; }

    public decimal PriceOf(Ticket ticket) => plans.First(p => p.plan == ticket.plan).price;
}

class Plan
{
    public string plan { get; set; }
    public string section { get; set; }
    public decimal price { get; set; }
}

class Ticket
{
    public string number { get; set; }
    public string plan { get; set; }
    public string state { get; set; }
    public bool attended { get; set; }
}
