/*
 * Shows the signed-in organiser's profile. RenderPage fetches it once from the organiser endpoint,
 * binds it to the page, and sets the profile image when a logo is given. For each non-empty social
 * link it reveals that link's label and attaches a tap that opens the link in a WebPage. refineUrl
 * adds a scheme to links that lack one. The back arrow pops the page, and any load failure shows
 * as an alert.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using Organiser.Helpers;

namespace Organiser
{
	public partial class ProfilePage : ContentPage
	{
		OrganiserInfoData organiserInfoData;
		string organiserId;
		HttpClient _client = new HttpClient();

		public ProfilePage()
		{
			InitializeComponent ();
			logo.Source = ImageSource.FromResource ("Organiser.Images.logo-header.png");
			arrowLeft.Source = ImageSource.FromResource ("Organiser.Images.arrow-left.png");

			organiserId = Settings.LoggedinUserId;

			// Not awaited, so the image and labels appear once the response arrives.
			RenderPage ();
		}

		private async void RenderPage()
		{
			try {
				String apiUrl = AppSettings.apiUrl + "organiser.php?organiser_id=" + organiserId;

				var contentJson = await _client.GetStringAsync(new Uri(apiUrl));
				organiserInfoData = JsonConvert.DeserializeObject<OrganiserInfoData>(contentJson);
				BindingContext = organiserInfoData;

				// An empty or missing logo leaves profileImage.Source as it was.
				if (!string.IsNullOrEmpty (organiserInfoData.logo)) {
					profileImage.Source = organiserInfoData.logo;
				}

				// With no social object, every link label keeps the visibility the layout gives
				// it.
				if (organiserInfoData.social != null) {
					if (!String.IsNullOrEmpty (organiserInfoData.social.facebook)) {
						lblFacebook.IsVisible = true;

						// Each label gets its own recognizer. RenderPage runs once per page
						// instance, so recognizers are not added twice.
						var tapGestureRecognizer = new TapGestureRecognizer ();
						tapGestureRecognizer.Command = new Command (() => 
						{
							// The link is read from organiserInfoData when tapped, not when the
							// command is built; the push is not awaited.
							Navigation.PushAsync(new WebPage("", refineUrl(organiserInfoData.social.facebook)));
						});

						tapGestureRecognizer.NumberOfTapsRequired = 1;
						lblFacebook.GestureRecognizers.Add(tapGestureRecognizer);
					}

					if (!String.IsNullOrEmpty (organiserInfoData.social.twitter)) {
						lblTwitter.IsVisible = true;

						var tapGestureRecognizer = new TapGestureRecognizer ();
						tapGestureRecognizer.Command = new Command (() => 
						{
							Navigation.PushAsync(new WebPage("", refineUrl(organiserInfoData.social.twitter)));
						});

						tapGestureRecognizer.NumberOfTapsRequired = 1;
						lblTwitter.GestureRecognizers.Add(tapGestureRecognizer);
					}

					if (!String.IsNullOrEmpty (organiserInfoData.social.youtube)) {
						lblYouTube.IsVisible = true;

						var tapGestureRecognizer = new TapGestureRecognizer ();
						tapGestureRecognizer.Command = new Command (() => 
						{
							Navigation.PushAsync(new WebPage("", refineUrl(organiserInfoData.social.youtube)));
						});

						tapGestureRecognizer.NumberOfTapsRequired = 1;
						lblYouTube.GestureRecognizers.Add(tapGestureRecognizer);
					}

					if (!String.IsNullOrEmpty (organiserInfoData.social.soundcloud)) {
						lblSoundCloud.IsVisible = true;

						var tapGestureRecognizer = new TapGestureRecognizer ();
						tapGestureRecognizer.Command = new Command (() => 
						{
							Navigation.PushAsync(new WebPage("", refineUrl(organiserInfoData.social.soundcloud)));
						});

						tapGestureRecognizer.NumberOfTapsRequired = 1;
						lblSoundCloud.GestureRecognizers.Add(tapGestureRecognizer);
					}

					if (!String.IsNullOrEmpty (organiserInfoData.social.instagram)) {
						lblInstagram.IsVisible = true;

						var tapGestureRecognizer = new TapGestureRecognizer ();
						tapGestureRecognizer.Command = new Command (() => 
						{
							Navigation.PushAsync(new WebPage("", refineUrl(organiserInfoData.social.instagram)));
						});

						tapGestureRecognizer.NumberOfTapsRequired = 1;
						lblInstagram.GestureRecognizers.Add(tapGestureRecognizer);
					}

					if (!String.IsNullOrEmpty (organiserInfoData.social.googleplus)) {
						lblGooglePlus.IsVisible = true;

						var tapGestureRecognizer = new TapGestureRecognizer ();
						tapGestureRecognizer.Command = new Command (() => 
						{
							Navigation.PushAsync(new WebPage("", refineUrl(organiserInfoData.social.googleplus)));
						});

						tapGestureRecognizer.NumberOfTapsRequired = 1;
						lblGooglePlus.GestureRecognizers.Add(tapGestureRecognizer);
					}
				}
			} catch (Exception ex) {
				await DisplayAlert ("", ex.Message, "OK");
			}
		}

		private void Contact_Clicked(object sender, EventArgs e)
		{
			// Shown as a modal page rather than pushed onto this navigation stack.
			Navigation.PushModalAsync (new ContactPage ());
		}

		private async void arrowLeft_Tapped(object sender, EventArgs e)
		{
			await Navigation.PopAsync ();
		}

		private void OpenLink(string openfor)
		{
			// Shows a fixed alert and ignores openfor.
			DisplayAlert ("", "done", "OK");
		}

		private string refineUrl(string url)
		{
			if (url.IndexOf ("http") < 0) {
				return "http://" + url;
			}

			return url;
		}
	}
}
