/*
 * Builds the intro carousel and starts login. The constructor fills a list of BannerImage items
 * with slide URLs under apiUrl, choosing the iOS or the Android folder, and binds the list to the
 * carousel. Login_Tapped opens LoginPage modally and subscribes to its LoginSucceeded event. The
 * handler for that event pushes OrganiserPage onto the non-modal stack.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Organiser {
    public partial class IntroUrlPage : ContentPage {
        public IntroUrlPage() {
            InitializeComponent();
            arrowRight.Source = ImageSource.FromResource("Organiser.Images.arrow-right.jpg");

            List<BannerImage> PremiumImages = new List<BannerImage>();
            // Every platform other than iOS takes the android folder, not only Android.
            if (Device.RuntimePlatform == Device.iOS) {
                PremiumImages.Add(new BannerImage { imageUrl = AppSettings.apiUrl + "assets/slides-organiser-ios/01.jpg" });
                PremiumImages.Add(new BannerImage { imageUrl = AppSettings.apiUrl + "assets/slides-organiser-ios/02.jpg" });
                PremiumImages.Add(new BannerImage { imageUrl = AppSettings.apiUrl + "assets/slides-organiser-ios/03.jpg" });
                PremiumImages.Add(new BannerImage { imageUrl = AppSettings.apiUrl + "assets/slides-organiser-ios/04.jpg" });

                if (AppSettings.apiUrl.Contains("ava")) {
                    PremiumImages.Add(new BannerImage { imageUrl = AppSettings.apiUrl + "assets/slides-organiser-ios/05.jpg" });
                    PremiumImages.Add(new BannerImage { imageUrl = AppSettings.apiUrl + "assets/slides-organiser-ios/06.jpg" });
                    PremiumImages.Add(new BannerImage { imageUrl = AppSettings.apiUrl + "assets/slides-organiser-ios/07.jpg" });
                }
            } else {
                PremiumImages.Add(new BannerImage { imageUrl = AppSettings.apiUrl + "assets/slides-organiser-android/01.jpg" });
                PremiumImages.Add(new BannerImage { imageUrl = AppSettings.apiUrl + "assets/slides-organiser-android/02.jpg" });
                PremiumImages.Add(new BannerImage { imageUrl = AppSettings.apiUrl + "assets/slides-organiser-android/03.jpg" });
                PremiumImages.Add(new BannerImage { imageUrl = AppSettings.apiUrl + "assets/slides-organiser-android/04.jpg" });

                if (AppSettings.apiUrl.Contains("ava")) {
                    PremiumImages.Add(new BannerImage { imageUrl = AppSettings.apiUrl + "assets/slides-organiser-android/05.jpg" });
                    PremiumImages.Add(new BannerImage { imageUrl = AppSettings.apiUrl + "assets/slides-organiser-android/06.jpg" });
                    PremiumImages.Add(new BannerImage { imageUrl = AppSettings.apiUrl + "assets/slides-organiser-android/07.jpg" });
                }
            }

            carouselPremium.ItemsSource = PremiumImages;
        }

        async void Login_Tapped(object sender, EventArgs e) {
            LoginPage loginPage = new LoginPage();
            // The handler is subscribed before PushModalAsync, so it is in place before the user
            // can log in. Each tap makes a new LoginPage, so handlers do not pile up on one
            // instance.
            loginPage.LoginSucceeded += LoginPage_LoginSucceeded;

            await Navigation.PushModalAsync(loginPage);
        }

        async void LoginPage_LoginSucceeded(object sender, EventArgs e) {
            await Navigation.PushAsync(new OrganiserPage());
        }
    }
}
