/*
 * Shows ticket totals for one live event. The constructor stores the event id and the stored
 * logged-in user id, then starts LoadData. LoadData fetches attendance.php, parses the reply as
 * AttendanceData and fills four labels. An empty event id, or any failure in the request, the
 * parsing or the label updates, shows the error stack instead.
 */
using System;
using System.Net.Http;
using Xamarin.Forms;
using Organiser.Helpers;
using Newtonsoft.Json;

namespace Organiser {
    public partial class AttendancePage : ContentPage {
        HttpClient _client = new HttpClient();
        string liveEventId = "";
        string organiserId;

        public AttendancePage(string liveEventId) {
            InitializeComponent();

            logo.Source = ImageSource.FromResource("Organiser.Images.logo-header.png");
            arrowLeft.Source = ImageSource.FromResource("Organiser.Images.arrow-left.png");
            organiserId = Organiser.Helpers.Settings.LoggedinUserId;

            this.liveEventId = liveEventId;
            // LoadData is async void, so the constructor returns before the request finishes, and
            // its exceptions are caught only inside it.
            LoadData();
        }

        private async void LoadData() {
            if (liveEventId == "") {
                ShowError();
                return;
            }

            try {
                string url = AppSettings.apiUrl + "attendance.php?id=" + liveEventId + "&organiser_id=" + organiserId;
                var contentJson = await _client.GetStringAsync(url);
                var data = JsonConvert.DeserializeObject<AttendanceData>(contentJson);

                // A reply without a Summary throws here and lands in the catch, which shows the
                // error stack.
                totalTickets.Text = data.Summary.Total;
                attended.Text = data.Summary.Attended;
                soldTickets.Text = data.Summary.Sold;
                notAttended.Text = data.Summary.Notattended;

                errorStack.IsVisible = false;
            } catch {
                ShowError();
            }
        }

        void ShowError() {
            errorStack.IsVisible = true;
        }

        async void arrowLeft_Tapped(object sender, System.EventArgs e) {
            await Navigation.PopAsync();
        }
    }
}
