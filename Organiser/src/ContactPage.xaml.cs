/*
 * Sends a support message for the logged-in organiser. Send_Clicked rejects empty text, then
 * SendRequest passes the text through Util.HtmlToPlainText, URL-encodes it and sends it in the
 * query string to request.php. On success it shows a confirmation and closes the modal page. Any
 * exception's message is shown in an alert instead, and the page stays open.
 */
using System;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http;
using Xamarin.Forms;
using Organiser.Helpers;

namespace Organiser {
    public partial class ContactPage : ContentPage {
        HttpClient _client = new HttpClient();
        string organiserId;

        public ContactPage() {
            InitializeComponent();
            logo.Source = ImageSource.FromResource("Organiser.Images.logo-header.png");
            close.Source = ImageSource.FromResource("Organiser.Images.close.png");
            organiserId = Organiser.Helpers.Settings.LoggedinUserId;
        }

        protected override void OnAppearing() {
            txtMsg.Focus();
            base.OnAppearing();
        }

        async void Send_Clicked(object sender, EventArgs e) {
            if (string.IsNullOrEmpty(txtMsg.Text)) {
                await DisplayAlert("Please enter your message.", "", "OK");
                return;
            }

            SendRequest();
        }

        private async void SendRequest() {
            try {
                // Encoding comes last, so whatever Util.HtmlToPlainText returns is escaped before
                // it joins the query string, and an & in the message cannot start a new parameter.
                string encodedMsg = WebUtility.UrlEncode(Util.HtmlToPlainText(txtMsg.Text));
                string url = AppSettings.apiUrl + "request.php?organiser_id=" + organiserId + "&msg=" + encodedMsg;
                await _client.GetStringAsync(url);
                await DisplayAlert("Reguest sent.", "", "OK");
                await Navigation.PopModalAsync();
            } catch (Exception ex) {
                await DisplayAlert(ex.Message, "", "OK");
            }
        }

        async void Close_Tapped(object sender, EventArgs e) {
            await Navigation.PopModalAsync();
        }
    }
}
