/*
 * Shows a given URL in a web view under a given title; the close icon pops it from the navigation
 * stack.
 */
using Xamarin.Forms;

namespace Organiser {
    public partial class WebPage : ContentPage {
        public WebPage(string title, string url) {
            InitializeComponent();
            webView.Source = url;
            Title = title;
        }

        async void Close_Tapped(object sender, System.EventArgs e) {
            await Navigation.PopAsync();
        }
    }
}
