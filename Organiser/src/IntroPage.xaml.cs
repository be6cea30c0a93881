/*
 * Shows embedded logo, banner and arrow images. A login tap opens LoginPage modally, and once that
 * page reports success, OrganiserPage is pushed onto the navigation stack.
 */
using System;

namespace Organiser
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;


	public partial class IntroPage : ContentPage
	{
		public IntroPage ()
		{
			InitializeComponent ();

			logo.Source = ImageSource.FromResource ("Organiser.Images.logo-header.png");
			bannerImage.Source = ImageSource.FromResource ("Organiser.Images.event-services-banner-1.jpg");
			arrowRight.Source = ImageSource.FromResource ("Organiser.Images.arrow-right.jpg");
		}


		async void Login_Tapped(object sender, EventArgs e)
		{
			var page = new LoginPage ();
			// Subscribed before the page is shown. LoginPage pops itself before raising this
			// event.
			page.LoginSucceeded += LoginPage_LoginSucceeded;
			await Navigation.PushModalAsync(page);
		}

		async void LoginPage_LoginSucceeded(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new OrganiserPage());
		}

	}
}
