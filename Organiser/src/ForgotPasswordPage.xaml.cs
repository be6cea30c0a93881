/*
 * Requests a password reset. ForgotPassword_Clicked rejects an empty entry, then CheckLogin sends
 * the URL-encoded text to password.php, shows a confirmation and closes the modal page. Any
 * exception, including the one GetStringAsync throws on a non-success HTTP status, shows its
 * message as the alert body and leaves the page open.
 */
using System;
using System.Net;
using System.Net.Http;
using Xamarin.Forms;
using Organiser.Helpers;

namespace Organiser {
    public partial class ForgotPasswordPage : ContentPage {
        HttpClient _client = new HttpClient();

        public ForgotPasswordPage() {
            InitializeComponent();
            logo.Source = ImageSource.FromResource("Organiser.Images.logo-header.png");
            close.Source = ImageSource.FromResource("Organiser.Images.close.png");
        }

        async void ForgotPassword_Clicked(object sender, EventArgs e) {
            if (string.IsNullOrEmpty(txtUserName.Text)) {
                await DisplayAlert("Please enter your email.", "", "OK");
                return;
            }

            // CheckLogin is async void and is not awaited; it catches its own errors, so the click
            // handler ends before the request does.
            CheckLogin();
        }

        private async void CheckLogin() {
            try {
                string url = AppSettings.apiUrl + "password.php?email=" + WebUtility.UrlEncode(txtUserName.Text);
                await _client.GetStringAsync(url);

                await DisplayAlert("Password reset link sent to your email.", "", "OK");
                await Navigation.PopModalAsync();
            } catch (Exception ex) {
                await DisplayAlert("", ex.Message, "OK");
            }
        }

        async void Close_Tapped(object sender, EventArgs e) {
            await Navigation.PopModalAsync();
        }
    }
}
