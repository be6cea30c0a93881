/*
 * Shows the help page from the app settings in a web view below the header logo. The back arrow
 * pops this page off the navigation stack.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;


namespace Organiser
{
	public partial class AboutPage : ContentPage
	{
		HttpClient _client = new HttpClient();

		public AboutPage()
		{
			InitializeComponent ();
			logo.Source = ImageSource.FromResource ("Organiser.Images.logo-header.png");
			arrowLeft.Source = ImageSource.FromResource ("Organiser.Images.arrow-left.png");

			webView.Source = AppSettings.helpPageUrl;
		}

		private async void arrowLeft_Tapped(object sender, EventArgs e)
		{
			await Navigation.PopAsync ();
		}
	}
}
