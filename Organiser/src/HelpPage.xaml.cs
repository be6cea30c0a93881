/*
 * A modal page that loads AppSettings.helpPageUrl into its web view when it is built; the close
 * icon pops it from the modal stack.
 */
using System;
using Xamarin.Forms;
using Organiser.Helpers;

namespace Organiser {
    public partial class HelpPage : ContentPage {
        public HelpPage() {
            InitializeComponent();
            logo.Source = ImageSource.FromResource("Organiser.Images.logo-header.png");
            close.Source = ImageSource.FromResource("Organiser.Images.close.png");
            webView.Source = AppSettings.helpPageUrl;
        }

        async void Close_Tapped(object sender, EventArgs e) {
            await Navigation.PopModalAsync();
        }
    }
}
