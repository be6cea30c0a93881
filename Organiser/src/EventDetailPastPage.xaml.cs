/*
 * Shows the details of one event that the caller passes in. RenderPage asks the event details
 * endpoint for that event and the signed-in organiser, binds the whole result to the page, and
 * fills the ticket plan summary list. Any request or parse failure shows as an alert.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using Organiser.Helpers;

namespace Organiser
{
	public partial class EventDetailPastPage : ContentPage
	{
		
		EventDetailData eventDetailData;
		EventData eventData;
		string organiserId;
		HttpClient _client = new HttpClient();

		public EventDetailPastPage(EventData _eventData)
		{
			InitializeComponent ();
			logo.Source = ImageSource.FromResource ("Organiser.Images.logo-header.png");
			arrowLeft.Source = ImageSource.FromResource ("Organiser.Images.arrow-left.png");

			organiserId = Settings.LoggedinUserId;
			eventData = _eventData;
			// Not awaited, so the constructor returns before the data arrives, and the bindings
			// fill in when the response comes back.
			RenderPage ();
		}

		private async void RenderPage()
		{
			try {
				String apiUrl = AppSettings.apiUrl + "event_details.php?id=" + eventData.id + "&organiser_id=" + organiserId;

				var contentJson = await _client.GetStringAsync(new Uri(apiUrl));

				eventDetailData = JsonConvert.DeserializeObject<EventDetailData>(contentJson);
				BindingContext = eventDetailData;

				lvPlansSummary.ItemsSource = eventDetailData.Ticket_Plans_Summary;
			} catch (Exception ex) {
				await DisplayAlert ("", ex.Message, "OK");
			}
		}

		private async void arrowLeft_Tapped(object sender, EventArgs e)
		{
			await Navigation.PopAsync ();
		}

		private void lvPlansSummary_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			// Clearing the selection right after a tap leaves no row highlighted; tapping a row
			// opens nothing.
			lvPlansSummary.SelectedItem = null;
		}

	}
}
