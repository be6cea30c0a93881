/*
 * Sets the header logo and back-arrow images; tapping the arrow pops this page from the navigation
 * stack and returns to the previous page.
 */
using Xamarin.Forms;

namespace Organiser
{
	public partial class InboxPage : ContentPage
	{
        public InboxPage()
		{
			InitializeComponent ();
            logo.Source = ImageSource.FromResource("Organiser.Images.logo-header.png");
            arrowLeft.Source = ImageSource.FromResource("Organiser.Images.arrow-left.png");
		}

        async void arrowLeft_Tapped(object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
