/*
 * Modal login form. A click starts CheckLogin, which sends the trimmed email and the password as
 * escaped query parameters to login.php and parses the JSON into OrganiserLoginData. If loggedin
 * is "yes", it stores the organiser id and a UTC login time in Helpers.Settings, clears the
 * fields, closes itself and raises LoginSucceeded. Otherwise it shows the server's status text, or
 * a generic message when that is empty. Other taps close the page or open the forgot-password and
 * help pages modally.
 */
using System;


using Xamarin.Forms;

using System.Net.Http;
using Newtonsoft.Json;

using Xamarin.Forms.Xaml;

namespace Organiser
{
	public partial class LoginPage : ContentPage
	{
		private readonly HttpClient _client = new HttpClient();

		public event EventHandler LoginSucceeded;

		public LoginPage ()
		{
			InitializeComponent ();
			logo.Source = ImageSource.FromResource ("Organiser.Images.logo-header.png");
			close.Source = ImageSource.FromResource ("Organiser.Images.close.png");
			poweredBy.Text = "Powered by " + AppSettings.poweredBy;
		}

		/// <summary>
		/// Set before CheckLogin starts and cleared on each of its exits: empty input, success,
		/// refusal and exception. Clicks during a request are therefore ignored.
		/// </summary>
		bool checking = false;

		void Handle_Clicked(object sender, System.EventArgs e)
		{
			if (!checking) {
				checking = true;
				CheckLogin ();
			}
		}

		async void CheckLogin()
		{
			string username = ( txtUserName.Text ?? "" ).Trim();
			string password = txtPassword.Text;

			if (username == "" || string.IsNullOrEmpty(password)) {
				await DisplayAlert ("Login failed", "Please enter Email and Password.", "OK");
				checking = false;
				return;
			}

			string url = string.Format("{0}login.php?username={1}&password={2}",AppSettings.apiUrl,Uri.EscapeDataString(username),Uri.EscapeDataString(password));
			try
			{
				var content = await _client.GetStringAsync (url);
				OrganiserLoginData response = JsonConvert.DeserializeObject <OrganiserLoginData> (content);
                               
                if (response.loggedin == "yes")
				{

					Helpers.Settings.LoggedinUserId = response.organiser_id;
					// Saved in current-culture format. App parses it back with Convert.ToDateTime
					// to enforce its 30-minute window.
					Helpers.Settings.LastLoginDate = DateTime.UtcNow.ToString();
					txtUserName.Text = "";
					txtPassword.Text = "";

					await Navigation.PopModalAsync();
					LoginSucceeded (this, EventArgs.Empty);
					checking = false;
				} else
				{
					if (response.status != "") {
						await DisplayAlert ("Login failed", response.status, "OK");
					} else {
						await DisplayAlert ("Login failed", "Could not login. Please try again later.", "OK");
					}
					checking = false;
				}

			} catch (Exception ex)
			{
				await DisplayAlert ("", ex.Message, "OK");
				checking = false;
			}
		}

		async void Close_Tapped(object sender, System.EventArgs e)
		{
			await Navigation.PopModalAsync();
		}

		async void ForgotPassword_Clicked(object sender, System.EventArgs e)
		{
			await Navigation.PushModalAsync(new ForgotPasswordPage());
		}

		async void Help_Clicked(object sender, System.EventArgs e)
		{
			await Navigation.PushModalAsync(new HelpPage());
		}
    }
}
