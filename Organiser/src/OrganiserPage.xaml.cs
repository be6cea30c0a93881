/*
 * Main screen for the signed-in organiser. LoadOrganiserData fetches the organiser's events once,
 * when the page is built. It fills three lists (future, unpublished and past) and shows a no-data
 * label for any list that is missing or empty; three header tabs switch which list is visible.
 * Selecting an event in any list opens the same detail page. The scan tab pushes a QR scanner
 * whose results are checked against the tickets endpoint, and scanResultProcessing keeps that to
 * one check at a time.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using Organiser.Helpers;

namespace Organiser
{
	public partial class OrganiserPage : ContentPage
	{
		OrganiserData organiserData;
		string organiserId;
		HttpClient _client = new HttpClient();
		/// <summary>
		/// Id of the first future event, passed to the attendance page. It stays empty until a load
		/// succeeds with at least one future event, so an early tap, or an organiser with no future
		/// events, passes an empty id.
		/// </summary>
		string liveEventId = "";

		public OrganiserPage()
		{
			InitializeComponent ();
			logo.Source = ImageSource.FromResource ("Organiser.Images.logo-header.png");

			organiserId = Settings.LoggedinUserId;

			// Not awaited: the constructor returns at once and the lists fill in when the response
			// arrives, while failures appear as an alert rather than an exception.
			LoadOrganiserData ();
		}

		protected override void OnAppearing ()
		{
			// Runs each time the page comes back into view, including after pushed pages are
			// popped, so the stored last login time is refreshed often.
			Util.RenewLastLogin ();
			base.OnAppearing ();
		}

		private async void LoadOrganiserData()
		{
			try {
				String apiUrl = AppSettings.apiUrl + "events.php?organiser_id=" + organiserId;

				var contentJson = await _client.GetStringAsync(new Uri(apiUrl));
				organiserData = JsonConvert.DeserializeObject<OrganiserData>(contentJson);

				if (organiserData.future_events != null && organiserData.future_events.Length > 0) {
					// Only index 0 of future_events becomes the live event, even when the server
					// returns several.
					liveEventId = organiserData.future_events [0].id;
					lvEventList.ItemsSource = organiserData.future_events;
				} else {
					lblNoData.IsVisible = true;
				}

				if (organiserData.unpublished_events != null && organiserData.unpublished_events.Length > 0) {
					lvEventListUnpublished.ItemsSource = organiserData.unpublished_events;
				} else {
					lblNoDataUnpublished.IsVisible = true;
				}

				if (organiserData.past_events != null && organiserData.past_events.Length > 0) {
					lvEventListPast.ItemsSource = organiserData.past_events;
				} else {
					lblNoDataPast.IsVisible = true;
				}
			} catch (Exception ex) {
				await DisplayAlert ("", ex.Message, "OK");
			}
		}

		private void liveEventButtonStack_Tapped(object sender, EventArgs e)
		{
			// Each tab handler sets the same six properties: one highlighted button and one
			// visible section. That way exactly one section shows at a time, and a new tab must be
			// added to all three handlers.
			liveEventButtonStack.BackgroundColor = Color.FromHex ("ff0108");
			unpublishedEventButtonStack.BackgroundColor = Color.White;
			pastEventButtonStack.BackgroundColor = Color.White;

			liveEventDataStack.IsVisible = true;
			unpublishedEventDataStack.IsVisible = false;
			pastEventDataStack.IsVisible = false;
		}

		private void unpublishedEventButtonStack_Tapped(object sender, EventArgs e)
		{
			liveEventButtonStack.BackgroundColor = Color.White;
			unpublishedEventButtonStack.BackgroundColor = Color.FromHex ("ff0108");
			pastEventButtonStack.BackgroundColor = Color.White;

			liveEventDataStack.IsVisible = false;
			unpublishedEventDataStack.IsVisible = true;
			pastEventDataStack.IsVisible = false;
		}

		private void pastEventButtonStack_Tapped(object sender, EventArgs e)
		{
			liveEventButtonStack.BackgroundColor = Color.White;
			unpublishedEventButtonStack.BackgroundColor = Color.White;
			pastEventButtonStack.BackgroundColor = Color.FromHex ("ff0108");

			liveEventDataStack.IsVisible = false;
			unpublishedEventDataStack.IsVisible = false;
			pastEventDataStack.IsVisible = true;
		}

		private async void lvEventListPast_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Setting SelectedItem to null below raises ItemSelected again, and this null check
			// makes that second call do nothing. The item is read from e before clearing, so the
			// same row can be picked again later.
			if (lvEventListPast.SelectedItem != null) {
				EventData eventData = e.SelectedItem as EventData;
				lvEventListPast.SelectedItem = null;

				await Navigation.PushAsync (new EventDetailPastPage(eventData));
			}
		}

		private async void lvEventList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (lvEventList.SelectedItem != null) {
				EventData eventData = e.SelectedItem as EventData;
				lvEventList.SelectedItem = null;

				await Navigation.PushAsync (new EventDetailPastPage(eventData));
			}
		}

		private async void lvEventListUnpublished_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (lvEventListUnpublished.SelectedItem != null) {
				EventData eventData = e.SelectedItem as EventData;
				lvEventListUnpublished.SelectedItem = null;

				await Navigation.PushAsync (new EventDetailPastPage(eventData));
			}
		}

		private void Signout_Clicked(object sender, EventArgs e)
		{
			//clear setting login info
			Settings.LoggedinUserId = string.Empty;

			// A new stack, as at a signed-out start, so back can't return to the events.
			Application.Current.MainPage = new NavigationPage (new IntroUrlPage ());
		}

		private async void ScanQR_Clicked()
		{
			var scanner = new ZXingScannerPage();

			// The scanner can report the same code repeatedly; while the flag is set, further
			// results are dropped.
			scanner.OnScanResult += (result) => { 
				if (scanResultProcessing) {
					return;
				}

				scanResultProcessing = true;

				// ProcessQRData shows alerts, so it is run on the main thread.
				Device.BeginInvokeOnMainThread(() =>
					{
						ProcessQRData(result.Text);
					});
			};

			// Navigate to our scanner page
			await Navigation.PushAsync(scanner);
		}

		/// <summary>
		/// Set by the scan callback before a check starts, and cleared by ProcessQRData after its
		/// alert, whether the ticket is valid, invalid or the request fails.
		/// </summary>
		bool scanResultProcessing = false;
		private async void ProcessQRData(string result)
		{
			try {
				string scanData = "";

				//if the scanned data has a space fill in the ticket number
				//if not just copy scanned result directly
				if (result.IndexOf(' ') > 0) {
					// Example: "AB123 extra" gives "AB123". A space at index 0 fails the > 0 test,
					// so such a result is sent whole.
					scanData = result.Substring (0, result.IndexOf (' '));
				} else {
					scanData = result;
				}

				// The scanned text is escaped because it may hold characters such as & or ? that
				// would break the query string.
				String apiUrl = AppSettings.apiUrl + "tickets.php?ticket=" + Uri.EscapeDataString(scanData) + "&organiser_id=" + organiserId;

				var contentJson = await _client.GetStringAsync(new Uri(apiUrl));
				TicketData ticketData = JsonConvert.DeserializeObject<TicketData>(contentJson);

				// Any reply other than "valid" (in any letter case) counts as invalid, and its
				// text is shown as the reason. A null ticket field throws here and lands in the
				// catch.
				if (ticketData.ticket.ToLower() == "valid") {
					await DisplayAlert ("Ticket Valid", "", "OK");
					// The flag is cleared only after the alert is dismissed, so no new scan is
					// processed while an alert is open.
					scanResultProcessing = false;
				} else {
					await DisplayAlert ("Ticket Invalid", ticketData.ticket, "OK");
					scanResultProcessing = false;
				}
			} catch (Exception ex) {
				await DisplayAlert ("", ex.Message, "OK");
				scanResultProcessing = false;
			}
		}

		private void TabScan_Tapped(object sender, EventArgs e)
		{
			ScanQR_Clicked ();
		}

		private async void TabAttendance_Tapped(object sender, EventArgs e)
		{
			// liveEventId may still be empty if the event list has not loaded or has no future
			// events.
			await Navigation.PushAsync (new AttendancePage(liveEventId));
		}

		private async void TabProfile_Tapped(object sender, EventArgs e)
		{
			await Navigation.PushAsync (new ProfilePage());
		}

		private async void TabInbox_Tapped(object sender, EventArgs e)
		{
			await Navigation.PushAsync (new InboxPage());
		}

		private async void TabHello_Tapped(object sender, EventArgs e)
		{
			await Navigation.PushAsync (new AboutPage());
		}
	}
}
