/*
 * Checks tickets for one event. The event becomes the binding context, and the logged-in organiser
 * id is read once at construction. A tap pushes a ZXing scanner page; its result handler stops
 * scanning, then pops the scanner on the main thread and passes the text to ProcessQRData. That
 * method asks tickets.php about the ticket number for this organiser. It shows the verdict in
 * lblResult, green for valid and red otherwise, and also as an alert.
 */
using System;


using Xamarin.Forms;

using System.Net.Http;
using Newtonsoft.Json;

using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace Organiser
{
    public partial class QRScanPage : ContentPage
    {
        private string organiserId;
        private readonly HttpClient _client = new HttpClient();
        
        public QRScanPage(EventData eventData)
        {
            this.BindingContext = eventData;
            this.organiserId = Helpers.Settings.LoggedinUserId;
            InitializeComponent();
        }

        async void Handle_Clicked(object sender, System.EventArgs e)
        {
            var scanPage = new ZXingScannerPage();
            scanPage.OnScanResult += (result) => {
                // Scanning is switched off before the main-thread hop so that further frames stop
                // producing results while the pop is pending.
                scanPage.IsScanning = false;

                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.PopAsync();
                    ProcessQRData(result.Text);
                });
            };

            await Navigation.PushAsync(scanPage);
        }

        //Process Result
        async void ProcessQRData(string result)
        {
            // Text contains ticket number and time, separated by space
            // Eg. 0A0SN69BV 2017-09-11T16:30:00
            // Get ticket number separated by space
            try
            {
                string ticketNo = result;
                // The test is > 0, so a space at position 0 or no space at all leaves the whole
                // text as ticketNo. For example, "AB12 x" gives "AB12", but " AB12" is sent
                // unchanged.
                if (result.IndexOf(' ') > 0)
                {
                    ticketNo = result.Substring(0, result.IndexOf(' '));
                }

                string url = AppSettings.apiUrl + "tickets.php?ticket=" + Uri.EscapeDataString(ticketNo) + "&organiser_id=" + Uri.EscapeDataString(organiserId ?? string.Empty);
                var content = await _client.GetStringAsync(url);
                TicketData response = JsonConvert.DeserializeObject<TicketData>(content);

                // The comparison ignores case. Any other reply text is shown as the reason in both
                // the label and the alert.
                if (response.ticket.ToLower() == "valid")
                {
                    lblResult.Text = "Last scanned ticket:\n" + ticketNo + "\n(TICKET VALID)";
                    lblResult.TextColor = Color.Green;
                    await DisplayAlert("Ticket Valid", "", "OK");
                }
                else
                {
                    lblResult.Text = "Last scanned ticket:\n" + ticketNo + "\n(" + response.ticket + ")";
                    lblResult.TextColor = Color.Red;
                    await DisplayAlert("Ticket Invalid", response.ticket, "OK");
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("", ex.Message, "OK");
            }
        }
    }
}
